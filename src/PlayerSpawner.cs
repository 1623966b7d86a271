/*
 * Activates the Players transforms one per Spawn call, in array order, and destroys its own
 * GameObject after the last one.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
	public Transform[] Players;

	private int _index = -1;

	public void Spawn()
	{
		// With 3 entries, calls activate 0, 1 and 2 and the third destroys the spawner; an empty
		// array returns at once.
		if (_index >= Players.Length - 1)
			return;
		_index++;
		Players[_index].gameObject.SetActive(true);
		if (_index >= Players.Length - 1)
			Destroy(this.gameObject);
	}
}
