/*
 * Shows the community cards by swapping meshes on a fixed set of slots. SetCards gives each slot
 * the mesh at its card's index and gives unused slots mesh 0. DestroyCards empties every slot.
 */
using UnityEngine;
using UnityEngine.Events;


using System.Collections.Generic;

public class DealerDeckCards : MonoBehaviour {

	public List<MeshFilter> CardsPoints;
	public List<Mesh> CardsMeshes;
	public Material CardsMaterial;

	public void SetCards(int[] cards) {
		for(int i = 0; i < CardsPoints.Count; i++) {
			var t = CardsPoints[i];
			if(i < cards.Length) {
				t.sharedMesh = CardsMeshes[cards[i]];
			}
			else {
				t.sharedMesh = CardsMeshes[0];
			}
		}
	}

	public void DestroyCards() {
		for(int i = 0; i < CardsPoints.Count; i++) {
			var t = CardsPoints[i];
			t.sharedMesh = null;
		}
	}

	public void OnCardDrop () {
	}
}
