using UnityEngine;
using StartScene;

public class ReturnBarAdjuster : MonoBehaviour
{
    public int UIdown = 27;

    // Start is called before the first frame update
    void Start()
    {
        // Shifts down by UIdown world units once at start, only on the notched-device flag.
        if (GlobalConfig.IS_IPHONEX)
        {
            transform.position += Vector3.down * UIdown; //地理坐标向下移动
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
