/*
 * Toggles the settings button between its open and closed animations, tracking the state in
 * isUnfold, and hides the rank, share and vote buttons before opening.
 */
using StartScene;
using UnityEngine;

namespace StartScene
{
	public class StartPageSetting : MonoBehaviour
	{
		public Animator btnAnimator;

		public GameObject rankBtn;
		public GameObject shareBtn;
		public GameObject voteBtn;

		private bool isUnfold;
		private AnimatorStateInfo info;

		// Use this for initialization
		void Start ()
		{
			isUnfold = false;
		}

		//当设置按键（是一个动画）被点击的时候，出现排行榜，分享，评价三个按键
		//通过判断当前三个按键的行为，使相关按键与动画相匹配
		public void OnSettingBtnClick ()
		{

			//增加音效
			Singleton<AudioManager>.Instance.PlayAudioEffect ("button", 1.0f);

			if (!isUnfold) {
				DisableBtn ();
				btnAnimator.Play ("Ai_SettingBtn_Open");
				isUnfold = true;
			} else {
				// Closing only plays the animation; the three buttons stay as they are, and
				// ShowBtn is the only method here that shows them.
				btnAnimator.Play ("Ai_SettingBtn_Close");
				isUnfold = false;
			}




		}

		//设置其按键不显示的方法
		private void DisableBtn ()
		{
			rankBtn.SetActive (false);
			shareBtn.SetActive (false);
			voteBtn.SetActive (false);
		}


		public void ShowBtn ()
		{
			rankBtn.SetActive (true);
			shareBtn.SetActive (true);
			voteBtn.SetActive (true);
		}
	}
}
