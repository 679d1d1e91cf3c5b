/*
 * Keeps the listed objects alive across scene loads the first time any DontDestroyManager wakes.
 * Any later instance, for example when that scene loads again, destroys its own listed objects, so
 * only the first set survives.
 */
using UnityEngine;

public class DontDestroyManager : MonoBehaviour
{
    public GameObject[] DontDestroyObjects;
    /// <summary>
    /// Static, so one flag is shared by all instances for the whole run.
    /// </summary>
    private static bool isExist = false;

    void Awake()
    {

        if (!isExist)
        {
            for (int i = 0; i < DontDestroyObjects.Length; i++)
            {
                DontDestroyOnLoad(DontDestroyObjects[i]);
            }

            isExist = true;
        }
        else
        {
            for (int i = 0; i < DontDestroyObjects.Length; i++)
            {
                DestroyImmediate(DontDestroyObjects[i]);
            }
        }
    }
}
