/*
 * Reports which special shots are unlocked, each by comparing one stat of mt.user1 against a
 * public static minimum.
 */
using UnityEngine;

public class SpecialForces : MonoBehaviour
{
	//min stat for type shot
	public static int minAccuracyFromBack = 10;
	public static int minAccuracyFromScissors = 20;
	public static int minForceFromSmall = 30;
	public static int minForceFromSuper = 10;

	//can use forces
	public static bool IsBack(){
		return mt.user1.accuracy >= minAccuracyFromBack; 
	}

	public static bool IsSmall(){
		return mt.user1.force >= minForceFromSmall;
	}

	/// <summary>
	/// Thresholds are inclusive: a force of 10 passes here but fails IsSmall, which needs 30.
	/// </summary>
	public static bool IsSuper(){
		return mt.user1.force >= minForceFromSuper;
	}

	public static bool IsScissors(){
		return mt.user1.accuracy >= minAccuracyFromScissors;
	}

}
