/*
 * Builds a hexagon-style grid of point prefabs under this object, then swaps a level-dependent
 * number of random points for empty prefabs and starts one of three songs. OnEnable reads the
 * saved level and sets the removal count and label before Start builds the grid. BlockPoints and
 * LevelSound both rely on the grid and level that Start and OnEnable set up.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelBuild : MonoBehaviour {
	GUIText guiLevelText;
	GameObject go;
	GameObject pointObject;
	public List<GameObject> pointList;
	public int currentLevel;
	public GameObject a;
	public GameObject aEmpty;
	public float xStartPosition = -7f;
	public float yStartPosition = -5.54f;
	float pointDistanceX = 0.83f;
	float pointDistanceY = 0.72f;
	int pointCountX = 11;
	int pointCountY = 9;
	bool zigzag = true;
	int removeObjects = 35;
	void OnEnable() {
		currentLevel = PlayerPrefs.GetInt ("currentLevel", 0);
			// Saved levels above 35 restart at 0, and the stored value is reset too.
			if (currentLevel > 35) {
				currentLevel = 0;
				PlayerPrefs.SetInt ("currentLevel", 0);
			}
		// Higher levels empty fewer cells: level 0 empties 35, level 10 empties 25.
		removeObjects = removeObjects - currentLevel;
		guiLevelText = GameObject.Find ("guiLevelText").GetComponent<GUIText> ();
		guiLevelText.text = "Level " + (currentLevel + 1).ToString ();
		guiLevelText.fontSize = Screen.height / 15;
		
		
	}
	void Start (){
		
		go = this.gameObject;
		for (int i = 0; i < pointCountY; i++) {
			// zigzag starts true, so row 0 shifts left half a spacing and holds 12 points, while
			// row 1 shifts back and holds 11, alternating to give 5×12 + 4×11 = 104 points.
			zigzag = !zigzag;
			if (zigzag == true) {
				xStartPosition = xStartPosition + pointDistanceX / 2;
				pointCountX--;
			} else {
				xStartPosition = xStartPosition - pointDistanceX / 2;
				pointCountX++;
			}
			for (int j = 0; j < pointCountX; j++) {
				pointObject = Instantiate (a, new Vector2 (xStartPosition + (j * pointDistanceX), yStartPosition + (i * pointDistanceY)),
				                          Quaternion.Euler (Vector2.zero)) as GameObject;
				pointObject.transform.parent = go.transform;
				// Names follow "row-column", which BlockPoints uses to recognise the protected
				// cell.
				pointObject.name = i.ToString () + "-" + j.ToString ();
				pointList.Add (pointObject);
			}
			
			
		}
		BlockPoints ();
		LevelSound ();
	}
	
	void BlockPoints(){
		for (int i = 0; i < removeObjects; i++) {
			int randomPoint = Random.Range (0, pointList.Count - 1);
			// Cell "4-6" is never emptied; hitting it undoes the loop step so another cell is
			// drawn.
			if (pointList [randomPoint].name != "4-6") {
				pointObject = Instantiate (aEmpty, pointList [randomPoint].transform.position,
				                          pointList [randomPoint].transform.rotation) as GameObject;
				pointObject.transform.parent = go.transform;
				Destroy (pointList [randomPoint]);
				// Removing the entry keeps the destroyed point from being picked again.
				pointList.Remove (pointList [randomPoint]);
			} else
				i--;
		}
	}
	void LevelSound() {
		// The song follows the level modulo 3: 0 plays Song1, 1 Song2, 2 Song3, so level 7 plays
		// Song2; level 35 matches no loop.
		for (int i = 0; i < 35; i = i + 3) {
			if (currentLevel == i) {
				GameObject.Find ("Song1").GetComponent<AudioSource> ().Play ();

			}
		}
			for (int i = 1; i < 35; i = i + 3) {
			if (currentLevel == i) {
				GameObject.Find ("Song2").GetComponent<AudioSource> ().Play ();
			}
		}
			for (int i = 2; i < 35; i = i + 3) {
			if (currentLevel == i) {
				GameObject.Find ("Song3").GetComponent<AudioSource> ().Play ();
				
			}
		}

	}

}
