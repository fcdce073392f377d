using UnityEngine;
using App.Controller.Audio;
using App.Core.EventManager;
using App.Localization;

namespace App.Data.Settings
{
    /// <summary>
    /// The player's choices on the settings screen, kept in PlayerPrefs. Language ids: 1 English,
    /// 2 Russian (the language dialog's values); quality ids are the QualityType values.
    /// </summary>
    public static class AppSettings
    {
        public enum QualityType
        {
            Low,
            Medium,
            High,
        }

        /// <summary>
        /// Russian on a Russian device, English otherwise, until the player picks one.
        /// </summary>
        public static int LanguageId
        {
            get { return PlayerPrefs.GetInt(LocalSettingsLoader.TypeLanguage, Application.systemLanguage == SystemLanguage.Russian ? 2 : 1); }
        }

        /// <summary>
        /// High keeps every screen alive (SceneLoader); Medium until the player picks one.
        /// </summary>
        public static int QualityId
        {
            get { return PlayerPrefs.GetInt(LocalSettingsLoader.TypeQuality, (int)QualityType.Medium); }
        }

        public static QualityType Quality
        {
            get { return (QualityType)QualityId; }
        }

        public static bool IsMusic
        {
            get { return PlayerPrefs.GetInt(LocalSettingsLoader.TypeIsMusic) == 1; }
        }

        public static bool IsEffects
        {
            get { return PlayerPrefs.GetInt(LocalSettingsLoader.TypeIsEffects) == 1; }
        }

        public static bool IsPushNotify
        {
            get { return PlayerPrefs.GetInt(LocalSettingsLoader.TypeIsPushNotify) == 1; }
        }

        /// <summary>
        /// The language's name, a dictionary key; also the name of its dictionary file.
        /// </summary>
        public static string GetLanguage()
        {
            return LanguageId == 2 ? "Russian" : "English";
        }

        public static string GetQuality(int id)
        {
            return ((QualityType)id).ToString();
        }

        /// <summary>
        /// Loads the new language's dictionary at once; texts already shown keep the old one.
        /// </summary>
        public static void ChangeLanguage(int id)
        {
            PlayerPrefs.SetInt(LocalSettingsLoader.TypeLanguage, id);
            LangDictLoader.Init();
            LangDictLoader.Destruct();
            AppEvents.Dispatch(AppEventType.ChangeSetting);
        }

        public static void ChangeQuality(int id)
        {
            PlayerPrefs.SetInt(LocalSettingsLoader.TypeQuality, id);
            AppEvents.Dispatch(AppEventType.ChangeSetting);
        }

        public static void SetMusic(bool value)
        {
            PlayerPrefs.SetInt(LocalSettingsLoader.TypeIsMusic, value ? 1 : 0);
            AudioController.Instance.MusicVolume = value ? 1 : 0;
            AudioController.Instance.SetAudioVolumeAll(AudioController.ChannelTypeE.Music, AudioController.Instance.MusicVolume);
        }

        public static void SetEffect(bool value)
        {
            PlayerPrefs.SetInt(LocalSettingsLoader.TypeIsEffects, value ? 1 : 0);
            AudioController.Instance.SoundVolume = value ? 1 : 0;
            AudioController.Instance.SetAudioVolumeAll(AudioController.ChannelTypeE.Effects, AudioController.Instance.SoundVolume);
        }

        public static void SetNotify(bool value)
        {
            PlayerPrefs.SetInt(LocalSettingsLoader.TypeIsPushNotify, value ? 1 : 0);
        }
    }
}
