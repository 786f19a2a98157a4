/*
 * Game settings built on AbstractSettingsState. The constructor supplies the defaults: prompts on,
 * display mode "Fit", the "British English" language key, full music and effects volume, and
 * rumble on. ArtUnlockProgress is not set there and starts as null.
 */
using CommonLibrary.common;
using System.Xml.Serialization;


namespace CloverLibrary.Common
{
    public class CloverSettingsState : AbstractSettingsState
    {
        public const bool DEFAULT_USE = true;

        public CloverSettingsState() {
            UsePrompts = true;
            DisplayMode = "Fit";
            LanguageKey = "British English";
            MusicVolume = 1.0f;
            EffectsVolume = 1.0f;
            Rumble = true;
        }

        public string DisplayMode {
            get;
            set;
        }

        public string LanguageKey {
            get;
            set;
        }

        public bool UsePrompts
        {
            get;
            set;
        }

        public ArtUnlockState ArtUnlockProgress {
            get;
            set;
        }
    }
}
