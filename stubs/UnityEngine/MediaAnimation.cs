// Stand-in for the Unity engine (UnityEngine): Animator and RuntimeAnimatorController; nothing is animated, calls are recorded. Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        List<string> calls;

        /// Stand-in only: every call in order, e.g. "SetTrigger Dismiss", "SetBool Open True", "Play Idle".
        public List<string> RecordedCalls { get { return calls ?? (calls = new List<string>()); } }

        public void SetTrigger(string name) { RecordedCalls.Add("SetTrigger " + name); }
        public void ResetTrigger(string name) { RecordedCalls.Add("ResetTrigger " + name); }
        public void SetBool(string name, bool value) { RecordedCalls.Add("SetBool " + name + " " + value); }
        public void Play(string stateName) { RecordedCalls.Add("Play " + stateName); }
    }
}
