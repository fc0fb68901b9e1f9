/*
 * On Awake, places the object by the screen aspect ratio, rounded to two decimals, interpolating
 * its local position between the 5:4 and 16:9 positions.
 */
using UnityEngine;

public class BackgroundFramer : MonoBehaviour 
{
	const float ThreeTwo = 3f/2f;
	const float FourThree = 4f/3f;
	const float FiveFour = 5f/4f;
	const float SixteenNine = 16f/9f;
	const float SixteenTen = 16f/10f;
	[SerializeField] float aspect = 0;
	
	public Vector3 position3_2;
	public Vector3 position4_3;
	public Vector3 position5_4;
	public Vector3 position16_9;
	public Vector3 position16_10;
	
	void Awake()
	{
		Init();
	}
	
	void Init()
	{
		aspect = (float)Screen.width/(float)Screen.height;
		aspect = Mathf.Round(aspect*100f)/100f;
		if(aspect >= SixteenNine)
		{
			transform.localPosition = position16_9;
		}
		transform.localPosition = MidLerp(position5_4, position16_9, FiveFour, SixteenNine);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	Vector3 MidLerp(Vector3 minPos, Vector3 maxPos, float min, float max)
	{
		// Vector3.Lerp clamps the fraction to 0..1; e.g. aspect 1.5 gives (1.5 - 1.25) / (1.7778 -
		// 1.25) ≈ 0.47 of the way to position16_9.
		return Vector3.Lerp(minPos, maxPos, (aspect-min)/(max-min));
	}
}
