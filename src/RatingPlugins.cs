/*
 * Builds one persistent object holding the RatingCanvas prefab when the game loads, reachable
 * through Instance. ShowRating turns the canvas on, and DisableRating stores the panel's grade,
 * runs any close callback, then hides the canvas.
 */
using UnityEngine;

public class RatingPlugins : MonoBehaviour
{
    private static RatingPlugins _instance;
    public static RatingPlugins Instance => _instance;

    [RuntimeInitializeOnLoadMethod]
    static void InitRatingPlugins()
    {
        GameObject go = new GameObject();
        DontDestroyOnLoad(go);
        go.name = "RatingPlugins";
        _instance = go.AddComponent<RatingPlugins>();

        _instance.ratingCanvas =
            Instantiate(Resources.Load<GameObject>("RatingCanvas"));
        _instance.ratingCanvas.transform.SetParent(go.transform);
    }

    public GameObject ratingCanvas;
    public OnRatingPanelCloseClick closeClick;
    public int grade;

    private void Awake()
    {
    }


    void Start()
    {
    }

    public void DisableRating()
    {
        // The grade is copied before the callback runs, so handlers read the latest value.
        grade = RatingPanelManager.Instance.grade;
        if (closeClick != null)
        {
            closeClick();
        }

        this.ratingCanvas.SetActive(false);
    }

    public void ShowRating()
    {
        this.ratingCanvas.SetActive(true);
    }
}
