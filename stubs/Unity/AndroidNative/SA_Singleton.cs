// Stand-in for Stan's Android Native SA_Singleton<T>: one DontDestroyOnLoad object holding T, made on first use (and again after it was destroyed).
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T FInstance;
    static bool FMade;

    public static T Instance
    {
        get
        {
            if ((Object)FInstance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                Object.DontDestroyOnLoad(go);
                FInstance = go.AddComponent<T>();
                FMade = true;
            }
            return FInstance;
        }
    }

    // True when the instance was made and has since been destroyed.
    public static bool IsDestroyed { get { return FMade && (Object)FInstance == null; } }
}
