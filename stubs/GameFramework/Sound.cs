// Replaces the GameFramework / UnityGameFramework (UGF) framework's Sound component: there is no audio device, so a
// sound is played by logging it in its group, unless the group is muted. Written from the callers in src/, not
// from the framework's source.
using System.Collections.Generic;
using GameFramework;
using GameFramework.Sound;
using UnityEngine;

namespace GameFramework.Sound
{
    public interface ISoundGroup
    {
        bool Mute { get; set; }

        float Volume { get; set; }
    }

    public sealed class PlaySoundParams
    {
        public int Priority { get; set; }

        public bool Loop { get; set; }

        public float VolumeInSoundGroup { get; set; }

        public float FadeInSeconds { get; set; }

        public float SpatialBlend { get; set; }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class SoundComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, SoundGroup> m_SoundGroups = new Dictionary<string, SoundGroup>();
        private int m_Serial;

        /// <summary>
        /// Returns the serial id of the sound.
        /// </summary>
        public int PlaySound(string soundAssetName, string soundGroupName, int priority, PlaySoundParams playSoundParams, Entity bindingEntity, object userData)
        {
            ISoundGroup soundGroup = GetSoundGroup(soundGroupName);
            if (!soundGroup.Mute)
            {
                Debug.Log(Utility.Text.Format("[Sound] {0} plays {1}{2} at volume {3}", soundGroupName, soundAssetName,
                    playSoundParams.Loop ? " (loop)" : string.Empty, soundGroup.Volume * playSoundParams.VolumeInSoundGroup));
            }

            return ++m_Serial;
        }

        public void StopSound(int serialId, float fadeOutSeconds)
        {
            Debug.Log(Utility.Text.Format("[Sound] stops sound {0}", serialId));
        }

        /// <summary>
        /// A group is made on its first use.
        /// </summary>
        public ISoundGroup GetSoundGroup(string soundGroupName)
        {
            if (!m_SoundGroups.TryGetValue(soundGroupName, out SoundGroup soundGroup))
            {
                soundGroup = new SoundGroup();
                m_SoundGroups.Add(soundGroupName, soundGroup);
            }

            return soundGroup;
        }

        private sealed class SoundGroup : ISoundGroup
        {
            public bool Mute { get; set; }

            public float Volume { get; set; } = 1f;
        }
    }
}
