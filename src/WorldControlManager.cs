/*
 * Drives the world-map screen: two pages of ten kingdom buttons. WorldControlSetting must be
 * called first to read the saved ConquerLevel, draw the starting page and fade the black cover
 * away. The page buttons then redraw through WorldInfoRenew, clamped to pages 0 and 1. Each
 * kingdom shows as conquered (flag), current (icon without lock) or locked (icon with lock), by
 * comparing its index with conquerLevel.
 */
using UnityEngine;
using System.Collections;

public class WorldControlManager : MonoBehaviour
{
	public UI2DSprite worldMap_2DSprite;
	public UILabel mapName_Label;
	
	public UIButton nextMap_Button;
	public UIButton agoMap_Button;
	
	public UIButton[] kingdom_Buttons = new UIButton[20];
	
	public UISprite[] kingdomIcon_Sprites = new UISprite[20];
	public UISprite[] kingdomLock_Sprites = new UISprite[20];
	public UILabel[] kingdomName_Labels = new UILabel[20];
	
	public UISprite[] kingdomFlag_Sprites = new UISprite[20];
	public UISprite[] kingdomFlagIcon_Sprites = new UISprite[20];
	
	public UIWidget blackBack;
	public UISprite blackBack_Sprite;
	
	
	
	private ArrayList aryBlackBackDepthLevel = new ArrayList ();
	private int conquerLevel;
	private int nowWorldPage;
	
	
	
	private void Awake ()
	{
		Single.Instance.worldControlManager = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Levels 0 to 9 open page 0 and 10 to 19 open page 1; any other value, negative or 20 and up,
	/// falls back to page 0. Level 12 opens page 1.
	/// </summary>
	public void WorldControlSetting ()
	{
		Single.Instance.gameManager.isBattleEnding = false;
		conquerLevel = SPrefs.GetInt ("ConquerLevel");
		
		if (conquerLevel >= 0 && conquerLevel <= 9) {
			nowWorldPage = 0;
		} else if (conquerLevel >= 10 && conquerLevel <= 19) {
			nowWorldPage = 1;
		} else {
			nowWorldPage = 0; 
		}
		
		WorldInfoRenew (nowWorldPage);
		
		StartCoroutine (FadeOut ());
	}
	
	/// <summary>
	/// Page 0 shows buttons 0 to 9 and hides 10 to 19, page 1 the reverse. Names come from text
	/// entries 201 onward by button index, and the background from WorldMapBack0 or WorldMapBack1.
	/// </summary>
	private void WorldInfoRenew (int page_num)
	{
		
		string mapNameText = string.Empty;
		
		switch (page_num) {
		case 0:
			
			agoMap_Button.gameObject.SetActive (false);
			nextMap_Button.gameObject.SetActive (true);
			
			mapNameText = Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType] [197];
			
			for (int i = 0; i < 10; i++) {
				kingdom_Buttons [i].gameObject.SetActive (true);
				
				kingdomName_Labels [i].text = Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType] [201 + i];
				
				int nowIconNum = i + 1;
				
				// With conquerLevel 3, kingdoms 0 to 2 show flags, 3 is open and 4 to 9 are
				// locked; on page 1 every kingdom from 10 to 19 would then be locked.
				if (i == conquerLevel) {
					kingdomIcon_Sprites [i].spriteName = "KingdomIcon" + nowIconNum.ToString ();
					kingdomLock_Sprites [i].gameObject.SetActive (false);
					
				} else if (i > conquerLevel) {
					kingdomIcon_Sprites [i].spriteName = "KingdomIcon" + nowIconNum.ToString ();
					kingdomLock_Sprites [i].gameObject.SetActive (true);
					
				} else {
					
					kingdomIcon_Sprites [i].gameObject.SetActive (false);
					kingdomLock_Sprites [i].gameObject.SetActive (false);
					
					kingdomFlag_Sprites [i].gameObject.SetActive (true);
					kingdomFlagIcon_Sprites [i].spriteName = "KingdomIcon" + nowIconNum.ToString ();
					
				}
			}
			
			for (int i = 0; i < 10; i++) {
				
				int kingdomButtonNum = i + 10;
				kingdom_Buttons [kingdomButtonNum].gameObject.SetActive (false);
			}
			
			
			break;
		case 1:
			
			agoMap_Button.gameObject.SetActive (true);
			nextMap_Button.gameObject.SetActive (false);
			
			mapNameText = Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType] [198];
			
			
			for (int i = 0; i < 10; i++) {
				kingdom_Buttons [i].gameObject.SetActive (false);
			}
			
			
			
