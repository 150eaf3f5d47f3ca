/*
 * Shows a modal question chosen by a numeric type and runs that type's action when answered.
 * Q_Call blocks object selection and starts Q_Output, which dims the screen, fills the label and
 * lays out the buttons before moving the widget to the origin. Q_Yes and Q_Close undo the dimming,
 * park the widget, run the type's follow-up and reset nowQtype to -1. Object selection comes back
 * 0.2 seconds after either answer.
 */
using UnityEngine;
using System.Collections;

public class UI_Question : MonoBehaviour {
	public Transform q_widgetTrans;
	public UILabel q_label;
	/// <summary>
	/// Holds -1 when no question is pending; Q_Yes and Q_Close both reset it.
	/// </summary>
	public int nowQtype;
	public Transform yesBtnTr;
	public Transform noBtnTr;
	public UILabel yesBtnLabel;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Q_Call(int q_type, string add_message){
		Single.Instance.gameManager.loadingImg_Panel.gameObject.SetActive (false);
		Single.Instance.gameManager.isNowObjSelect = false;
		nowQtype = q_type;
		StartCoroutine (Q_Output (q_type, add_message));
	}

	/// <summary>
	/// Types 1 to 6 wait 0.3 seconds before filling the label, while types 0 and 7 fill it at once.
	/// An unknown type keeps the previous text but still shows the widget.
	/// </summary>
	IEnumerator Q_Output(int q_type, string add_message){
		Single.Instance.gameManager.blackBack.gameObject.SetActive (true);
		Single.Instance.gameManager.blackBack_Widget.alpha = 0.5f;
		Single.Instance.gameManager.blackBack_Sprite.depth = 10000;
		switch (q_type) {
		case 0:
			q_label.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][605];
			BtnPositionning(0);
			break;
		case 1:
			yield return new WaitForSeconds (0.3f);
			q_label.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][920];
			BtnPositionning(1);
			break;
		case 2:
			yield return new WaitForSeconds (0.3f);
			q_label.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][921];
			BtnPositionning(1);
			break;
		case 3:
			yield return new WaitForSeconds (0.3f);
			// Types 3 and 4 share text 922 and append add_message in parentheses after it.
			q_label.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][922] + " (error : " + add_message + ")";
			BtnPositionning(1);
			break;
		case 4:
			yield return new WaitForSeconds (0.3f);
			q_label.text = Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType][922] + " (error : " + add_message + ")";
			BtnPositionning(1);
			break;
		case 5:
			yield return new WaitForSeconds (0.3f);
			q_label.text = Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType][943];
			BtnPositionning(0);
			break;
		case 6:
			yield return new WaitForSeconds (0.3f);
			//자동 로그인 에러 시
			q_label.text = Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType][923];
			BtnPositionning(1);
			break;
		case 7://게임 종료 요청
			q_label.text = Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType][965];
			BtnPositionning(0);
			break;
		default:
			break;
		}
		q_widgetTrans.localPosition = Vector3.zero;
		yield return null;
	}

	public void Q_Yes(){
		StartCoroutine (ObjSelectDelayTrue ());
		Single.Instance.gameManager.blackBack.gameObject.SetActive (false);
		Single.Instance.gameManager.blackBack_Sprite.depth = 0;
		q_widgetTrans.localPosition = new Vector3(-5000f, -2000f, 0f);
		// Type 4 has no case here, so Yes only dismisses it.
		switch (nowQtype) {
		case 0:
			if (Single.Instance.defense_BattleManager != null) {
				Single.Instance.defense_BattleManager.ThanderStop ();
			}
			Single.Instance.gameManager.worldMapAction.GotoHome ();
			break;
		case 1:
			Single.Instance.playerPrefManager.GameStart ();
			break;
		case 2:
			Single.Instance.playerPrefManager.GameStart ();
			break;
		case 3:
			Single.Instance.playerPrefManager.GameStart ();
			break;
		case 5:
			Single.Instance.backEndManager.GetSaveDataAgoTuto ();
			break;
		case 6:
			Single.Instance.playerPrefManager.GameStart ();
			break;
		case 7://게임 종료 요청
			// Saves the prefs before quitting so that pending values are written.
			SPrefs.Save ();
			Application.Quit ();
			break;
		default:
			break;
		}
		nowQtype = -1;
	}

	public void Q_Close(){
		// Closing types 1, 2, 3, 5 and 6 calls GameStart. For type 5 this differs from Yes, which
		// calls GetSaveDataAgoTuto.
		switch (nowQtype) {
		case 1:
			Single.Instance.playerPrefManager.GameStart ();
			break;
		case 2:
			Single.Instance.playerPrefManager.GameStart ();
			break;
		case 3:
			Single.Instance.playerPrefManager.GameStart ();
			break;
		case 5:
			Single.Instance.playerPrefManager.GameStart ();
			break;
		case 6:
			Single.Instance.playerPrefManager.GameStart ();
			break;
		}
		StartCoroutine (ObjSelectDelayTrue ());
		Single.Instance.gameManager.blackBack.gameObject.SetActive (false);
		Single.Instance.gameManager.blackBack_Sprite.depth = 0;
		q_widgetTrans.localPosition = new Vector3(-5000f, -2000f, 0f);
		nowQtype = -1;
	}

	IEnumerator ObjSelectDelayTrue(){
		// The 0.2-second delay keeps the touch that answered the question from also selecting an
		// object.
		yield return new WaitForSeconds (0.2f);
		Single.Instance.gameManager.isNowObjSelect = true;
		yield return null;
	}

	/// <summary>
	/// Layout 0 shows Yes on the left beside No. Layout 1 hides No and centres a single Yes with
	/// text 24.
	/// </summary>
	void BtnPositionning(int type){
		switch (type) {
		case 0:
			yesBtnTr.gameObject.SetActive (true);
			yesBtnTr.localPosition = new Vector3 (-93f, -113f, 0f);
			noBtnTr.gameObject.SetActive (true);
			yesBtnLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][269];
			break;
		case 1:
			yesBtnTr.gameObject.SetActive (true);
			yesBtnTr.localPosition = new Vector3 (0f, -113f, 0f);
			noBtnTr.gameObject.SetActive (false);
			yesBtnLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][24];
			break;
		}
	}
}
