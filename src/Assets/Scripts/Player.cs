using UnityEngine;

/// <summary>
/// Hunter mode: the player taps cubes away, and the cat walks along a ray turned in 60° steps
/// between neighbouring cells.
/// </summary>
public class Player : MonoBehaviour
{
	private Transform raycastObject;      //Север

	public LayerMask _layer;              //Маска для рейкаста
	private RaycastHit hit;               //Хит на врйкаст

	private int playerRotations;          //Кол-во вращений рейкаста происшедших за один шаг
	private bool z = false;               //Фикс глюка считывания поворота
	private int x = 0;                    //Фикс глюка считывания поворота
	private int y = 0;                    //Фикс глюка считывания поворота
	private bool finish = false;          //Есть ли выход?

	private float stepDistance = 1f;      //Растояния на которое бьёт рейкаст
	private float cubeDistance = 0.7f;    //Растояния тапа на кубик, чтобы тот не ставил себя
	private float startAngle = 60f;       //Стартовое значение поворота

	private float stepTimer = 0f;         //Задержка шагов
	private bool step = false;            //Сделал ли котик шаг?

	private bool playerWin;               //Выиграл ли котик?
	private bool playerPause;             //Игра на паузе?

	public AudioClip audioButton;
	public AudioClip audioWin;
	public AudioClip audioFail;
	
