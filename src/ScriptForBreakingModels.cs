/*
 * Holds an empty component plus enums used across the project for item kinds, controller buttons
 * and axes, and node states.
 */
using UnityEngine;

public class ScriptForBreakingModels : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

/// <summary>
/// NumItemTypes sits last, so its value, five, counts the item kinds before it.
/// </summary>
public enum ItemType { Dyanmite, Anchor, Parachute, Mast, Rope, NumItemTypes }

public enum Button { A = 16, B = 17, X = 18, Y = 19, LB = 13, LT = 0, L3 = 11, RB = 14, RT = 0, R3 = 12, UP = 5, DOWN = 6, LEFT = 7, RIGHT = 8, START = 9, BACK = 10, HOME = 15 }

public enum Axis { LeftVertical, LeftHorizontal, RightVertical, RightHorizontal, LeftTrigger, RightTrigger, NumAxis };

public enum NodeState { Ready, Running, Success, Failed }
