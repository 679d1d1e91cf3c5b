/*
 * Fills one level button each time it is enabled, using the chapter saved under
 * CurrentChapterIndex, and loads the game scene with that level when clicked. Stars come from
 * LevelsManager.Instance.levels, so that array must already hold the current chapter.
 */
using StartScene;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;

namespace StartScene
{
	//挂在每个GameLevel上
	public class EachLevel : MonoBehaviour,IPointerClickHandler
	{

		private int levelIndex;
		private int currentChapter;
		private int realLevel;
		public GameObject[] stars;
		[SerializeField]private LevelData
			thisLevel;
		//是否通过的图片
		public Image isPassImg;
		public Image levelScreenshot;
		//当前关卡的显示
		public Text levelIndexText;

		// Use this for initialization
		void OnEnable ()
		{


			currentChapter = PlayerPrefs.GetInt ("CurrentChapterIndex", 1);

			isPassImg = transform.GetChild (1).GetComponent<Image> ();
			levelIndexText = transform.GetChild (2).GetComponent<Text> ();
			//获取三颗星的gameobject
			stars = new GameObject[3];
			// Children 6, 7 and 8 are the three stars, all hidden first.
			for (int i = 0, k = 6; i < 3; i++, k++) {
				stars [i] = transform.GetChild (k).gameObject;
				stars [i].SetActive (false);
			}
			//获取关卡索引值
			string index = Regex.Replace (gameObject.name, "[^0-9]+", string.Empty);
			// Digits in the object's name give the slot 1 to 10 within the chapter, so a name
			// ending in 4 gives slot 4.
			levelIndex = int.Parse (index);



	        //实际章节/关卡
	        realLevel = GameDataManager.instance.getLevelIndexByChapteAndLevel(currentChapter, levelIndex);

	        levelIndexText.text = realLevel.ToString();


			//根据数据里的星星数，显示关卡完成状态
			thisLevel = LevelsManager.Instance.levels [levelIndex - 1];
			if (!thisLevel.isPass) {
				isPassImg.gameObject.SetActive (false);
				foreach (var temp in stars) {
					temp.SetActive (false);
				}
			} else {
				isPassImg.gameObject.SetActive (true);
				// Lights the first starCount stars, so 2 stars shows children 6 and 7.
				for (int i = 0; i < thisLevel.starCount; i++) {
					stars [i].SetActive (true);
				}
			}
	        levelScreenshot.sprite = GameDataManager.instance.getLevelSprite(realLevel, thisLevel.starCount);

		}

		public void OnPointerClick (PointerEventData eventData)
		{
			// The level is handed to GameDataManager before EnterGameScene loads the game scene.
			GameDataManager.instance.setLevelForGameScene (realLevel);
			UICanvasManager.Instance.EnterGameScene ();
		}

		// Update is called once per frame
		void Update ()
		{

		}
	}
}
