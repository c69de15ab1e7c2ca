using UnityEngine;

/// <summary>
/// An event tracker, such as the one Main holds as tracker.
/// </summary>
public interface ITracker
{
}

public class WonderTracker : ITracker
{
    AndroidJavaObject _ajc = new AndroidJavaObject("com.wonder.unionsdk.UnionSdkUtils");

    /// <summary>
    /// Sends an Umeng event through the native helper with an empty second argument.
    /// </summary>
    public void CallEvent(string _eventName)
    {
        _ajc.CallStatic("UMEvent", _eventName, "");
    }

    public void Init()
    {
    }

    public void OnAppPause()
    {
    }

    public void OnAppStart()
    {
    }
}
