using UnityEngine;

public class Utility
{
	public static float gravity = 9.80665f;
	
	

	
	//--------Getting Player transform--------
	//--------Getting Player transform--------
	//--------Getting Player transform--------
	
	public static Transform GetPlayer()
	{
		// Runs the tag search twice; returns null when no object is tagged "Player".
		if(GameObject.FindGameObjectWithTag("Player") != null)
		{
			return GameObject.FindGameObjectWithTag("Player").transform;
		}
		else
		{
			return null;
		}
	}
	
	
	
	
	//--------Time formatting functions--------
	//--------Time formatting functions--------
	//--------Time formatting functions--------
	
	public static string GetDate()
	{
		// Date only, formatted as dd_MM_yyyy with zero padding, e.g. 5 March 2024 gives
		// "05_03_2024".
		System.DateTime today = System.DateTime.Today;
		
		string monthFiller = string.Empty;
		string dayFiller = string.Empty;
		
		if(today.Month < 10)
		{
			monthFiller = "0";
		}
		
		if(today.Day < 10)
		{
			dayFiller = "0";
		}
		
		
		// Underscores instead of slashes keep the result usable inside a file name.
		return dayFiller + today.Day + "_" + monthFiller + today.Month + "_" + today.Year;
		
	}
	
	public static string GetFormattedTime()
	{
		// Fractional part of Time.time in whole milliseconds, rounded down so it stays within 0–999.
		int ms = Mathf.FloorToInt ((Time.time - Mathf.Floor(Time.time)) * 1000);
		
		int s = Mathf.FloorToInt(Time.time);
		// Whole minutes from seconds, e.g. 3725 s gives m = 62, then s = 5, h = 1, m = 2, printed
		// "01:02:05.xxx".
		int m = (s - (s % 60)) / 60;
		s -= m * 60;
		int h = (m - (m % 60)) / 60;
		m -= h * 60;
		
		string msFiller = string.Empty;
		string sFiller = string.Empty;
		string mFiller = string.Empty;
		string hFiller = string.Empty;
		
		
		// Pads milliseconds to three digits, e.g. 7 becomes "007" and 45 becomes "045".
		if(ms < 10)
			msFiller = "00";
		else if(ms < 100)
			msFiller = "0";
		
		if(s < 10)
			sFiller = "0";
		if(m < 10)
			mFiller = "0";
		if(h < 10)
			hFiller = "0";
		
		string fText = hFiller + h + ":" + mFiller + m + ":" + sFiller + s + "." + msFiller + ms;
		
		return fText;
	}
	

	//--------Time of current functions--------
	//--------Time of current functions--------
	//--------Time of current functions--------

	//Second within last second (of time)
	public static float CurrentSecond()
	{
		return Time.time - Mathf.Floor(Time.time);
	}
	
	
	

	
	//--------Time'n'Sin functions--------
	//--------Time'n'Sin functions--------
	//--------Time'n'Sin functions--------
	
	public static float TimeSine(float timePeriod = 1.0f)
	{
		// One full sine cycle per timePeriod seconds, output in -1..1; timePeriod must be
		// non-zero.
		return Mathf.Sin(((Time.time % timePeriod) / timePeriod) * Mathf.PI * 2);
	}

	public static float AdjustedTimeSine(float timeAdjustment, float timePeriod = 1.0f)
	{
		// Same wave shifted so it starts its cycle at timeAdjustment.
		return Mathf.Sin((((Time.time - timeAdjustment) % timePeriod) / timePeriod) * Mathf.PI * 2);
	}

	/// <summary>
	/// Picks the suffix by the last digit, except that 11, 12 and 13 (and 111, 112, 113, ...) take
	/// "th".
	/// </summary>
	public static string IntToRunningNumber(int n)
	{
		string ret = n.ToString();
		
		switch(n % 100 / 10 == 1 ? '0' : ret[ret.Length - 1])
		{
			case '1':
				ret += "st";
				break;
			case '2':
				ret += "nd";
				break;
			case '3':
				ret += "rd";
				break;
			default:
				ret += "th";
				break;
		}
		
		return ret;
	}

	public static float zeroToOneTimeSine(float timePeriod = 1.0f)
	{
		// Sine shifted by a quarter cycle and mapped into 0..1, so it starts at 0 at the period
		// boundary, peaks at 1 halfway through.
		return Mathf.Max (0.0f, (Mathf.Sin (((Time.time % timePeriod) / timePeriod) * Mathf.PI * 2 - (Mathf.PI / 2)) + 1) / 2);
	}
	
