/*
 * Pairs a position with a rotation, serializable for Unity's inspector.
 */
using UnityEngine;

[System.Serializable]
public class Point {
	public Vector3 position = Vector3.zero;
	public Quaternion rotation;
	
	public Point(Vector3 _pos, Quaternion _rot) {
		position = _pos;
		rotation = _rot;
	}
}
