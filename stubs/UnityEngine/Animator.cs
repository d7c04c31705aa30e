// Stand-in for UnityEngine's Animator (the engine is not here): parameters are set into nothing; no animation.
namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }

        public void SetTrigger(string name)
        {
        }
    }
}
