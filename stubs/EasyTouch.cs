// Stand-in for EasyTouch, the touch-input asset of the Unity Asset Store, which no registry serves:
// a small working replacement with the two events the scripts listen to and the host's call for a tap.
using UnityEngine;

public class Gesture
{
	public GameObject pickObject;   //Объект под пальцем или null
}

public static class EasyTouch
{
	public delegate void TouchHandler(Gesture gesture);

	public static event TouchHandler On_TouchStart;
	public static event TouchHandler On_TouchUp;

	//Тап в точке (x, y): луч со стороны камеры (к +z, все слои) выбирает ближайший объект
	public static void Tap(float x, float y)
	{
		RaycastHit hit;
		Gesture gesture = new Gesture();
		if (Physics.Raycast(new Vector3(x, y, -10), new Vector3(0, 0, 1), out hit, 20, -1))
			gesture.pickObject = hit.collider.gameObject;
		if (On_TouchStart != null)
			On_TouchStart(gesture);
		if (On_TouchUp != null)
			On_TouchUp(gesture);
	}
}
