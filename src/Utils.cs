using UnityEngine;

public class Utils {

	//Returns percentage related to the current screen resolution. It must be float, else it returns 0 or 1
	public static float getX(float valX)
	{
		float getPercent = (valX / 800) * 100;
		return (getPercent/100) * Screen.width;
	}
	
	/// <summary>
	/// Same for a 480 high layout.
	/// </summary>
	public static float getY(float valY)
	{
		float getPercent = (valY  / 480) * 100;
		return (getPercent/100) * Screen.height;
	}

}
