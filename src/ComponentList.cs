using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds GameObjects assigned in the inspector.
/// </summary>
public class ComponentList : MonoBehaviour {

    public List<GameObject> Objects;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
