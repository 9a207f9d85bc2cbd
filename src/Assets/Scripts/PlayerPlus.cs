/*
 * Runs the cat-mode turn loop: a tap on a nearby cube moves this object onto it, then an automatic
 * reply removes one cube with a rotating ray. The touch handler sets step, and while step holds,
 * Update tries the reply every 0.1 s by calling PlayerMove. PlayerMove casts along raycastObject's
 * right axis and, on a cube hit, destroys that cube and runs AIWinCheck. A tap on a Finish object
 * runs FinishCheck, which can end the level as a win, while AIWinCheck ends it as a loss when no
 * cube or Finish lies around. Both endings disable cube colliders and show a result panel; the
 * buttons pause, retry, continue or leave.
 */
using UnityEngine;

public class PlayerPlus : MonoBehaviour
{
	/// <summary>
	/// Found by name in OnEnable. Its position and right axis are the origin and direction of every
	/// ray here, and the sweeps in AIWinCheck and FinishCheck also overwrite its rotation.
	/// </summary>
	private Transform raycastObject;      //Север
    
	public LayerMask _layer;              //Маска для рейкаста
	private RaycastHit hit;               //Хит на врйкаст

	/// <summary>
	/// Counts failed ray tries in Update and is reset to 0 on any hit.
	/// </summary>
	private int playerRotations;          //Кол-во вращений рейкаста происшедших за один шаг
	private bool z = false;               //Фикс глюка считывания поворота
	private int x = 0;                    //Фикс глюка считывания поворота
	private int y = 0;                    //Фикс глюка считывания поворота
	/// <summary>
	/// Set once the level ends, either by FinishCheck's win or by CatWin; both sweeps skip their
	/// rays while it is true.
	/// </summary>
	private bool finish = false;          //Есть ли выход?

	/// <summary>
	/// stepDistance limits the reply ray and the AIWinCheck sweep, while finishDistance limits only
	/// the FinishCheck sweep, so the two can be tuned separately.
	/// </summary>
	private float stepDistance = 1f;      //Растояния на которое бьёт рейкаст
	public float finishDistance = 1f;     //Растояния на которое бьёт рейкаст
	/// <summary>
	/// A tapped cube counts as a move only when its distance d meets cubeDistance &lt; d &lt;
	/// moveDistance. With 0.5 and 0.7, a cube 0.6 away is accepted, but the cube under the player
	/// (d = 0) and one 0.83 away are not.
	/// </summary>
	private float cubeDistance = 0.5f;    //Растояния тапа на кубик, чтобы тот не ставил себя
	public float moveDistance = 0.7f;     //Растояния на которое может сходить котик
	/// <summary>
	/// The angle in degrees the reply ray is turned to after a miss. Start multiplies it by a
	/// random 1–6, Update adds 60 per miss, and a first-try hit negates it.
	/// </summary>
	private float startAngle = 60f;       //Стартовое значение поворота
	/// <summary>
	/// Result of the last AIWinCheck sweep: true when some cube or Finish was seen.
	/// </summary>
	private bool aiCheck = true;          //Конец игры?  

	private float stepTimer = 0f;         //Задержка шагов
	/// <summary>
	/// True from an accepted move until PlayerMove hits a cube. While it is true, taps on cubes and
	/// Finish are ignored and Update keeps retrying the reply.
	/// </summary>
	private bool step = false;            //Сделал ли котик шаг?

	private bool playerWin;               //Выиграл ли котик?
	private bool playerPause;             //Игра на паузе?

	public AudioClip audioButton;
	public AudioClip audioWin;
	public AudioClip audioFail;
	
	/// <summary>
	/// OnEnable runs before Start, which already rotates raycastObject, so the transform must be
	/// cached here.
	/// </summary>
	void OnEnable()
	{
		EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
		raycastObject = GameObject.Find("RaycastObject").transform;
	}
	
