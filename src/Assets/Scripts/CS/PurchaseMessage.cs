/*
 * ShowMessage activates only the panel whose index equals type, so a type outside the array hides
 * every panel. Clear hides all panels, destroys any item icon held here and forgets the SKU.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PurchaseMessage : MonoBehaviour
{
	public GameObject[] messages;	//by MessageType
	public GameObject itemIconPlacer;
	public Text fewCoinsPrice;
	public Text fewCoinsCurrency;

	[System.NonSerialized]
	public GameObject tempItemIcon;
	[System.NonSerialized]
	public string tempSku = string.Empty;

	public void ShowMessage (int type)
	{
		for (int i = 0; i < messages.Length; i++)
			messages [i].SetActive (i == type);
	}

	public void Clear ()
	{
		foreach (GameObject message in messages)
			message.SetActive (false);
		if (tempItemIcon)
			Destroy (tempItemIcon);
		tempSku = string.Empty;
	}
}
