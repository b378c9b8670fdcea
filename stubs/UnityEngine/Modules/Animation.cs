// Stand-in for the Unity engine: an Animator with parameters and a tiny state machine ("Idle" plus short named states).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // "Idle" is current whenever no other state runs. SetTrigger(t) runs the state named t, and
    // SetInteger(p, v != 0) runs the state named p if behaviours were added to it; such a state lasts
    // stateLength scaled seconds, then Idle is current again. Pending states start only from Idle, in
    // the order they were requested.
    public class Animator : Behaviour
    {
        public const string IdleState = "Idle";

        public float stateLength = 0.5f;

        // Instantiate would share the dictionaries with the original (Lifecycle.Remap copies only arrays
        // and lists), but no animator is cloned: the scenes build them and no prefab holds one.
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, List<StateMachineBehaviour>> states = new Dictionary<string, List<StateMachineBehaviour>>();
        readonly List<string> pending = new List<string>();
        string current;
        float elapsed;

        public void AddBehaviour(string state, StateMachineBehaviour behaviour)
        {
            if (!states.TryGetValue(state, out List<StateMachineBehaviour> list))
                states[state] = list = new List<StateMachineBehaviour>();
            list.Add(behaviour);
        }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) { bools[name] = value; }

        // Only starts or cancels the state of that name: nothing reads integer parameters back.
        public void SetInteger(string name, int value)
        {
            if (value == 0) pending.Remove(name);
            else if (states.ContainsKey(name) && name != current && !pending.Contains(name)) pending.Add(name);
        }

        public void SetTrigger(string name)
        {
            if (!pending.Contains(name)) pending.Add(name);
        }

        AnimatorStateInfo Info(string state)
        {
            return new AnimatorStateInfo { length = state == IdleState ? 0f : stateLength };
        }

        void Call(string state, int which)
        {
            if (!states.TryGetValue(state, out List<StateMachineBehaviour> list)) return;
            AnimatorStateInfo info = Info(state);
            foreach (StateMachineBehaviour b in list.ToArray())
            {
                if (b == null) continue;
                if (which == 0) b.OnStateEnter(this, info, 0);
                else if (which == 1) b.OnStateUpdate(this, info, 0);
                else b.OnStateExit(this, info, 0);
            }
        }

        void Step(float dt)
        {
            if (current == null)
            {
                current = IdleState;
                elapsed = 0f;
                Call(IdleState, 0);
            }
            if (current != IdleState)
            {
                elapsed += dt;
                Call(current, 1);
                if (elapsed >= stateLength)
                {
                    string ended = current;
                    Call(ended, 2);
                    current = IdleState;
                    elapsed = 0f;
                    Call(IdleState, 0);
                }
            }
            else if (pending.Count > 0)
            {
                string next = pending[0];
                pending.RemoveAt(0);
                Call(IdleState, 2);
                current = next;
                elapsed = 0f;
                Call(next, 0);
            }
            else
            {
                elapsed += dt;
                Call(IdleState, 1);
            }
        }

        public static void StepAll(float deltaTime)
        {
            foreach (Animator a in EngineHost.All<Animator>())
                if (a.enabled && a.gameObject.activeInHierarchy) a.Step(deltaTime);
        }
    }
}
