/*
 * A GUI button that returns true on every frame the left mouse is held over rect, for continuous
 * actions.
 */
using UnityEngine;

[System.Serializable]
public class RepeatButton {
	public Texture texNormal;
	public Texture texActive;
	public Rect rect;
	public float alpha = 1;
	public bool clickable = true;
	private float animScale = 1;
	
	public virtual bool Pressed(){
		var res = false;
		var tempCol = GUI.color;
		var tex = texNormal;
		
		Vector2 hitpos = Input.mousePosition;
		hitpos.y = Screen.height - hitpos.y;
		hitpos = GUIUtility.ScreenToGUIPoint(hitpos);
		
		if(alpha > 0){
			if(rect.Contains(hitpos)){
				// There is no press and release pairing: a hold counts while over the rect even if
				// the press began elsewhere.
				if(Input.GetMouseButton(0) && clickable) {
					res = true; 
					animScale = Mathf.Lerp(animScale, 1.2f, 0.1f);
					tex = texActive;
				}else animScale = Mathf.Lerp(animScale, 1, 0.1f);
			}else animScale = Mathf.Lerp(animScale, 1, 0.1f);
	
			rect.x = rect.x - (rect.width * animScale - rect.width) / 2;
			rect.y = rect.y - (rect.height * animScale - rect.height) / 2;
			rect.width = rect.width * animScale;	
			rect.height = rect.height * animScale;	
			
			var drawCol = GUI.color;
			// It is drawn at alpha even while held, whereas the other buttons go fully opaque.
			drawCol.a = alpha;
			GUI.color = drawCol;
			if(tex) GUI.DrawTexture(rect, tex);
		
			GUI.color = tempCol;
		}
		
		return res;
	}
}
