namespace Outset
{
    /// <summary>
    /// How alert a bot is of the player; Init starts it calm.
    /// </summary>
    public class AIWarningValueSystem
    {
        private readonly AIBehaviorAgent _owner;
        private float _value;

        public AIWarningValueSystem(AIBehaviorAgent owner)
        {
            _owner = owner;
        }

        public void Init()
        {
            _value = 0f;
            _owner.WarningTriger = false;
        }
    }
}
