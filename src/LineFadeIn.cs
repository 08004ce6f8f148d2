/*
 * Fades a LineRenderer's start colour from black to lineColour over one second while its end stays
 * black; OnEnable and Start reset it so a reused object fades again.
 */
using UnityEngine;

public class LineFadeIn : MonoBehaviour
{
	private LineRenderer myRend;
	
	public Color lineColour;
	
	private float fadeFloat;

	void Awake ()
	{
		myRend = GetComponent<LineRenderer>();
	}
	
	void OnEnable ()
	{
		myRend.SetColors(Color.black, Color.black);
		fadeFloat = 0;
	}
	
	void Start ()
	{
		myRend.SetColors(Color.black, Color.black);
		fadeFloat = 0;
	}

	void Update ()
	{
		//Lerp LineRenderer colour from black to white
		if(fadeFloat < 1)
			fadeFloat = Mathf.Min(fadeFloat + Time.deltaTime, 1);
		
		myRend.SetColors(Color.Lerp(Color.black, lineColour, fadeFloat), Color.black);
	}
}
