/*
 * A GUI play button whose hit area is a triangle built from rect. Clicked draws it and reports a
 * click completed on release, while Pressed reports a held press without drawing.
 */
using UnityEngine;

[System.Serializable]
public class ButtonPlay {
	public Texture texNormal;
	public Texture texActive;
	public Rect rect;
	public float alpha = 1;
	public bool clickable = true;
	private bool locked;
	private float animScale = 1.2f;
	
	public virtual bool Clicked(){
		var res = false;
		var tempCol = GUI.color;
		var tex = texNormal;
		var hover = false;
		var lightingAlpha = alpha;
		
		Vector2 hitpos = Input.mousePosition;
		hitpos.y = Screen.height - hitpos.y;
		
		hitpos = GUIUtility.ScreenToGUIPoint(hitpos);

		// The triangle points right: for rect (0,0,100,100) the vertices are (100,50), (20,-20)
		// and (20,120), so it reaches past the rect's top and bottom.
		var bx = new Vector2(rect.xMin + rect.width * 1, rect.yMax - rect.height / 2f);
		var ax = new Vector2(rect.xMin + rect.width * 0.2f, rect.yMin - rect.width * 0.2f);
		var cx = new Vector2(rect.xMin + rect.width * 0.2f, rect.yMax + rect.width * 0.2f);
		
		if(alpha > 0){
			if(Sys.PointInTriangle(hitpos, bx, ax, cx)){
				hover = true;
				if(Input.GetMouseButtonDown(0) && clickable) locked = true;
				if(locked){
					tex = texActive;
					// Unlike Button, the held scale target here is fixed at 1.2.
					animScale = Mathf.Lerp(animScale, 1.2f, 0.1f);
					lightingAlpha = 1;
				}else animScale = Mathf.Lerp(animScale, 1, 0.1f);
			}else animScale = Mathf.Lerp(animScale, 1, 0.1f);
			
			if(Input.GetMouseButtonUp(0)){
				if(hover && locked) res = true;
				locked = false;
			}
			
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
	
	/// <summary>
	/// True on each frame the mouse is held over the triangle after a press armed locked. Only
	/// Clicked sets or clears locked, so Clicked must also run for this to report anything.
	/// </summary>
	public virtual bool Pressed(){
		var res = false;
		
		Vector2 hitpos = Input.mousePosition;
		hitpos.y = Screen.height - hitpos.y;
		
		hitpos = GUIUtility.ScreenToGUIPoint(hitpos);

		var bx = new Vector2(rect.xMin + rect.width * 1, rect.yMax - rect.height / 2f);
		var ax = new Vector2(rect.xMin + rect.width * 0.2f, rect.yMin - rect.width * 0.2f);
		var cx = new Vector2(rect.xMin + rect.width * 0.2f, rect.yMax + rect.width * 0.2f);
		
		if(alpha > 0){
			if(Sys.PointInTriangle(hitpos, bx, ax, cx)){
				if(locked && Input.GetMouseButton(0) && clickable) res = true;
			}
		}
		return res;
	}
}
