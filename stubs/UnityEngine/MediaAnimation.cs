// Stand-in for the Unity engine (UnityEngine): Animator and RuntimeAnimatorController; nothing is animated. Not the real engine.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        public void SetTrigger(string name) { }
    }
}
