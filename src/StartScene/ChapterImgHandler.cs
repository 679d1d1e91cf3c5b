/*
 * On click, when the parent's EachChapter is unlocked, reads the chapter number from the clicked
 * object's parent name, saves it as CurrentChapterIndex and then opens the level panel, whose
 * scripts read that key.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;

namespace StartScene
{
	public class ChapterImgHandler : MonoBehaviour,IPointerClickHandler
	{
		public void OnPointerClick(PointerEventData eventData)
		{
			if (transform.parent.GetComponent<EachChapter> ().IsUnlock) {
				//得到当前章节索引值
				string ChapterIndex = Regex.Replace (eventData.pointerPress.transform.parent.name, "[^0-9]+", string.Empty);
				// Only digits are kept, so a name with no digits makes int.Parse throw, and a name
				// like a1b2 gives 12.
				int index = int.Parse (ChapterIndex);

				//设置当前章节
				PlayerPrefs.SetInt ("CurrentChapterIndex", index);
				Singleton<SelectedPageController>.Instance.EnterLevelPanel ();
			}
		}

		// Use this for initialization
		void Start ()
		{

		}

		// Update is called once per frame
		void Update ()
		{

		}
	}
}
