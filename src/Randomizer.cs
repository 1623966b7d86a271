using UnityEngine;

/// <summary>
/// Writes a random float parameter each time the state is entered, so one animation can vary
/// between plays.
/// </summary>
public class Randomizer : StateMachineBehaviour
{
    public float Min;
    public string FloatName = "Random";
	public float Max = 1;
    public float Multiplier = 1;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		// Range(0, 1) * 2 gives a value from 0 to 2. Min above Max still returns a value between
		// the two.
		var random = Random.Range(Min, Max) * Multiplier;

        animator.SetFloat(FloatName, random);
    }

}
