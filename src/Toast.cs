/*
 * Holds an info text, and through Pause_Ad calls the Android static method TableScreenAd with the
 * argument "0".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    public Text infoText;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Pause_Ad()
    {
        AndroidCall.s_jo.CallStatic("TableScreenAd", "0");
        print("======Pause_Ads");
    }
}
