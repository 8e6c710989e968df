// Stand-in for the Unity Android player (Java class com.unity3d.player.UnityPlayer): the current
// activity, and UnitySendMessage, which queues a message for the next frame of Engine.PlayFrame.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnityEngine.Engine.mMessages.Add(new[] { gameObjectName, methodName, message });
        }
    }

    public class Activity
    {
        public object getWindow()
        {
            return new object();
        }
    }
}
