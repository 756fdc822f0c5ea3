using UnityEngine;

/// <summary>
/// Scene singleton: Instance is set in Awake, which then calls Init; UnInit runs when the object is
/// destroyed.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
        Init();
    }

    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            UnInit();
            Instance = null;
        }
    }

    protected virtual void Init() { }

    protected virtual void UnInit() { }
}
