/*
 * Shows the dialog by activating its own game object; nothing here hides it again.
 */
using UnityEngine;

public class FailDialog : MonoBehaviour
{
    public void show()
    {
        gameObject.SetActive(true);
    }
}
