/*
 * Loads a scene by name through Application.LoadLevel.
 */
using UnityEngine;

public class LoadExamples : MonoBehaviour {

	public void LoadExample( string level){
		Application.LoadLevel( level);
	}
}
