// Stand-in for Behavior Designer's Behavior, BehaviorTree and BehaviorManager (BehaviorDesigner.Runtime). A tree's
// tasks come from assets, which are not here, so a behavior keeps its variables and whether it is running.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        [SerializeField]
        private bool _startWhenEnabled = true;
        [SerializeField]
        private bool _pauseWhenDisabled = false;
        [SerializeField]
        private int _group;

        private readonly Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();
        internal TaskStatus _status = TaskStatus.Inactive;
        internal bool _paused;

        public int Group
        {
            get { return _group; }
            set { _group = value; }
        }

        public void EnableBehavior()
        {
            BehaviorManager.Create();
            // Enabling only sets the status to Running and lists the behavior with the manager; no
            // task is ever ticked, unlike Behavior Designer, which executes the tree's tasks while
            // the behavior runs.
            BehaviorManager.instance.EnableBehavior(this);
        }

        public void DisableBehavior()
        {
            DisableBehavior(false);
        }

        // pause: keep the tree's state so that EnableBehavior resumes it.
        public void DisableBehavior(bool pause)
        {
            if (BehaviorManager.instance != null)
            {
                BehaviorManager.instance.DisableBehavior(this, pause);
            }
        }

        public SharedVariable GetVariable(string name)
        {
            SharedVariable variable;
            // Nothing ever adds to _variables, so this always gives null here, whereas Behavior
            // Designer returns the tree's variable of that name.
            return name != null && _variables.TryGetValue(name, out variable) ? variable : null;
        }

        private void OnEnable()
        {
            if (_paused || _startWhenEnabled)
            {
                EnableBehavior();
            }
        }

        private void OnDisable()
        {
            DisableBehavior(_pauseWhenDisabled);
        }
    }

    public class BehaviorTree : Behavior
    {
    }

    // Keeps the running behaviors; made on first use as an object of its own, as in Behavior Designer.
    public class BehaviorManager : MonoBehaviour
    {
        public static BehaviorManager instance;

        private readonly List<Behavior> _behaviors = new List<Behavior>();

        internal static void Create()
        {
            if (instance == null)
            {
                instance = new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
            }
        }

        private void Awake()
        {
            instance = this;
        }

        public void EnableBehavior(Behavior behavior)
        {
            if (!_behaviors.Contains(behavior))
            {
                _behaviors.Add(behavior);
            }
            behavior._status = TaskStatus.Running;
            behavior._paused = false;
        }

        public void DisableBehavior(Behavior behavior)
        {
            DisableBehavior(behavior, false);
        }

        public void DisableBehavior(Behavior behavior, bool paused)
        {
            if (paused)
            {
                behavior._paused = behavior._status == TaskStatus.Running;
                return;
            }
            _behaviors.Remove(behavior);
            behavior._status = TaskStatus.Inactive;
            behavior._paused = false;
        }

        public void RestartBehavior(Behavior behavior)
        {
            DisableBehavior(behavior);
            EnableBehavior(behavior);
        }
    }
}
