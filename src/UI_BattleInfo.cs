using UnityEngine;

/// <summary>
/// Holds only inspector references to the battle labels and check sprites; it has no behaviour of
/// its own.
/// </summary>
public class UI_BattleInfo : MonoBehaviour {

	public Transform myTr;

	public UILabel	mainDpsLabel;
	public UILabel	hightDpsLabel;
	public UILabel	everageHpsLabel;

	public GameObject	dpsOnCheckSpriteObj;
	public GameObject	hpsOnCheckSpriteObj;
	public GameObject	autoOnCheckSpriteObj;
	
	// Use this for initialization
	void	Start ()
	{
	}
	
	// Update is called once per frame
	void	Update ()
	{
	}
}
