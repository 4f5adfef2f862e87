using UnityEngine;

//the rewarded video screen: the ad service behind it is not part of this game's code
[System.Serializable]
public class RewardedScreen : MonoBehaviour
{
}
