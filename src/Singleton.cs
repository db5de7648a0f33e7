using UnityEngine;

/// <summary>
/// One live T for the whole game: the one in the scene, or a new GameObject with one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    #region Fields
    private static T instance;
    #endregion

    #region Properties
    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a new one is found or made.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
    #endregion
}
