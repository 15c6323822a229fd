/*
 * Stands in for Unity's Android bridge (UnityEngine.AndroidJavaClass, AndroidJavaObject) and the
 * native activity behind it. The activity's PlayRewardVideo plays no video: after a video's time of
 * game time it answers as the native side does, UnitySendMessage to the scene's receiver object.
 */
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private const string Activity = "com.unity3d.player.UnityPlayerActivity";
        private const float RewardVideoSeconds = 3f;

        private readonly string m_ClassName;

        internal AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (m_ClassName != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity")
            {
                throw new MissingFieldException(m_ClassName, fieldName);
            }
            return (FieldType)(object)new AndroidJavaObject(Activity);
        }

        public void Call(string methodName, params object[] args)
        {
            if (m_ClassName != Activity || methodName != "PlayRewardVideo")
            {
                throw new MissingMethodException(m_ClassName, methodName);
            }
            Engine.After(RewardVideoSeconds, () => UnitySendMessage("UnityMessageReceiver", "ReceiveAppMessage", "RewardVideoFinished"));
        }

        public void Dispose()
        {
        }

        private static void UnitySendMessage(string objectName, string methodName, string message)
        {
            var receiver = GameObject.Find(objectName);
            if (receiver == null)
            {
                Debug.Log("UnitySendMessage: object " + objectName + " not found");
                return;
            }
            receiver.SendMessage(methodName, message);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
