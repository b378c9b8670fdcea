// Stand-in for the Unity engine: an Animator with parameters and a tiny state machine ("Idle" plus short named states).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float length { get; internal set; }
        public bool IsName(string name) { return name == stateName; }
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

        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, List<StateMachineBehaviour>> states = new Dictionary<string, List<StateMachineBehaviour>>();
        List<string> pending = new List<string>();
        string current;
        float elapsed;
        // Instantiate copies fields, so a clone would share these collections: the first use by an
        // animator that does not own them yet gives it its own copies (and its own behaviours).
        object ownerToken;
        static readonly ConditionalWeakTable<Animator, object> owners = new ConditionalWeakTable<Animator, object>();

        void Own()
        {
            if (owners.TryGetValue(this, out object token) && ReferenceEquals(token, ownerToken)) return;
            ownerToken = new object();
            owners.AddOrUpdate(this, ownerToken);
            bools = new Dictionary<string, bool>(bools);
            ints = new Dictionary<string, int>(ints);
            floats = new Dictionary<string, float>(floats);
            var copy = new Dictionary<string, List<StateMachineBehaviour>>();
            foreach (var kv in states)
            {
                var list = new List<StateMachineBehaviour>();
                foreach (StateMachineBehaviour b in kv.Value) list.Add(b != null ? Object.Instantiate(b) : null);
                copy[kv.Key] = list;
            }
            states = copy;
            pending = new List<string>(pending);
        }

        public void AddBehaviour(string state, StateMachineBehaviour behaviour)
        {
            Own();
            if (!states.TryGetValue(state, out List<StateMachineBehaviour> list))
                states[state] = list = new List<StateMachineBehaviour>();
            list.Add(behaviour);
        }

        public bool GetBool(string name) { Own(); return bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) { Own(); bools[name] = value; }
        public float GetFloat(string name) { Own(); return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetFloat(string name, float value) { Own(); floats[name] = value; }
        public int GetInteger(string name) { Own(); return ints.TryGetValue(name, out int v) ? v : 0; }

        public void SetInteger(string name, int value)
        {
            Own();
            ints[name] = value;
            if (value == 0) pending.Remove(name);
            else if (states.ContainsKey(name) && name != current && !pending.Contains(name)) pending.Add(name);
        }

        public void SetTrigger(string name)
        {
            Own();
            if (!pending.Contains(name)) pending.Add(name);
        }

        public void ResetTrigger(string name) { Own(); pending.Remove(name); }

        AnimatorStateInfo Info(string state)
        {
            return new AnimatorStateInfo { stateName = state, length = state == IdleState ? 0f : stateLength };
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
            Own();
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
