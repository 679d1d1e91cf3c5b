using System.IO;
using UnityEngine;

public class ScreenShotCapture : MonoBehaviour
{
    public CaptureFinishDel captureFinish;

    /// <summary>
    /// Saves the picture where GameDataManager.getLevelSprite reads it, then hands it on as a
    /// sprite.
    /// </summary>
    public void zipAndSave(int levelIndex, Texture2D texture)
    {
        string folder = Application.persistentDataPath + "/screenshot";
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(folder + "/Level_" + levelIndex + ".png", texture.EncodeToPNG());

        if (captureFinish != null)
        {
            captureFinish(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }
    }
}
