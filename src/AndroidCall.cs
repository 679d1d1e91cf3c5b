/*
 * Connects Unity to the Android activity. Start caches the activity in the static s_jo and fills
 * the item-to-paycode map, then coroutines read the ad switch into KeyAd and later may show a push
 * ad. Ad methods here and in AdManager check KeyAd, which SwitchPay can overwrite from a string.
 * Purchases go through mmHandle, which uses the m_ fields set beforehand, and OnOrderSuccess
 * matches the code the platform returns. Awake clears three saved keys once per calendar day,
 * tracked by isNewDay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AndroidCall : MonoBehaviour
{
    public static AndroidCall Instance ;
    /// <summary>
    /// Shared by all instances and by AdManager, and null until AndroidSingle runs, so every
    /// CallStatic through it needs Start to have run first.
    /// </summary>
    public static AndroidJavaObject s_jo = null;

    /// <summary>
    /// Filled once in AndroidSingle and static, so later instances reuse the same map.
    /// </summary>
    static Dictionary<ItemId, string> s_payCodes = null;

    public ItemId m_payCode;
    public int m_count = 1;
    public GameObject m_target;
    public mmFunc m_mmF;
    public bool m_isNextCycle = false;
    public int KeyAd;
    public int KeyHb;

    void Awake()
    {
        Instance = this;
        // isNewDay also records today, so any later call on the same day returns false.
        if (isNewDay())
        {
            PlayerPrefs.DeleteKey("HeiBao");
            PlayerPrefs.DeleteKey("UnlockWYJ");
            PlayerPrefs.DeleteKey("UnlockBX");
        }
    }
    void Start()
    {
        print("你走没走");
        AndroidSingle();
        print("你走没走Assignment");
        StartCoroutine(GetAdSwitch());
        StartCoroutine(OpenPushAd());

    }

    /// <summary>
    /// Keeps every day seen as one growing '/'-separated string in AllDay and tests whether today's
    /// long date string is a substring. Example: AllDay "/D1" on day D2 returns true and stores
    /// "/D1/D2". The long date format follows the current culture.
    /// </summary>
    public static bool isNewDay()
    {

        if (!PlayerPrefs.GetString("AllDay").Contains(DateTime.Now.ToLongDateString()))
        {
            String DATE_STRING = PlayerPrefs.GetString("AllDay");
            PlayerPrefs.SetString("AllDay", DATE_STRING + "/" + DateTime.Now.ToLongDateString());
            return true;
        }

        return false;
    }

    public void AndroidSingle()
    {
        // Only the first call looks up the activity; the static field keeps it for later instances
        // and scenes.
        if (s_jo == null)


        {

            // CallStatic on this object invokes static methods of the activity's class.
            s_jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

            if (s_jo == null)

            {
                Debug.LogError("get static object fail***");
            }
            else
            {
                Debug.Log("jni init finish");
            }

        }

        // Add throws on a duplicate key, so the null check also stops the map being filled twice.
        if (s_payCodes == null)

        {

            s_payCodes = new Dictionary<ItemId, string>();

            /**将移动道具的code进行映射，这里输入的code在mm平台申请当时获取得到***/

            s_payCodes.Add(ItemId.item1, "MM_PAYCODE_ITEM1");

            s_payCodes.Add(ItemId.item2, "MM_PAYCODE_ITEM2");

            s_payCodes.Add(ItemId.item3, "MM_PAYCODE_ITEM3");

            s_payCodes.Add(ItemId.item4, "MM_PAYCODE_ITEM4");

            Debug.Log("mm payCodes init finish");

        }

    }

    /// <summary>
    /// Calls getAdSwitch first, then stores the int returned by getAdSwitch1 as KeyAd.
    /// </summary>
    IEnumerator GetAdSwitch()
    {
        yield return new WaitForSeconds(0.5f);
        print("get hb Switch  a============");
        s_jo.CallStatic("getAdSwitch");
        int adSwitch = s_jo.CallStatic<int>("getAdSwitch1");
        KeyAd = adSwitch;
        print("get ad Switch  b=" + adSwitch);

    }

    /// <summary>
    /// Acts only when KeyHb is already 1. A HeiBao count under 10 keeps it at 1; otherwise it is
    /// cleared and blackClose1 is called. HeiBao reads 0 when missing, for example after Awake's
    /// daily delete.
    /// </summary>
    IEnumerator GetBlackSwitch()
    {
        yield return new WaitForSeconds(3f);
        s_jo.CallStatic("getAdSwitch");
        s_jo.CallStatic("getBlackSwitch");
        if(KeyHb==1)
        {
            if(PlayerPrefs.GetInt("HeiBao") < 10) 
            {
                KeyHb = 1;
            
            }
            else
            {
                KeyHb = 0;
                s_jo.CallStatic("blackClose1");
            }
            
        }
    }

    /// <summary>
    /// Runs 3 s after Start, after GetAdSwitch has set KeyAd, unless SwitchPay has changed it since.
    /// Only the value 1 shows the push ad.
    /// </summary>
    IEnumerator OpenPushAd()
    {
        yield return new WaitForSeconds(3f);
        if (KeyAd == 1)
        {
            s_jo.CallStatic("showPushAd");
            print("=====Open显示内推");
        }
    }

    public void RangeAd()
    {
        // With int arguments Range excludes the maximum, so a is 0, 1 or 2, and endPushAd runs on
        // about one call in three when KeyAd is nonzero.
        int a = UnityEngine.Random.Range(0, 3);
        print("======走没走是几==" + a);
        if (KeyAd != 0 && a == 2)
        {

            s_jo.CallStatic("endPushAd");
            print("======显示内推");
        }
        
    }


    /// <summary>
    /// Throws FormatException when b is not an integer. Any nonzero value enables Show_Ad and
    /// RangeAd, but OpenPushAd needs exactly 1.
    /// </summary>
    public void SwitchPay(string b)

    {
        print("==========+++++++++==call set ad switchUnity" + b);
        KeyAd = int.Parse(b);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            // P erases every saved key, including AllDay, so the next launch counts as a new day.
            PlayerPrefs.DeleteAll();
            print("xingbuxing");
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            // O adds 5000 to TOTAL_CASH, counting from 0 when the key is absent.
            PlayerPrefs.SetInt("TOTAL_CASH", PlayerPrefs.GetInt("TOTAL_CASH", 0) + 5000);
        }

    }

    /// <summary>
    /// Uses m_payCode, m_mmF and m_target, which must be set first. The indexer throws
    /// KeyNotFoundException for an item with no code. Only mmFunc.order_n sends a request; other
    /// values are only logged.
    /// </summary>
    public void mmHandle()
    {
        print("dasdas");
        string payCode = s_payCodes[m_payCode];
        print("duanle");
        if (payCode == null || payCode == "")

        {

            Debug.LogError("get item id error!!!!");

            return;

        }
        print("dsadasdasd");
        if (m_target == null)

        {

            // When no target is set, this object is used; in this method m_target only feeds the
            // log line below.
            m_target = this.gameObject;

        }
        print("dsadasdasd");
        string func = m_mmF.ToString();

        Debug.Log("mm function name : " + func + "!!!!");

        Debug.Log("item id : " + payCode);

        Debug.Log("callBack object name : " + m_target.name);

        Debug.Log("buy count : " + m_count);

        switch (m_mmF)

        {

            case mmFunc.order_n:

                // Only the pay code is passed to order_pay; m_count and m_target are logged but
                // not sent.
                s_jo.CallStatic("order_pay", payCode);

                break;

        }

    }



    /// <summary>
    /// Compares the returned message with the four codes stored in s_payCodes. Any other text
    /// reaches the last branch, which logs it together with msg. msg.Equals throws if msg is null.
    /// </summary>
    public void OnOrderSuccess(String msg)

    {

        print(msg);

        if (msg.Equals("MM_PAYCODE_ITEM1"))
        {
            print("========给望远镜");
        }
        else if (msg.Equals("MM_PAYCODE_ITEM2"))
        {
            print("========给屏息");
        }
        else if (msg.Equals("MM_PAYCODE_ITEM3"))
        {
            print("========给子弹");
        }
        else if (msg.Equals("MM_PAYCODE_ITEM4"))
        {
            print("========解锁关卡");
        }
        else
        {
            print("=======掉单 "+msg);
        }

    }

}
