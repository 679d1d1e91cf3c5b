using UnityEngine;

public class ScreenShotImageHelper : MonoBehaviour {
    // Use this for initialization
    void Start () {
        //根据屏幕宽度计算出高度
        float width = GetComponent<UnityEngine.UI.Image>().rectTransform.sizeDelta.x;
        // A width of 900 gives a height of 1600, a 9:16 portrait shape.
        float height = width * (16f/9f); //因为截产品的图为16:9,所有铺满16:9的全屏,但实际屏幕可能不足。
        GetComponent<UnityEngine.UI.Image>().rectTransform.sizeDelta = new Vector2(width, height);
    }
	
	// Update is called once per frame
	void Update () {
		
	}


   
}
