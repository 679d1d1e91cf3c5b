/*
 * Delegate signatures for sprite capture, an index-driven coroutine and rating panel callbacks.
 */
using System.Collections;
using UnityEngine;

public delegate void CaptureFinishDel(Sprite sprite);

public delegate IEnumerator MoveToEnd(int index);

public delegate void OnRatingClose();

public delegate void OnRatingOkBtnClick(int grade);

public delegate void OnRatingPanelCloseClick();
