using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Shared
{
    /// <summary>
    /// Plays the game's sounds, loaded once by name from the content folder Sounds.
    /// </summary>
    internal static class AudioManager
    {
        public static ContentManager Content;
        private static readonly Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();

        public static SoundEffect Load(string name)
        {
            if (!sounds.ContainsKey(name))
            {
                sounds[name] = Content.Load<SoundEffect>("Sounds/" + name);
            }
            return sounds[name];
        }

        public static void PlaySound(string name)
        {
            Load(name).Play();
        }

        public static void PlayEffect(string name)
        {
            PlaySound(name);
        }
    }

    /// <summary>
    /// A sound that may overlap itself up to count times, e.g. coins landing one after another.
    /// </summary>
    internal class AudioEffect
    {
        private readonly string name;
        private readonly SoundEffectInstance[] instances;
        private int next;

        public AudioEffect(string name, int count)
        {
            this.name = name;
            instances = new SoundEffectInstance[count];
        }

        public void PlaySound()
        {
            if (instances[next] == null)
            {
                instances[next] = AudioManager.Load(name).CreateInstance();
            }
            instances[next].Stop();
            instances[next].Play();
            next = (next + 1) % instances.Length;
        }
    }
}
