using BehaviorDesigner.Runtime.Tasks;
using Outset;

/// <summary>
/// A behaviour-tree action of a bot; _aiAgent is the bot running the tree.
/// </summary>
public class HAction : Action
{
    protected AIBehaviorAgent _aiAgent;

    public override void OnAwake()
    {
        _aiAgent = gameObject.GetComponent<AIBehaviorAgent>();
    }
}
