using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    public static ObstacleManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Releases every live obstacle of the given type so it starts to fall.
    /// </summary>
    public void activeObstacle(ObstacleType type)
    {
        foreach (Obstacle obstacle in FindObjectsOfType<Obstacle>())
        {
            if (obstacle.obstacleType == type)
            {
                obstacle.release();
            }
        }
    }
}
