/*
 * Drives camera zoom and panning from touch input each frame. Zoom changes orthographic size or
 * field of view within the configured limits. For an orthographic camera, the local position is
 * held inside bounds from CustomCameraZoom.GetMovingBounds. Update calls Mobile, which does
 * nothing until GameSceneManager reports the tutorial completed and PopupControl reports all
 * popups closed. Two moving fingers pinch-zoom and one finger pans, while the static
 * currentTouchNumber event tells subscribers whether 2, 1 or 0 touches are in play.
 */
using UnityEngine;

public class CameraZoomClass : MonoBehaviour
{
	public delegate void TouchEvent(int touchNumber);	

	/// <summary>
	/// Static, so subscribers hear every instance. Touch raises it with 2 or 1 only when a finger
	/// moves beyond threshold, and with 0 on every frame that has no touches.
	/// </summary>
	public static event TouchEvent currentTouchNumber;

	private Camera cam;


	[Header("Если камера orthographic:")]
	public float MaxZoom_ORTOGRAPHIC = 2f;
	public float MinZoom_ORTOGRAPHIC = 1f;
	public float orthoZoomSpeed = 0.005f;
	public float orthoMoveSpeed = 0.000001f;


	[Header("Если камера perspective:")]
	public float MaxZoom_PERSPECTIVE = 25f;
	public float MinZoom_PERSPECTIVE = 15f;
	public float perspectiveZoomSpeed = 0.005f;
	

	public bool Inverse = false; //zoom' znak'

	/// <summary>
	/// Minimum per-frame finger movement in screen pixels, compared with deltaPosition magnitude,
	/// before a touch counts as a gesture.
	/// </summary>
	private float threshold = 5f;
	
	
	Vector2[] startPos = new Vector2[2]; // начальное положение пальцев.
	Vector2[] movePos = new Vector2[2]; // конечное положение пальцев.
	float startDistance, moveDistance;



	// Use this for initialization
	void Start ()
	{
		cam = GetComponent<Camera> ();
	}


	// Update is called once per frame
	void Update ()
	{
		Mobile (); //сенсорный
	}



	/// <summary>
	/// Maps Inverse to a multiplier: true gives -1 and false gives 1, flipping the zoom direction.
	/// </summary>
	int sign(bool flag) 
	{
		if (flag == true)
			return -1;
		else if (flag == false)
			return 1;

		else
			return 0;
	}


	void Desktop()
	{
		if (Input.GetAxis ("Mouse ScrollWheel") != 0)
		{
			 if (cam.orthographic)
			{
				// Each scroll event steps by a fixed 10 * orthoZoomSpeed in the wheel's direction,
				// e.g. 10 * 0.005 = 0.05 units, however far the wheel turned.
				cam.orthographicSize += 10f * orthoZoomSpeed * Mathf.Sign (Input.GetAxis ("Mouse ScrollWheel")) * sign (Inverse);
				cam.orthographicSize = Mathf.Clamp (cam.orthographicSize, MinZoom_ORTOGRAPHIC, MaxZoom_ORTOGRAPHIC);
			}
			else
			{
				cam.fieldOfView += 10f * perspectiveZoomSpeed * Mathf.Sign (Input.GetAxis ("Mouse ScrollWheel")) * sign (Inverse);
				cam.fieldOfView = Mathf.Clamp (cam.fieldOfView, MinZoom_PERSPECTIVE, MaxZoom_PERSPECTIVE);
			}

		}
	}



	void Mobile()
	{
		if(!GameSceneManager.isTutorialCompleted || !PopupControl.allPopupsClosed)
			return;

		if (Input.touchCount == 2)
		{
			var touchZero = Input.GetTouch (0);
			var touchOne = Input.GetTouch (1);
			
			if (touchZero.deltaPosition.magnitude > threshold || 
				touchOne.deltaPosition.magnitude > threshold)
			{
				Touch(2);
				
				// Rebuilds last frame's finger positions by subtracting each deltaPosition, giving
				// the previous separation vector.
				Vector2 prevTouchDelta = (touchZero.position - touchZero.deltaPosition) - (touchOne.position - touchOne.deltaPosition);
				var prevTouchDeltaMag = prevTouchDelta.magnitude;

				var touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
				
				// Positive when fingers spread apart: 200 px now against 180 px before gives 20,
				// which with orthoZoomSpeed 0.005 and Inverse false adds 0.1 to orthographicSize.
				var deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
				
				if (cam.orthographic)
				{
					cam.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed * sign (Inverse);
					cam.orthographicSize = Mathf.Clamp (cam.orthographicSize, MinZoom_ORTOGRAPHIC, MaxZoom_ORTOGRAPHIC);

					// Position is clamped again after zooming because the allowed bounds depend on
					// orthographicSize.
					Vector2 bounds = CustomCameraZoom.GetMovingBounds (cam.orthographicSize);
					
					
					cam.transform.localPosition = new Vector3  ( Mathf.Clamp (cam.transform.localPosition.x, -bounds.x, bounds.x),
						Mathf.Clamp (cam.transform.localPosition.y, -bounds.y, bounds.y),
						cam.transform.localPosition.z );
					
				}
				else
				{
					cam.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
					cam.fieldOfView = Mathf.Clamp (cam.fieldOfView, MinZoom_PERSPECTIVE, MaxZoom_PERSPECTIVE);
				}
				
				
			}
		}
		
		else if (Input.touchCount == 1)
		{
			var touchZero = Input.GetTouch (0);
			
			if (touchZero.deltaPosition.magnitude > threshold)
			{
				Touch(1);
				
				if (cam.orthographic)
				{
					// Subtracting the finger delta moves the camera against the drag. With
					// orthoMoveSpeed 0.000001, a 100 px drag moves 0.0001 units.
					cam.transform.localPosition -= new Vector3 (orthoMoveSpeed * touchZero.deltaPosition.x, orthoMoveSpeed * touchZero.deltaPosition.y, 0);
				
					Vector2 bounds = CustomCameraZoom.GetMovingBounds (cam.orthographicSize);
					
					
					cam.transform.localPosition = new Vector3  ( Mathf.Clamp (cam.transform.localPosition.x, -bounds.x, bounds.x),
						Mathf.Clamp (cam.transform.localPosition.y, -bounds.y, bounds.y),
						cam.transform.localPosition.z );
					
				}
				else
				{
					Debug.Log ("there's no realisation for moving perspective camera");
				}
			}
		}

		else if(Input.touchCount == 0)
			Touch(0);
		
	}
	
	void Touch(int val)
	{
		// The null check skips raising the event when no subscriber is attached.
		if (currentTouchNumber != null) // if the event is not null then trigger it
			currentTouchNumber(val);		
	}
}
