// Stand-in for the Unity engine: Animator (remembers its states and parameters), AnimatorStateInfo, the controller assets,
// StateMachineBehaviour and ParticleSystem. Nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Avatar : Object
    {
        // Blank placeholder art.
        protected Avatar()
        {
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        // Blank placeholder art: a controller without clips.
        protected RuntimeAnimatorController()
        {
            animationClips = new AnimationClip[0];
        }

        public AnimationClip[] animationClips { get; protected set; }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            _name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }

        // The state name, or a layer-qualified path ending in it ("Base Layer.Idle").
        public bool IsName(string name)
        {
            if (_name == null || name == null)
            {
                return false;
            }
            return name == _name || name.EndsWith("." + _name, System.StringComparison.Ordinal);
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // Play and CrossFade set the layer's current state (layer -1 is layer 0); parameters are kept by name.
    // A trigger stays set until ResetTrigger.
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, AnimatorStateInfo> _states = new Dictionary<int, AnimatorStateInfo>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            _states[layer < 0 ? 0 : layer] = new AnimatorStateInfo(stateName, normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Play(stateName, layer, 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            return _states.TryGetValue(layerIndex, out info) ? info : new AnimatorStateInfo(null, 0f);
        }

        // Back to the start: no current states, no parameters set.
        public void Rebind()
        {
            _states.Clear();
            _parameters.Clear();
        }

        public void SetTrigger(string name) { _parameters[name] = true; }
        public void ResetTrigger(string name) { _parameters[name] = false; }
        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public bool GetBool(string name) { return Get(name, false); }
        public float GetFloat(string name) { return Get(name, 0f); }

        private T Get<T>(string name, T fallback)
        {
            object v;
            return _parameters.TryGetValue(name, out v) && v is T ? (T)v : fallback;
        }
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }

        public void Emit(int count)
        {
            particleCount += count;
        }
    }
}
