/*
 * Data asset with the bundle options; its inherited Instance loads it from Resources under
 * "QuavovelData".
 */
namespace com.quavovel.data
{
    public class QuavovelData : BData<QuavovelData>
    {
        public BundleOptions bundleOptions;

        #region Asset administrative methods
        public override string getResrcPath()
        {
            return "QuavovelData";
        }
        #endregion
    }
}
