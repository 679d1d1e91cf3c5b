using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Demo
{
    public class Level : MonoBehaviour
    {
        /// <summary>
        /// Static so the name still holds after the game scene loads.
        /// </summary>
        public static string targetLevelName;

        public Text levelIndexText;

        public int levelIndex;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void init(int index)
        {
            levelIndex = index;
            levelIndexText.text = "" + this.levelIndex;
        }

        public void onClick()
        {
            // Level 4 gives "Level_4", the name of levels/Level_4.
            targetLevelName = "Level_" + levelIndex;
            SceneManager.LoadScene("game");
        }
    }
}
