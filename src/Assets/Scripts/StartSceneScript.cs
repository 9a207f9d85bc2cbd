/*
 * Drives the start menu: taps on named buttons give press feedback, switch between the main,
 * hunter and plus button panels, or load a game scene. Saved progress for both modes is read once
 * in OnEnable and decides which start buttons each panel shows. Panels and buttons are shown or
 * hidden only by moving them: on-screen is (0, 0), off-screen is (0, 20) or (10, 10). Panel swaps
 * run as coroutines with two 0.25 s pauses.
 */
using UnityEngine;
using System.Collections;
using AdmobAdLib;

public class StartSceneScript : MonoBehaviour {

	/// <summary>
	/// Copies of the saved levels. A value of 0 means no progress, which shows the first-game
	/// button instead of Play and New Game.
	/// </summary>
	private int currentLevel;
	private int currentLevelPlus;

	public GameObject buttonsHunter;
	public GameObject buttonsPlus;
	public GameObject buttonsMain;

	void OnEnable()
	{
		EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;

		currentLevel = PlayerPrefs.GetInt("currentLevel", 0);
		currentLevelPlus = PlayerPrefs.GetInt("currentLevelPlus", 0);
	}
	
	/// <summary>
	/// Plays this object's AudioSource, if it has one, for a tap on any picked object, then shrinks
	/// the listed buttons to 0.85. The touch-up handler restores scale 1.
	/// </summary>
	void EasyTouch_On_TouchStart(Gesture gesture)
	{
		if(gesture.pickObject != null)
		{
			if(GetComponent<AudioSource>() != null)
			{
				GetComponent<AudioSource>().Play();
			}

			if(gesture.pickObject.name == "btnCatMode")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnHunterMode")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnPlay")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnNewGame")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnFirstGame")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnPlayPlus")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnNewGamePlus")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnFirstGamePlus")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnBack")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnExit")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
		}
	}

	void EasyTouch_On_TouchUp(Gesture gesture)
	{
		if(gesture.pickObject != null)
		{
			if(gesture.pickObject.name == "btnCatMode")
			{
				// With no saved plus progress, only btnFirstGamePlus stays. Otherwise Play and New
				// Game stay, and btnFirstGamePlus is moved off to (10, 10).
				if(currentLevelPlus == 0)
				{
					GameObject.Find("btnPlayPlus").transform.position = new Vector3(10, 10);
					GameObject.Find("btnNewGamePlus").transform.position = new Vector3(10, 10);
				}
				else
				{
					GameObject.Find("btnFirstGamePlus").transform.position = new Vector3(10, 10);
				}
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				StartCoroutine(StartCatMode());
			}
			if(gesture.pickObject.name == "btnHunterMode")
			{
				// Same choice for hunter mode, keyed on currentLevel.
				if(currentLevel == 0)
				{
					GameObject.Find("btnPlay").transform.position = new Vector3(10, 10);
					GameObject.Find("btnNewGame").transform.position = new Vector3(10, 10);
				}
				else
			    {
					GameObject.Find("btnFirstGame").transform.position = new Vector3(10, 10);
				}
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				StartCoroutine(StartHunterMode());
			}
			// Play keeps the saved level and loads scene index 1. New Game and First Game both
			// reset the saved currentLevel to 0 before loading the same scene.
			if(gesture.pickObject.name == "btnPlay")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				Application.LoadLevel (1);
			}
			if(gesture.pickObject.name == "btnNewGame")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				PlayerPrefs.SetInt ("currentLevel", 0);
				Application.LoadLevel (1);
			}
			if(gesture.pickObject.name == "btnFirstGame")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				PlayerPrefs.SetInt ("currentLevel", 0);
				Application.LoadLevel (1);
			}
			// The plus buttons do the same with currentLevelPlus and the MainPlus scene, whose
			// LevelBuildPlus reads that value when enabled.
			if(gesture.pickObject.name == "btnPlayPlus")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				Application.LoadLevel ("MainPlus");
			}
			if(gesture.pickObject.name == "btnNewGamePlus")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				PlayerPrefs.SetInt ("currentLevelPlus", 0);
				Application.LoadLevel ("MainPlus");
			}
			if(gesture.pickObject.name == "btnFirstGamePlus")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				PlayerPrefs.SetInt ("currentLevelPlus", 0);
				Application.LoadLevel ("MainPlus");
			}
			if(gesture.pickObject.name == "btnBack")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				StartCoroutine(StartBack());
			}
			if(gesture.pickObject.name == "btnExit")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				// Application.Quit has no effect in the editor.
				Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// Moves the main panel to (0, 20) after 0.25 s and the plus panel to (0, 0) 0.25 s later, so
	/// during that gap neither panel is on screen.
	/// </summary>
	IEnumerator StartCatMode()
	{
		yield return new WaitForSeconds(0.25f);
		buttonsMain.transform.position = new Vector2(0, 20);
		yield return new WaitForSeconds(0.25f);
		buttonsPlus.transform.position = new Vector2(0, 0);
	}
	
	IEnumerator StartHunterMode()
	{
		yield return new WaitForSeconds(0.25f);
		buttonsMain.transform.position = new Vector2(0, 20);
		yield return new WaitForSeconds(0.25f);
		buttonsHunter.transform.position = new Vector2(0, 0);
	}
	
	/// <summary>
	/// Moves both mode panels off together, so Back works from either one, and brings the main
	/// panel back 0.25 s later.
	/// </summary>
	IEnumerator StartBack()
	{
		yield return new WaitForSeconds(0.25f);
		buttonsPlus.transform.position = new Vector2(0, 20);
		buttonsHunter.transform.position = new Vector2(0, 20);
		yield return new WaitForSeconds(0.25f);
		buttonsMain.transform.position = new Vector2(0, 0);
	}
	
	/// <summary>
	/// Handlers are removed in both OnDestroy and OnDisable; removing a handler that is already
	/// gone does nothing.
	/// </summary>
	void OnDestroy()
	{
		EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
	}
	
	void OnDisable()
	{
		EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
	}
}
