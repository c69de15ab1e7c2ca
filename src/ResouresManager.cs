using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Cache of loaded assets keyed by their Resources path, kept across scenes.
/// </summary>
public class ResouresManager : MonoBehaviour
{
    private static ResouresManager instance;
    public Dictionary<string, UnityEngine.Object> resAssetDic = new Dictionary<string, UnityEngine.Object>();

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }


    public static ResouresManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("ResouresManager").AddComponent<ResouresManager>();
        }
        return instance;
    }

    private void AddRes(string key, Object res)
    {
        // The first asset stored under a key wins, and later ones are ignored.
        if (!resAssetDic.ContainsKey(key))
        {
            resAssetDic.Add(key, res);
        }
    }

    public void RemoveRes(string key)
    {
        if (resAssetDic.ContainsKey(key))
        {
            resAssetDic.Remove(key);
            // The cached prefabs are GameObjects, which UnloadAsset refuses; dropping the reference
            // lets UnloadUnusedAssets free them.
            Resources.UnloadUnusedAssets();
        }
    }


    /// <summary>
    /// Returns null for an unknown key.
    /// </summary>
    public Object GetRes(string key)
    {
        Object res;
        if (resAssetDic.TryGetValue(key,out res))
        {
            return res;
        }
        else
        {
            return null;
        }
    }

    public void LoadResAsync(List<string> paths, System.Action<ResLoadResult> callBack)
    {
        // An empty list returns without invoking callBack.
        if (paths.Count <= 0)
        {
            Debug.Log("res arr is null");
            return;
        }
        StartCoroutine(DoLoadResAsync(paths, callBack));

    }


    private IEnumerator DoLoadResAsync(List<string> paths, System.Action<ResLoadResult> callBack)
    {
        ResLoadResult result = new ResLoadResult();
        result.total = paths.Count;
        for (int i = 0; i < paths.Count; i++)
        {
            // Paths that are already cached wait one frame and are counted in neither success nor
            // fail. For example, with 3 paths where one is cached, one loads and one is missing,
            // the result is total 3, success 1 and fail 1.
            if (resAssetDic.ContainsKey(paths[i]))
            {
                yield return 0;
                continue;
            }
            // Loads as GameObject, so a path to another asset type is recorded in fail.
            ResourceRequest req = Resources.LoadAsync<GameObject>(paths[i]);
            yield return req;
            if (req.isDone && req.asset != null)
            {
                result.success.Add(paths[i]);
                AddRes(paths[i], req.asset);
                Debug.Log("加载成功:" + paths[i]+",asset:"+ resAssetDic[paths[i]]);
            }
            else
            {
                result.fail.Add(paths[i]);
            }
        }
        // Invoked once, after every path has been handled. It is never invoked if this object is
        // destroyed while the coroutine is running.
        callBack.Invoke(result);
    }
}

public class ResLoadResult
{
    public int total = 0;
    public List<string> success = new List<string>();
    public List<string> fail = new List<string>();
    /// <summary>
    /// Returns false for paths that were already cached before the load.
    /// </summary>
    public bool IsLoadSuccess(string key)
    {
        if (success.Contains(key))
        {
            return true;
        }
        return false;
    }
}
