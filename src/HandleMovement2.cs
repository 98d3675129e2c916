/*
 * While the left mouse button is held, each physics step moves Tran to x = 0 at a height taken
 * from the cursor.
 */
using UnityEngine;

public class HandleMovement2 : MonoBehaviour {
	public float Angle;
	public Transform Tran;
	private Rigidbody2D rb;
	private Vector2 mousePos;
	private float rot;

	void Start ()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate ()
	{
		if(Input.GetMouseButton(0))
		{
			
			mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mousePos.x = 0;
			Debug.LogError("mousePos: " + mousePos);
			// Converts Angle from degrees and divides y by its cosine squared: at 60 degrees y
			// quadruples, and near 90 it grows without bound.
			mousePos.y = mousePos.y /	 (Mathf.Cos(0.017453292f*Angle)*Mathf.Cos(0.017453292f*Angle));
			Tran.transform.position = mousePos;

		}
	}
}
