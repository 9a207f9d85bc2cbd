/*
 * At scene start, turns off the MeshRenderer of each Finish-tagged object named Cube, so it stays
 * but cannot be seen.
 */
using UnityEngine;

public class MeshScript : MonoBehaviour {
	
	void Start () {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Finish"))
		{
            if(go.name == "Cube")
			  go.GetComponent<MeshRenderer>().enabled = false;
		}
	}
	
	void Update () {
	}
}
