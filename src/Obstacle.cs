using UnityEngine;

/// <summary>
/// Held still from Start until ObstacleManager releases obstacles of its type.
/// </summary>
public class Obstacle : MonoBehaviour
{
    public ObstacleType obstacleType;

    public void Start()
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
    }

    public void Update()
    {
    }

    public void release()
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }
}
