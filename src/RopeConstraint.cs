/*
 * Lists the axis-pair options X_Y, Y_Z, Z_X, plus None.
 */
using UnityEngine;

[System.Serializable]
public enum RopeConstraint
{
	X_Y,
	Y_Z,
	Z_X,
	None,
}
