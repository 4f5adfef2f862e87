using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GetItemInfo : MonoBehaviour
{
	public GameObject itemIconPlacer;
	public Text getItemConfirmPrice;
	public GameObject coinsIcon;
	public GameObject tokensIcon;

	[System.NonSerialized]
	public GameObject tempItemIcon;
	[System.NonSerialized]
	public string tempSku = string.Empty;
	[System.NonSerialized]
	public int tempCoinsForPay;

	//0 - the price is in coins, 1 - in tokens
	public void SetStyle (int style)
	{
		coinsIcon.SetActive (style == 0);
		tokensIcon.SetActive (style == 1);
	}

	public void Clear ()
	{
		//an icon that a purchase message took over is not this screen's any more
		if (tempItemIcon && tempItemIcon.transform.parent == itemIconPlacer.transform)
			Destroy (tempItemIcon);
		tempItemIcon = null;
		tempSku = string.Empty;
		tempCoinsForPay = 0;
		getItemConfirmPrice.text = string.Empty;
	}
}
