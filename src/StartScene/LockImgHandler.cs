/*
 * Shows a lock notice when this object is clicked and hides it on the next mouse press once a
 * short delay has passed.
 */
using System.Collections;
using System.Collections.Generic;
using StartScene;
using UnityEngine;
using UnityEngine.EventSystems;

namespace StartScene
{
	public class LockImgHandler : MonoBehaviour,IPointerClickHandler
	{
		public GameObject lockNotice;
		private bool isActiving;

		public void OnPointerClick (PointerEventData eventData)
		{

			lockNotice.SetActive (true);
			//设置延迟，防止无法关闭
			StartCoroutine (MakeADelay ());
		}

		void OnEnable ()
		{
			// 初始化
			isActiving = false;
			lockNotice = transform.GetChild (1).gameObject;
			lockNotice.SetActive (false);
		}

		// Update is called once per frame
		void Update ()
		{
			if (Input.GetMouseButtonDown (0) && isActiving) {
				lockNotice.SetActive (false);
				isActiving = false;
			}
		}

		//制作一个延迟
		IEnumerator MakeADelay ()
		{
			yield return new WaitForSeconds (0.1f);
			// Until these 0.1 seconds pass, isActiving is false, so Update ignores presses in that
			// window.
			isActiving = true;
		}
	}
}
