namespace Outset
{
    /// <summary>
    /// An agent's state machine: one current AI_STATE; a change tells the agent which state it
    /// quits and which it enters.
    /// </summary>
    public class AIStateMech
    {
        // The current state. Written directly, it changes without the quit and enter calls.
        public AI_STATE _state = AI_STATE.None;

        // While set, no change is made (a dead unit stays dead).
        public bool LockState;

        // The pose a hostage was spawned in, which picks its death state.
        public AI_STATE HostageBornStage = AI_STATE.None;

        private readonly AIAgent _owner;

        public AIStateMech(AIAgent owner)
        {
            _owner = owner;
        }

        public AI_STATE CurrentState
        {
            get { return _state; }
        }

        /// <summary>
        /// Changes to a state. The same state is entered again only with blend set, so its
        /// animation blends into itself.
        /// </summary>
        public void SetNextState(AI_STATE state, bool blend = true)
        {
            if (LockState)
            {
                return;
            }
            if (state == _state && !blend)
            {
                return;
            }
            AI_STATE old = _state;
            _state = state;
            _owner.QuitTask(old);
            _owner.EnterTask(state);
        }
    }
}
