/*
 * Shows the player's gold, gems, level and experience bar, and moves those widgets between screen
 * layouts. It also pops up a fame-info widget that hides itself after three seconds.
 * Coru_FameInfoAutoOff holds the running hide timer, so a repeat call restarts the timer instead
 * of adding a second one. Every widget is hidden by moving it off-screen, never by deactivating
 * it.
 */
using UnityEngine;
using System.Collections;

public class UI_Currenty : MonoBehaviour {

	public UISlider			levelSlider;
	public UILabel			levelValueLabel;
	public UISprite			goldSprite;
	public UILabel			haveGoldLabel;
	public UISprite			gemSprite;
	public UILabel			haveGemLabel;

	public Transform		getAbleFameWidgetTr;
	private Vector3			getAbleFameWidgetIdlePos;
	public GameObject		getFameInfoGroupObj;
	public UILabel			getFameNumLabel;
	public GameObject		lowLevelInfoObj;

	public GameObject		detailInfoBtnObj;
	private IEnumerator		Coru_FameInfoAutoOff;

	void	Start ()
	{
		// The widget is parked at y 500; LevelInfoClose moves it back here to hide it.
		getAbleFameWidgetIdlePos = new Vector3(0f, 500f, 0f);
		getAbleFameWidgetTr.localPosition	= getAbleFameWidgetIdlePos;
	}

	void	Update ()
	{
	}
	
	public	void	CurrencyUIRenew()
	{
		// "{0:N0}" adds group separators and drops decimals, e.g. 1234567 becomes "1,234,567"
		// under the current culture.
		haveGoldLabel.text	= string.Format("{0:N0}", Single.Instance.gameManager.GetHaveGold());
		haveGemLabel.text	= string.Format("{0:N0}", Single.Instance.gameManager.GetHaveGem());
	}
	
	public	void	ResetPosition(int type)
	{
		// During the tutorial before step 9, types 0 and 2 are ignored, so the widgets stay where
		// they are; type 1 still applies.
		if(type == 0 || type == 2) {
			if(Single.Instance.gameManager.isNowTutorial) {
				if(Single.Instance.gameManager.tutorialStepNum < 9) return;
			}
		}
		switch(type) {
			case 0:		//일반 상태
			// uiLeftAddValue and uiRightAddValue shift the left-anchored and right-anchored
			// widgets sideways.
			levelSlider.gameObject.transform.localPosition = new Vector3(-295f+Single.Instance.gameManager.uiLeftAddValue, 257f, 0f);
			goldSprite.gameObject.transform.localPosition = new Vector3(253f+Single.Instance.gameManager.uiRightAddValue, 256f, 0f);
			gemSprite.gameObject.transform.localPosition = new Vector3(405f+Single.Instance.gameManager.uiRightAddValue, 256f, 0f);
			break;
			case 1:		//UI에 가려져서 안보이게
			// y 5000 puts the widgets off-screen.
			levelSlider.gameObject.transform.localPosition = new Vector3(-295f+Single.Instance.gameManager.uiLeftAddValue, 5000f, 0f);
			goldSprite.gameObject.transform.localPosition = new Vector3(253f+Single.Instance.gameManager.uiRightAddValue, 5000f, 0f);
			gemSprite.gameObject.transform.localPosition = new Vector3(405f+Single.Instance.gameManager.uiRightAddValue, 5000f, 0f);
			break;
			case 2:		//상점 창 열려 있을 때
			levelSlider.gameObject.transform.localPosition = new Vector3(-295f+Single.Instance.gameManager.uiLeftAddValue, 257f, 0f);
			// Shop layout: gold and gem move 163 units left of the normal layout, e.g. with
			// uiRightAddValue 0 gold sits at x 90 instead of 253.
			goldSprite.gameObject.transform.localPosition = new Vector3((250f+Single.Instance.gameManager.uiRightAddValue)-160f, 256f, 0f);
			gemSprite.gameObject.transform.localPosition = new Vector3((402f+Single.Instance.gameManager.uiRightAddValue)-160f, 256f, 0f);
			break;
			// Type 3, and any other value, leaves the positions unchanged.
			case 3:		//게임 옵션
			break;
		}
	}
	
	public	void	LevelInfoRenew()
	{
		levelValueLabel.text	= Single.Instance.gameManager.GetPCLevel().ToString();
		// Both casts are to float so the ratio is not cut to 0 by integer division, e.g. pcExp 30
		// over needLevel 120 gives 0.25.
		levelSlider.value = (float)Single.Instance.gameManager.pcExp / (float)Single.Instance.gameData.needLevel[Single.Instance.gameManager.GetPCLevel()];
	}
	
	public	void	LevelInfoCall()
	{
		if(Single.Instance.gameManager.isNowTutorial) return;
		
		LevelFameInfoRenew();
		getAbleFameWidgetTr.localPosition	= Vector3.zero;
		// Stopping the earlier timer keeps it from hiding the widget early, so each call gets a
		// full three seconds.
		if(Coru_FameInfoAutoOff != null) StopCoroutine(Coru_FameInfoAutoOff);
		Coru_FameInfoAutoOff = GetFameInfoAutoOff();
		StartCoroutine(Coru_FameInfoAutoOff);
	}

	void	LevelInfoClose()
	{
		getAbleFameWidgetTr.localPosition	= getAbleFameWidgetIdlePos;
	}

	IEnumerator	GetFameInfoAutoOff()
	{
		yield return new WaitForSeconds(3.0f);

		LevelInfoClose();

		yield return null;
	}

	void	LevelFameInfoRenew()
	{
		// Level 20 and above shows the fame amount; level 19 and below shows the low-level notice.
		if(Single.Instance.gameManager.GetPCLevel() > 19) {
			getFameInfoGroupObj.SetActive(true);
			lowLevelInfoObj.SetActive(false);
			getFameNumLabel.text	= string.Format("{0:N0}", Single.Instance.gameData.GetNowAddFameValue());
		} else {
			getFameInfoGroupObj.SetActive(false);
			lowLevelInfoObj.SetActive(true);
		}
		// The detail button's visibility is fixed when the widget opens; DetailInfoCall checks
		// again in case the state has changed since.
		detailInfoBtnObj.SetActive(Single.Instance.gameManager.IsNowNonUI());
	}

	public	void	DetailInfoCall()
	{
		if(!Single.Instance.gameManager.IsNowNonUI()) return;

		LevelInfoClose();
		Single.Instance.gameManager.ReincarnationCall();
	}

	public	void	GemAdd()
	{
		// Adds 10 gems with no cost.
		Single.Instance.gameManager.HaveGemChange(10);
	}
}
