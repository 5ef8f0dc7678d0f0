/*
 * Plays or stops a named sound by finding a direct child of this object with that name and using
 * its AudioSource. The lookup is cached per name whether it is found or not, and a name with no
 * such child does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
    /// <summary>
    /// The level's announcer and mood sounds (combo, grand kills, headshots, heartbeat), each a
    /// child AudioSource named after its sound.
    /// </summary>
    public class MMEffectAgent : MonoBehaviour
    {
        private readonly Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();

        private AudioSource Find(string soundName)
        {
            AudioSource source;
            if (!_sources.TryGetValue(soundName, out source))
            {
                Transform child = transform.Find(soundName);
                source = child != null ? child.GetComponent<AudioSource>() : null;
                // Misses are cached as null, so later calls for that name skip the hierarchy
                // search.
                _sources[soundName] = source;
            }
            return source;
        }

        public void Play(string soundName)
        {
            AudioSource source = Find(soundName);
            // Unity's null check also treats a destroyed source as missing.
            if (source != null)
            {
                source.Play();
            }
        }

        public void Stop(string soundName)
        {
            AudioSource source = Find(soundName);
            if (source != null)
            {
                source.Stop();
            }
        }
    }
}
