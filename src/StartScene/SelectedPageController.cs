/*
 * Switches the selection page between its chapter panel (child 1) and level panel (child 2),
 * playing the button sound each time; returning to chapters also pauses ads.
 */
using StartScene;
using UnityEngine;

namespace StartScene
{
	public class SelectedPageController : Singleton<SelectedPageController>
	{
		public GameObject ChaptersGO;
		public GameObject LevelsGO;

        public GameObject topBarBg;

		// Use this for initialization
		void Start ()
		{

			ChaptersGO = transform.GetChild (1).gameObject;
			LevelsGO = transform.GetChild (2).gameObject;

            if (GlobalConfig.IS_IPHONEX)
            {
                // With GlobalConfig.IS_IPHONEX set, the top bar background is scaled up by 1.2.
                topBarBg.transform.localScale = Vector3.one * 1.2f;
            }

		}

		public void EnterLevelPanel ()
		{
			ChaptersGO.SetActive (false);
			LevelsGO.SetActive (true);
			//增加音效
			Singleton<AudioManager>.Instance.PlayAudioEffect ("button", 1.0f);
		}

		public void EnterChapterPanel ()
		{
			ChaptersGO.SetActive (true);
			LevelsGO.SetActive (false);
			//增加音效
			Singleton<AudioManager>.Instance.PlayAudioEffect ("button", 1.0f);
			AdManager.Instance.Pause_Ad ();
		}


	}
}
