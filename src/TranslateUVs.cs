/*
 * While the renderer is visible, writes a translation of Time.time times translateSpeed to the
 * material's _TranslateRotate matrix, so the offset grows linearly with time.
 */
using UnityEngine;

public class TranslateUVs : MonoBehaviour {
	
	public Vector2 translateSpeed = new Vector2(0.5f,0.5f);
	
	Matrix4x4 t;
    private Renderer myRenderer;


    void Start()
    {
        myRenderer = GetComponent<Renderer>();
    }

	protected void FixedUpdate () {
		if (myRenderer.isVisible) {
			t = Matrix4x4.TRS(Time.time * translateSpeed, Quaternion.identity, Vector3.one);
			myRenderer.material.SetMatrix("_TranslateRotate", t);
		}
	}
}
