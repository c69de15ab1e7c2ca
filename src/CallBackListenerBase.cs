/*
 * Base for native-SDK callback receivers. Create makes a new persistent GameObject and adds T. T's
 * Awake runs during AddComponent, renames the object to GAME_OBJECT_NAME so native code can reach
 * it by name, and sets the log prefix to T's name. Each Create call makes another GameObject.
 */
using UnityEngine;
using System;

/// 用于各平台sdk的回调监听类（单例）
public abstract class CallBackListenerBase<T> : MonoBehaviour where T : CallBackListenerBase<T>
{
    /// 名字要和写回调Card的物体名相同 
    public abstract string GAME_OBJECT_NAME { get; }

    public static T Create()
    {
        GameObject go = new GameObject("CallBackListenerBase");
        DontDestroyOnLoad(go);
        return go.AddComponent<T>();
    }

    /// MonoBehaviour virtual
    protected virtual void Awake()
    {
        typeName = typeof(T).Name;

        Log("[Awake]");
        gameObject.name = GAME_OBJECT_NAME;
    }
    private string typeName;
    protected virtual void Log(string msg) { Debug.Log(DateTime.Now.ToString() + " [" + typeName + "] - " + msg); }
}
