using UnityEngine;
using UnityEngine.UI;
using StartScene;

namespace StartScene
{
	/// <summary>
	/// Scrolls the chapter list to a card. CenterToItem also lowers the content by 4/7 of the card
	/// height, so a 700-high card moves it 400 down.
	/// </summary>
	public class ResetScrollRect : MonoBehaviour
	{

		private ScrollRect scrollRect;

		public RectTransform[] chapterTransform;

		void OnEnable ()
		{
			// Cached in OnEnable so it is set before Start and OnDisable call CenterToItem.
			scrollRect = this.GetComponent<ScrollRect> ();
		}

		void Start ()
		{
			//进入某关卡后游戏结束，重新回到主页面时，LoadStartSceneMode == 1，不居中任何章节
	        if (CustomPlayerPrefs.GetInt ("LoadStartSceneMode") == 1) {
				// Index 10 is an eleventh entry, so chapterTransform needs at least 11 items.
				CenterToItem (chapterTransform [10]);
				CustomPlayerPrefs.SetInt ("LoadStartSceneMode", 0);
			} else {
				// Used as 1-based, so the value must be at least 1.
				int currentFirstUnpassedIndex = GameDataManager.instance.getFirstUnpassChapter() ;
				//对齐
				CenterToItem (chapterTransform [currentFirstUnpassedIndex - 1]);

	            // When every level is finished, the list goes to the first chapter instead of the
	            // line above.
	            if(GameDataManager.instance.isAllLevelFinish())
	            {
	                CenterToItem(chapterTransform[0]);
	            }
			}
		}

		void OnDisable ()
		{
			// Aligned on disable so the list is already in place the next time it is shown.
			int index = CustomPlayerPrefs.GetInt ("CurrentChapterIndex", 1);
			CenterToItem (chapterTransform [index - 1]);

	        if(GameDataManager.instance.isAllLevelFinish())
	        {
	            CenterToItem(chapterTransform[0]);
	        }
		}

		void Update ()
		{

		}

		//对齐方法
		public void CenterToItem (RectTransform targetRectTransform)
		{
	        // ForceUpdateCanvases() forces any pending changes in any canvas to be applied immediately instead of having to wait until the end of the frame. 
	        // If you are changing a number of things in the UI and want the changes to appear on the same frame then call this to make them all appear at once.
			Canvas.ForceUpdateCanvases ();

	        //获取ITEM在scrollowRect坐标中的坐标减去scrollRect自身的坐标，获得ITEM相对于scrollRect的本地坐标
			scrollRect.content.anchoredPosition = (Vector2)scrollRect.transform.InverseTransformPoint (scrollRect.content.position)
				- (Vector2)scrollRect.transform.InverseTransformPoint (targetRectTransform.position) 
				- new Vector2 (0, targetRectTransform.sizeDelta.y * 4 / 7);
		}

	}
}
