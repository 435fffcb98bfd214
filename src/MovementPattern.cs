/*
 * Declares a ScriptableObject type with no fields and only empty methods.
 */
using UnityEngine;

public class MovementPattern : ScriptableObject {

	void Start () {
	}
	
	void Update () {
	
	}
						

}
