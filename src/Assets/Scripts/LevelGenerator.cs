/*
 * Spawns obstacles, coins and tokens along a looped track while the game state is State.game,
 * working a fixed number of points ahead of the player's nearest point. Update regularly picks a
 * new obstacle sequence, obstacle prefab, force angle and skip count. It then places one obstacle
 * on every (sequenceSkip+1)-th new target point and sometimes attaches a coin or token to it.
 * CreateCoinLine fills the track between two consecutive coins. StartLevel resets the sequence
 * timer and lays an opening run of obstacles through the CreateStartSequence coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelGenerator : MonoBehaviour {
	/// <summary>
	/// Track index last evaluated as a spawn target; a point is handled once, until the target
	/// moves on.
	/// </summary>
	public int checkedPoint;
	/// <summary>
	/// Number of new target points passed over between obstacles; recomputed each time a sequence
	/// is chosen.
	/// </summary>
	int sequenceSkip;
	/// <summary>
	/// Counts target points since the last obstacle; with sequenceSkip 2 it reads 1 and 2 on
	/// skipped points, an obstacle is placed at 3, and it returns to 0.
	/// </summary>
	int skipCounter;
	int startSequenseTimer;
	/// <summary>
	/// Whole-second time after which Update chooses a new sequence; the int cast drops the
	/// fraction.
	/// </summary>
	int sequenceTimer;

	//obstacle data
	GameObject obstacle;
	int obstacleType;
	Material obstacleMaterial;
	float rotateSpeed;

	/// <summary>
	/// Look-ahead, in track points, between the nearest point and where obstacles are placed.
	/// </summary>
	int interval;

	float forceAngle;
	ObstacleSequence mainSequence;
	GameObject mainObstacle;
	/// <summary>
	/// Item created for the previous obstacle, or null; paired with the next one to decide on a
	/// coin line.
	/// </summary>
	Coin oldCoin;

	public virtual void Start() {
		//generator settings
		interval = 30;
		
		mainSequence = Globals.mainScene.obstacleSequences[0];
	}
	
	public virtual void Update(){
		if(Globals.gameState == State.game){
			//set new sequence
			if(Time.time > sequenceTimer){
				// Each sequence lasts between 6 and 30 seconds before the next pick.
				float higherBorder = Random.Range(6f, 30f);
				sequenceTimer = (int)(Time.time + higherBorder);
				
				int length = Globals.mainScene.obstacleSequences.Length;
				int random = Random.Range(0, length);
				// With 80% probability the last sequence in the scene's list replaces the uniform
				// pick.
				if (Random.Range(0f, 1f) > 0.2f) random = length-1;
				mainSequence = Globals.mainScene.obstacleSequences[random];
				
				length = mainSequence.availableObstacles.Length;
				// random is reused as the obstacle index, so the scene checks below compare
				// obstacle indices, not sequence indices.
				random = Random.Range(0, length);
				mainObstacle = mainSequence.availableObstacles[random];
				//random direction
				forceAngle = Random.Range(0.2f, 0.6f) * Sys.RandomSign();

				sequenceSkip = 0;

				//set random offset
				if(mainSequence.type.Equals("rnd")){
					// Gives 0, 1.8 or 3.6; Lerp clamps its t to 0..1, so the next line adds 1 to 0
					// and nothing otherwise, leaving 1, 1.8 or 3.6.
					forceAngle = Random.Range(0, 3) * 1.8f;
					forceAngle += Mathf.Lerp(1, 0, forceAngle);
					print ("force Angle: " + forceAngle);

					// In these scenes the later obstacles of the list get a skip of 2, so they
					// appear on every third target point.
					if (Globals.mainScene.name.Equals("Storm") && random > 4) sequenceSkip = 2;
					if (Globals.mainScene.name.Equals("Hex") && random > 5) sequenceSkip = 2;
					if (Globals.mainScene.name.Equals("Plastic") && random > 4) sequenceSkip = 2;
					if (Globals.mainScene.name.Equals("Snow") && random > 6) sequenceSkip = 2;
					if (Random.Range(0f, 1f) > 0.8f) sequenceSkip += Random.Range(1, 2);

				}else{
					if (Random.Range(0f, 1f) > 0.4f) sequenceSkip += Random.Range(0, 2);
					// && binds tighter than ||, so the Circle test counts only in the Plastic
					// scene, while names ending in 3 or 2 count in every scene.
					if (mainObstacle.name.Substring(mainObstacle.name.Length-1).Equals("3") || mainObstacle.name.Substring(mainObstacle.name.Length-1).Equals("2") || Globals.mainScene.name.Equals("Plastic") && mainObstacle.name.Substring(mainObstacle.name.Length-6).Equals("Circle")) sequenceSkip = Random.Range(2, 3);
				}
			}
			
			// Mathf.Repeat wraps the index into the point array; e.g. with 100 points and nearest
			// point 85, the target is 15.
			int point = (int)Mathf.Repeat(Globals.track.nearestPointNumber + interval, Globals.track.points.Length);//target point
			// A point is used only when the target has advanced and that track point has no child
			// yet.
			if(checkedPoint != point && Globals.track.points[point].childCount == 0){
				if(Time.time > startSequenseTimer + 1){
					skipCounter++;

					
					if(skipCounter > sequenceSkip){
						Obstacle ob;
						ob = mainSequence.CreateObstacle(mainObstacle, point, forceAngle);

						//obstacle created
						
						///CREATE TOKENS AND COINS
						Coin newCoin = null;

						// 65% of obstacles get an item; of these, 40% are tokens (id 1) and 60%
						// coins (id 0).
						if (Random.Range(0f, 1f) > 0.35f){
							int id = 0;
							if (Random.Range(0f, 1f) > 0.6f) id = 1;
							newCoin = CreateCoin(id, ob);
						}
						///STRAIGHT LINE
						if (oldCoin && newCoin){
							// A line joins only two coins, not tokens, and only when obstacles are
							// more than one point apart, then with 30% chance.
							if(oldCoin.isCoin && newCoin.isCoin && sequenceSkip > 1){
								if (Random.Range(0f, 1f) > 0.7f){
									float density = 2;
									if (Random.Range(0f, 1f) > 0.7f) density = 3;
									CreateCoinLine(oldCoin, newCoin, density);

								}
							}
						}
						// Stored even when null, so a line never spans an obstacle without an
						// item.
						oldCoin = newCoin;
						skipCounter = 0;
					}
					checkedPoint = point;
				}
			}
		}
	}
	
	//create coin prefab or token depend on id
	public virtual Coin CreateCoin(int id, Obstacle ob){
		// Parents the prefab for id to the obstacle with zero local position and rotation, then
		// rolls it about Z by the negated value of a random entry of ob.coinAngles. The Coin is
		// stored as the obstacle's coin for id 0, its token otherwise.
		GameObject coinGO = Instantiate(Globals.data.coin[id], Vector3.zero, Quaternion.identity);
		coinGO.transform.parent = ob.transform;
		coinGO.transform.localPosition = Vector3.zero;
		coinGO.transform.localEulerAngles = Vector3.zero;
		
		Coin c;
		//random angle
		float random = -ob.coinAngles[Random.Range(0, ob.coinAngles.Length)];
		coinGO.transform.localEulerAngles = coinGO.transform.localEulerAngles.SetZ(random);
		
		//set coin or token
		c = (Coin) coinGO.GetComponent(typeof(Coin));
		if (id == 0) ob.coin = c; else ob.token = c;
		return c;
	}
	
	/// <summary>
	/// Walks back from the point before c2's obstacle, one track point per pass, placing density
	/// coins between points tPoint+1 and tPoint at fractions i/density. For density 2 the first
	/// pass adds one coin halfway between c2's point and the one before. The walk ends at the first
	/// point whose child has an Obstacle. If that obstacle has a coin, the new coins are kept and
	/// turned; otherwise all are destroyed. Every new coin is parented to c2's obstacle.
	/// </summary>
	public virtual void CreateCoinLine(Coin c1, Coin c2, float density){
		Transform t1 = c1.transform;
		Transform t2 = c2.transform;
		
		bool isLineStart = false;//checker
		
		//number of target point
		int tPoint = (int)Mathf.Repeat(((Obstacle)t2.parent.GetComponent(typeof(Obstacle))).num-1, Globals.track.points.Length);
		
		//counter of points
		int step = 0;
		
		UnityScript.Lang.Array al = new UnityScript.Lang.Array ();
		
		//recursive options
		while(!isLineStart){
			//coins between points
			float pointBetween = density;
			for(int i = 0; i < pointBetween; i++)
				if(step > 0 || i > 0){//first coin in line already exist
					Coin c = CreateCoin(0, (Obstacle)c2.transform.parent.GetComponent(typeof(Obstacle)));
					c.transform.position = Vector3.Lerp(Globals.track.points[(int)Mathf.Repeat(tPoint+1, Globals.track.points.Length)].position,
					                                    Globals.track.points[tPoint].position,
					                                    i/pointBetween);
					al.Push(c);
				}
			
			// A point whose first child lacks an Obstacle does not stop the walk.
			if (Globals.track.points[tPoint].childCount > 0){
				Obstacle ob = ((Obstacle) Globals.track.points[tPoint].GetChild(0).GetComponent(typeof(Obstacle)));
				if (ob){
					if (ob.coin) isLineStart = true;
					break;
				}
			}
			
			tPoint = (int)Mathf.Repeat(tPoint-1, Globals.track.points.Length);
			step++;
		}
		
		Coin[] ar = (al.ToBuiltin(typeof(Coin)) as Coin[]);
		
		if (isLineStart){
			for(int i = 0; i < ar.Length; i++){
				// x runs from 0 to (n-1)/n, so with 4 coins it is 0, 0.25, 0.5, 0.75 and the coin
				// beside c2 takes c2's rotation.
				float x = i*1f/(ar.Length*1f);
				ar[i].transform.rotation = Quaternion.Lerp(c2.transform.rotation, c1.transform.rotation, x);
			}
		}else{
			foreach (Coin c in ar) Destroy(c.gameObject);
		}
		
	}
	
	public virtual void TrackDistance(int p1, int p2){}
	
	//CLOUDS
	public virtual void CreateCloud(int point){
		// Parents a cloud to the given track point with X scale 100 and a random Y scale from 50
		// to 100.
		Transform inPoint = Globals.track.points[point];
		GameObject prefab = Globals.data.other.cloud;
		
		GameObject cloud = Instantiate(prefab, Vector3.zero, Quaternion.identity);
		cloud.transform.parent = inPoint;
		cloud.transform.localPosition = Vector3.zero;
		cloud.transform.localScale = cloud.transform.localScale.SetX(100);
		
		float rnd = Random.Range(50f, 100f);
		cloud.transform.localScale = cloud.transform.localScale.SetY(rnd);
	}
	
	
	/// <summary>
	/// Starting interval-2 points ahead and stepping back 2 points, it creates one obstacle at most
	/// every 0.05 seconds, yielding each frame. With interval 30 the count is 23/2 = 11 in integer
	/// arithmetic, covering points 28, 26, … 8 ahead of the nearest point at start.
	/// </summary>
	public virtual IEnumerator CreateStartSequence(){
		int point = (int)Mathf.Repeat(Globals.track.nearestPointNumber + interval-2, Globals.track.points.Length);
		
		float ctimer = Time.time;
		float cinterval = 0.05f;
		int skip = 2;
		int obstacleCount = (int)Mathf.Floor((interval - 2 - 5)/skip);
		// Takes the scene's last sequence and one of its first five obstacles at most; the angle
		// is 1, 1.8 or 3.6, as in Update.
		ObstacleSequence s = Globals.mainScene.obstacleSequences[Globals.mainScene.obstacleSequences.Length - 1];
		
		int length = Mathf.Min(s.availableObstacles.Length, 5);
		GameObject o = s.availableObstacles[Random.Range(0, length)];
		float angle = Random.Range(0, 3) * 1.8f;
		angle += Mathf.Lerp(1, 0, angle);
		
		while(obstacleCount > 0){
			if (!(Time.time <= ctimer + cinterval)){
				// The prefab comes from s, but creation goes through mainSequence.
				mainSequence.CreateObstacle(o, point, angle);
				point = (int)Mathf.Repeat(point - skip, Globals.track.points.Length);
				obstacleCount--;
				ctimer = Time.time;
			}
			yield return null;
		}
	}
	
	public virtual void StartLevel(){
		// Update picks a fresh sequence once Time.time passes the truncated current second.
		sequenceTimer = (int)Time.time;
		StartCoroutine(CreateStartSequence());
	}
	
	/// <summary>
	/// Maps a code to a rotation for the current time. Codes 1–6, 13 and 14 spin steadily at 85,
	/// 65, 135 or 90 degrees per second, negated for 4–6 and 14. Codes 7–12 and 15 swing on a sine
	/// of amplitude 360 or 720. Codes 16–18 give a random angle. Each result goes through
	/// Sys.StepAngle; any other code returns 0.
	/// </summary>
	public virtual float GetObstacleSequenceValue(int val){
		float speed = 5;
		float newRotation = 0;
		float wav = 0; 
		switch (val){
			case 1: newRotation = Sys.StepAngle(Time.time*85, speed);
			break;
			case 2: newRotation = Sys.StepAngle(Time.time*65, speed);
			break;
			case 3: newRotation = Sys.StepAngle(Time.time*135, speed);
			break;
			case 4: newRotation = -Sys.StepAngle(Time.time*85, speed);
			break;
			case 5: newRotation = -Sys.StepAngle(Time.time*65, speed);
			break;
			case 6: newRotation = -Sys.StepAngle(Time.time*135, speed);
			break;
			
			// sin(t/2) repeats every 4π, about 12.6 seconds.
			case 7: wav = Mathf.Sin(Time.time/2)*360; newRotation = Sys.StepAngle(wav, speed);
			break;
			case 8: wav = Mathf.Sin(Time.time/4)*360; newRotation = Sys.StepAngle(wav, speed);
			break;
			case 9: wav = Mathf.Sin(Time.time)*360; newRotation = Sys.StepAngle(wav, speed);
			break;
			case 10: wav = Mathf.Sin(Time.time/4)*720; newRotation = Sys.StepAngle(wav, speed);
			break;
			case 11: wav = Mathf.Sin(Time.time/8)*720; newRotation = Sys.StepAngle(wav, speed);
			break;
			case 12: wav = Mathf.Sin(Time.time/2)*720; newRotation = Sys.StepAngle(wav, speed);
			break;
			
			case 13: newRotation = Sys.StepAngle(Time.time*90, speed);
			break;
			case 14: newRotation = -Sys.StepAngle(Time.time*90, speed);
			break;
			case 15: wav = Mathf.Sin(Time.time/2)*720; newRotation = Sys.StepAngle(wav, speed);
			break;
			
			case 16: newRotation = Sys.StepAngle(Random.Range(0, 360f), 25);
			break;
			case 17: newRotation = Sys.StepAngle(Random.Range(0, 360f), 45);
			break;
			case 18: newRotation = Sys.StepAngle(Random.Range(0, 360f), 90);
			break;
			default:
			break;
		}	
					
		return newRotation;
	}

	public virtual void Main (){}
}
