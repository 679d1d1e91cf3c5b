/*
 * At start, spawns levelCount copies of levelPrefab under levelsContainer and numbers them 1 to
 * levelCount through Level.init; a levelCount of zero or less spawns none.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Demo
{
    public class LevelController : MonoBehaviour
    {
        public GameObject levelsContainer;
        public GameObject levelPrefab;

        public int levelCount;

        // Use this for initialization
        void Start()
        {
            for (int i = 1; i <= levelCount; i++)
            {
                GameObject go = Instantiate(levelPrefab, levelsContainer.transform);
                Level levelScipt = go.GetComponent<Level>();
                levelScipt.init(i);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
