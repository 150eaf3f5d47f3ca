/*
 * Runs the options panel. It toggles music, sound effects, language and landscape autorotation,
 * and saves each choice through SPrefs. It shows a confirmation popup for restart and data load,
 * and counts down the data-load cooldown. Login, save and load go through a hold-on flow:
 * HoldOnStart moves the panel aside and asks backEndManager after 0.3 s. HoldOnEnd then takes a
 * result code, shows its message and returns the panel after a delay. The panel is shown by moving
 * myTr to the origin and hidden at x 6000.
 */
using UnityEngine;
using System.Collections;

public class UI_GameOption : MonoBehaviour {

	public Transform		myTr;

	public UISprite			bgmCheckSprite;
	public UISprite			sfxCheckSprite;
	/// <summary>
	/// Indexed by nowLanguageType, so language values must be 0 to 2.
	/// </summary>
	public UISprite[]		languageCheckSprite = new UISprite[3];

	public Transform		reStartMessageSpriteTr;
	/// <summary>
	/// Reset to (0, -3000) on every GameOptionOpen; before the first open, GameOptionClose uses the
	/// inspector value.
	/// </summary>
	public Vector3			reStartWidgetIdlePos;
	public UILabel			reStartMessageLabel;

	public GameObject		loginBtnObj;

	public UILabel			holdOnMessageLabel;
	public GameObject		holdOnWaitLabelObj;
	/// <summary>
	/// Chooses what GameOptionMessage_Yes does.
	/// </summary>
	private	int				nowMessageType;		//0 - 재시작버튼	1 - 데이터 불러오기 버튼

	public UILabel			dataLoadCoolLabel;
	public GameObject		dataLoadBtnObj;
	private	IEnumerator		Coru_DataLoadCount;

	private	bool			isScreenRotate;
	public	GameObject		screenRotateCheckSpriteObj;

	void	Start ()
	{
		Coru_DataLoadCount = null;

		// On first run false is stored, so later runs find the key.
		if(!SPrefs.HasKey("ScreenRotate")) {
			SPrefs.SetBool("ScreenRotate", false);
			isScreenRotate = false;
		} else {
			isScreenRotate = SPrefs.GetBool("ScreenRotate");
		}
		// Only landscape-left and landscape-right autorotation follow this setting.
		Screen.autorotateToLandscapeLeft = isScreenRotate;
		Screen.autorotateToLandscapeRight = isScreenRotate;
	}
	
	// Update is called once per frame
	void	Update ()
	{
	}

	public	void	GameOptionClose()
	{
		// Stops the cooldown countdown so it does not keep rewriting the label while the panel is
		// hidden.
		DataLoadCountStop();

		reStartMessageSpriteTr.localPosition = reStartWidgetIdlePos;
		myTr.localPosition = new Vector3(6000f, 0f, 0f);

		Single.Instance.gameManager.GameOptionClose();
	}

	public	void	GameOptionOpen()
	{
		DataLoadCountStop();

		reStartWidgetIdlePos = new Vector3(0f, -3000f, 0f);
		reStartMessageSpriteTr.localPosition = reStartWidgetIdlePos;

		bgmCheckSprite.gameObject.SetActive(Single.Instance.soundManager.isBgm);
		sfxCheckSprite.gameObject.SetActive(Single.Instance.soundManager.isSfx);

		for(int i = 0; i < 3; i++) {
			languageCheckSprite[i].gameObject.SetActive(false);
		}
		// All three marks are cleared first, so only the current language stays checked.
		languageCheckSprite[Single.Instance.gameManager.nowLanguageType].gameObject.SetActive(true);

		LoginBtnRenew();

		// While a cooldown remains, the load button is hidden and the countdown runs; it shows the
		// button again when the cooldown reaches 0.
		if(Single.Instance.gameManager.dataLoadCount > 0) {
			dataLoadBtnObj.SetActive(false);
			if(Coru_DataLoadCount != null) {
				StopCoroutine(Coru_DataLoadCount);
				Coru_DataLoadCount = null;
			}
			Coru_DataLoadCount = DataLoadCount();
			StartCoroutine(Coru_DataLoadCount);
		} else {
			dataLoadBtnObj.SetActive(true);
		}

		screenRotateCheckSpriteObj.SetActive(isScreenRotate);

		// The panel is moved into view only after all of its parts are set.
		myTr.localPosition = Vector3.zero;
	}

