/*
 * Snaps a horizontal scroll list of level buttons to one active button and loads that button's
 * level once the content settles on it. A mouse release after a drag of more than 20 units moves
 * the selection, and SetButtonNext steps it from code. Locked stops both the easing and the
 * loading.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LevelSwitcher : MonoBehaviour {
	public ScrollRect scrollrect;
	public RectTransform content;
	public RectTransform[] buttons;
	public int startButton;
	public bool skip;
	public bool locked;
	public int[] levelId;

	int oldActiveButton;
	int activeButton;

	float btnMousePos;

	float btnWidth;
	float anchor;
	
	public virtual void Start() {
		activeButton = startButton;
		// Treats children as equal-width slots laid side by side.
		btnWidth = content.rect.width/content.childCount;
		anchor = ((RectTransform) GetComponent(typeof(RectTransform))).anchoredPosition.x;
	}
	public virtual void Update () {
		if(scrollrect.isActiveAndEnabled){
			
			if(!locked){
				content.localPosition = content.localPosition.SetX(Mathf.Lerp(content.localPosition.x, -btnWidth * activeButton, Time.deltaTime * 20));
				
				// The level loads once per change; with startButton 0 nothing loads at first, as
				// oldActiveButton also starts at 0.
				if(Mathf.Abs(Mathf.Abs(-btnWidth * activeButton) - Mathf.Abs(content.localPosition.x)) < 5){
					if(activeButton != oldActiveButton){
						oldActiveButton = activeButton;
						Globals.gameController.SetGameScene(levelId[activeButton]);
					}
				}
			}
			
			if(Input.GetMouseButtonUp(0) && skip == false){
				// E.g. width 200, active 1: x at -260 is past -220, so ceil(260/200) selects 2.
				if(content.localPosition.x < activeButton * -btnWidth - 20) 
					activeButton = (int)Mathf.Ceil(Mathf.Abs(content.localPosition.x) / btnWidth);
				
				else if(content.localPosition.x > activeButton * -btnWidth + 20) 
					activeButton = (int)Mathf.Floor(Mathf.Abs(content.localPosition.x) / btnWidth);
				activeButton = Mathf.Clamp(activeButton, 0, buttons.Length-1);
				
			}else skip = false;
		}	
	}

	public virtual void SetButtonNext(int step){
		activeButton += step;
		activeButton = Mathf.Clamp(activeButton, 0, buttons.Length-1);
		// The next Update ignores a mouse release, and its else branch clears the flag.
		skip = true;
	}

	public virtual void Locked(bool state){
		locked = state;
	}

	public virtual void Main (){}
}
