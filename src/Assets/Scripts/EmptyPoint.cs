/*
 * Spawns one randomly chosen block prefab from the list and parents it to this point, centred on
 * the point's own position.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmptyPoint : MonoBehaviour {
	private int randomNum;
	public List<GameObject> blockTexturesList;
	private GameObject pointObject;
	
	// Use this for initialization
	void Start () {
		randomNum = Random.Range(0, (blockTexturesList.Count - 1));
		pointObject = Instantiate (blockTexturesList [randomNum]) as GameObject;
		pointObject.transform.parent = this.gameObject.transform;
		// Zeroing the local position after parenting puts the block exactly on this point.
		pointObject.transform.localPosition = Vector2.zero;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
