/*
 * Shows one sale stand. Start loads the stand's saved entry, keyed by StandHaveItem plus the stand
 * number, and then hides the stand, shows the item for sale, or shows the empty-stand label.
 * DisplayRenew and PriceChange update the widget and the fields. ItemSellCall empties the stand,
 * records the empty entry and plays a two-second effect.
 */
using UnityEngine;
using System.Collections;

public class StandInfo : MonoBehaviour 
{
	public int	myNum;
	
	public	int	mySellItemID;
	public	int	mySellItemNum;
	public	int	mySellItemPrice;
	public	int	priceGrade;
	
	public	bool	isMeActive;
	
	public	UILabel		myModelingNameLabel;
	
	public	GameObject	sellInfoWidgetObj;
	public	UISprite	sellItemIconSprite;
	public	UILabel		sellItemNameLabel;			
	public	UILabel		sellItemNumLabel;			 
	public	UILabel		sellItemPriceLabel;			
	
	public	GameObject	sellEffObj;
	
	void Start () 
	{
		myNum = gameObject.GetComponent<ObjBaseInfo>().myObjNum;
		
		// The saved string must hold at least five comma-separated integer fields, or the parsing
		// below throws.
		string[]   collect_string = SPrefs.GetString("StandHaveItem"+myNum.ToString()).Split(new char[] { ',' } );

		mySellItemID		= int.Parse(collect_string[0]);
		mySellItemNum		= int.Parse(collect_string[1]);
		mySellItemPrice		= int.Parse(collect_string[2]);
		priceGrade			= int.Parse(collect_string[3]);
		
		int	is_open_yet		= int.Parse(collect_string[4]);
		
		// An open flag of -1 hides the whole stand; otherwise an item id of -1 means the stand is
		// open but empty.
		if(is_open_yet == -1)
		{
			gameObject.SetActive(false);
		}
		else
		{
			if(mySellItemID != -1)
			{
				DisplayRenew(mySellItemID, mySellItemNum, mySellItemPrice);
			}
			else
			{
				DisplayClear();
			}
		}
	}
	
	
	void Update () 
	{
	
	
	}
	
	
	public	void	DisplayRenew(int item_id, int item_num, int item_price)
	{
		// A graded id's first three digits give the item code used to look up icon and name; the
		// grade still comes from the full id.
		int	code_int = Single.Instance.gameData.GetItemDataRow(item_id);
		
		myModelingNameLabel.gameObject.SetActive(false);
		sellInfoWidgetObj.SetActive(true);
		
		sellItemIconSprite.atlas	= Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[code_int][0]];
		sellItemIconSprite.spriteName= Single.Instance.gameData.itemData[code_int][1].ToString();
		
		sellItemNameLabel.text		=  Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][code_int];
		sellItemNameLabel.color		=  Single.Instance.gameData.gradeColor[Single.Instance.gameData.GetMItemGrade(item_id)];
		
		// A count of 1 is left blank. The price uses N0 grouping, so 12500 shows as 12,500 under
		// an English culture.
		if(item_num == 1)
			sellItemNumLabel.text = string.Empty;
		else
			sellItemNumLabel.text		=  item_num.ToString();
		
		sellItemPriceLabel.text		=  string.Format ("{0:N0}", item_price);
		
		mySellItemID = item_id;
		mySellItemNum = item_num;
		mySellItemPrice = item_price;
	}
	
	public	void	DisplayClear()
	{
		sellInfoWidgetObj.SetActive(false);
		myModelingNameLabel.gameObject.SetActive(true);
		// The label is text entry 84 followed by the stand number plus one, so stand 0 shows as 1.
		myModelingNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][84]+" "+
			(gameObject.GetComponent<ObjBaseInfo>().myObjNum+1).ToString();
		
		mySellItemID = -1;
	}
	
	
	/// <summary>
	/// Changes only the label and the fields; nothing is saved in this method.
	/// </summary>
	public	void	PriceChange(int price_value, int price_grade)
	{
		sellItemPriceLabel.text		=  string.Format ("{0:N0}", price_value);
		
		priceGrade = price_grade;
		mySellItemPrice = price_value;
	}
	
	
	public	void	ItemSellCall()
	{
		mySellItemID = -1;
		mySellItemNum = -1;
		mySellItemPrice = -1;
		priceGrade = -1;
		DisplayClear();
		
		// If the stand UI currently shows this stand, its DelHaveItem(true) is called instead of
		// saving here. Otherwise the empty entry is saved directly with open flag 1, so Start
		// keeps the stand visible and empty.
		if(Single.Instance.townManager.ui_stand.myNum == myNum)
		{
			Single.Instance.townManager.ui_stand.DelHaveItem(true);
		}
		else
		{
			SPrefs.SetString("StandHaveItem"+myNum.ToString(), "-1,-1,-1,-1,1");
		}
		
		
		StartCoroutine(SellEffStart());
	}
	
	
	IEnumerator	SellEffStart()
	{
		sellEffObj.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		sellEffObj.SetActive(false);
		yield return null;
	}
	
	//mySellItemID,mySellItemNum,mySellItemPrice,priceGrade,isOpenYet
	
}
