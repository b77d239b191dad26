/*
 * Static wrapper that returns Unity's Application.persistentDataPath folder.
 */
using UnityEngine;

public class BMG_ApplicationPersistentDataPath : MonoBehaviour
{
    public static string GetSharedApplicationPersistentDataPath()
    {
        return UnityEngine.Application.persistentDataPath;
    }
}
