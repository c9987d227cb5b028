/*
 * Frames two world points, vPos and tPos, with this orthographic camera and pins a helper image
 * over each one. On enable it sets the y rotation to camYRot and moves over the points' midpoint
 * in x and z, keeping its own height. It then widens the view in proportion to the distance
 * between the points and the screen's aspect ratio. Finally it projects both points to the screen
 * and turns those pixels into canvas coordinates. The size is always added to the value cached in
 * Awake, so re-enabling does not make it grow again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class CNextPZ : MonoBehaviour {
	public PlayContr playContr;

	public Vector3 vPos;
	public Vector3 tPos;
	public CanvasScaler canvasScaler;
	public Image vHelperImg;
	public Image tHelperImg;

	private Camera cam;
	private float inspectorSize;
	private Vector3 center;

	public float camYRot;



	void Awake() {
		// Read in Awake, before any OnEnable has changed orthographicSize.
		inspectorSize = GetComponent<Camera>().orthographicSize;
	}

	void OnEnable() {
		cam = GetComponent<Camera>();

		Vector3 tmpAngle = transform.eulerAngles;
		tmpAngle.y = camYRot;
		transform.eulerAngles = tmpAngle;

		// Midpoint of the two points: vPos (0,0,0) and tPos (4,0,10) give center (2,0,5). Only x
		// and z are used below.
		center = ((tPos - vPos) / 2) + vPos;

		transform.position = new Vector3(center.x, transform.position.y, center.z);

		float vtDistance = Vector3.Distance(vPos, tPos);

		// Adds to the inspector size, so each enable fits the current two points. With a distance
		// of 10 on a 1920x1080 screen: 10*1080*3/1920*0.5 ≈ 8.4.
		float addSize = vtDistance * Screen.height * 3 / Screen.width * 0.5f;

		cam.orthographicSize = inspectorSize + addSize;

		// HelperImgPos
		Vector3 vPosTmp = cam.WorldToScreenPoint(vPos);
		// Pixels are made relative to the screen center and scaled to the canvas reference
		// resolution. On a 1920-wide screen with a 1080 reference width, x = 1440 becomes (1440 -
		// 960) * 1080 / 1920 = 270. Screen.width / 2 is integer division.
		vHelperImg.GetComponent<RectTransform>().localPosition = new Vector2((vPosTmp.x - (Screen.width / 2)) * canvasScaler.referenceResolution.x / Screen.width, (vPosTmp.y - (Screen.height / 2)) * canvasScaler.referenceResolution.y / Screen.height);

		Vector3 tPosTmp = cam.WorldToScreenPoint(tPos);
		tHelperImg.GetComponent<RectTransform>().localPosition = new Vector2((tPosTmp.x - (Screen.width / 2)) * canvasScaler.referenceResolution.x / Screen.width, (tPosTmp.y - (Screen.height / 2)) * canvasScaler.referenceResolution.y / Screen.height);
	}
}
