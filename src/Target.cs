using UnityEngine;

public class Target : MonoBehaviour
{
    /// <summary>
    /// when target meets with character, execute the logic for character meet target
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only colliders tagged "Character" win the level; all other objects pass through.
        string tag = other.tag;
        if (!string.IsNullOrEmpty(tag) && tag.Equals("Character"))
        {
            GameController.instance.onCharacterMeetTarget(other.gameObject, gameObject);
        }
    }
}
