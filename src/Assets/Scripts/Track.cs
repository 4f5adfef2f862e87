/*
 * Drives the running track: two looping MotorAnim animations whose playback times are mapped each
 * frame to point indices, plus coroutines that ease animation speed, Time.timeScale, soundtrack
 * filtering, obstacle pushing and light colors. The easing coroutines share one pattern: a start
 * timestamp, progress p as elapsed time over duration, and a loop that yields each frame until
 * Mathf.Lerp(0,1,p), which clamps p, reaches 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Track: MonoBehaviour {

	public float animSpeed = 0.1f;
	public Transform[] points;
	public int nearestPointNumber;
	public int fwdNearestPointNumber;
	public GameObject segments;
	public GameObject trackFwd;
	public float speed;

	public virtual void  Awake (){
	}
	
	public virtual void  Start (){
		animSpeed = 0;
		GetComponent<Animation>().Play();
		// trackFwd plays the same clip 4 seconds ahead, so its index leads by about 4, since 165
		// indices span 166.667 seconds.
		trackFwd.GetComponent<Animation>().Play();
		trackFwd.GetComponent<Animation>()["MotorAnim"].time = 4;
		nearestPointNumber = 0;
	}
	
	public virtual void  Update (){
		//bke is: back nearest point; fnpn is: forward nearestPoint
		var bke = GetComponent<Animation>()["MotorAnim"].time - 166.667f * Mathf.Floor(GetComponent<Animation>()["MotorAnim"].time / 166.667f);
		nearestPointNumber = (int)Mathf.Ceil(Mathf.Lerp(-1, 164, bke / 166.667f));
		var fnpn = trackFwd.GetComponent<Animation>()["MotorAnim"].time - 166.667f * Mathf.Floor(trackFwd.GetComponent<Animation>()["MotorAnim"].time / 166.667f);
		fwdNearestPointNumber = (int)Mathf.Ceil(Mathf.Lerp(-1, 164, fnpn / 166.667f));
	}
	
	public virtual IEnumerator  SetSpeed ( float newSpeed ,  float time  ){
		var complete = false;
		var timer = Time.realtimeSinceStartup;
		var oldSpeed = animSpeed;
		
		GetComponent<Animation>().Play();
		// A zero duration applies newSpeed at once and skips the loop, so it never divides by
		// zero.
		if (time == 0){
			complete = true;
			animSpeed = newSpeed;
			GetComponent<Animation>()["MotorAnim"].speed = animSpeed;
			trackFwd.GetComponent<Animation>()["MotorAnim"].speed = animSpeed;
			speed = newSpeed;
		}
		while(complete == false){
			// Real time makes the ramp ignore Time.timeScale; once p passes 1 the Lerps clamp to
			// newSpeed and the loop ends on that frame.
			var p = (Time.realtimeSinceStartup - timer) / time;
			if(Mathf.Lerp(0, 1, p) == 1) complete = true;
			animSpeed = Mathf.Lerp(oldSpeed, newSpeed, p);
			GetComponent<Animation>()["MotorAnim"].speed = animSpeed;
			trackFwd.GetComponent<Animation>()["MotorAnim"].speed = animSpeed;
			speed = animSpeed;
			
			yield return null;
		}
		speed = newSpeed;
	}
	
	public virtual IEnumerator  TimeDilation ( bool state ,  float time  ){
		Globals.isTimeDilation = state;
		float destTimeScale = Globals.slowTime;
		float destSoundtrackPitch = 0.6f;
		int destSoundtrackLowPass = 400; //freq for timeDilation state
		float destTimeEffectVolume = 0.7f;
		//detect and set destination values
		if(!state){
			destTimeScale = 1;
			destSoundtrackPitch = 1;
			destSoundtrackLowPass = 22000; //max value, freq for normal state
			destTimeEffectVolume = 0;
		}else{
			if(Globals.sound != 0 && !Globals.soundEffects.timeDilation.isPlaying) Globals.soundEffects.timeDilation.Play();
			Globals.hud.timeDilation.gameObject.SetActive(true);
			// Unless the time bonus is unlimited, each activation spends one stored bonus and
			// saves the count.
			if(!PurchasedItems.timeInfinity){
				StartCoroutine(Globals.hud.ShowBonusValue(0));
				Globals.timeBonus--;
				Sys.SaveCoins();
			}
		}
		
		// The duration scales with the distance still to cover relative to the full slow-to-normal
		// gap: with slowTime 0.5, going from scale 0.75 to 1 gives coof 0.5, so a time of 2
		// becomes 1 second.
		var coof = Mathf.Abs(Time.timeScale - destTimeScale) / (1 - Globals.slowTime);
		
		var srcTimeScale = Time.timeScale;
		float srcSoundtrackPitch = Globals.soundtrack.pitch;
		float srcSoundtrackLowPass = Globals.soundtrack.lowPass;
		// Entering dilation starts the low-pass sweep from at most 3600 Hz rather than from the
		// 22000 Hz normal value.
		if(state && srcSoundtrackLowPass > 3600) srcSoundtrackLowPass = 3600;
		var srcTimeEffectVolume = Globals.soundEffects.timeDilation.volume;
		
		var newTime = time * coof;
		float timeOffset = 0;
		if (newTime > 0){
			var complete = false;
			var timer = Time.realtimeSinceStartup;
			while(complete == false){
				// While paused, the timer is moved forward by the saved offset, so elapsed time
				// freezes and the ramp resumes where it stopped.
				if(Globals.gameState != State.pause){
			
					timeOffset = Time.realtimeSinceStartup - timer; 
					var p = (Time.realtimeSinceStartup - timer) / newTime;
					if(Mathf.Lerp(0, 1, p) == 1) complete = true;
					
					Time.timeScale = Mathf.Lerp(srcTimeScale, destTimeScale, p);
					Globals.soundtrack.SetPitch(Mathf.Lerp(srcSoundtrackPitch, destSoundtrackPitch, p));
					Globals.soundtrack.SetLowPass(Mathf.Lerp(srcSoundtrackLowPass, destSoundtrackLowPass, p));
					Globals.soundEffects.timeDilation.volume = Mathf.Lerp(srcTimeEffectVolume, destTimeEffectVolume, p);
				}else timer = Time.realtimeSinceStartup - timeOffset;
				yield return null;
			}
		}
		
		// Exact targets are applied after the loop, which also covers a zero duration; pitch and
		// low-pass are written only when music is on.
		Time.timeScale = destTimeScale; 
		if(Globals.music != 0){
			Globals.soundtrack.SetPitch(destSoundtrackPitch);
			Globals.soundtrack.SetLowPass(destSoundtrackLowPass);
		}
		Globals.soundEffects.timeDilation.volume = destTimeEffectVolume; 
		// Leaving dilation stops the effect sound and hides the HUD indicator.
		if(!state){
			Globals.soundEffects.timeDilation.Stop();
			Globals.hud.timeDilation.gameObject.SetActive(false);
		}
	}
	
	public virtual IEnumerator  TimeScale ( float scale ,  float time  ){
		// Uses the same distance-scaled duration as TimeDilation but with a fixed 0.6 divisor, and
		// mirrors each step into gameController.timeScale.
		var coof = Mathf.Abs(Time.timeScale - scale) / 0.6f;
		var oldScale = Time.timeScale;
		var newTime = time * coof;
		float timeOffset = 0;
		if (newTime > 0){
			var complete = false;
			var timer = Time.realtimeSinceStartup;
			while(complete == false){
				if(Globals.gameState != State.pause){
					timeOffset = Time.realtimeSinceStartup - timer; 
					var p = (Time.realtimeSinceStartup - timer) / newTime;
					if(Mathf.Lerp(0, 1, p) == 1) complete = true;
					Time.timeScale = Mathf.Lerp(oldScale, scale, p);
					Globals.gameController.timeScale = Time.timeScale;
				}else timer = Time.realtimeSinceStartup - timeOffset;
				yield return null;
			}
			print("coroutine time scale: " + scale);
		}
	}
	
	public virtual IEnumerator  ObstaclesPush ( bool state ,  float fadeTime  ){
		Globals.isBlocksPush = state;
		var complete = false;
		var timer = Time.time;
		// scale is reset to 4 on each call, so the push always runs to 5.
		ObstaclePlacer.scale = 4;
		float newScale = ObstaclePlacer.scale + 1f;
		
		if(state && !PurchasedItems.warpInfinity){
			StartCoroutine(Globals.hud.ShowBonusValue(1));
			Globals.pushBonus--;
			Sys.SaveCoins();
		}
		
		var oldSkyFade = Globals.mainScene.skybox.GetColor("_Tint").r;
		// The animated fade runs only with sound on and a positive fadeTime; otherwise the end
		// state below is applied at once.
		if(Globals.sound != 0 && fadeTime > 0){
			if(state) Globals.soundEffects.obPushOut.Play(); else Globals.soundEffects.obPushIn.Play();
			
			while(complete == false){
				// Uses Time.time, so unlike the other ramps this one slows with Time.timeScale.
				var p = (Time.time - timer) / fadeTime;
				if(Mathf.Lerp(0, 1, p) == 1) complete = true;
				// p * fadeTime is elapsed seconds, so the tint fades to 0.8 during the first 0.2
				// s, then moves from 0.8 toward 0.5 by (p - 0.2) * 1.25; for example, p 0.6 gives
				// 0.65.
				var fade = Mathf.Lerp(oldSkyFade, 0.8f, p * fadeTime * 5);
				if(p * fadeTime * 5 >= 1) fade = Mathf.Lerp(0.8f, 0.5f, (p - 0.2f) * 1.25f);
				Globals.mainScene.skybox.SetColor("_Tint", new Color(fade, fade, fade, 1)); 
				if(state) ObstaclePlacer.PushOut(Mathf.Lerp(0, newScale, p)); else ObstaclePlacer.PushIn(Mathf.Lerp(0, newScale, p));
				yield return null;
			}
		}
		
		// The final tint is grey 0.5 and the obstacles get the full push.
		Globals.mainScene.skybox.SetColor("_Tint", new Color(0.5f, 0.5f, 0.5f, 0.5f)); 
		if(state) ObstaclePlacer.PushOut(newScale); else ObstaclePlacer.PushIn(newScale);
	}
	
	public virtual IEnumerator  SetColor ( Color col ,  float time  ){
		var complete = false;
		var timer = Time.realtimeSinceStartup;
		
		// Every frame blends from the stored Globals.lightColor, which is replaced only after the
		// fade, so the start color stays fixed throughout.
		while(complete == false){
			var p = (Time.realtimeSinceStartup - timer) / time;
			var newCol = Color.Lerp(Globals.lightColor, col, p);			
			foreach(var mat in Globals.mainScene.lightMaterials){
				mat.SetColor ("_LightColor", newCol);
			}
			if(p >= 1) complete = true;
			yield return null;
		}
		Globals.lightColor = col;
	}
	
	public virtual IEnumerator  SetColorOld ( Color col ,  float time  ){
		var complete = false;
		var timer = Time.realtimeSinceStartup;
		
		Material[] materials = null;
		 
		switch(Globals.gameTheme){
			case 0: materials = Globals.data.lightMaterials.themeStorm; break;
			case 1: materials = Globals.data.lightMaterials.themeChristmas; break;
			case 2: materials = Globals.data.lightMaterials.themeBlackMetal; break;
			case 3: materials = Globals.data.lightMaterials.themeWhitePlastic; break;
		}
		
		while(complete == false){
			var p = (Time.realtimeSinceStartup - timer) / time;
			var newCol = Color.Lerp(Globals.lightColor, col, p);			
			foreach(Material m in materials){
				m.SetColor ("_LightColor", newCol);
			}
			
			var ms = Globals.data.lightMaterials.sequenceMaterial;
			if(ms) ms.SetColor ("_LightColor", newCol);
			
			var mOld = Globals.data.lightMaterials.oldSequenceMaterial;
			if(mOld) mOld.SetColor ("_LightColor", newCol);
			
			if(p >= 1) complete = true;
			yield return null;
		}
		Globals.lightColor = col;
	}
	
	public virtual void  SetDefaultColors (){
		// Sets every scene light material and the stored color to red, so the next SetColor fade
		// starts from red.
		for(var i = 0; i < Globals.mainScene.lightMaterials.Length; i++){
			Globals.mainScene.lightMaterials[i].SetColor ("_LightColor", Color.red);
		}
		Globals.lightColor = Color.red;
	}
	
	public virtual void  SetDefaultColors2 (){
		Material[] materials = null;
		 
		switch(Globals.gameTheme){
			case 0: materials = Globals.data.lightMaterials.themeStorm; break;
			case 1: materials = Globals.data.lightMaterials.themeChristmas; break;
			case 2: materials = Globals.data.lightMaterials.themeBlackMetal; break;
			case 3: materials = Globals.data.lightMaterials.themeWhitePlastic; break;
		}
		
		// Besides the red light color, this also resets each material's main color to white.
		foreach(Material m in materials){
			m.color = new Color(1,1,1,1);
			m.SetColor ("_LightColor", Color.red);
		}
		
		var ms = Globals.data.lightMaterials.sequenceMaterial;
		if(ms){
			ms.color = new Color(1,1,1,1);
			ms.SetColor("_LightColor", Color.red);
		}
		var mOld = Globals.data.lightMaterials.oldSequenceMaterial;
		if(mOld){
			mOld.color = new Color(1,1,1,1);
			mOld.SetColor("_LightColor", Color.red);
		}
		
	}
	
	public virtual void  Clear (){
		foreach(var t in points){
			if(t.childCount > 0){
				// Removes every object parented to a track point and empties the static obstacle
				// list; Destroy is deferred to the end of the frame, so the children stay in place
				// while they are iterated.
				foreach(Transform tt in t){
					Obstacle.collection = new Obstacle[0];
					Destroy(tt.gameObject);
				}
			}
		}
	}
}
