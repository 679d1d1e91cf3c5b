/*
 * Makes sure the Level on this object has a character and a target, spawning each from its prefab
 * under its position anchor if it is missing, then sizes both from the shared Adjustment scales.
 * Because of ExecuteInEditMode, the sizing also repeats every Update while editing outside play
 * mode, so scale changes show up live in the scene.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelInEditor : MonoBehaviour
{
    public Level level;

    private void Awake()
    {
        // The inspector value is always replaced here, so this object must also carry a Level
        // component.
        level = GetComponent<Level>();

        if (level.character == null)
        {
            var character =
                Instantiate(level.characterPrefab, level.characterPosition.position, Quaternion.identity);
            level.character = character.GetComponent<Character>();
            level.character.name = "Character";

            // Parenting and then zeroing localPosition pins the spawned object onto its anchor, so
            // it follows when the anchor is moved.
            level.character.transform.parent = level.characterPosition.transform;
            level.character.transform.localPosition = Vector3.zero;
        }

        if (level.target == null)
        {
            var target = Instantiate(level.targetPrefab, level.targetPosition.position, Quaternion.identity);
            level.target = target.GetComponent<Target>();
            level.target.name = "Target";

            level.target.transform.parent = level.targetPosition.transform;
            level.target.transform.localPosition = Vector3.zero;
        }
    }

    private void Start()
    {
        updateCATSize();
    }

    private void Update()
    {
        if (Application.isEditor && Application.isPlaying == false)
        {
            UpdateOnEditor();
        }
    }

    private void UpdateOnEditor()
    {
        updateCATSize();
    }

    public void updateCATSize()
    {
        var characterScale = Adjustment.instance.characterScale;
        var targetScale = Adjustment.instance.targetScale;
        level.character.transform.localScale = new Vector3(characterScale, characterScale, characterScale);
        level.target.transform.localScale = new Vector3(targetScale, targetScale, targetScale);
    }
}
