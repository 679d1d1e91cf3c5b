/*
 * Stores player progress and settings through CustomPlayerPrefs and converts between a global
 * level index and chapter positions. The static constructor creates its own persistent GameObject,
 * so instance exists on first use of the class, and fills chapterAndLevels with ten chapters of
 * ten levels each. Level completion is stored as the ink ratio under a per-level key, with -1
 * meaning no record; isLevelFinish and the unpassed-level searches build on that value. Chapter
 * helpers walk chapterAndLevels from chapter 1 upward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GameDataManager : MonoBehaviour
{
    public static GameDataManager instance;

    /// <summary>
    /// Keys are chapter numbers; the loops index it from 1 to Count, so keys must be consecutive
    /// from 1.
    /// </summary>
    public static Dictionary<int, int> chapterAndLevels = new Dictionary<int, int>();//chapter index and level count

    /// <summary>
    /// The prefix is joined with the level index, for example "LevelUsedInk-12".
    /// </summary>
    public const string KEY_LEVEL_FINISH_PRE = "LevelUsedInk-";
    public const string KEY_GAME_SOUND = "GameSound";
    public const string KEY_GAME_MUSIC = "GameMusic";
    public const string LEVEL_IN_GAME = "LevelInGame";
    public const string KEY_HAS_SHOW_RATE = "HasShowRate";
    public const string KEY_NEED_RATE = "NeedRate";
    public const string KEY_LAST_RATE_DATE = "LastRateDate";
    public const string KEY_3_STAR_COUNT_SINCE_LAST_RATE = "Rate3StarCountSinceLastRate";

    /// <summary>
    /// Runs before first access to any static member; DontDestroyOnLoad keeps the object across
    /// scene changes.
    /// </summary>
    static GameDataManager()
    {
        GameObject gameDataManagerObject = new GameObject();
        instance = gameDataManagerObject.AddComponent<GameDataManager>();
        DontDestroyOnLoad(gameDataManagerObject);

        chapterAndLevels.Add(1, 10);
        chapterAndLevels.Add(2, 10);
        chapterAndLevels.Add(3, 10);
        chapterAndLevels.Add(4, 10);
        chapterAndLevels.Add(5, 10);
        chapterAndLevels.Add(6, 10);
        chapterAndLevels.Add(7, 10);
        chapterAndLevels.Add(8, 10);
        chapterAndLevels.Add(9, 10);
        chapterAndLevels.Add(10, 10);
    }

    /// <summary>
    /// save level used ink
    /// </summary>
    /// <param name="levelIndex"></param>
    /// <param name="usedInk"></param>
    public void finishLevel(int levelIndex, float usedInk)
    {
        // Overwrites unconditionally; GameController calls it only when no record exists or the
        // new ratio is lower.
        CustomPlayerPrefs.SetFloat(KEY_LEVEL_FINISH_PRE + levelIndex, usedInk);
    }

    /// <summary>
    /// judge the level has been finished
    /// </summary>
    /// <param name="levelIndex"></param>
    /// <returns></returns>
    public bool isLevelFinish(int levelIndex)
    {
        // Any positive stored ratio counts as finished; the -1 default for a level with no record
        // does not.
        return getLevelUsedInk(levelIndex) > 0;
    }

    public bool isAllLevelFinish()
    {
        // Checks levels 1 to getLevelCount in order and stops at the first unfinished one.
        for (int i = 1; i <= getLevelCount(); i++)
        {
            if (!isLevelFinish(i))
            {
                return false;
            }
        }
        return true;
    }

    public Sprite getLevelSprite(int levelIndex, int starCount)
    {
        // A saved screenshot is used only with at least one star and an existing file under
        // persistentDataPath/screenshot; otherwise the bundled sprite named by the index is loaded
        // from Resources.
        if (starCount > 0 && File.Exists(Application.persistentDataPath + "/screenshot/Level_" + levelIndex + ".png"))
        {
            byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/screenshot/Level_" + levelIndex + ".png");
            // LoadImage resizes the texture to the image's own dimensions, so the screen-sized
            // allocation is only a starting size.
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.LoadImage(bytes);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        return Resources.Load<Sprite>("LevelScreenShots/" + levelIndex);
    }

    /// <summary>
    /// get level used ink
    /// </summary>
    /// <param name="levelIndex"></param>
    /// <returns></returns>
    public float getLevelUsedInk(int levelIndex)
    {
        // Returns -1 for a level with no record.
        return CustomPlayerPrefs.GetFloat(KEY_LEVEL_FINISH_PRE + levelIndex, -1);
    }

    public int getChapterLevelsCount(int chapterIndex)
    {
        if (chapterAndLevels.ContainsKey(chapterIndex))
        {
            return chapterAndLevels[chapterIndex];
        }

        // Returns -1 for an unknown chapter number.
        return -1;
    }

    /// <summary>
    /// level index is the index of the game
    /// chapter index is the index of the chapter
    /// get the chapter by the level index
    /// </summary>
    /// <param name="levelIndex"></param>
    /// <returns>the index of the chapter</returns>
    public int getChapterByLevelIndex(int levelIndex)
    {
        // Subtracts each chapter's size in turn until the remainder is zero or less; level 23
        // gives 13, 3, -7 and so chapter 3. Indices above the total of 100 return -1.
        int level = levelIndex;
        for (int i = 1; i <= chapterAndLevels.Keys.Count; i++)
        {
            level -= chapterAndLevels[i];
            if (level <= 0)
            {
                return i;
            }
        }

        return -1;
    }

    public int getLevelIndexByChapteAndLevel(int chatper, int levelIndex)
    {
        // Chapter 3, level 4 gives 21 + 4 - 1 = 24.
        return getChapterFirstLevelIndex(chatper) + levelIndex - 1;
    }

    public int getChapterFirstLevelIndex(int chapterIndex)
    {
        int levels = 0;
        // Sums the sizes of earlier chapters, so chapter 3 gives 10 + 10 + 1 = 21.
        for (int i = 1; i < chapterIndex; i++)
        {
            levels += chapterAndLevels[i];
        }

        return levels + 1;
    }

    public int getFirstUnpassLevel(int chapterIndex)
    {
        int firstLevelIndex = getChapterFirstLevelIndex(chapterIndex);
        int chapterLevels = chapterAndLevels[chapterIndex];
        // Returns a 1-based position within the chapter, or 0 when every level in it is finished.
        for (int i = 0; i < chapterLevels; i++)
        {
            if (!isLevelFinish(firstLevelIndex + i))
            {
                return i + 1;
            }
        }

        return 0;
    }

    public int getFirstUnpassChapter()
    {
        for (int i = 0; i < chapterAndLevels.Count; i++)
        {
            for (int j = 0; j < chapterAndLevels[i + 1]; j++)
            {
                // The global index takes ten levels per chapter, matching the sizes set in the
                // static constructor; i = 2, j = 4 gives level 25.
                int levelIndex = i * 10 + j + 1;
                if (!isLevelFinish(levelIndex))
                {
                    return i + 1;
                }
            }
        }

        // Returns chapter 1 when every level is finished.
        return 1;
    }

    public void setGameSound(bool valid)
    {
        // Stored as 1 or 0; the getters treat only 1 as true.
        int validState = System.Convert.ToInt32(valid);
        CustomPlayerPrefs.SetInt(KEY_GAME_SOUND, validState);
    }

    public bool getGameSound()
    {
        // Sound and music default to on when never set.
        return CustomPlayerPrefs.GetInt(KEY_GAME_SOUND, 1) == 1;
    }

    public void setGameMusic(bool valid)
    {
        int validState = System.Convert.ToInt32(valid);
        CustomPlayerPrefs.SetInt(KEY_GAME_MUSIC, validState);
    }

    public bool getGameMusic()
    {
        return CustomPlayerPrefs.GetInt(KEY_GAME_MUSIC, 1) == 1;
    }

    public void setLevelForGameScene(int level)
    {
        CustomPlayerPrefs.SetInt(LEVEL_IN_GAME, level);
    }

    public int getLevelForGameScene()
    {
        // Defaults to level 1 when no level has been chosen.
        return CustomPlayerPrefs.GetInt(LEVEL_IN_GAME, 1);
    }

    /// <summary>
    /// get level count
    /// </summary>
    /// <returns></returns>
    public int getLevelCount()
    {
        int levels = 0;
        for (int i = 1; i <= chapterAndLevels.Keys.Count; i++)
        {
            levels += chapterAndLevels[i];
        }

        return levels;
    }

    public void setHasShowRate(bool has)
    {
        int validState = System.Convert.ToInt32(has);
        CustomPlayerPrefs.SetInt(KEY_HAS_SHOW_RATE, validState);
    }

    public bool hasShowRate()
    {
        // Defaults to false, while needRate defaults to true.
        return CustomPlayerPrefs.GetInt(KEY_HAS_SHOW_RATE, 0) == 1;
    }

    public void setNeedRate(bool need)
    {
        int validState = System.Convert.ToInt32(need);
        CustomPlayerPrefs.SetInt(KEY_NEED_RATE, validState);
    }

    public bool needRate()
    {
         return CustomPlayerPrefs.GetInt(KEY_NEED_RATE, 1) == 1;
    }

    public void setLastRateDate(string date)
    {
        CustomPlayerPrefs.SetString(KEY_LAST_RATE_DATE, date);
    }

    public string getLastRateDate()
    {
        // Returns null when no date has been stored.
        return CustomPlayerPrefs.GetString(KEY_LAST_RATE_DATE, null);
    }

    /// <summary>
    /// set 3 star game count since last rate
    /// </summary>
    /// <param name="count"></param>
    public void set3StarCountSinceLastRate(int count)
    {
        CustomPlayerPrefs.SetInt(KEY_3_STAR_COUNT_SINCE_LAST_RATE, count);
    }

    /// <summary>
    /// get 3 star game count since last rate
    /// </summary>
    /// <returns></returns>
    public int get3StarCountSinceLastRate()
    {
        // Defaults to 0 when never set.
        return CustomPlayerPrefs.GetInt(KEY_3_STAR_COUNT_SINCE_LAST_RATE, 0);
    }

    /// <summary>
    /// get current date string like 20171023
    /// </summary>
    /// <returns></returns>
    public static string getDateString()
    {
        DateTime now = System.DateTime.Now;
        return now.ToString("yyyyMMdd");
    }
}
