/*
 * Caches the object's Rigidbody2D in a public field during Awake for use through this component.
 */
using UnityEngine;

public class Character : MonoBehaviour
{

    public Rigidbody2D rigidbody2D;

    void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }
}
