/*
 * Chooses a target tree for monsters from this tree: the Trees setter records the distance to the
 * furthest tree, and UpdateQueue scores every other tree and keeps the lowest in Head.
 */
using UnityEngine;

public class PriorityQueue : MonoBehaviour {
	
	public float distanceMultiplyer;
	public float obsessedMultiplyer;
	
	private GameObject head;
	public GameObject Head {
		get {
			return head;
		}
	}
	
	private GameObject[] trees;
	
	/// <summary>
	/// Must be set before UpdateQueue; the list may include this tree itself.
	/// </summary>
	public GameObject[] Trees {
		set {
			trees = value;
			float distance = 0;
			furthestTreeDistance = 0;
			for (int i = 0; i < trees.Length; i++) {
				distance = calculateDistance(trees[i].transform.position, transform.position);
				if (distance > furthestTreeDistance) {
					furthestTreeDistance = distance;
				}
			}
		}
	}
	private float furthestTreeDistance;
	
	private float normalizeDistance(float distance) {
		return distance/furthestTreeDistance;
	}
	
	/// <summary>
	/// Score is (fireflies + 1) × distance / furthest distance, so near, weakly lit trees win.
	/// </summary>
	private float calculateValue(float fireflies, float distance) {
		int relevance = 1;
		return (fireflies+relevance)*normalizeDistance(distance);
	}
	
	private float calculateDistance(Vector3 point1, Vector3 point2) {
		return (point1-point2).magnitude;
	}
	
	public void UpdateQueue() {
		int amount = trees.Length;
		
		float currentEvaluation = 0;
		float lowestEvaluation = Mathf.Infinity;

		Vector3 position;
		int fireflies;
		int shadows;
		
		int enroute;
		
		for (int i = 0; i < amount; i++ ) {
			if (trees[i].GetInstanceID() != gameObject.GetInstanceID()) {
				position = trees[i].transform.position;
				fireflies = trees[i].GetComponent<TreeHandler>().Fireflies;
				shadows = trees[i].GetComponent<TreeHandler>().Shadows;
				enroute = trees[i].GetComponent<TreeHandler>().Enroute;
				// Fireflies claimed by en-route monsters are subtracted, not below 0, and shadows
				// count double; e.g. 3 fireflies, 1 en route, at half the furthest distance scores
				// (2+1) × 0.5 = 1.5.
				currentEvaluation = calculateValue(Mathf.Max(fireflies-enroute, 0) + shadows*2, calculateDistance(position, transform.position));
				// Head keeps its previous value when no other tree is scored.
				if (currentEvaluation < lowestEvaluation) {
					head = trees[i];
					lowestEvaluation = currentEvaluation;
				}
			}
		}
	}
}