	/// <summary>
	/// Press feedback for four named buttons: a click sound and scale 0.85, undone by the scale
	/// reset in EasyTouch_On_TouchUp.
	/// </summary>
	void EasyTouch_On_TouchStart(Gesture gesture)
	{
		if(gesture.pickObject != null)
		{
			if(gesture.pickObject.name == "btnContinue")
			{
				GetComponent<AudioSource>().PlayOneShot(audioButton);
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnTry")
			{
				GetComponent<AudioSource>().PlayOneShot(audioButton);
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnExit")
			{
				GetComponent<AudioSource>().PlayOneShot(audioButton);
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnNewGame")
			{
				GetComponent<AudioSource>().PlayOneShot(audioButton);
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
		}
	}
	
	void EasyTouch_On_TouchUp(Gesture gesture)
	{
		if(gesture.pickObject != null)
		{
			if(!step)	
			{
				// Both distances are measured centre to centre. The move only repositions this
				// transform; the tapped cube itself stays in place.
				if(gesture.pickObject.tag == "Cube" && Vector3.Distance (gameObject.transform.position, gesture.pickObject.transform.position) < moveDistance
				    && (Vector3.Distance (gameObject.transform.position, gesture.pickObject.transform.position) > cubeDistance))	
				{
					GetComponent<AudioSource>().PlayOneShot(audioButton);
					transform.position = gesture.pickObject.transform.position;
					step = true;
				}
                //Если на данный ход можно поставить пет-ка в конце пути, то ставим его и побеждаем
				if(gesture.pickObject.tag == "Finish")
				{
					// Only checked while no step is pending, so a Finish tap during the reply
					// timer does nothing.
					FinishCheck();
				}
			}
			if(gesture.pickObject.name == "btnContinue")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				// While paused, Continue restores cube colliders and sound and moves the pause
				// panel off-screen. Otherwise it reloads MainPlus, which reads the level saved by
				// PlayerWin.
				if(playerPause)
				{
					foreach (GameObject go in GameObject.FindGameObjectsWithTag("Cube"))
					{
						go.GetComponent<Collider>().enabled = true;
					}
					foreach (AudioSource musik in FindObjectsOfType(typeof(AudioSource)))
					{
						musik.mute = false;
					}
					GameObject.Find("PauseObject").transform.position = new Vector3(50, 0.1f);
					playerPause = false;
				}
				else
				{
					Application.LoadLevel ("MainPlus");
				}
			}
			if(gesture.pickObject.name == "btnTry")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				Application.LoadLevel ("MainPlus");
			}			
			if(gesture.pickObject.name == "btnExit")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				Application.LoadLevel (0);
			}			
			// Update keeps running while paused. With cube colliders off, PlayerMove's rays cannot
			// hit a cube, so a pending reply just keeps turning until Continue.
			if(gesture.pickObject.name == "btnPause")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("Cube"))
				{
					go.GetComponent<Collider>().enabled = false;
				}
				foreach (AudioSource musik in FindObjectsOfType(typeof(AudioSource)))
				{
					musik.mute = true;
				}
				GameObject.Find("PauseObject").transform.position = new Vector3(0, 0.1f);
				playerPause = true;
			}
			if(gesture.pickObject.name == "btnNewGame")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				Application.LoadLevel ("MainPlus");
			}
		}
	}
	
	void Start ()
	{
		// Random.Range with ints excludes the upper bound, so randAngle is 1–6 and the start angle
		// is 60, 120, … or 360 degrees.
		int randAngle = Random.Range(1, 7);
		raycastObject.rotation = Quaternion.Euler(raycastObject.rotation.x , raycastObject.rotation.y, startAngle * randAngle);
	}
	
	void Update ()
	{
		if(step)
		{
			if(stepTimer >= 0.1f)
			{
                //Проигрываем тот код, который должен был выполняться до хода
				if(PlayerMove() == false)
				{
					// On a miss the ray turns to startAngle, 60 is added, and one more try follows
					// whose result is not checked. Example: startAngle is 120 and the first ray
					// misses; the ray is set to 120 and startAngle becomes 180. If that second ray
					// hits, PlayerMove clears step and 180 is kept.
					playerRotations ++;
					raycastObject.rotation = Quaternion.Euler(raycastObject.rotation.x, raycastObject.rotation.y, startAngle);
					startAngle += 60;
					PlayerMove();
				}
				else
				{
					// Negation only follows a hit on the first try of a tick. For example, 120
					// becomes -120, and later misses count up from there (-60, 0, 60, …).
					startAngle = -startAngle;
					playerRotations = 0;                    
				}
				stepTimer = 0;
			}
			else
			{
				stepTimer += Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Returns true only when the ray hits something not tagged Finish within stepDistance on the
	/// _layer mask. A Finish hit, or no hit at all, returns false and leaves step set.
	/// </summary>
	public bool PlayerMove()
	{
		if(Physics.Raycast(raycastObject.position, raycastObject.right, out hit, stepDistance, _layer.value))
		{
			if(hit.collider.gameObject.tag == "Finish")
			{
				return false;
			}
			step = false;
			// Removed at once rather than with Destroy, which waits until the end of the frame, so
			// the AIWinCheck sweep right after no longer hits this cube.
			DestroyImmediate(hit.collider.gameObject);
			playerRotations = 0;

			AIWinCheck ();

			return true;
		}
		return false;
	}
	
    //Проигрываем все тот код, который относиться к передвижению котика при ходьбе 
	public void AIWinCheck()
	{
		// _checkWin is the same Transform as raycastObject, so the sweep leaves the reply ray at
		// its last angle, 9 × 60 = 540 degrees.
		Transform _checkWin = raycastObject;
		float _checkAngle = 60f;
		// aiCheck starts false on each call. Any Cube or Finish hit among the ten rays (i = 0..9,
		// 60 degrees apart, covering all six directions) sets it true.
		aiCheck = false;
		if(!finish)
		{
			for(int i=0; i<= 9; i++)
			{
				_checkWin.rotation = Quaternion.Euler (raycastObject.rotation.x, raycastObject.rotation.y, _checkAngle * i);
				if(Physics.Raycast(_checkWin.position, _checkWin.right, out hit, stepDistance, _layer.value))
				{ 
					if(hit.collider.tag == "Cube" || hit.collider.tag == "Finish")
					{
						aiCheck = true;
					}
				}
			}		
		}
		// If no cube or Finish lies within stepDistance in any direction, the level ends through
		// CatWin. When finish is already true, the sweep is skipped and CatWin runs as well.
		if(!aiCheck)
		{
			//Если все куба убраны 
			CatWin();
		}
	}
		
	/// <summary>
	/// Sweeps the same ten directions as AIWinCheck, but up to finishDistance, and wins only on a
	/// Finish-tagged hit. The playerWin test and the finish flag make the win fire once even if
	/// several rays hit, and the sweep rotates raycastObject too.
	/// </summary>
	public void FinishCheck()
	{
		Transform _checkWin = raycastObject;
		float _checkAngle = 60f;
		if(!finish)
		{
            //Ищем куда можно поставить пет ка в конце пути
			for(int i=0; i<= 9; i++)
			{
                //Поворачиваем луч по кругу на 360 градусов
				_checkWin.rotation = Quaternion.Euler (raycastObject.rotation.x, raycastObject.rotation.y, _checkAngle * i);
				if(Physics.Raycast(_checkWin.position, _checkWin.right, out hit, finishDistance, _layer.value) && 
				    finish == false && hit.collider.tag == "Finish")
				{
					Debug.Log ("Win");
					if(playerWin == false)
					{
						PlayerWin ();
						finish = true;
						playerWin = true;
					}
				}
			}		
		}
	}
	
	/// <summary>
	/// Disables every cube's collider and puts it on layer 0, hides the pause button at (20, 0),
	/// and advances the saved level. Example: a saved 35 gives 36, which is past the limit, so the
	/// end panel shows and the save resets to 0.
	/// </summary>
	public void PlayerWin()
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Cube"))
		{
			go.GetComponent<Collider>().enabled = false;
			go.gameObject.layer = 0;
		}
		GameObject.Find("btnPause").transform.position = new Vector3(20, 0);
		GetComponent<AudioSource>().PlayOneShot(audioWin);
		int curLevel = PlayerPrefs.GetInt("currentLevelPlus", 0);
		curLevel += 1;
		if(curLevel <= 35)
		{
			GameObject.Find("WinObject").transform.position = new Vector3(0, 0.1f);
			PlayerPrefs.SetInt ("currentLevelPlus", curLevel);
		}
		else
		{
			GameObject.Find("TheEndObject").transform.position = new Vector3(-0.3f, 0);
			PlayerPrefs.SetInt ("currentLevelPlus", 0);
		}
	}
    //Проигрыш игрока
	public void CatWin()
	{
		// Same teardown as PlayerWin, but it shows the loss panel and leaves the saved level
		// unchanged, so Try or Continue replays the same level.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Cube"))
		{
			go.GetComponent<Collider>().enabled = false;
			go.gameObject.layer = 0;
		}
		GameObject.Find("btnPause").transform.position = new Vector3(20, 0);
		GameObject.Find("CatWinObject").transform.position = new Vector3(0,0.1f);
		GetComponent<AudioSource>().PlayOneShot(audioFail);
		finish = true;
	}
	
	void OnDisable()
	{
		EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
	}
	
	/// <summary>
	/// Handlers are removed in both OnDisable and OnDestroy; removing a handler that is no longer
	/// attached does nothing.
	/// </summary>
	void OnDestroy()
	{
		EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
	}
}
