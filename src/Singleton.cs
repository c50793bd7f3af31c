using UnityEngine;

/// <summary>
/// Base of a script that the scene holds once: Instance is that one, created when there is none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<T>();
            if (instance == null)
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}
