/*
 * Asset-backed list of stick models; the getResrcPath override of BData supplies its resource
 * path, and StickController takes entry 0 as its default stick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.quavovel.data;

///<summary>
/// Class that holds StickData
///</summary>

public class StickData : BData<StickData> 
{
    const string ASSET_PATH = "Sticks/Data";    ///resource path

    public List<StickModel> sticks;

    #region Asset administrative methods
    public override string getResrcPath()
    {
        return ASSET_PATH;
    }
    #endregion

    [Serializable]
    public class StickModel 
    {
        public string name;     ///name of the stick model
    
        /// <summary>
        /// Weight divides both the turn count and the animation time in
        /// StickController.OnUserSwiped, so it must be nonzero; for example, weight 2 halves both.
        /// </summary>
        public float weight;
        [Range(0f, 1f)]
        public float speedDampFactor;

        public FallThresholds fallingThresholds;

        public Material stickMaterial;

        [Serializable]
        public struct FallThresholds {
            public float lowerVal;
            public float upperVal;
        }
    } 
}
