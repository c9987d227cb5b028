/*
 * Turns a tap on a level pack's grid into a level index and launches that level if it is unlocked.
 * On pointer down, the press is converted to local coordinates with the origin at the bottom-left.
 * It becomes a column (from 0) and a row counted from the top (from 1), and an unlocked cell gets
 * the click effect. On pointer up, a release within 4.7 px of the press loads the level through
 * LevelPackContr and raises the touch blocker. The effect's position is saved in LManagerContr's
 * statics so Awake can restore it after the scene reloads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LevelPackGridContr : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public LevelPackContr levelPackContr;
	public LManagerContr lManagerContr;

	private int tmpDefaultGridWidth;
	private int tmpDefaultGridHeight;
	private int tmpMaxGridsX;
	private int tmpMaxGridsY;

	private int actualClickGridX;
	private int actualClickGridY;

	public GameObject touchBlocker;

	public RectTransform clickEffect;
	private Vector3 clickEffectFirstPos;

	/// <summary>
	/// Screen position of the press, compared on release to tell a tap from a scroll drag.
	/// </summary>
	private Vector3 startClickVer = Vector2.zero;



	void Awake () {
		clickEffectFirstPos = clickEffect.localPosition;

		// Restores the highlight only on the pack whose name the last level launch saved.
		if(LManagerContr.tmpLastLvlPackClickeffectStr != string.Empty && LManagerContr.tmpLastLvlPackClickeffectStr == levelPackContr.levelPackName) {
			clickEffect.localPosition = LManagerContr.tmpClickeffectPos;
			clickEffect.gameObject.SetActive(true);
		}
	}



	void Start () {
		tmpDefaultGridWidth = levelPackContr.defaultGridWidth;
		tmpDefaultGridHeight = levelPackContr.defaultGridHeight;

		tmpMaxGridsX = levelPackContr.maxGridsX;
		tmpMaxGridsY = levelPackContr.maxGridsY;
	}



	public void OnPointerDown(PointerEventData data) {
		// Reset tmp click string
		LManagerContr.tmpLastLvlPackClickeffectStr = string.Empty;

		// Save StartTouch
		startClickVer = data.position;
			
		Vector2 relativePosition;
		RectTransform rt = GetComponent<RectTransform>();
		// A null camera is the form Unity uses for a Screen Space - Overlay canvas. If the
		// conversion fails, the grid values from the previous press stay.
		if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, data.position, null, out relativePosition))
			return;

		int actualClickX = (int)relativePosition.x;
		int actualClickY = (int)relativePosition.y;

		// Move 0/0 Ver to left buttom
		if(actualClickX < 0) {
			// Adding half the width and height moves a centered origin to the bottom-left corner.
			actualClickX += (int)rt.rect.width / 2;
		}
		else {
			actualClickX += (int)rt.rect.width / 2;
		}
		if(actualClickY > 0) {
			actualClickY += (int)rt.rect.height / 2;
		}
		else {
			actualClickY += (int)rt.rect.height / 2;
		}

		// Calc grid
		actualClickGridX = actualClickX / tmpDefaultGridWidth;
		actualClickGridY = -((actualClickY / tmpDefaultGridHeight) - tmpMaxGridsY);

		// Out of bounds check --> do not show clickEffect
		if(actualClickGridX > tmpMaxGridsX || actualClickGridY == 0) {
			actualClickGridX = -1;
		}
		else {
			// Check if blocked level
			if(GetActualLvlPos() <= levelPackContr.GetLvlPos()) {
				// Move clickEffect to actual grid on xOverlay (-1 for remove extra overlay click pos)
				clickEffect.localPosition = new Vector3(clickEffectFirstPos.x + (actualClickGridX - 1) * tmpDefaultGridWidth, clickEffectFirstPos.y - (actualClickGridY - 1) * tmpDefaultGridHeight, clickEffectFirstPos.z);
				clickEffect.gameObject.SetActive(true);
			}
		}
	}



	public void OnPointerUp(PointerEventData data) {
		// A release within 4.7 px of the press on both axes counts as a tap; anything further
		// counts as a drag and hides the effect.
		float maxClickDelta = 4.7f;

		// Check if not moved
		if(data.position.x >= startClickVer.x - maxClickDelta && data.position.x <= startClickVer.x + maxClickDelta && data.position.y >= startClickVer.y - maxClickDelta && data.position.y <= startClickVer.y + maxClickDelta) {
			// Load associated level
			if(actualClickGridX > 0) {
				int actualLvlPos = GetActualLvlPos();

				// Check if blocked level
				if(GetActualLvlPos() <= levelPackContr.GetLvlPos()) {
					// Save clickEffectPos
					LManagerContr.tmpLastLvlPackClickeffectStr = levelPackContr.levelPackName;
					// Same position formula as in OnPointerDown, saved so Awake can restore it
					// after the scene reloads.
					LManagerContr.tmpClickeffectPos = new Vector3(clickEffectFirstPos.x + (actualClickGridX - 1) * tmpDefaultGridWidth, clickEffectFirstPos.y - (actualClickGridY - 1) * tmpDefaultGridHeight, clickEffectFirstPos.z);

					ClickSound();
					levelPackContr.LoadLevelPos(actualLvlPos);
					// Blocks further taps while the scene fades to the loader.
					touchBlocker.SetActive(true);
				}
			}
		}
		else {
			clickEffect.gameObject.SetActive(false);
		}
	}



	private int GetActualLvlPos() {
		int actualLvlPos = 0;

		// Adds maxGridsX for each full row above the tapped one. Row 3, column 2 with 5 columns
		// gives 10 + 2 - 1 = 11.
		for(int i = 1; i < actualClickGridY; i++) {
			actualLvlPos += tmpMaxGridsX;
		}
		actualLvlPos += actualClickGridX;

		// -1 because level pos 0 = lvl 1
		actualLvlPos -= 1;

		return actualLvlPos;
	}



	void ClickSound() {
		if(SoundManager.instance != null) {
			SoundManager.instance.Play("click");
		}
	}
}