    //Подписываемся на лисенер
	void OnEnable()
	{
		EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
		// The ray origin is looked up by name on each enable. Every ray below is cast from its
		// position along its right axis.
		raycastObject = GameObject.Find("RaycastObject").transform;
	}
    //Ловим таппинг на обект
	void EasyTouch_On_TouchStart(Gesture gesture)
	{
		// Any picked object plays the click. Buttons shrink to 0.85 while held and return to 1 on
		// release.
		if(gesture.pickObject != null)
		{
			GetComponent<AudioSource>().PlayOneShot(audioButton);
			if(gesture.pickObject.name == "btnContinue")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnTry")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnExit")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
			if(gesture.pickObject.name == "btnNewGame")
			{
				gesture.pickObject.transform.localScale = new Vector3(0.85f, 0.85f);
			}
		}
	}
    //Ловим  завершение тапа
	void EasyTouch_On_TouchUp(Gesture gesture)
	{
		if(gesture.pickObject != null)
		{
			//Если тапнули на  кубик то его удаляем и делаем ход
			if(!step)
			{
				// Cube taps count only between cat moves, and step stays true until the cat finds
				// a cell.
				if(gesture.pickObject.tag == "Cube")
				{
					// The exit check runs against the board before this tap's cube is removed.
					FinishCheck();
					//Если дистанция до кубика больше чем растояние разрешённого тапа кубика 
					if((Vector3.Distance (gameObject.transform.position, gesture.pickObject.transform.position) > cubeDistance))	
					{
						// The cat is placed on cube centres, so the cube under it is at distance 0
						// and falls inside cubeDistance.
						Destroy(gesture.pickObject);
						// This starts the cat's turn, and Update carries it out after the 0.1 s
						// delay.
						step = true;
					}
				}
			}
			//Если тапнули на кнопку то переходим на другой уровень при этом сохраняя достижения 
			if(gesture.pickObject.name == "btnContinue")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				// Continue resumes the game when paused. Otherwise it follows a win and reloads
				// scene 1, which reads the level saved in PlayerWin.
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
					Application.LoadLevel(1);
				}
			}
			if(gesture.pickObject.name == "btnTry")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				Application.LoadLevel(1);
			}
			
			if(gesture.pickObject.name == "btnExit")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				Application.LoadLevel(0);
			}
			
			if(gesture.pickObject.name == "btnPause")
			{
				gesture.pickObject.transform.localScale = new Vector3(1, 1);
				// Pausing disables cube colliders so taps can't pick them. PauseObject moves on
				// screen at x 0 and back off at x 50.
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
				Application.LoadLevel(1);
			}
		}
	}
	
	void Start ()
	{
        //Рандомный старт поворота рейкаста
		int randAngle = Random.Range(1, 7);
		// The int overload of Random.Range excludes its upper bound, so the ray starts at 60° to
		// 360° in 60° steps.
		raycastObject.rotation = Quaternion.Euler(raycastObject.rotation.x , raycastObject.rotation.y, startAngle * randAngle);
        //Изначальное положение спрайта
        transform.position = GameObject.Find("4-6").transform.position;
	}
	
	void Update ()
	{
        //Если котик 9 раз прошёл по кругу без кубиков то конец игры
		if(playerRotations > 9 && !playerWin)
		{
			// playerRotations grows only while no try succeeds. More than 9 failed tries in a row,
			// over a full turn of six directions, ends the level as a win.
			PlayerWin ();
		}
        //Таймер хода
		if(step)
		{
			// One direction is tried per 0.1 s while step is set.
			if(stepTimer >= 0.1f)
			{
                //Проигрываем тот код, который должен был выполняться до хода
				if(PlayerMove() == false)
				{
					playerRotations ++;
					// startAngle is the angle the next failed try turns to. After a success it
					// steps back 60° and the ray stays where it is.
					startAngle += 60;
                    //Вращение рейкаста на определенный градус
                    raycastObject.rotation = Quaternion.Euler(raycastObject.rotation.x, raycastObject.rotation.y, startAngle);
					// The new direction gets a second try in the same tick. If it succeeds, step
					// clears here.
					PlayerMove();
				}
				else
				{
					startAngle -= 60;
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
    //Функция совершения одного шага
	public bool PlayerMove()
	{
        //Если рейкаст бьёт в кубик то:
		if(Physics.Raycast(raycastObject.position, raycastObject.right, out hit, stepDistance, _layer.value))
		{
			// Clearing step ends the turn and lets the next tap through.
			step = false;
			transform.position = hit.collider.gameObject.transform.position;
			playerRotations = 0;
			return true;
		}
		return false;
	}
    //Проверка, может ли котик поставить пет-ка в конце своего пути
	public void FinishCheck()
	{      
        //Берём рейкаст
		Transform _checkWin = raycastObject;
		
        //Если выход не был найден, то проверяем, бьёт ли рейкаст в выход,
        //и если да, то конец игры 
		if(!finish)
		{
			for(int i=0; i<= 5; i++)
			{
                // A Finish hit means the cat reached the exit and the player loses. The finish
                // flag then blocks further checks.
                if(Physics.Raycast(_checkWin.position, _checkWin.right, out hit, stepDistance, _layer.value) && 
				    finish == false && hit.collider.tag == "Finish"){
					//Сработал рейкаст - мы проиграли
					CatWin ();
				}
				//Поворачиваем луч на 60 градусов: за 6 шагов он обходит всех соседей и возвращается
				_checkWin.Rotate(0, 0, 60);
			}		
		}
	}
    //Выигрыш игрока
	public void PlayerWin()
	{
		playerWin = true;
		// Disabling colliders stops both taps and rays on the board once the round is over.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Cube"))
		{
			go.GetComponent<Collider>().enabled = false;
			go.gameObject.layer = 0;
		}
		// The pause button moves off screen so the finished round can't be paused.
		GameObject.Find("btnPause").transform.position = new Vector3(20, 0);
		GetComponent<AudioSource>().PlayOneShot(audioWin);
		// Saved levels run from 0 to 35. A win at 35 stores 36, shows the end screen and resets
		// the save to 0.
		int curLevel = PlayerPrefs.GetInt("currentLevel", 0);
		curLevel += 1;
		if(curLevel <= 35)
		{
			GameObject.Find("WinObject").transform.position = new Vector3(0,0.1f);
			PlayerPrefs.SetInt ("currentLevel", curLevel);
		}
		else
		{
			GameObject.Find("TheEndObject").transform.position = new Vector3(-0.3f, 0);
			PlayerPrefs.SetInt ("currentLevel", 0);
		}
	}
    //Проигрыш игрока
	public void CatWin()
	{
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
    //Отписываемся от лисенера
	void OnDisable()
	{
		// Removing a handler that isn't attached does nothing, so running both OnDisable and
		// OnDestroy is harmless.
		EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
	}
    //Отписываемся от лисенера
	void OnDestroy()
	{
		EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
	}
}
