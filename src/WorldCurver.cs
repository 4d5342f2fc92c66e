/*
 * Pushes curveStrength to the global _CurveStrength shader property every frame, in edit mode too,
 * so any shader reading it follows the inspector value.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WorldCurver : MonoBehaviour
{
    int m_CurveStrengthID;

    [Range(-0.1f, 0.1f)]
    public float curveStrength = 0.01f;

    void OnEnable()
    {
        m_CurveStrengthID = Shader.PropertyToID("_CurveStrength");
    }

    void Update()
    {
        Shader.SetGlobalFloat(m_CurveStrengthID, curveStrength);
    }
}
