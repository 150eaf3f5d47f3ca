/*
 * Runs the gem shop through Unity IAP. InAppCall shows the panel and a message with no buttons,
 * then starts the store with three consumable Google Play products. OnInitialized fills the price
 * labels, allows buying and closes the message; a failed start shows the reason instead.
 * InAppBuyCall stores the chosen pack and asks for confirmation; Buy_Yes on that prompt calls
 * InAppBuyStart. ProcessPurchase then adds the gems and shows a thank-you type message.
 * nowCheckMessageType, set by CheckMessageCall, decides what Buy_Yes does.
 */
using UnityEngine;

using UnityEngine.Purchasing;

public class UI_InApp : MonoBehaviour, IStoreListener {

	public Transform		myTr;

	public Transform		checkTr;
	public UILabel			checkMessageLabel;
	private	int				nowBuyType;				//0 - gem_50	1 - gem_110		2 - gem_360
	private	int				nowCheckMessageType;
	public	GameObject		checkBtn_YesObj;
	public	GameObject		checkBtn_NoObj;
	public	UILabel			checkYesBtnLabel;

	/// <summary>
	/// Stays false until OnInitialized, so buy taps are ignored until the store is ready.
	/// </summary>
	private	bool			isNowBuyAble;

	private	IStoreController		storeController;
	private	IExtensionProvider		stroeExtensions;

	public UILabel[]		priceLabel = new UILabel[3];

	void	Start ()
	{
		nowBuyType = 0;
		nowCheckMessageType = 0;
		isNowBuyAble = false;
	}
	
	void	Update ()
	{
	}

	public	void	InAppCall()
	{
		myTr.localPosition = Vector3.zero;
		checkTr.localPosition = new Vector3(0f, -1000f, 0f);
		for(int i = 0; i < 3; i++) {
			priceLabel[i].text = string.Empty;
		}
		// Type 6 hides both buttons, so the popup stays until initialization succeeds or fails.
		CheckMessageCall(6, string.Empty);

		// The store is started again on every InAppCall.
		StoreIni();
	}

	void	StoreIni()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Each product uses the same ID in the game and on Google Play.
		builder.AddProduct("gem_50", ProductType.Consumable, new IDs(){{"gem_50", GooglePlay.Name}});
		builder.AddProduct("gem_110", ProductType.Consumable, new IDs(){{"gem_110", GooglePlay.Name}});
		builder.AddProduct("gem_360", ProductType.Consumable, new IDs(){{"gem_360", GooglePlay.Name}});

