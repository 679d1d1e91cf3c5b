/*
 * Forwards ad requests to the Android activity stored in AndroidCall.s_jo. Show_Ad first checks
 * AndroidCall's KeyAd switch, while Pause_Ad makes the same call with no check.
 */
using UnityEngine;


public class AdManager : MonoBehaviour
{
    public static AdManager Instance;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
    
    }

    public void Show_Ad()
    {
        if (AndroidCall.Instance.KeyAd != 0)
        {
            AndroidCall.s_jo.CallStatic("TableScreenAd", new object[] { "0" });
            
            print("======UnityAds");
        }
    }


    public void Pause_Ad()
    {
        AndroidCall.s_jo.CallStatic("TableScreenAd", new object[] { "0" });
        print("======Pause_Ads");

    }
}
