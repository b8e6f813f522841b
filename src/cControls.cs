/*
 * Holds global input flags for four directions and double tap; Reset clears all five.
 */
using UnityEngine;
 
public static class cControls
{
	public static bool up = false;
	public static bool down = false;
	public static bool left = false;
	public static bool right = false;
	public static bool doubleTap = false;
		
	public static void Reset()
	{
		left=false;
		right=false;
		up=false;
		down=false;
		doubleTap = false;
	}
}
