/*
 * Plays music and sound clips loaded from Resources, each on its own AudioSource under one root
 * "AudioController" object, and tracks them in _audioList by name. A key is a string array whose
 * first element is the resource path and whose second is the name used for every lookup. PlayAudio
 * finds or loads a sample and sets its volume by channel. DestructAudio either removes a sample at
 * once or hands it to an AudioFadeOut component, which lowers the volume each physics step and
 * calls DestructAudio again when it reaches zero. AudioFadeIn raises volume the same way and
 * removes itself when done.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Core.GameObjectManager;
using App.Data.Settings;
using DevTools.DebugConsole;

namespace App.Controller.Audio
{
    [AddComponentMenu("Scripts/AudioController/AudioController")]
    public class AudioController
    {
        private GameObject _audioController;
        private List<AudioSammple> _audioList = new List<AudioSammple>();
        private List<string> _channelsList = new List<string>();

        public float MusicVolume = 1.0f;
        public float SoundVolume = 1.0f;

        /// <summary>
        /// The first construction happens in the static Instance initializer while Instance is
        /// still null, so this block runs for that object. PlayerPrefs.GetInt returns 0 for a
        /// missing key, so volumes start at 0 unless the settings have been stored.
        /// </summary>
        AudioController()
        {
            if(Instance == null)
            {
                int music = PlayerPrefs.GetInt(LocalSettingsLoader.TypeIsMusic);
                int sound = PlayerPrefs.GetInt(LocalSettingsLoader.TypeIsEffects);

                MusicVolume = music;
                SoundVolume = sound;

                _audioController = new GameObject();
                _audioController.name = "AudioController";
            }
        }

        public static AudioController Instance = new AudioController();

        /// <summary>
        /// Index 0 is the Resources path passed to Resources.Load; index 1 is the name that every
        /// method matches against.
        /// </summary>
        public static readonly string[] M_SPACE_AMBIENT   = {"Audio/Ambient/Space","SpaceAmbinet"};
        public static readonly string[] M_BATTLE_1        = {"Audio/Music/_battle3"  ,"_battle3"  };

        public static readonly string[] S_SPACE_DENY        = {"Audio/Sound/Space/Deny"         ,"DenyButton"   };
        public static readonly string[] S_SPACE_ZOOM        = {"Audio/Sound/Space/ZoomButton"   ,"ZoomButton"   };
        public static readonly string[] S_SPACE_CHOOSE_SYSTEM = {"Audio/Sound/Space/ChooseSystemButton","SelectButton"   };
        public static readonly string[] S_BROKEN_MECH        = { "Audio/Sound/Fight/BrokenMech"   ,"BrokenMech"   };

        public static readonly string[] S_CONTROLL_ROOM        = { "Audio/Music/_fon1", "ControllRoom"   };


        /// <summary>
        /// Returns null when a sample with this name is already in the list or the resource is not
        /// an AudioClip, so callers must look up an existing sample first, as PlayAudio does. With
        /// fewer than two elements both name and path stay empty.
        /// </summary>
        public AudioSammple LoadAudio(string[] key, ChannelTypeE channel)
        {
            string audioName = string.Empty;
            string audioPath = string.Empty;

            if(key.Length >= 2)
            {
                audioName = key[1];
                audioPath = key[0];
            }

            bool isExist = false;
            foreach(AudioSammple chanel in _audioList)
                if(chanel.Name == audioName)
                    isExist = true;

            if(isExist == false)
            {
                // The "as AudioClip" cast yields null when the resource is missing or of another
                // type, which skips creation.
                Object audioClip = Resources.Load(audioPath) as AudioClip;
                if(audioClip != null)
                {
                    GameObject obj = new GameObject(audioName);
                    AudioSource source = obj.AddComponent<AudioSource>();
                    GOManager.SetParent(_audioController, obj);

                    source.clip = (AudioClip)audioClip;

                    AudioSammple addChannel = new AudioSammple();
                    addChannel.ChannelType = channel;
                    addChannel.Name = audioName;
                    addChannel.Path = audioPath;
                    addChannel.AudioSourceCom = source;
                    addChannel.ObjContainer = obj;

                    _audioList.Add(addChannel);

                    return addChannel;
                }
            }
            return null;
        }


        /// <summary>
        /// The volume is chosen from the audioChannel argument, not from the channel type stored
        /// when the sample was first loaded.
        /// </summary>
        public void PlayAudio(string[] key, ChannelTypeE audioChannel, bool loop = true, bool fadeIn = false)
        {
            string audioName = string.Empty;
            if(key != null && key.Length >= 2)
            {
                audioName = key[1];
            }
            AudioSammple audioSammple = null;

            foreach(AudioSammple audio in _audioList)
            {
                if(audio.Name == audioName)   audioSammple = audio;
            }

            if(audioSammple == null)
                audioSammple = LoadAudio(key, audioChannel);

            if(audioSammple != null)
            {
                if(audioChannel == ChannelTypeE.Music)
                    audioSammple.AudioSourceCom.volume = MusicVolume;
                else
                    audioSammple.AudioSourceCom.volume = SoundVolume;

                // Volume starts at zero and the added AudioFadeIn raises it 0.02 per physics step
                // until it reaches MusicVolume.
                if(fadeIn)
                {
                    audioSammple.AudioSourceCom.volume = 0.0f;
                    FadeInChannel(key);
                }

                audioSammple.AudioSourceCom.loop = loop;
                audioSammple.AudioSourceCom.Play();
            }
        }

        public void PauseAudio(string[] key)
        {
            string audioName = string.Empty;
            if(key != null && key.Length >= 2)
            {
                audioName = key[1];
            }
            foreach(AudioSammple audio in _audioList)
            {
                if(audio.Name == audioName)
                {
                    audio.AudioSourceCom.Pause();
                    break;
                }
            }
        }

        /// <summary>
        /// Matches on the sample name (key[1]), not on channel type; only the first match is
        /// changed.
        /// </summary>
        public void SetAudioVolume(float volume, string channel)
        {
            foreach(AudioSammple audio in _audioList)
            {
                if(audio.Name == channel)
                {
                    audio.AudioSourceCom.volume = volume;
                    break;
                }
            }
        }

        public void SetAudioVolumeAll(ChannelTypeE audioChannel, float volume)
        {
            foreach(AudioSammple audio in _audioList)
            {
                if(audio.ChannelType == audioChannel)
                    audio.AudioSourceCom.volume = volume;
            }
        }

        public void StopAudio(string[] key)
        {
            string audioName = string.Empty;
            if(key != null && key.Length >= 2)
            {
                audioName = key[1];
            }
            foreach(AudioSammple audio in _audioList)
            {
                if(audio.Name == audioName)
                {
                    audio.AudioSourceCom.Stop();
                    break;
                }
            }
        }

        /// <summary>
        /// With fadeOut the sample stays in the list until AudioFadeOut reaches zero volume and
        /// calls back here without fadeOut; without it the sample is paused, removed and its
        /// GameObject destroyed.
        /// </summary>
        public void DestructAudio(string[] key, bool fadeOut = false)
        {
            string audioName = string.Empty;
            if(key != null && key.Length >= 2)
            {
                audioName = key[1];
            }
            AudioSammple audioSam = null;
            foreach(AudioSammple audio in _audioList)
            {
                if(audio.Name == audioName && audio.AudioSourceCom != null)
                {
                    audio.AudioSourceCom.Stop();
                    if(fadeOut)//релиз в AudioFadeOut
                    {
                        FadeOutChannel(key, true);
                    }
                    else
                    {
                        audio.AudioSourceCom.Pause();
                        audioSam = audio;//remove
                    }
                    break;
                }
            }
            // Removal happens after the loop because changing a List during foreach throws
            // InvalidOperationException.
            if(audioSam != null)
            {
                _audioList.Remove(audioSam);
                audioSam.Detruct();
            }
        }
        public class AudioSammple
        {
            public string Path = string.Empty;
            public string Name = string.Empty;
            public ChannelTypeE ChannelType = ChannelTypeE.Effects;
            public GameObject ObjContainer;
            public AudioSource AudioSourceCom;

            public AudioSammple()
            {
            }

            /// <summary>
            /// Destroying the container also destroys its AudioSource and any fade component on it.
            /// </summary>
            public void Detruct()
            {
                AudioSourceCom = null;
                Object.Destroy(ObjContainer);
            }
        }

        public void FadeInChannel(string[] key)
        {
            string audioName = string.Empty;
            if(key.Length >= 2)
            {
                audioName = key[1];
            }

            foreach(AudioSammple audio in _audioList)
            {
                if(audio.Name == audioName)
                {
                    audio.ObjContainer.AddComponent<AudioFadeIn>().SetProppertiesFadeIn(audio.AudioSourceCom, audio.Name);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds a fade-out component to the first sample with this name; when its volume reaches
        /// zero the sample is destroyed through DestructAudio.
        /// </summary>
        public void FadeOutChannel(string[] key, bool destruct = false)
        {
            string audioName = string.Empty;
            if(key.Length >= 2)
            {
                audioName = key[1];
            }
            foreach(AudioSammple audio in _audioList)
            {
                if(audio.Name == audioName)
                {
                    audio.ObjContainer.AddComponent<AudioFadeOut>().SetProppertiesFadeOut(audio.AudioSourceCom, audio.Name);
                    break;
                }
            }
        }

        /// <summary>
        /// Every sample gets a fade-out and is destroyed once its volume reaches zero. The list is
        /// only changed later, from AudioFadeOut's FixedUpdate, so this loop is not disturbed.
        /// </summary>
        public void FadeOutAllChannels(bool destruct = false)
        {

            foreach(AudioSammple audio in _audioList)
            {
                audio.ObjContainer.AddComponent<AudioFadeOut>().SetProppertiesFadeOut(audio.AudioSourceCom, audio.Name);
            }
        }

        public enum ChannelTypeE
        {
            Music,
            Effects,
        }
    }

    [AddComponentMenu("Scripts/AudioController/AudioFadeIn")]
    public class AudioFadeIn : MonoBehaviour
    {
        private AudioSource _fadeChannel;
        private string _fadeChannelName;

        public void SetProppertiesFadeIn(AudioSource channel, string channel_name = "")
        {
            _fadeChannel = channel;
        }

        /// <summary>
        /// Adds 0.02 per fixed step, so a rise from 0 to 1.0 takes 50 steps, one second at Unity's
        /// default 0.02 s fixed timestep. With no channel set the component stays and does nothing.
        /// </summary>
        void FixedUpdate()
        {
            bool deleteObj = true;
            if(_fadeChannel != null)
            {
                _fadeChannel.volume += 0.02f;
                if(_fadeChannel.volume >= AudioController.Instance.MusicVolume)
                {
                    _fadeChannel.volume = AudioController.Instance.MusicVolume;
                }
                else
                {
                    deleteObj = false;
                }
                if(deleteObj)
                {
                    Destroy(this);
                }
            }
        }
    }

    [AddComponentMenu("Scripts/AudioController/AudioFadeOut")]
    public class AudioFadeOut : MonoBehaviour
    {
        private AudioSource _fadeChannel;
        private string _fadeChannelName;

        public void SetProppertiesFadeOut(AudioSource channel, string channel_name = "")
        {
            _fadeChannel = channel;
            _fadeChannelName = channel_name;
        }

        /// <summary>
        /// Subtracts 0.02 per fixed step; from 1.0 it reaches zero after about 50 steps.
        /// </summary>
        void FixedUpdate()
        {
            bool deleteObj = true;
            _fadeChannel.volume -= 0.02f;
            if(_fadeChannel.volume <= 0)
            {
                // The name is passed in both slots because DestructAudio reads only key[1]. That
                // call destroys this component's GameObject too.
                AudioController.Instance.DestructAudio(new string[]{_fadeChannelName,_fadeChannelName});
            }
            else
            {
                deleteObj = false;
            }
            if(deleteObj)
            {
                Destroy(this);
            }
        }
    }
}
