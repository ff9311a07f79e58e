/*
 * A component whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class CCoroutineObject : MonoBehaviour {
	
	private void Start () {
		
	}
	
	private void Update () {
		
	}
}