			for (int i = 0; i < 10; i++) {
				
				int kingdomButtonNum = i + 10;
				kingdom_Buttons [kingdomButtonNum].gameObject.SetActive (true);
				
				kingdomName_Labels [kingdomButtonNum].text = Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType] [201 + kingdomButtonNum];
				
				
				int nowIconNum = kingdomButtonNum + 1;
				
				if (kingdomButtonNum == conquerLevel) {
					
					kingdomIcon_Sprites [kingdomButtonNum].spriteName = "KingdomIcon" + nowIconNum.ToString ();
					kingdomLock_Sprites [kingdomButtonNum].gameObject.SetActive (false);
					
				} else if (kingdomButtonNum > conquerLevel) {
					kingdomIcon_Sprites [kingdomButtonNum].spriteName = "KingdomIcon" + nowIconNum.ToString ();
					kingdomLock_Sprites [kingdomButtonNum].gameObject.SetActive (true);
					
				} else {
					
					kingdomIcon_Sprites [kingdomButtonNum].gameObject.SetActive (false);
					kingdomLock_Sprites [kingdomButtonNum].gameObject.SetActive (false);
					
					kingdomFlag_Sprites [kingdomButtonNum].gameObject.SetActive (true);
					kingdomFlagIcon_Sprites [kingdomButtonNum].spriteName = "KingdomIcon" + nowIconNum.ToString ();
					
				}
			}
			
			break;
		}
		
		worldMap_2DSprite.sprite2D = Resources.Load ("WorldMapBackGroundImg/WorldMapBack" + page_num.ToString (), typeof(Sprite))as Sprite;
		mapName_Label.text = mapNameText;
	}
	
	/// <summary>
	/// Page moves are clamped: back stops at page 0 and NextMapPageCall stops at page 1, with no
	/// redraw when blocked.
	/// </summary>
	public void AgoMapPageCall ()
	{
		
		if (nowWorldPage == 0) {
			return;
		} else {
			nowWorldPage--;
			WorldInfoRenew (nowWorldPage);
		}
	}
	
	public void NextMapPageCall ()
	{
		
		if (nowWorldPage == 1) {
			return;
		} else {
			nowWorldPage++;
			WorldInfoRenew (nowWorldPage);
		}
	}
	
	public void KingdomSelectCall (int num)
	{
		
	}
	
	
	/// <summary>
	/// Same fade as the town scene: the cover is opaque at depth 10000, the scene swap is reported
	/// after 0.1 s, then alpha drops 0.05 every 0.05 s. At the end the cover hides, with no music
	/// call.
	/// </summary>
	private IEnumerator FadeOut ()
	{
		
		
		
		blackBack.gameObject.SetActive (true);
		blackBack_Sprite.depth = 10000;
		blackBack.alpha = 1;
		
		
		yield return new WaitForSeconds (0.1f);
		
		Single.Instance.gameManager.SceneSwapComplete ();
		
		
		
		bool isgo = true;
		while (isgo) {
			
			blackBack.alpha -= 0.05f;
			yield return new WaitForSeconds (0.05f);
			
			if (blackBack.alpha <= 0) {
				blackBack.alpha = 0;
				
				isgo = false;
			}		
		}
		
		
		blackBack.gameObject.SetActive (false);
		
		yield return null;
	}
}
