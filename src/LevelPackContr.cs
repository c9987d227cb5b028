/*
 * Manages one level pack's unlock progress and the overlays that cover its locked grid cells.
 * Progress is stored in a pref named after the pack as "name|pos", where pos is the highest
 * unlocked zero-based level. Awake creates "name|0" if missing and reads the string once. It then
 * sizes the overlay over the locked rows and shortens the top-row overlay past the unlocked cells.
 * A play marker goes on the current level. LoadLevelPos records the chosen level under "nl" and
 * hands off to LManagerContr.NextLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelPackContr : MonoBehaviour {
	public LManagerContr lManagerContr;

	public string levelPackName;

	public int defaultGridWidth;
	public int defaultGridHeight;

	public int maxGridsX;
	public int maxGridsY;

	public RectTransform overlayPlay;
	public RectTransform overlayEmptyTopRow;
	public RectTransform overlayEmptyOther;
	public RectTransform grid;

	private string tmpGetLvlPackStr = string.Empty;



	void Awake () {
		// Create PlayerPref if not exist
		if(!ObscuredPrefs.HasKey(levelPackName)) {
			ObscuredPrefs.SetString(levelPackName, levelPackName + "|0");
		}

		tmpGetLvlPackStr = ObscuredPrefs.GetString(levelPackName);

		// Update overlays
		UpdateOverlays();
	}



	void UpdateOverlays() {
		// Check if it is the last level
		if(GetLvlPos() >= (maxGridsX * maxGridsY)) {
			overlayEmptyOther.gameObject.SetActive(false);
			overlayEmptyTopRow.gameObject.SetActive(false);
			overlayPlay.gameObject.SetActive(false);

			return;
		}

		// y-OVERLAY
		ObscuredInt freeLvlExtraRows = (maxGridsX * maxGridsY - (GetLvlPos() + 1)) / maxGridsX;

		overlayEmptyOther.sizeDelta = new Vector2(overlayEmptyOther.sizeDelta.x, freeLvlExtraRows * defaultGridHeight);

		// x-OVERLAY
		ObscuredInt freeLvlFillTopOverlay = GetLvlPos() % maxGridsX;
		// Same example: 7 % 5 = 2 unlocked cells in the current row, so the top-row overlay loses
		// 2 cell widths.
		overlayEmptyTopRow.sizeDelta = new Vector2(overlayEmptyTopRow.sizeDelta.x - freeLvlFillTopOverlay * defaultGridWidth, overlayEmptyTopRow.sizeDelta.y);

		// Fix overlay pos visible caused by prev code
		Vector3 overlayTopPos = overlayEmptyTopRow.localPosition;
		// Same example: (4 - 3) = 1, so the top-row overlay moves down one row to the row holding
		// level 7.
		overlayTopPos.y -= (maxGridsY - (freeLvlExtraRows + 1)) * defaultGridHeight;
		overlayEmptyTopRow.localPosition = overlayTopPos;

		// Play overlay
		Vector3 overlayPlayPos = overlayPlay.localPosition;
		overlayPlayPos.x += freeLvlFillTopOverlay * defaultGridWidth;
		overlayPlayPos.y = overlayEmptyTopRow.localPosition.y + 3f;
		overlayPlay.localPosition = overlayPlayPos;
	}



	public void LoadLevelPos(int lvlPosSelected) {
		// Set lvlPack and lvlPos in PlayerPrefs
		ObscuredPrefs.SetString("nl", levelPackName + "|" + lvlPosSelected);

		// Load Level
		lManagerContr.NextLevel();
	}



	public int GetLvlPos() {
		// Returns the field after '|'. It throws if the stored string has no '|' or the field is
		// not an integer.
		return int.Parse(tmpGetLvlPackStr.Split('|')[1]);
	}
}
