using UnityEngine;

public class GameEdges : MonoBehaviour
{
    void Start()
    {
	
    }
	
    void Update()
    {
	
    }

    /// <summary>
    /// when game edges meet with character, execute the logic for character meet edges
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only colliders tagged "Character" trigger a loss; all other objects pass through.
        string tag = other.tag;
        if (!string.IsNullOrEmpty(tag) && tag.Equals("Character"))
        {
            GameController.instance.onCharacterMeetEdges(other.gameObject, gameObject);
        }
    }
}
