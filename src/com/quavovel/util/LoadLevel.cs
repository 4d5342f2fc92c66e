/*
 * Loads a scene either by build index or by name, from Start when loadOnStart is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.quavovel.util
{
    public class LoadLevel : MonoBehaviour
    {
        public string levelName = string.Empty;
        public LevelType lvlType;
        [Header("Implement ILoadLevel")]
        public ScriptableObject levelIndexObj;
        public int levelIndex;
        public bool loadOnStart;
        public string currentState;

        #region Public Methods

        public void Start()
        {
            if (loadOnStart)
            {
                loadLevel();
            }
        }

        public void loadLevel()
        {
            switch (lvlType)
            {
                case LevelType.Index:
                    // When levelIndexObj is assigned and implements ILoadLevel, the index comes
                    // from it for currentState; otherwise levelIndex is used.
                    int index = (levelIndexObj && levelIndexObj is ILoadLevel) ? (levelIndexObj as ILoadLevel).getLevelIndex(currentState) : levelIndex;
                    SceneManager.LoadScene(index); break;
                case LevelType.Name:
                    // Only the by-name path resets the time scale to normal speed before loading.
                    Time.timeScale = 1;
                    SceneManager.LoadScene(levelName); break;
                default: break;
            }
        }

        #endregion
    }
}
