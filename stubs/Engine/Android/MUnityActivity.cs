// Stand-in for the game's Android activity com.wonder.utils.MUnityActivity: a permission request is
// granted, answered "YES" to the named object and method on the next frame.
using com.unity3d.player;

namespace com.wonder.utils
{
    public class MUnityActivity
    {
        public void RequestPermission(string objectName, string methodName)
        {
            UnityPlayer.UnitySendMessage(objectName, methodName, "YES");
        }
    }
}
