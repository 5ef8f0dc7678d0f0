using UnityEngine;

namespace Outset
{
    /// <summary>
    /// Paces a bot by its AI config: it may look for a new attack position at most once per
    /// fSeekAttackBunkerInterval seconds.
    /// </summary>
    public class HAIConfigHelper
    {
        public BotAIConfig aiConfig;

        private float _lastSeekTime = float.MinValue;

        public bool CanSeekAttackBunker()
        {
            if (aiConfig == null)
            {
                return false;
            }
            return Time.time - _lastSeekTime >= aiConfig.fSeekAttackBunkerInterval;
        }

        public void OnSeekAttackBunker()
        {
            _lastSeekTime = Time.time;
        }
    }
}
