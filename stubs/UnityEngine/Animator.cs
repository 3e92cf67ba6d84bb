// Stand-in for Unity's UnityEngine.Animator: no animation runs; it records the triggers and bools it is given.
using System.Collections.Generic;

namespace UnityEngine
{
    // State is kept in lists so that Instantiate (which copies List<> fields) gives a clone its own copy.
    public class Animator : Behaviour
    {
        // Every trigger fired, in order, and the last one (null before any).
        public List<string> triggers = new List<string>();
        public string lastTrigger { get; private set; }
        // Triggers set and not reset (Unity consumes them when a transition fires; nothing does here).
        public List<string> pendingTriggers = new List<string>();
        // Names of the bools that are true.
        private List<string> trueBools = new List<string>();
        // The state last asked for with Play (null before any).
        public string lastPlayed { get; private set; }

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            lastTrigger = name;
            if (!pendingTriggers.Contains(name)) pendingTriggers.Add(name);
        }

        public void ResetTrigger(string name) { pendingTriggers.Remove(name); }

        public void SetBool(string name, bool value)
        {
            trueBools.Remove(name);
            if (value) trueBools.Add(name);
        }

        public bool GetBool(string name) => trueBools.Contains(name);

        public void Play(string stateName) { lastPlayed = stateName; }
    }
}
