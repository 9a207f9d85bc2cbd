using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the cat-mode board: a staggered grid of cubes under this object, then swaps some cubes
/// for empty cells and starts the level's song.
/// </summary>
public class LevelBuildPlus : MonoBehaviour {

	public List<GameObject> pointList;    //Массив кубиков

	public int currentLevel;                 //Текущий уровень

	public GameObject a;                       //Префаб кубика
	public GameObject aEmpty;                  //Префаб пустого места

	public float xStartPosition = -7f;	//Начало построения по Х
	public float yStartPosition = -5.54f;	//Начало построения по Y
	private float pointDistanceX = 0.83f;  //Ширина 1 кубика
	private float pointDistanceY = 0.72f;  //Высота 1 кубика

	private int pointCountX = 11;          //Количество кубиков по X
	private int pointCountY = 9;           //Количество кубиков по Y
	/// <summary>
	/// Flipped before each row, so row 0 takes the else branch. Even rows get 12 cubes shifted half
	/// a cube left, odd rows get 11 shifted back, 104 cubes in all.
	/// </summary>
	private bool zigzag = true;            //Ширина угла выравнивания
	private int removeObjects = 10;         //Количество убираемых кубиков
	private GUIText guiLevelText;          //GUIText обьект с номером уровня
	
	private GameObject go;                 //Текущий обьект         
	private GameObject pointObject;        //Созданный кубик


    private void OnEnable()
	{
		//Задаём переменную с номером уровня
		currentLevel = PlayerPrefs.GetInt("currentLevelPlus", 0);
		// Levels run from 0 to 35. A larger saved value restarts at 0 and is written back.
		if(currentLevel > 35)
		{
			currentLevel = 0;
			PlayerPrefs.SetInt("currentLevelPlus", 0);
		}
		// The number of removed cubes grows with the level: level 0 removes 10, level 35 removes
		// 45.
		removeObjects += currentLevel;
		//Задаём обьект GUIText и выставляем положение
		guiLevelText = GameObject.Find("guiLevelText").GetComponent<GUIText>();
		guiLevelText.text = "Level " + (currentLevel + 1).ToString();
		// The font follows screen height: 1080 px gives size 72.
		guiLevelText.fontSize = Screen.height / 15;
	}

	void Start () 
	{     
		//Текущий обьект                           
		go = gameObject;

        //Цикл, который по глобальным переменным о ширине вырванивания, количестве строк, стартовогй позиции и размеру кубиков строит уровень
		for (int y = 0; y < pointCountY; y++)
		{
			//Выравнение уровня
			zigzag = !zigzag;
			//Цикл, который создаёт кубики в ряд
			if (zigzag)
			{
				xStartPosition += pointDistanceX / 2;
				pointCountX--;
			}
			else
			{
				xStartPosition -= pointDistanceX / 2;
				pointCountX++;
			}

			// Cubes are named "row-column", and "4-6" is the middle cube of row 4, which
			// BlockPoints keeps.
			for (int x = 0; x < pointCountX; x++)
			{
				//Задаём префаб кубику итоговое расположение 
				pointObject = (GameObject)Instantiate(a, new Vector2(xStartPosition + x * pointDistanceX, yStartPosition + y * pointDistanceY), 
			    Quaternion.Euler(Vector2.zero));
                //Выбираем родителя
				pointObject.transform.parent = go.transform;
                //Меняем имя
				pointObject.name = y.ToString() + "-" + x.ToString();
                //Кубик в массив
				pointList.Add(pointObject);
			}
		}

        //Убираем несколько рандомных кубиков
		BlockPoints();
		LevelSound();
		
	}
    //Удаление нескольких рандомных кубиков и добавление пустышки на их место
	void BlockPoints()
	{
		int arrayNumber;

		// The counter steps back whenever "4-6" is drawn, so exactly removeObjects cubes are
		// swapped and the middle cell always survives. A cube leaves the list at once, so it can't
		// be drawn twice even though Destroy is deferred.
		for (int i = 0; i < removeObjects; i++)
		{
            //Выбор рандомного объекта
			arrayNumber = Random.Range(0, pointList.Count - 1);
            //Если объект не равен центру уровня, то выполняем существующий код
			if(pointList[arrayNumber].name != "4-6"){
                //Задаём префаб данному объекту пустышки
                pointObject = (GameObject)Instantiate(aEmpty, pointList[arrayNumber].transform.position,
                    pointList[arrayNumber].transform.rotation);
                //Выбираем родителя
                pointObject.transform.parent = go.transform;
                //Удаление рандомного кубика
                Destroy(pointList[arrayNumber]);
                //Удаление рандомного кубика из массива
                pointList.Remove(pointList[arrayNumber]);
            }
            else{
                i -= 1;
            }
		}
	}
	
    //Выбор песни для разного уровня
	void LevelSound()
	{
		// Songs cycle by level mod 3: levels 0, 3 … 33 play Song1, levels 1 … 34 play Song2, and
		// levels 2 … 32 play Song3.
		for(int i=0; i<35; i=i+3){
		  if(currentLevel == i){
		    GameObject.Find("Song1").GetComponent<AudioSource>().Play();
		  }
		}
		for(int j=1; j<35; j=j+3){
		  if(currentLevel == j){
		     GameObject.Find("Song2").GetComponent<AudioSource>().Play();
		  }
		}
		for(int l=2; l<35; l=l+3){
		  if(currentLevel == l){
		    GameObject.Find("Song3").GetComponent<AudioSource>().Play();
		  }
		}
	}
}
