/*
 * Logs every message from the host app and reports each one as a finished reward video.
 */
using UnityEngine;

public class UnityMessageReceiver : MonoBehaviour {
    public void ReceiveAppMessage(string msg)
    {
        Debug.LogError("[UnityMessageReceiver]ReceiveAppMessage: " + msg);
        GameEntry.Advertisement.OnRewardVideoFinished("");
    }

    public void CallApp(){

    }
}
