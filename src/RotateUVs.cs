/*
 * Each frame rotates a renderer's texture coordinates about a pivot by passing a matrix to the
 * shader property _TranslateRotate.
 */
using UnityEngine;

public class RotateUVs : MonoBehaviour 
{
	Matrix4x4 t;
	Matrix4x4 tInv;
	Matrix4x4 r;
	Quaternion rotation;
	
	public float rotateSpeed = 10.0f;
	public Vector2 pivot = new Vector2(0.5f, 0.5f);

	protected void Update()
	{
		t = Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one);
		// The angle grows with time: at speed 10, after 9 seconds it is 90 degrees.
		rotation = Quaternion.Euler(0, 0, Time.time * rotateSpeed);
		r = Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one);
		tInv = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one);
		// tInv * r * t moves the pivot to the origin, rotates, then moves it back.
		GetComponent<Renderer>().material.SetMatrix("_TranslateRotate", tInv * r * t);		
	}
}
