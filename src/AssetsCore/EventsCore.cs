/*
 * Declares serializable UnityEvent subclasses that each carry one argument (string, int, long,
 * float, bool or MonoBehaviour), so Unity can store them as event fields.
 */
using UnityEngine;
using UnityEngine.Events;

namespace AssetsCore {

	[System.Serializable]
	public class StringEvent : UnityEvent<string> { }

	[System.Serializable]
	public class IntEvent : UnityEvent<int> { }
	
	[System.Serializable]
	public class LongEvent : UnityEvent<long> { }
	
	[System.Serializable]
	public class FloatEvent : UnityEvent<float> { }
	
	[System.Serializable]
	public class BoolEvent : UnityEvent<bool> { }

	[System.Serializable]
	public class BehaviourEvent : UnityEvent<MonoBehaviour> { }
	
}
