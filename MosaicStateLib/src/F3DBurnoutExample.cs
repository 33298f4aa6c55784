/*
 * Each frame, drives the "_BurnOut" value on all child mesh materials with a sine wave.
 */
using UnityEngine;

public class F3DBurnoutExample : MonoBehaviour {
	MeshRenderer[] turretParts = null; 
	int BurnoutID = 0;
	
	void Start() {
		
		BurnoutID = Shader.PropertyToID( "_BurnOut" );
		turretParts = GetComponentsInChildren<MeshRenderer>();
	}

	void Update() {
		// Lerp clamps sin/2 to 0..0.5, so every material gets a value from 0 to 1.
		for (var i = 0; i < turretParts.Length; i++)
			turretParts[i].material.SetFloat( BurnoutID, Mathf.Lerp( 0.0f, 2.0f, Mathf.Sin( Time.time )/2.0f ) );
	}
}
