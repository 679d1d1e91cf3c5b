/*
 * Moves a pen sprite along dashed-line sprites as a drawing tutorial. Start turns each dashed
 * sprite into a path of points through DashedHandler, then puts the pen on the first point and
 * hides it. PlayTutorialByIndex moves the pen along one path with iTween. In continuous mode, the
 * completion message goes to OnMoveToEnd, which waits intervalTime before the next clip. In edit
 * mode, Update only keeps isRevert the same size as allDashed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 虚线板上运笔的动画控制，通过点的坐标位置
/// </summary>
[ExecuteInEditMode]
public class TutorialSetting : MonoBehaviour
{
    //数据设置
    [Header("提示标记")]
    public TutorialType tutorialType;
    [Header("这里放置所有的虚线图片")] 
    public SpriteRenderer[] allDashed;
    [Header("播放动画的方向是否要反向")] 
    public bool[] isRevert;
    [Header("动画与动画间的间隔时间")] 
    public float intervalTime;
    [Header("每个动画播放的时间")] 
    public float clipTime;

    //公共变量
    [HideInInspector]
    public GameObject penPicture;
    [HideInInspector]
    public int totalPathPoints;
    /// <summary>
    /// Static, so every instance shares it; Start and a stop reset it to 0.
    /// </summary>
    [HideInInspector]
    public static int currentAniIndex;


    //内部私有变量
    private List<Vector3[]> allPath;
    private Hashtable args;

    // Use this for initialization
    void Start()
    {
        //编辑模式下直接关闭组件就行
        if (Application.isEditor && !Application.isPlaying)
        {
            return;
        }

        //初始化
        allPath = new List<Vector3[]>();
        currentAniIndex = 0;
        for (int i = 0; i < allDashed.Length; i++)
        {
            Vector2[] positions = DashedHandler.getDashedPositionFromSprite(allDashed[i]);
            totalPathPoints += positions.Length;
            Vector3[] paths = new Vector3[positions.Length];
            for (int j = 0; j < positions.Length; j++)
            {
                //正序 or 倒序
                if (isRevert[i])
                {
                    // A true flag keeps the sprite's point order; false reverses it, so points
                    // p0,p1,p2 become p2,p1,p0.
                    paths[j] = new Vector3(positions[j].x, positions[j].y, 0);
                }
                else
                {
                    paths[j] = new Vector3(positions[positions.Length - 1 - j].x,
                        positions[positions.Length - 1 - j].y, 0);
                }
            }

            allPath.Add(paths);
        }

        args = new Hashtable();


        //设置画笔的坐标为第一序列的第一个点
        penPicture.transform.position = allPath[0][0];
        penPicture.AddComponent<PenController>().moveToEnd += OnMoveToEnd;
        penPicture.SetActive(false);
    }

    //编辑器下需要实时监测数据的异常需求
    void UpdateOnEditor()
    {
        // Resizes while keeping the existing flags: 3 flags with 5 sprites keeps the 3 and adds
        // two false, and 5 flags with 3 sprites keeps the first 3.
        if (isRevert.Length != allDashed.Length)
        {
            bool[] old = isRevert;
            isRevert = new bool[allDashed.Length];
            for (int i = 0;
                i < allDashed.Length && i < old.Length;
                i++)
            {
                isRevert[i] = old[i];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            UpdateOnEditor();
            return;
        }

        //游戏中强行打断了浏览
        if (Input.GetMouseButtonDown(1))
        {
            StopCurrentTutorial();
        }
    }

    public void StartTutorial()
    {
        PlayTutorialByIndex(0, true);
    }

    /// <summary>
    /// 播放下一个动画,有些时候只需要浏览一遍,所以完成之后就不需要回调
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isContinuous"></param>
    public void PlayTutorialByIndex(int index, bool isContinuous)
    {
        //参数问题
        if (index < 0 || index >= allDashed.Length)
        {
            Debug.LogError("animation index out of range,please check again!");
            return;
        }

        penPicture.SetActive(true);

        // The args table is shared and cleared after each MoveTo, because Hashtable.Add throws
        // when a key already exists.
        args.Add("name", "tutorialclip" + index);
        args.Add("path", allPath[index]);
        args.Add("time", clipTime);
        args.Add("easetype", iTween.EaseType.linear);

        if (isContinuous)
        {
            // iTween sends OnMoveToEnd to the pen object when the clip ends; when isContinuous is
            // false, the pen simply stays at the end of the path.
            args.Add("oncomplete", "OnMoveToEnd");
            args.Add("oncompletetarget", penPicture);
        }

        iTween.MoveTo(penPicture, args);
        args.Clear();
    }

    public void StopCurrentTutorial()
    {
        // Only stops a clip whose name was built from the same index.
        iTween.StopByName("tutorialclip" + currentAniIndex);
        // Hiding the pen also stops the wait between clips, which runs on it.
        penPicture.SetActive(false);
        currentAniIndex = 0;
    }

    IEnumerator OnMoveToEnd(int currenAni)
    {
        // With 2 sprites, index 0 or 1 plays after the wait, while 2 hides the pen and resets the
        // index.
        if (currenAni < allDashed.Length)
        {
            //动画与动画间的等待时间
            yield return new WaitForSeconds(intervalTime);
            PlayTutorialByIndex(currenAni, true);
        }
        else
        {
            penPicture.SetActive(false);
            currentAniIndex = 0;
        }
    }
}
