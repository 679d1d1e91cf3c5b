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
            // Level 4 gives "关卡_4".
            targetLevelName = "关卡_" + levelIndex;
            SceneManager.LoadScene("game");
        }
    }
}
