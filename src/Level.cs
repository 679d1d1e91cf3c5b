using UnityEngine;

/// <summary>
/// Sits on each level prefab. LevelInEditor spawns the character and target at their anchors when
/// they are not assigned.
/// </summary>
public class Level : MonoBehaviour
{
    public Character character;
    public Target target;
    public TutorialSetting tutorialSetting;

    public GameObject characterPrefab;
    public GameObject targetPrefab;
    public Transform characterPosition;
    public Transform targetPosition;
}
