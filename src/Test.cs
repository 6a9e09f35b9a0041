using UnityEngine;

/// <summary>
/// Start and Update are empty. The component only holds an enemy reference set in the inspector.
/// </summary>
public class Test : MonoBehaviour {

    public GameObject enemy;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
    
    }
}
