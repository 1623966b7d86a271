// Stand-in for the Unity engine: Animator (remembers its parameters), AnimatorStateInfo, the controller assets,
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
        /// <summary>
        /// Settable in this stub, unlike Unity, where a clip's length is read-only.
        /// </summary>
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
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // Play and CrossFade play nothing; parameters are kept by name. A trigger stays set until ResetTrigger.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Play(stateName, layer, 0f);
        }

        // Back to the start: no parameters set.
        public void Rebind()
        {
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
        /// <summary>
        /// Emitted particles are only added up here and never die, unlike Unity, whose count holds
        /// just the particles still alive.
        /// </summary>
        public int particleCount { get; private set; }

        public void Emit(int count)
        {
            particleCount += count;
        }
    }
}
