// Stand-in for the engine's Java-side player class, through which the Android SDKs answer the game:
// UnitySendMessage delivers a message to a named object on the next frame.
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Engine.Post(() =>
            {
                GameObject target = GameObject.Find(objectName);
                if (target == null)
                {
                    Debug.LogWarning("UnitySendMessage: object " + objectName + " not found");
                    return;
                }
                target.SendMessage(methodName, message);
            });
        }
    }
}
