/// <summary>
/// Static ink conversions: tutorial path points cost 2.5 each (truncated) and line vertices cost 2
/// each. A used-ink share maps to 1 to 3 stars, or to -1 if it is negative.
/// </summary>
public class InkHelper
{

    public static int TutorialPathPointToInk(int tutorialPathPoints)
    {
        return (int)(tutorialPathPoints * 2.5);
    }

    public static int usedInkToStars(float usedInk)
    {
        if (usedInk < 0)
            return -1;
            
        var limit = 1 - usedInk;
        if (limit > 0.66)
        {
            return 3;
        }
        else if (limit > 0.33)
        {
            return 2;
        }
        return 1;
    }

    public static int drawingManagerLineToInk(int lineCount)
    {
        return lineCount * 2;
    }
}
