/*
 * Rebuilds the current chapter's ten level records each time it is enabled, reading the chapter
 * from CurrentChapterIndex and each level's stars from saved ink use. It fills the chapter title,
 * star total and passed count, and finds the first level without stars. EachLevel reads the
 * records through Instance.
 */
using StartScene;
using UnityEngine;
using UnityEngine.UI;

namespace StartScene
{
	public class LevelsManager : MonoBehaviour {
		private int currentChapterIndex;
		private int starCount;
		private int passedLevel;

		public LevelData[] levels;

		public Text chapterName;
		public Text starCountText;
		public Text passedLevelText;


        public int firstUnpassLevel;

		private static LevelsManager _instance;
		public static LevelsManager Instance { get { return _instance; }}

		
		protected LevelsManager ()
		{
		
		}

		void OnEnable ()
		{
            firstUnpassLevel = 0;

            currentChapterIndex = PlayerPrefs.GetInt ("CurrentChapterIndex", 1);


			levels = new LevelData[10];
			for (int i = 0; i < 10; i++) {
				LevelData temp = new LevelData ();
				temp.index = i + 1;

                int levelindex = GameDataManager.instance.getLevelIndexByChapteAndLevel(currentChapterIndex,i+1);
                int levelStar = InkHelper.usedInkToStars(GameDataManager.instance.getLevelUsedInk(levelindex));
                // Negative star results are clamped to 0 so they are neither summed nor counted as
                // passed.
                temp.starCount = levelStar<0?0:levelStar;
				levels [i] = temp;
				starCount += (levels [i].starCount);
				if(levels[i].starCount>0)
                {
					passedLevel++;
				}
			}

            //判断第一个未通过的关卡编号
            for (int i =0;i<levels.Length;i++)
            {
                if(levels[i].starCount==0)
                {
                    // firstUnpassLevel is 1-based: stars 3, 2, 0, ... give 3; it stays 0 when all
                    // ten levels have stars.
                    firstUnpassLevel = i + 1;
                    break;
                }
            }

			chapterName.text = "关卡" + currentChapterIndex.ToString ();
			starCountText.text =starCount.ToString()+"/30";
			passedLevelText.text = passedLevel.ToString()+"/10";

			//生成Singleton
			if (FindObjectsOfType (typeof(LevelsManager)).Length > 1) {
				Destroy (gameObject);
			} else {
				_instance = this;
			}

		}

		void OnDisable ()
		{
			// OnEnable adds onto starCount and passedLevel, so they must start at 0.
			currentChapterIndex = 0;
			starCount = 0;
			passedLevel = 0;
			levels = null;
		}


		// Update is called once per frame
		void Update ()
		{

		}
	}
}
