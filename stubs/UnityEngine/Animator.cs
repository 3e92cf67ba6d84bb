// Stand-in for Unity's UnityEngine.Animator: no animation runs; it records the triggers it is given.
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

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            lastTrigger = name;
            if (!pendingTriggers.Contains(name)) pendingTriggers.Add(name);
        }

        public void SetBool(string name, bool value) { }
    }
}
