using BehaviorDesigner.Runtime.Tasks;

namespace Outset
{
    /// <summary>
    /// A behaviour-tree condition of a bot; _aiAgent is the bot running the tree.
    /// </summary>
    public class HConditional : Conditional
    {
        protected AIBehaviorAgent _aiAgent;

        public override void OnAwake()
        {
            _aiAgent = gameObject.GetComponent<AIBehaviorAgent>();
        }
    }
}
