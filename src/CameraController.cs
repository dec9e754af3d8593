/*
 * Drives the camera. It follows a target with SmoothDamp on the enabled axes, eases Camera.main's
 * orthographic size toward ZoomTarget, adds a decaying shake, and can flash the background like
 * lightning. Start records the player as the default target, along with the offset, smoothing,
 * axes and zoom. ChangeTarget, Zoom and ChangeSmoothTimeFollow override these, and
 * ResetDefaultTarget restores them. Shake and follow both write the position in Update, and when
 * isSmoothFollow is on the follow result is the one that stays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraController : MonoBehaviour {
	private Quaternion originRotation;
	private float shake_decay;
	private float shake_intensity;
	public float speedZoom = 2;
	public float ZoomTarget;
	private float DefaultZoom;
	//phóng to thu nhỏ camera
	public bool isSmoothFollow;
	private Transform target;
	private Transform targetDefault;
	public bool followX = true;
	private bool followXDefault;
	public bool followY = true;
	private bool followYDefault;
	public float smoothTime = .3f;
	private float smoothTimeDefault;
	private Transform thisTransform;				
	/// <summary>
	/// SmoothDamp's per-axis velocity state, carried between frames.
	/// </summary>
	private Vector2 velocity;							

	/// <summary>
	/// Added to the target's position to get the point the camera follows.
	/// </summary>
	private Vector2 distanceFromTargetToCamera;
	private Vector2 distanceFromTargetToCameraDefault;
	private Vector3 startPosition;
	private PlayerBehaviour playerBehaviour;
	/// <summary>
	/// lightning
	/// </summary>
	public bool samSet;
	private Camera camera;
	private Color currentColor;
	// Use this for initialization
	void Start () {		
		originRotation = transform.rotation;
		shake_intensity = 0;
		thisTransform = transform;
		ZoomTarget = Camera.main.orthographicSize;
		DefaultZoom = ZoomTarget;
		smoothTimeDefault = smoothTime;
		startPosition = transform.position;
		followXDefault = followX;
		followYDefault = followY;
		playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;
		target = playerBehaviour.transform;
		if (target) {
			
			// The x offset of 2.5 keeps the camera ahead of the player. The y offset is the height
			// gap at start: camera y 1 and player y -2 gives 3.
			distanceFromTargetToCamera = new Vector2 (2.5f, Mathf.Abs (thisTransform.position.y - target.position.y));
			distanceFromTargetToCameraDefault = distanceFromTargetToCamera;
			targetDefault = target;
		}
		// The camera starts 5 units to the right, but startPosition was taken before this shift.
		// Any axis that is not followed snaps back to the unshifted value once following runs.
		transform.position = new Vector3 (transform.position.x+5, transform.position.y, transform.position.z);
		/////Lightning
		if (samSet) {
			camera = GetComponent<Camera> ();
			currentColor = camera.backgroundColor;
			StartCoroutine (Lightning ());
		}

	}

	void Update()
	{
		// While shaking, the camera centres on the target, keeping its own z, plus a random offset
		// inside a sphere of radius shake_intensity, with rotation jitter. Intensity drops by
		// shake_decay each frame, so Shake(0.07f, 0.001f) lasts about 70 frames.
		if (shake_intensity > 0)
		{
			Vector3 posRealTarget;
							
			if (target != null) {
				posRealTarget = new Vector3(target.transform.position.x , target.transform.position.y, transform.position.z);
			} else {
				                
				posRealTarget = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
                                        
				
			}
			transform.position =posRealTarget
								 + Random.insideUnitSphere * shake_intensity;
			transform.rotation = new Quaternion(
				originRotation.x,
				originRotation.y,
				originRotation.z + Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.w + Random.Range(-shake_intensity,shake_intensity)*.2f);
			shake_intensity -= shake_decay;
		}
		else
		{
			transform.rotation = originRotation;

		}
		// Both branches are the same. MoveTowards changes the size by at most speedZoom per second
		// in either direction and stops exactly at ZoomTarget.
		if (ZoomTarget > Camera.main.orthographicSize) {
			Camera.main.orthographicSize = Mathf.MoveTowards (Camera.main.orthographicSize, ZoomTarget, speedZoom * Time.deltaTime);
		
		
		} else {
			Camera.main.orthographicSize = Mathf.MoveTowards (Camera.main.orthographicSize, ZoomTarget, speedZoom * Time.deltaTime);
		
		}

		if (isSmoothFollow) {
			
			// Axes that are not followed, and both axes when target is null, take their values
			// from startPosition rather than the current position.
			var posSmooth = startPosition;
			if (target != null) {
				if (followX) {
						
					posSmooth.x = Mathf.SmoothDamp (thisTransform.position.x, target.position.x + distanceFromTargetToCamera.x, ref velocity.x, smoothTime);
				}
				if (followY) {

						posSmooth.y = Mathf.SmoothDamp (thisTransform.position.y, target.position.y + distanceFromTargetToCamera.y, ref velocity.y, smoothTime);
					}

				} 
			
				thisTransform.position = posSmooth;
			
		}
	}

	public void Shake(float shakeIntensity = .07f,float shakeDecay = .01f)
	{
		shake_intensity = shakeIntensity;
		shake_decay = shakeDecay;
	}

	/// <summary>
	/// A size of 0 means the size captured at Start. The speed is in size units per second and
	/// stays in effect for later zooms.
	/// </summary>
	public void Zoom(float ZoomSize, float speedZoomCamera)
	{
		if (ZoomSize == 0) {
			ZoomTarget = DefaultZoom;

		} else {
			ZoomTarget = ZoomSize;

		}
		speedZoom = speedZoomCamera;
	}

	/// <summary>
	/// This can only turn axis following on, never off; ResetDefaultTarget restores the original
	/// flags. Zoom and smoothing are left unchanged.
	/// </summary>
	public void ChangeTarget(GameObject newTarget ,bool isFollowX,bool isFollowY, Vector2 distanceBetweenNewTargetToCamera)
	{
		target = newTarget.transform;
		if (isFollowX) {
			followX = true;
		}
		if (isFollowY) {
			followY = true;
		}
		distanceFromTargetToCamera = distanceBetweenNewTargetToCamera;
	}

	public void ChangeSmoothTimeFollow(float smoothT =.3f)
	{
		smoothTime = smoothT;
	}

		/// <summary>
		/// Restores everything captured in Start, including the zoom target, so the camera eases
		/// back to its starting size. speedZoom keeps its last value.
		/// </summary>
		public void ResetDefaultTarget()
		{
			target = targetDefault;
		followX = followXDefault;
		followY = followYDefault;
			distanceFromTargetToCamera = distanceFromTargetToCameraDefault;
			smoothTime = smoothTimeDefault;
			ZoomTarget = DefaultZoom;
		}

	/// <summary>
	/// lightning
	/// </summary>
	/// <returns></returns>
	IEnumerator Lightning() {
		// Each flash fades the background to white over 0.1 s and back. The pattern is two flashes
		// 0.1 s apart, a 2 s pause, then a third flash. After 3 s the coroutine starts a new copy
		// of itself, whose 2 s opening wait comes first, so the pattern repeats.
		float duration = 0.1f;
		float time = 0.0f;
		yield return new WaitForSeconds(2.0f);
		while(time < duration) {
			// The loop exits once time reaches duration, so the last color set is close to the end
			// color but not exactly it.
			camera.backgroundColor = Color.Lerp(currentColor, Color.white, time/duration);
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.1f);


		time= 0f;
		while(time < duration) {
			camera.backgroundColor = Color.Lerp(Color.white, currentColor, time/duration);
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.1f);

		time= 0f;
		while(time < duration) {
			camera.backgroundColor = Color.Lerp(currentColor, Color.white, time/duration);
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.1f);

		time= 0f;
		while(time < duration) {
			camera.backgroundColor = Color.Lerp(Color.white, currentColor, time/duration);
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(2.0f);

		time= 0f;
		while(time < duration) {
			camera.backgroundColor = Color.Lerp(currentColor, Color.white, time/duration);
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.1f);

		time= 0f;
		while(time < duration) {
			camera.backgroundColor = Color.Lerp(Color.white, currentColor, time/duration);
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(3.0f);
		StartCoroutine (Lightning ());
	}
}
