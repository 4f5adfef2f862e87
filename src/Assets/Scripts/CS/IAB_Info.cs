using UnityEngine;
using UnityEngine.UI;

//a shop item; child 2 is its icon
[System.Serializable]
public class IAB_Info : MonoBehaviour
{
	public string sku;
	public int coinsPrice;	//in coins, or in tokens for the levels
	public Text price;		//the store's price, shown when coins are too few
	public Text currency;

	//a one-off item that is owned already
	public void HideContent ()
	{
		foreach (Transform child in transform)
			child.gameObject.SetActive (false);
	}
}
