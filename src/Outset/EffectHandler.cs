/*
 * Names one sound request by EffectId; AudioManager writes the channel index it was given into
 * InstanceId and the resolved clip path into Path. -1 means not playing, and ResetInstance
 * restores that so the handler can be played again.
 */
using System;
using UnityEngine;

namespace Outset
{
    [Serializable]
    public class EffectHandler
    {
        public enum EffectTypes
        {
            TypeDefault = -1,
            TypeAudio,
            TypeParticle,
            TypeCamera,
        };

        // public attributes
        public EffectTypes EffectType = EffectTypes.TypeDefault;
        public string EffectId;

        // accessible attributes
        private int _instanceId = -1;

        // accessor and mutator

        public int InstanceId
        {
            get { return _instanceId; }
            set { _instanceId = value; }
        }

        public string Path { get; set; }

        public void ResetInstance()
        {
            _instanceId = -1;
        }
    }
}
