/*
 * Fills one chapter card from ChapterManager's data: title, pass mark, star count, lock overlay,
 * per-level pass marks, first-level screenshot and unlock threshold. The chapter number comes from
 * the digits in this GameObject's name, so they must be 1 to 10 to index chapters.
 */
using StartScene;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

namespace StartScene
{
	public class EachChapter : MonoBehaviour {

		private int index;
		private bool isUnlock;
		private bool[] isLevelPass;
		private ChapterData thisChapter;

		public int Index { get { return index; } }
		public bool IsUnlock { get { return isUnlock; } }

		//在容器桌面中
		public Text chapterName;
		public GameObject chapterImgGO;
		public GameObject lockImgGO;
		public GameObject passSymbolGO;
		public Image ChapterSreenShot;
		public Text ChapterStar;
		public Text StarNeeded;

		//在具体某个游戏章节
		public GameObject levelSymbol;
		public GameObject[] UnlockSymbol;

		void Start ()
		{
			//获得当前游戏章节的索引值以及IsUnlock
			FindReference ();

			string indexString = Regex.Replace (gameObject.name, "[^0-9]+", string.Empty);
			index = int.Parse (indexString);
			thisChapter = ChapterManager.Instance.chapters [index - 1];

			isLevelPass = new bool[10];
			for (int i = 0; i < isLevelPass.Length; i++) {
				isLevelPass [i] = thisChapter.allLevel [i].isPass;
			}
			this.isUnlock = thisChapter.isUnLock;

			//固定不变的组件的赋值
			chapterName.text = "关卡 " +  index.ToString();
			passSymbolGO.SetActive (thisChapter.IsPass);
			ChapterStar.text = thisChapter.ChapterStar.ToString () + "/30";

			//根据IsUnlock变化的组件的赋值
			lockImgGO.SetActive (!thisChapter.isUnLock);


			//当前游戏章节，根据不同关卡改变的组件的赋值
			UnlockSymbol = new GameObject[10];
			for (int i = 0; i < UnlockSymbol.Length; i++) {
				// Each of levelSymbol's first ten children holds a mark as its first child, shown
				// only when that level has stars; the fresh UnlockSymbol array only sets the loop
				// count.
				levelSymbol.transform.GetChild (i).GetChild (0).gameObject.SetActive (isLevelPass [i]);

			}


	        int firstLevel = GameDataManager.instance.getChapterFirstLevelIndex(index);
			// The card's screenshot is chosen by the chapter's first level and the stars earned
			// there.
			ChapterSreenShot.sprite = GameDataManager.instance.getLevelSprite (firstLevel, InkHelper.usedInkToStars (GameDataManager.instance.getLevelUsedInk (firstLevel)));
			StarNeeded.text = ChapterManager.Instance.StarNeedToUnlock(index,ChapterManager.Instance.totalStar).ToString ();
		}

		//获取各种值
		public void FindReference ()
		{
			// Child order is fixed: 0 is the image, 1 holds the star Text, 2 holds the level
			// marks; these replace any inspector values.
			chapterImgGO = transform.GetChild (0).gameObject;
			ChapterStar = transform.GetChild (1).GetComponentInChildren<Text> ();
			levelSymbol = transform.GetChild (2).gameObject;
		}
	}
}
