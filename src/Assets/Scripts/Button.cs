/*
 * Draws a texture button from OnGUI and returns true for a click that starts and ends over rect,
 * easing its scale toward maxScale while the press is held.
 */
using UnityEngine;

[System.Serializable]
public class Button  {
	public Texture texNormal;
	public Texture texActive;
	public Rect rect;
	public float alpha = 1;
	public float maxScale = 1.2f;
	public bool clickable = true;
	private bool locked;
	private float animScale = 1.2f;
	
	public virtual bool Clicked(){
		var res = false;
		var tempCol = GUI.color;
		var tex = texNormal;
		var lightingAlpha = alpha;
		var hover = false;
		
		Vector2 hitpos = Input.mousePosition;
		// Mouse y runs bottom-up but GUI y runs top-down, so it is flipped before mapping into the
		// current GUI space.
		hitpos.y = Screen.height - hitpos.y;
		
		hitpos = GUIUtility.ScreenToGUIPoint(hitpos);
		
		if(alpha > 0){
			if(rect.Contains(hitpos)){
				hover = true;
				// A press only arms the button through locked, and the click itself fires on
				// release.
				if(Input.GetMouseButtonDown(0) && clickable) locked = true;
				if(locked){
					tex = texActive;
					animScale = Mathf.Lerp(animScale, maxScale, 0.1f);
					lightingAlpha = 1;
				}else animScale = Mathf.Lerp(animScale, 1, 0.1f);
				
			}else animScale = Mathf.Lerp(animScale, 1, 0.1f);
			
			if(Input.GetMouseButtonUp(0)){
				if(hover && locked) res = true;
				locked = false;
			}
			
			// Scales about the center: width 100 at scale 1.2 shifts x left by 10 and widens it to
			// 120.
			rect.x = rect.x - (rect.width * animScale - rect.width) / 2;
			rect.y = rect.y - (rect.height * animScale - rect.height) / 2;
			rect.width = rect.width * animScale;	
			rect.height = rect.height * animScale;	
			
			var drawCol = GUI.color;
			drawCol.a = lightingAlpha;
			GUI.color = drawCol;
			if(tex) GUI.DrawTexture(rect, tex);
		
			GUI.color = tempCol;

		}
		
		return res;
	}
}
