/*
 * Builds ten chapters of ten levels each in Awake, converting each level's saved ink use to stars,
 * sums all stars, and unlocks every chapter whose threshold that sum reaches. EachChapter reads
 * chapters and totalStar through Instance in its Start, so this Awake must already have run.
 * Thresholds appear in two matching switches: one compares against the total, the other returns
 * the number for display.
 */
using StartScene;
using UnityEngine;
using UnityEngine.UI;

namespace StartScene
{
	public class ChapterManager : MonoBehaviour
	{
		public ChapterData[] chapters;
		public int totalStar;

		public Text totalStarText;
		public int currentPlayChapter;

		private static ChapterManager _instance;
		public static ChapterManager Instance { get { return _instance; } }

		
		void Awake ()
		{
			//将当前玩过的章节置为0
			currentPlayChapter = 0;

			//初始化chapters数组
			chapters = new ChapterData[10];


			for (int i = 0; i < 10; i++) {
				//初始化某一章节
				ChapterData thisChapter = new ChapterData ();
				thisChapter.index = i + 1;
				thisChapter.allLevel = new LevelData[10];

				//根据章节index和level，初始化各个关卡的星级
				for (int j = 0; j < 10; j++) {

                    int levelIndex = GameDataManager.instance.getLevelIndexByChapteAndLevel(i+1, j+1);

					LevelData thisLevel = new LevelData ();
					thisLevel.index = j + 1;
                    int starCount = InkHelper.usedInkToStars(GameDataManager.instance.getLevelUsedInk(levelIndex));
                    // Negative star results are clamped to 0, so they neither lower the totals nor
                    // count as a pass.
                    thisLevel.starCount = starCount<0?0:starCount;
					thisChapter.allLevel [j] = thisLevel;
				}
				//记录本章总共获得的星级数
				totalStar += thisChapter.ChapterStar;

				//将thisChapter存储在chapters容器中
				chapters [i] = thisChapter;

			}

			//通过全部星级数判断哪些章节被解锁了
			for (int i = 0; i < 10; i++) {
				// With totalStar 40, chapters 1 to 3 (thresholds 0, 18, 38) unlock and chapter 4
				// (58) stays locked, so currentPlayChapter ends at 3.
				chapters [i].isUnLock = JudgeIsUnLock (i + 1, totalStar);
				if (chapters [i].isUnLock) {
					currentPlayChapter++;
				}
			}

			//固定获取顶部总星级的TextComponent的text
			totalStarText.text = totalStar.ToString ();

			//生成Singleton
			if (FindObjectsOfType (typeof(ChapterManager)).Length > 1) {
				// Only a lone ChapterManager becomes Instance; a duplicate destroys its own
				// GameObject, after it has already written the star text.
				Destroy (gameObject);
			} else {
				_instance = this;
			}
		}
	
		void OnDisable ()
		{
			chapters = null;
			totalStar = 0;
		}

		//判断某章节是否解锁
		bool JudgeIsUnLock (int index, int starcount)
		{
			int starNeedCount = 0;

			//获取达到解锁某一章节应有的最少星级数
			switch (index) {
			case 1:
				starNeedCount = 0;
				break;
			case 2:
				starNeedCount = 18;
				break;
			case 3:
				starNeedCount = 38;
				break;
			case 4:
				starNeedCount = 58;
				break;
			case 5:
				starNeedCount = 78;
				break;
			case 6:
				starNeedCount = 98;
				break;
			case 7:
				starNeedCount = 128;
				break;
			case 8:
				starNeedCount = 158;
				break;
			case 9:
				starNeedCount = 188;
				break;
			case 10:
				starNeedCount = 218;
				break;
			}
			// An index outside 1 to 10 leaves the need at 0, so that chapter counts as unlocked.
			return starcount >= starNeedCount;

		}

		//判断解锁某一章节需要的总星星数
		public int StarNeedToUnlock (int chapterIndex, int totalStar)
		{

			int needToUnlock = 0;
			switch (chapterIndex) {
			case 1:
				needToUnlock = 0;
				break;
			case 2:
				needToUnlock = 18;
				break;
			case 3:
				needToUnlock = 38;
				break;
			case 4:
				needToUnlock = 58;
				break;
			case 5:
				needToUnlock = 78;
				break;
			case 6:
				needToUnlock = 98;
				break;
			case 7:
				needToUnlock = 128;
				break;
			case 8:
				needToUnlock = 158;
				break;
			case 9:
				needToUnlock = 188;
				break;
			case 10:
				needToUnlock = 218;
				break;
			}
			// Returns the same thresholds as JudgeIsUnLock for display; the totalStar argument
			// does not change the result.
			return needToUnlock;

		}
	}
}
