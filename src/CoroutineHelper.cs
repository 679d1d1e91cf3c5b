/*
 * Coroutines that wait a given number of seconds and then run a callback, with or without one
 * argument; callers must pass them to StartCoroutine.
 */
using System.Collections;
using UnityEngine;

public class CoroutineHelper
{

    public static IEnumerator StartCoroutineDelay(float time, Delegates.CommonCallBack method)
    {
        // WaitForSeconds uses scaled time, so the delay stretches when Time.timeScale drops.
        yield return new WaitForSeconds(time);
        method();
    }

    public static IEnumerator StartCoroutineDelay<T>(float time, Delegates.CallBackWith1Params<T> method, T t)
    {
        yield return new WaitForSeconds(time);
        method(t);
    }
}
