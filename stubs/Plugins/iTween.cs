// Small working replacement for the iTween animation library (not available from a package registry): only what TutorialSetting and PenController call.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    private string tweenName;
    private Vector3[] path;
    private float time;
    private string onComplete;
    private GameObject onCompleteTarget;
    private float elapsed;

    /// <summary>
    /// Moves target along args["path"] at constant speed over args["time"] seconds, then sends args["oncomplete"].
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.tweenName = (string)args["name"];
        tween.path = (Vector3[])((Vector3[])args["path"]).Clone();
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.onComplete = (string)args["oncomplete"];
        tween.onCompleteTarget = (GameObject)args["oncompletetarget"] ?? target;
    }

    public static void StopByName(string name)
    {
        foreach (iTween tween in FindObjectsOfType<iTween>())
        {
            if (tween.tweenName == name)
            {
                Destroy(tween);
            }
        }
    }

    /// <summary>
    /// Moves at constant speed along straight segments between path points and ignores any
    /// easetype. iTween itself eases out by default (easeOutExpo) and follows a Catmull-Rom curve
    /// through the points.
    /// </summary>
    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= time)
        {
            transform.position = path[path.Length - 1];
            if (onComplete != null)
            {
                onCompleteTarget.SendMessage(onComplete);
            }
            Destroy(this);
            return;
        }

        float total = 0f;
        for (int i = 1; i < path.Length; i++)
        {
            total += Vector3.Distance(path[i - 1], path[i]);
        }
        float left = total * elapsed / time;
        for (int i = 1; i < path.Length; i++)
        {
            float step = Vector3.Distance(path[i - 1], path[i]);
            if (left <= step && step > 0f)
            {
                transform.position = path[i - 1] + (path[i] - path[i - 1]) * (left / step);
                return;
            }
            left -= step;
        }
        transform.position = path[path.Length - 1];
    }
}
