/*
 * Evaluates a cubic Bezier curve at t from four control points.
 */
using UnityEngine;

public class Spline {
	public static Vector3 Bezier3D(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4, float t) {
		float t2 = 1f - t;
		return t2*t2*t2*v1 + 3f*t2*t2*t*v2 + 3f*t2*t*t*v3 + t*t*t*v4;
	}
}
