using UnityEngine;

[System.Serializable]
public class ShopController : MonoBehaviour
{
	public IAB_Info[] staticPurchases;	//levels: hex, plastic, snow
	public IAB_Info staticTime;		//time bonus infinity
	public IAB_Info staticWarp;		//warp bonus infinity
}
