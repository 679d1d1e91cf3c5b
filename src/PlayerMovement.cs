/*
 * Drives a 2D rigidbody horizontally from the A and D keys at a fixed speed, leaving its vertical
 * velocity alone.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float Speed;
    float movex;

    // Use this for initialization
    void Start()
    {
        Speed = 5.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // A is checked first and returns early, so holding both keys moves left.
        if (Input.GetKey(KeyCode.A))
        {
            movex = -1.0f;
            return;
        }

        if (Input.GetKey(KeyCode.D))
        {
            movex = 1.0f;
            return;
        }

        movex = 0;
    }

    void FixedUpdate()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(movex * Speed, GetComponent<Rigidbody2D>().velocity.y);
    }
}
