/// <summary>
/// Callback types used by CoroutineHelper, one with no arguments and one generic form with one
/// argument.
/// </summary>
public class Delegates
{
    public delegate void CallBackWith1Params<T>(T p1);

    public delegate void CommonCallBack();
}