	//Time'n'Sin from specific starting point
	public static float SingleSine(float startTime, float timePeriod = 1.0f)
	{
		
		// One cycle only: returns 0 once timePeriod has passed since startTime.
		float timer = Time.time - startTime;
		
		if(timer >= timePeriod)
		{
			return 0.0f;
		}
		
		// Before startTime the timer is negative and the C# remainder stays negative, so the wave
		// runs backwards.
		return Mathf.Sin((Time.time - startTime) % timePeriod / timePeriod * Mathf.PI * 2);
	}

	public static float ZeroToOneSingleSine(float startTime, float timePeriod = 1.0f)
	{
		float timer = Time.time - startTime;
		
		if(timer >= timePeriod)
		{
			return 0.0f;
		}
		
		// Single 0..1 pulse starting at startTime, e.g. period 2 peaks at 1 one second in.
		return Mathf.Max (0.0f, (Mathf.Sin ((Time.time - startTime) % timePeriod / timePeriod * (Mathf.PI * 2) - (Mathf.PI / 2)) + 1) / 2);
	}
	
	

	//--------GUI functions--------
	//--------GUI functions--------
	//--------GUI functions--------

	public static Rect CenteredRect (float width, float height, float yOffset = 0.0f, float xOffset = 0.0f)
	{
		// xOffset and yOffset are added after centring, in GUI pixels with y growing downward.
		return new Rect(Screen.width / 2f - width / 2 + xOffset, Screen.height / 2f - height / 2 + yOffset, width, height);
	}

	//--------Screen functions--------
	//--------Screen functions--------
	//--------Screen functions--------
	

	public static int GetCurrentResolutionIndex()
	{
		//Get index of resolution
		for (int i = 0; i < Screen.resolutions.Length; i++) {
			// Matches on width and height only, so the first entry of that size wins regardless of
			// refresh rate.
			if (Screen.resolutions [i].width == Screen.currentResolution.width) {
				if (Screen.resolutions [i].height == Screen.currentResolution.height) {
					return i;
				}	
			}
		}
		Debug.LogWarning("GetCurrentResolutionIndex() error: Screen.currentResolution not found int Screen.resolutions! Returning Screen.resolutions[0].");
		// Falls back to index 0 when nothing matches; an empty resolutions list still returns 0.
		return 0;
	}
	

	//--------Positioning and locating functions--------
	//--------Positioning and locating functions--------
	//--------Positioning and locating functions--------

	//Find position of the closest object w. known tag
	public static Vector3 GetClosestPositionByTag(string tag, Vector3 position)
	{
		// Returns Vector3.zero when no object has the tag, which cannot be told apart from a real
		// object at the origin.
		GameObject[] targets = GameObject.FindGameObjectsWithTag(tag);
		
		//If no tagged objects, return
		if (targets.Length == 0)
			return Vector3.zero; 
		
		Vector3 target = targets[0].transform.position;



		//If there's more than one object, find the closest one to the position.
		if (targets.Length > 1) {
			for(int i = 1; i < targets.Length; i++){

				// Ties keep the earlier object found.
				if(Vector3.Distance(targets[i].transform.position, position)
				   < Vector3.Distance(target, position))
				{
					target = targets[i].transform.position;
				}

			}
		}
		
		//Return position of targeted object
		return target;
	}
	
	public static Transform[] GetTransformsWithinRangeByTag (string tag, Vector3 position, float range)
	{
		GameObject[] targets = GameObject.FindGameObjectsWithTag(tag);
		// Sized for the worst case, then trimmed to the hit count below.
		Transform[] retTargets = new Transform[targets.Length];

		int targetCount = 0;

		for(int i = 0; i < targets.Length; i++)
		{
			// Range is inclusive and measured in 3D.
			if(Vector3.Distance(position, targets[i].transform.position) <= range)
			{
				retTargets[targetCount] = targets[i].transform;
				targetCount++;
			}
		}

		Transform[] retVal = new Transform[targetCount];

		System.Array.Copy(retTargets, retVal, targetCount);

		return retVal;
	}



	
	//--------Particle functions--------
	//--------Particle functions--------
	//--------Particle functions--------
	
