using UnityEngine;

public class MovementHandler : MonoBehaviour
{
	//units per second at full input
	public float speed = 5.0f;
	
	private Transform myTrans;
	
	void Awake()
	{
		myTrans = transform;
	}
	
	//moves in world x and y, whatever way the object faces; input runs from -1 to 1 on each axis
	public void GiveInput(float x, float y)
	{
		myTrans.position += new Vector3(x, y, 0.0f) * speed * Time.deltaTime;
	}
}