	void	DataLoadCountStop()
	{
		if(Coru_DataLoadCount != null) {
			StopCoroutine(Coru_DataLoadCount);
			Coru_DataLoadCount = null;
		}
	}

	/// <summary>
	/// Once a second, reads dataLoadCount (this method does not lower it) and writes it as hh : mm
	/// : ss. When it reaches 0 or less, it shows the load button and ends one second later.
	/// </summary>
	IEnumerator	DataLoadCount()
	{
		bool	is_go = true;
		int		hour_num;
		int		minnute_num;
		int		seccond_num;
		string	hour_text;
		string	minnute_text;
		string	seccond_text;

		while(is_go) {
			int count_num = Single.Instance.gameManager.dataLoadCount;
			if(count_num > 0) {
				
				//시 계산
				hour_num = 0;
				// Example: 7265 gives 2 hours with 65 left over, then 1 minute and 5 seconds,
				// shown as "02 : 01 : 05".
				if(count_num >= 3600) {
					hour_num = (int)(count_num / 3600f);
				}
				count_num -= hour_num * 3600;

				//분 계산
				minnute_num = 0;
				if(count_num >= 60) {
					// count_num is not reduced by the minutes, but the seconds below use % 60,
					// which gives the same result.
					minnute_num = (int)(count_num / 60f);
				}

				//초 계산
				seccond_num = count_num % 60;
				
				//텍스트 준비
				hour_text = string.Empty;
				minnute_text = string.Empty;
				seccond_text = string.Empty;

				// Hours of 100 or more print all their digits.
				if(hour_num > 0) {
					if(hour_num >= 10) {
						hour_text = hour_num.ToString();
					} else {
						hour_text = "0"+hour_num.ToString();
					}
				} else {
					hour_text = "00";
				}

				if(minnute_num > 0) {
					if(minnute_num >= 10) {
						minnute_text = minnute_num.ToString();
					} else {
						minnute_text = "0"+minnute_num.ToString();
					}
				} else {
					minnute_text = "00";
				}

				if(seccond_num >= 10) {
					seccond_text = seccond_num.ToString();
				} else {
					seccond_text = "0"+seccond_num.ToString();
				}

				dataLoadCoolLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][950] + "   "+hour_text+" : "+minnute_text+" : "+seccond_text;

			} else {
				dataLoadBtnObj.SetActive(true);
				is_go = false;
			}
			// The wait also runs after the last pass, so the loop ends one second after the button
			// reappears.
			yield return new WaitForSeconds(1.0f);
		}
	}

	public	void	BgmOnOff()
	{
		if(Single.Instance.soundManager.isBgm) {
			Single.Instance.soundManager.isBgm = false;
			// Music is started or stopped through soundManager; sound effects below change only
			// the flag.
			Single.Instance.soundManager.BgmOffCall();
		} else {
			Single.Instance.soundManager.isBgm = true;
			Single.Instance.soundManager.BgmOnCall();
		}

		bgmCheckSprite.gameObject.SetActive(Single.Instance.soundManager.isBgm);

		SoundInfoSave();
	}

	public	void	SfxOnOff()
	{
		if(Single.Instance.soundManager.isSfx) {
			Single.Instance.soundManager.isSfx = false;
		} else {
			Single.Instance.soundManager.isSfx = true;
		}

		sfxCheckSprite.gameObject.SetActive(Single.Instance.soundManager.isSfx);

		SoundInfoSave();
	}

	public	void	LanguageSelect(int select_num)
	{
		for(int i = 0; i < 3; i++) {
			languageCheckSprite[i].gameObject.SetActive(false);
		}

		// select_num must be 0 to 2, matching the three marks.
		languageCheckSprite[select_num].gameObject.SetActive(true);

		Single.Instance.gameManager.nowLanguageType = select_num;

		// The choice is saved at once, then popup type 0 opens; its Yes closes the panel and quits
		// the app.
		SPrefs.SetInt("LanguageType", select_num);

		GameOptionMessageCall(0);
	}

	void	SoundInfoSave()
	{
		string	bgm_value = string.Empty;
		string	sfx_value = string.Empty;

		if(Single.Instance.soundManager.isBgm) {
			bgm_value = "1";
		} else {
			bgm_value = "0";
		}

		if(Single.Instance.soundManager.isSfx) {
			sfx_value = "1";
		} else {
			sfx_value = "0";
		}

		// Saved as "bgm,sfx" with 1 for on and 0 for off, e.g. "1,0" for music on and effects off.
		SPrefs.SetString("SoundOption",bgm_value+","+sfx_value);
	}

	void	GameOptionMessageCall(int message_type)
	{
		int		language_type;
		language_type = Single.Instance.gameManager.nowLanguageType;

		nowMessageType = message_type;

		switch(message_type) {
			case 0:
			reStartMessageLabel.text = Single.Instance.textData.textValue[language_type][919];
			break;
			case 1:
			reStartMessageLabel.text = Single.Instance.textData.textValue[language_type][939];
			break;
		}

		// y -38 shows the popup; No moves it to y -2000, and Yes moves it to the idle position.
		reStartMessageSpriteTr.localPosition = new Vector3(0f, -38f, 0f);
	}

	void	GameOptionMessageClose()
	{
		reStartMessageSpriteTr.localPosition = new Vector3(0f, -2000f, 0f);
	}

	public	void	GameOptionMessage_Yes()
	{
		switch(nowMessageType) {
			case 0:
			//종료
			reStartMessageSpriteTr.localPosition = reStartWidgetIdlePos;
			myTr.localPosition = new Vector3(6000f, 0f, 0f);

			Single.Instance.gameManager.GameOptionClose();
			// Preferences are saved before Application.Quit so the new settings are written before
			// exit.
			SPrefs.Save();
			Application.Quit();
			break;
			case 1:
			//데이터 받아오기
			reStartMessageSpriteTr.localPosition = reStartWidgetIdlePos;
			// Loading from the server starts only after this confirmation; saving in DataSaveCall
			// needs none.
			HoldOnStart(2);
			break;
		}
	}

	public	void	GameOptionMessage_No()
	{
		GameOptionMessageClose();
	}

	public	void	DataSaveCall()
	{
		// When not logged in, only a brief message (texts 739 and 936) is shown and nothing is
		// sent.
		if(!Single.Instance.backEndManager.isNowLogin) {
			Single.Instance.gameManager.BrieflyMessageCall(739, 936);
			return;
		}

		HoldOnStart(1);
	}

	public	void	GetDataCall()
	{
		if(!Single.Instance.backEndManager.isNowLogin) {
			Single.Instance.gameManager.BrieflyMessageCall(739, 936);
			return;
		}

		GameOptionMessageCall(1);
	}

	public	void	LoginCall()
	{
		HoldOnStart(0);
	}

	/// <summary>
	/// Each type sets its waiting text, shows the wait label, moves the panel to x -2000 and starts
	/// the matching delayed request; other values do nothing.
	/// </summary>
	void	HoldOnStart(int hold_type)
	{
		int		language_type;
		language_type = Single.Instance.gameManager.nowLanguageType;

		switch(hold_type) {
			case 0:
			//로그인 시도
			holdOnMessageLabel.text = Single.Instance.textData.textValue[language_type][931];
			holdOnWaitLabelObj.SetActive(true);
			myTr.localPosition = new Vector3(-2000f, 0f, 0f);

			StartCoroutine(HoldOnDelayStart(0));
			break;
			case 1:
			//데이터 저장
			holdOnMessageLabel.text = Single.Instance.textData.textValue[language_type][937];
			holdOnWaitLabelObj.SetActive(true);
			myTr.localPosition = new Vector3(-2000f, 0f, 0f);

			StartCoroutine(HoldOnDelayStart(1));
			break;
			case 2:
			//저장된 데이터 가져오기
			holdOnMessageLabel.text = Single.Instance.textData.textValue[language_type][940];
			holdOnWaitLabelObj.SetActive(true);
			myTr.localPosition = new Vector3(-2000f, 0f, 0f);

			StartCoroutine(HoldOnDelayStart(2));
			break;
		}
	}

	IEnumerator	HoldOnDelayStart(int call_type)
	{
		// The request is sent 0.3 s after the hold-on screen is set up.
		yield return new WaitForSeconds(0.3f);

		switch(call_type) {
			case 0:
			// isStartLogin is cleared before InternetCheck is called.
			Single.Instance.backEndManager.isStartLogin = false;
			Single.Instance.backEndManager.InternetCheck();
			break;
			case 1:
			Single.Instance.backEndManager.DataSaveToServerStart();
			break;
			case 2:
			Single.Instance.backEndManager.GetDataInServerStart();
			break;
		}
	}

	/// <summary>
	/// end_type picks one of 12 result messages (0 to 11); other values change nothing and leave
	/// the panel at x -2000.
	/// </summary>
	public	void	HoldOnEnd(int end_type, string err_msg)
	{
		StartCoroutine(HoldOnEndOutput(end_type, err_msg));
	}

	IEnumerator	HoldOnEndOutput(int end_type, string err_msg)
	{
		yield return new WaitForSeconds(0.5f);

		// Every case hides the wait label and schedules the panel's return. Cases 6 to 11 also
		// refresh the login button, cases 6 and 9 wait 1 s instead of 2 s, and case 8 appends
		// err_msg.
		switch(end_type) {
			case 0:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][932];
			holdOnWaitLabelObj.SetActive(false);
			StartCoroutine(HoldOnUIDelayOff(2f, 0));
			break;
			case 1:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][933];
			holdOnWaitLabelObj.SetActive(false);
			StartCoroutine(HoldOnUIDelayOff(2f, 0));
			break;
			case 2:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][921];
			holdOnWaitLabelObj.SetActive(false);
			StartCoroutine(HoldOnUIDelayOff(2f, 0));
			break;
			case 3:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][922];
			holdOnWaitLabelObj.SetActive(false);
			StartCoroutine(HoldOnUIDelayOff(2f, 0));
			break;
			case 4:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][923];
			holdOnWaitLabelObj.SetActive(false);
			StartCoroutine(HoldOnUIDelayOff(2f, 0));
			break;
			case 5:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][934];
			holdOnWaitLabelObj.SetActive(false);
			StartCoroutine(HoldOnUIDelayOff(2f, 0));
			break;
			case 6:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][935];
			holdOnWaitLabelObj.SetActive(false);

			LoginBtnRenew();

			StartCoroutine(HoldOnUIDelayOff(1f, 0));
			break;
			case 7:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][932];
			holdOnWaitLabelObj.SetActive(false);

			LoginBtnRenew();

			StartCoroutine(HoldOnUIDelayOff(2f, 0));
			break;
			case 8:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][933]+err_msg;
			holdOnWaitLabelObj.SetActive(false);

			LoginBtnRenew();

			StartCoroutine(HoldOnUIDelayOff(2f, 0));
			break;
			case 9:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][938];
			holdOnWaitLabelObj.SetActive(false);

			LoginBtnRenew();

			StartCoroutine(HoldOnUIDelayOff(1f, 0));
			break;
			case 10:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][941];
			holdOnWaitLabelObj.SetActive(false);

			LoginBtnRenew();

			// A successful load starts a 7200-second (two-hour) cooldown, saves it, and quits the
			// app two seconds later.
			Single.Instance.gameManager.dataLoadCount = 7200;
			SPrefs.SetInt("DataLoadCount", 7200);

			StartCoroutine(HoldOnUIDelayOff(2f, 1));
			break;
			case 11:
			holdOnMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][942];
			holdOnWaitLabelObj.SetActive(false);

			LoginBtnRenew();

			StartCoroutine(HoldOnUIDelayOff(2f, 0));
			break;
		}

		yield return null;
	}

	IEnumerator	HoldOnUIDelayOff(float wait_time, int type)
	{
		yield return new WaitForSeconds(wait_time);

		// The panel comes back at the origin even when the app is about to quit.
		myTr.localPosition = Vector3.zero;

		if(type == 1) {
			Application.Quit();
		}
	}

	void	LoginBtnRenew()
	{
		// The login button is shown only while logged out.
		if(Single.Instance.backEndManager.isNowLogin) {
			loginBtnObj.SetActive(false);
		} else {
			loginBtnObj.SetActive(true);
		}
	}

	public	void	ScreenRotateChangeCall()
	{
		if(isScreenRotate) {
			isScreenRotate = false;
			// Each change is saved and applied to the screen at once.
			SPrefs.SetBool("ScreenRotate", false);
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
		} else {
			isScreenRotate = true;
			SPrefs.SetBool("ScreenRotate", true);
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
		}

		screenRotateCheckSpriteObj.SetActive(isScreenRotate);
	}
}