	public static ParticleSystem.Particle GetParticleAtIndex (ParticleSystem pSystem, int index = 0)
	{
		//Create particle-return
		ParticleSystem.Particle[] particleHolder = new ParticleSystem.Particle[pSystem.particleCount];
		//Retrieve particles and return desired
		pSystem.GetParticles(particleHolder);
		// index must be below particleCount, or this throws.
		return particleHolder[index];
	}
	
	
	
	
	//--------Vector Functions--------
	//--------Vector Functions--------
	//--------Vector Functions--------
	
	public static Vector3 SideScrollerVector (Vector3 thisVect)
	{
		// Flattens onto the z = 0 gameplay plane.
		return new Vector3(thisVect.x, thisVect.y, 0);
	}
	
	//determinByScale
	public static Vector3 RandomVector(float scale = 1)
	{
		Vector3 retVect;
		
		// Each axis is drawn independently, so the result fills a cube, not a sphere.
		retVect.x = Random.Range(-scale, scale);
		retVect.y = Random.Range(-scale, scale);
		retVect.z = Random.Range(-scale, scale);
		
		return retVect;
	}
	
	//determinByVector
	public static Vector3 RandomVector(Vector3 baseVector)
	{
		Vector3 retVect;
		
		retVect.x = Random.Range(-baseVector.x, baseVector.x);
		retVect.y = Random.Range(-baseVector.y, baseVector.y);
		retVect.z = Random.Range(-baseVector.z, baseVector.z);
		
		return retVect;
	}	
	
	
	//--------Mesh Functions--------
	//--------Mesh Functions--------
	//--------Mesh Functions--------
	
	public static Mesh CreateMeshFromVertices(Vector3[] vertices, Transform targetTransform)
	{
	  Mesh myMesh = new Mesh();
		
	  Vector3[] transVertices = new Vector3[vertices.Length];
		
	  for (int i = 0; i < vertices.Length; i++)
	  {
	    // Vertices arrive in world space and are stored local to targetTransform.
	    transVertices[i] = targetTransform.InverseTransformPoint(vertices[i]);
	  }
		
	  Vector3[] normals = new Vector3[transVertices.Length];
		
	  for (int i = 0; i < normals.Length; i++)
	  {
	    // Every vertex shares the transform's right vector as its normal.
	    normals[i] = targetTransform.right;
	  }
		
	  Vector2[] uvs = new Vector2[transVertices.Length];
		
	  for (int i = 0; i < uvs.Length; i++)
	  {
	    uvs[i] = Vector2.zero;
	  }
		
	  // Triangle strip style fan: n vertices give n - 2 triangles, e.g. 5 vertices give 3
	  // triangles (0,1,2), (1,2,3), (2,3,4); fewer than 3 vertices gives a negative array size.
	  int[] triangles = new int[(transVertices.Length - 2) * 3];
		
	  for (int i = 0; i * 3 < triangles.Length; i++)
	  {
	    triangles[i*3] = i;
	    triangles[i*3 + 1] = i + 1;
	    triangles[i*3 + 2] = i + 2;
	  }
		
	  myMesh.vertices = transVertices;
	  myMesh.normals = normals;
	  myMesh.uv = uvs;
	  myMesh.triangles = triangles;
		
	  return myMesh;
	}
	
	
	
	
	
	//--------Camera Functions--------
	//--------Camera Functions--------
	//--------Camera Functions--------
	
	public static float GetCameraRightBorder (float distanceFromCamera = 16.0f)
	{
		Camera cam = Camera.main;
		
		// Returns 0 when no camera is tagged MainCamera.
		if (cam == null) {
			return 0.0f;
		}
		
		// Viewport x = 1 is the right screen edge; the z value sets the depth, so the border
		// depends on distanceFromCamera under perspective.
		Vector3 rightCorner = cam.ViewportToWorldPoint (new Vector3(1, 0, distanceFromCamera));

		return rightCorner.x;
	}
	public static float GetCameraTopBorder (float distanceFromCamera)
	{
		Camera cam = Camera.main;
		
		if (cam == null) {
			return 0.0f;
		}
		
		// Viewport y = 1 is the top screen edge at the given depth.
		Vector3 topCorner = cam.ViewportToWorldPoint (new Vector3(0, 1, distanceFromCamera));

		return topCorner.y;
	}

	
}
