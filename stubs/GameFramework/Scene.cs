// Replaces the GameFramework / UnityGameFramework (UGF) framework's Scene component: a scene load builds the scene
// the host registered with the engine, then reports success as an event. Written from the callers in src/, not
// from the framework's source.
using GameFramework;
using GameFramework.Event;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class SceneComponent : GameFrameworkComponent
    {
        public void LoadScene(string sceneAssetName, int priority = 0, object userData = null)
        {
            if (!Engine.LoadScene(sceneAssetName))
            {
                Log.Error(Utility.Text.Format("Can not load scene '{0}'.", sceneAssetName));
                return;
            }

            GameEntry.GetComponent<EventComponent>().Fire(this, new LoadSceneSuccessEventArgs());
        }
    }

    public sealed class LoadSceneSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadSceneSuccessEventArgs).GetHashCode();

        public override int Id => EventId;
    }
}
