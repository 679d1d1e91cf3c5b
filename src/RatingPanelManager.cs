using UnityEngine;

/// <summary>
/// The panel in the RatingCanvas prefab: star buttons set the grade, OK reports it and close hides
/// the canvas.
/// </summary>
public class RatingPanelManager : MonoBehaviour
{
    public static RatingPanelManager Instance;

    public int grade;
    public OnRatingOkBtnClick ratingBtnClick;
    public OnRatingClose ratingClose;

    void Awake()
    {
        Instance = this;
    }

    public void setGrade(int grade)
    {
        this.grade = grade;
    }

    public void onOkBtnClick()
    {
        if (ratingBtnClick != null)
        {
            ratingBtnClick(grade);
        }
    }

    public void onCloseBtnClick()
    {
        if (ratingClose != null)
        {
            ratingClose();
        }

        RatingPlugins.Instance.DisableRating();
    }
}
