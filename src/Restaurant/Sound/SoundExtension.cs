/*
 * Extension methods on SoundComponent that look up audio rows by id in the DRAudio table and play
 * them, either as one looping background track or as one-shot sounds. The current music is tracked
 * in a single static serial id shared by every caller, so PlayMusic stops the previous track first
 * and StopMusic clears the id. The remaining methods read or set mute and volume on a named sound
 * group, logging a warning and returning a fallback when the name is empty or the group is not
 * found.
 */
using UnityEngine;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;
using GameFramework.Sound;

namespace Restaurant.Sound
{
    public static class SoundExtension
    {
        /// <summary>
        /// 声音的类型，对应到声音表格
        /// </summary>
        public enum Type
        {
           
            click = 100,
            upgrade = 101,
            money=102,
            coin=103,
            enter=104
        }
        public static int PlayMusic(this SoundComponent soundComponent, int audioId, object userData = null)
        {
            // Stopping first keeps at most one tracked music serial; otherwise the earlier track's
            // id would be overwritten and StopMusic could no longer reach it.
            StopMusic(soundComponent);

            // Load music config
            DRAudio musicAudio = GameEntry.DataTable.GetDataTable<DRAudio>().GetDataRow(audioId);
            if (musicAudio == null)
            {
                Log.Warning("Can not load music '{0}' from data table.", audioId.ToString());
                // Returns -1, the same value s_MusicSerialId holds after the StopMusic call above.
                return -1;
            }
           
            PlaySoundParams mus = new PlaySoundParams
            {
                Priority = 64,
                Loop = true,
                VolumeInSoundGroup = 0.4f,
                FadeInSeconds = FadeVolumeDuration,
                SpatialBlend = 0f
            };
            // The serial id is stored before returning so a later StopMusic can fade out this
            // exact track.
            s_MusicSerialId = soundComponent.PlaySound(musicAudio.AssetPath, "BackgroundMusic", Constant.AssetPriority.MusicAsset, mus, null, userData);

            return s_MusicSerialId;
        }

        public static void StopMusic(this SoundComponent soundComponent)
        {
            // A negative id means no music is tracked, so repeated calls do nothing.
            if (s_MusicSerialId < 0)
            {
                return;
            }
            // Fades out over the same one second used to fade music in.
            soundComponent.StopSound(s_MusicSerialId, FadeVolumeDuration);
            s_MusicSerialId = -1;
        }

        /// <summary>
        /// Returns null rather than a serial id when the id has no table row; these sounds are not
        /// tracked, so nothing here stops them.
        /// </summary>
        public static int? PlaySound(this SoundComponent soundComponent, int soundId, Entity bindingEntity = null, object userData = null)
        {
            DRAudio soundAudio = GameEntry.DataTable.GetDataTable<DRAudio>().GetDataRow(soundId);
            if (soundAudio == null)
            {
                Log.Warning("Can not load sound '{0}' from data table.", soundId.ToString());
                return null;
            }
            PlaySoundParams sou = new PlaySoundParams
            {
                Priority = 64,
                Loop = false,
                VolumeInSoundGroup = 1f,
                SpatialBlend = 0f
            };
            return soundComponent.PlaySound(soundAudio.AssetPath, "Sound", Constant.AssetPriority.SoundAsset, sou, bindingEntity, userData);
        }

        public static bool IsMuted(this SoundComponent soundComponent, string soundGroupName)
        {
            // An empty or unknown group name counts as muted, so callers treat it as silent.
            if (string.IsNullOrEmpty(soundGroupName))
            {
                Log.Warning("Sound group is invalid.");
                return true;
            }

            ISoundGroup soundGroup = soundComponent.GetSoundGroup(soundGroupName);
            if (soundGroup == null)
            {
                Log.Warning("Sound group '{0}' is invalid.", soundGroupName);
                return true;
            }

            return soundGroup.Mute;
        }

        public static void Mute(this SoundComponent soundComponent, string soundGroupName, bool mute)
        {
            if (string.IsNullOrEmpty(soundGroupName))
            {
                Log.Warning("Sound group is invalid.");
                return;
            }

            ISoundGroup soundGroup = soundComponent.GetSoundGroup(soundGroupName);
            if (soundGroup == null)
            {
                Log.Warning("Sound group '{0}' is invalid.", soundGroupName);
                return;
            }

            soundGroup.Mute = mute;
        }

        public static float GetVolume(this SoundComponent soundComponent, string soundGroupName)
        {
            if (string.IsNullOrEmpty(soundGroupName))
            {
                Log.Warning("Sound group is invalid.");
                // Invalid groups read as volume 0, consistent with IsMuted reporting them as
                // muted.
                return 0f;
            }

            ISoundGroup soundGroup = soundComponent.GetSoundGroup(soundGroupName);
            if (soundGroup == null)
            {
                Log.Warning("Sound group '{0}' is invalid.", soundGroupName);
                return 0f;
            }

            return soundGroup.Volume;
        }

        /// <summary>
        /// No clamping is done here; the volume is passed to the group as given.
        /// </summary>
        public static void SetVolume(this SoundComponent soundComponent, string soundGroupName, float volume)
        {
            if (string.IsNullOrEmpty(soundGroupName))
            {
                Log.Warning("Sound group is invalid.");
                return;
            }

            ISoundGroup soundGroup = soundComponent.GetSoundGroup(soundGroupName);
            if (soundGroup == null)
            {
                Log.Warning("Sound group '{0}' is invalid.", soundGroupName);
                return;
            }

            soundGroup.Volume = volume;
        }

        #region 私有变量

        /// <summary>
        /// -1 is the sentinel for no music playing; because it is static, it is shared across all
        /// SoundComponent instances.
        /// </summary>
        private static int s_MusicSerialId = -1;
       
        private const float FadeVolumeDuration = 1f;
        #endregion 私有变量
    }
}