		UnityPurchasing.Initialize(this, builder);
	}
	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
		stroeExtensions = extensions;

		int		load_num = 0;
		// The n-th product in products.all fills the n-th price label, so that collection's order
		// decides which label shows which price.
		foreach (var product in storeController.products.all)
		{
			priceLabel[load_num].text = product.metadata.localizedPriceString;
			load_num++;
		}

		isNowBuyAble = true;
		CheckClose();
	}

	public void OnInitializeFailed(InitializationFailureReason reason)
	{
		for(int i = 0; i < 3; i++) {
			priceLabel[i].text = string.Empty;
		}
		CheckMessageCall(1, reason.ToString());
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
		// A null product gives an empty ID that matches no case, so no gems are added, but the
		// purchase is still reported complete.
		string	product_id = (e.purchasedProduct != null) ? e.purchasedProduct.definition.id : string.Empty;
		switch(product_id) {
			case "gem_50":
			CheckMessageCall(2, string.Empty);
			Single.Instance.gameManager.HaveGemChange(50);
			break;
			case "gem_110":
			CheckMessageCall(3, string.Empty);
			Single.Instance.gameManager.HaveGemChange(110);
			break;
			case "gem_360":
			CheckMessageCall(4, string.Empty);
			Single.Instance.gameManager.HaveGemChange(360);
			break;
		}
        // Complete tells Unity IAP the purchase is finished, so the consumable can be bought
        // again.
        return PurchaseProcessingResult.Complete;
    }

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		string	err_value = string.Empty;

		// Maps each listed reason to its name; any other value leaves the text empty.
		switch(p) {
			case PurchaseFailureReason.DuplicateTransaction:
			err_value = "DuplicateTransaction";
			break;
			case PurchaseFailureReason.ExistingPurchasePending:
			err_value = "ExistingPurchasePending";
			break;
			case PurchaseFailureReason.PaymentDeclined:
			err_value = "PaymentDeclined";
			break;
			case PurchaseFailureReason.ProductUnavailable:
			err_value = "ProductUnavailable";
			break;
			case PurchaseFailureReason.PurchasingUnavailable:
			err_value = "PurchasingUnavailable";
			break;
			case PurchaseFailureReason.SignatureInvalid:
			err_value = "SignatureInvalid";
			break;
			case PurchaseFailureReason.Unknown:
			err_value = "Unknown";
			break;
			case PurchaseFailureReason.UserCancelled:
			err_value = "UserCancelled";
			break;
		}

		CheckMessageCall(5, err_value);
	}

	public	void	InAppClose()
	{
		Debug.Log("클 로 즈");

		// The panel is hidden at x -4000.
		myTr.localPosition = new Vector3(-4000f, 0f, 0f);

		Single.Instance.gameManager.InAppClose();
	}

	public	void	InAppBuyCall(int buy_type)
	{
		//구입 불가 시
		if(!isNowBuyAble)	return;

		nowBuyType = buy_type;

		CheckMessageCall(0, string.Empty);
	}

	public	void	CheckClose()
	{
		checkTr.localPosition = new Vector3(0f, -1000f, 0f);
	}

	public	void	Buy_Yes()
	{
		// Only the confirm prompt (type 0) starts a purchase; types 1 to 5 just close the popup,
		// and type 6 has no buttons to press.
		switch(nowCheckMessageType) {
			case 0:
			InAppBuyStart();
			break;
			case 1:
			CheckClose();
			break;
			case 2:
			CheckClose();
			break;
			case 3:
			CheckClose();
			break;
			case 4:
			CheckClose();
			break;
			case 5:
			CheckClose();
			break;
		}
	}

	void	CheckMessageCall(int m_type, string add_message)
	{
		int		nowLanguageType = Single.Instance.gameManager.nowLanguageType;

		nowCheckMessageType = m_type;

		// y -40 shows the popup; CheckClose hides it at y -1000.
		checkTr.localPosition = new Vector3(0f, -40f, 0f);

		switch(m_type) {
			case 0:
			checkMessageLabel.text = Single.Instance.textData.textValue[nowLanguageType][955];
			checkBtn_NoObj.SetActive(true);
			checkBtn_YesObj.SetActive(true);
			// Next to No, Yes sits at x -93; when it is the only button it moves to x 15.
			checkBtn_YesObj.transform.localPosition = new Vector3(-93f, -120f, 0f);
			checkYesBtnLabel.text = Single.Instance.textData.textValue[nowLanguageType][269];
			break;
			case 1:
			checkMessageLabel.text = Single.Instance.textData.textValue[nowLanguageType][956] + "("+add_message+")";
			checkBtn_NoObj.SetActive(false);
			checkBtn_YesObj.SetActive(true);
			checkBtn_YesObj.transform.localPosition = new Vector3(15f, -120f, 0f);
			checkYesBtnLabel.text = Single.Instance.textData.textValue[nowLanguageType][24];
			break;
			case 2:
			checkMessageLabel.text = Single.Instance.textData.textValue[nowLanguageType][957];
			checkBtn_NoObj.SetActive(false);
			checkBtn_YesObj.SetActive(true);
			checkBtn_YesObj.transform.localPosition = new Vector3(15f, -120f, 0f);
			checkYesBtnLabel.text = Single.Instance.textData.textValue[nowLanguageType][24];
			break;
			case 3:
			checkMessageLabel.text = Single.Instance.textData.textValue[nowLanguageType][958];
			checkBtn_NoObj.SetActive(false);
			checkBtn_YesObj.SetActive(true);
			checkBtn_YesObj.transform.localPosition = new Vector3(15f, -120f, 0f);
			checkYesBtnLabel.text = Single.Instance.textData.textValue[nowLanguageType][24];
			break;
			case 4:
			checkMessageLabel.text = Single.Instance.textData.textValue[nowLanguageType][959];
			checkBtn_NoObj.SetActive(false);
			checkBtn_YesObj.SetActive(true);
			checkBtn_YesObj.transform.localPosition = new Vector3(15f, -120f, 0f);
			checkYesBtnLabel.text = Single.Instance.textData.textValue[nowLanguageType][24];
			break;
			case 5:
			checkMessageLabel.text = Single.Instance.textData.textValue[nowLanguageType][960] + "("+add_message+")";
			checkBtn_NoObj.SetActive(false);
			checkBtn_YesObj.SetActive(true);
			checkBtn_YesObj.transform.localPosition = new Vector3(15f, -120f, 0f);
			checkYesBtnLabel.text = Single.Instance.textData.textValue[nowLanguageType][24];
			break;
			case 6:
			checkMessageLabel.text = Single.Instance.textData.textValue[nowLanguageType][961];
			checkBtn_NoObj.SetActive(false);
			checkBtn_YesObj.SetActive(false);
			break;
		}
	}

	void	InAppBuyStart()
	{
		string	item_id = string.Empty;
		switch(nowBuyType) {
			case 0:
			item_id = "gem_50";
			break;
			case 1:
			item_id = "gem_110";
			break;
			case 2:
			item_id = "gem_360";
			break;
		}
		// storeController is set in OnInitialized. This line is reached only through the type 0
		// prompt, which InAppBuyCall shows only after that, so the controller is set here.
		storeController.InitiatePurchase(item_id);
	}
}
