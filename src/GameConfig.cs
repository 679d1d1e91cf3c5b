/// <summary>
/// Plain settings for ads, hints and rating prompts.
/// </summary>
public static class GameConfig
{
    public static int show_ad_min_level = 10;
    public static int Ad_level_interval = 3;
    public static int retry = 3;
    public static int score_first = 5;
    public static int score_interval = 3;

    public const string GAME_APPSTORE_URL = "market://details?id=com.example.drawline";
}
