using UnityEngine;

/// <summary>
/// Shared sizes for every level's character and target. Runs in edit mode too, so LevelInEditor
/// can read instance while editing.
/// </summary>
[ExecuteInEditMode]
public class Adjustment : MonoBehaviour
{
    public static Adjustment instance;

    public float characterScale = 1;
    public float targetScale = 1;

    void Awake()
    {
        instance = this;
    }
}
