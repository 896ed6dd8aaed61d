using UnityEngine;

/// <summary>
/// The one live instance of T, found in the scene or made on a new object when there is none. The
/// kept instance lives across scene loads; a later copy removes itself.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    // Named and tagged after its type, like the scene's own, so the menu still
                    // removes it.
                    instance = new GameObject(typeof(T).Name) { tag = typeof(T).Name }.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
