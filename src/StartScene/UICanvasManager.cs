/*
 * Owns the start scene's top-level pages: the start page (child 1) and the selection page (child
 * 2) with its chapter and level panels. Start picks which page shows from LoadStartSceneMode, and
 * quitting resets that mode to 0. The other methods switch pages, run the rating flow, load the
 * game scene and open the store link.
 */
using StartScene;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StartScene
{
	public class UICanvasManager : Singleton<UICanvasManager>
	{
		private GameObject startPageGO;

		//选关界面
		private GameObject selectedPageGO;
		private GameObject chapterPageGO;
		private GameObject levelPageGO;

		protected override void Awake ()
		{
			base.Awake ();
		}

		void InitCallback ()
		{
		}

		private void OnHideUnity (bool isGameShown)
		{

		}

		// Use this for initialization
		void Start ()
		{
			startPageGO = transform.GetChild (1).gameObject;
			selectedPageGO = transform.GetChild (2).gameObject;
			chapterPageGO = selectedPageGO.transform.GetChild (1).gameObject;
			levelPageGO = selectedPageGO.transform.GetChild (2).gameObject;

            //玩家击败Boss，退出游戏时LoadStartSceneMode == 2,正常退出是LoadStartSceneMode == 1，直接退出是LoadStartSceneMode == 0，从其他加载页面进入时LoadStartSceneMode == -1
            switch (CustomPlayerPrefs.GetInt ("LoadStartSceneMode", 0)) {
			case 0:
				//进入游戏主界面
				startPageGO.SetActive (true);
				selectedPageGO.SetActive (false);
				chapterPageGO.SetActive (true);
				levelPageGO.SetActive (false);
				break;
            case 1:
                startPageGO.SetActive(false);
                selectedPageGO.SetActive(true);
                chapterPageGO.SetActive(true);
                levelPageGO.SetActive(false);
				break;
			case 2:
				startPageGO.SetActive (false);
				selectedPageGO.SetActive (true);
				chapterPageGO.SetActive (false);
				levelPageGO.SetActive (true);
				break;
			// Any other value, such as -1, shows the start page and leaves the two inner panels as
			// they are.
			default:
				//进入游戏主界面
				startPageGO.SetActive (true);
				selectedPageGO.SetActive (false);
				break;


			}
		}

		void OnApplicationQuit ()
		{
			CustomPlayerPrefs.SetInt ("LoadStartSceneMode", 0);
		}

		//主页面方法
		public void ShowStartPage ()
		{
			selectedPageGO.SetActive (false);
			startPageGO.SetActive (true);
			//增加音效
			Singleton<AudioManager>.Instance.PlayAudioEffect ("button", 1.0f);
			AdManager.Instance.Pause_Ad ();
		}

		//每一章节方法
		public void ShowSelectedPage ()
		{
			startPageGO.SetActive (false);
			selectedPageGO.SetActive (true);
			//增加音效
			Singleton<AudioManager>.Instance.PlayAudioEffect ("button", 1.0f);

		}



		//弹出评分按钮
		public void OnRatingClick ()
		{

			Singleton<AudioManager>.Instance.PlayAudioEffect ("button", 1.0f);
			RatingPlugins.Instance.ShowRating ();
			// After the rating view is shown, RatingPanelManager's OK and close callbacks are
			// pointed at onRate and onRatingClose.
			initRating ();
		}

		void initRating ()
		{
			RatingPanelManager.Instance.ratingBtnClick = onRate;
			RatingPanelManager.Instance.ratingClose = onRatingClose;
		}

		public  void onRatingClose ()
		{
		}

		public  void onRate (int starCount)
		{
			Log.i ("onRate " + starCount);
			RatingPlugins.Instance.DisableRating ();
			// A rating of 2 or less stops further rate requests; 3 or 4 change nothing; 5 opens
			// the store page and also stops requests; any value above 5 does nothing.
			if (starCount <= 2) {
                GameDataManager.instance.setNeedRate(false);
			} else if (starCount <= 4) {
			} else if (starCount == 5) {
				Application.OpenURL (GameConfig.GAME_APPSTORE_URL);
                GameDataManager.instance.setNeedRate(false);

            }
		}

		//进入游戏主场景
		public void EnterGameScene ()
		{
			SceneManager.LoadScene ("game");
			AdManager.Instance.Pause_Ad ();
		}

		public void QuitApp ()
		{
			Application.Quit ();
		}

		public void GoFacebook ()
		{
			// Opens the same store link as a five-star rating.
			Application.OpenURL (GameConfig.GAME_APPSTORE_URL);
		}
	}
}
