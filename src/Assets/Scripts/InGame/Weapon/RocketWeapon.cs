/*
 * Fires rockets from the two launchers in turn on Space or left click. It fires only while weapon
 * 1 is selected and the current launcher is loaded, with at least 0.2 s between shots held in
 * RocketLauncher.shootDelay.
 */
using UnityEngine;

[System.Serializable]
public class RocketWeapon : MonoBehaviour
{
	[System.NonSerialized]
	public static int rocketAmount = 30;
	private int oldRocketAmount;
	public RocketLauncher rocketLauncherRight;
	public RocketLauncher rocketLauncherLeft;
	public RocketLauncher[] rl;
	private int rl_Id;

	public void Start()
	{
		// Both launchers are loaded only when the stock exceeds 6.
		if (rocketAmount > 6)
		{
			if (rocketLauncherRight) 
				rocketLauncherRight.Load();
			if (rocketLauncherLeft) 
				rocketLauncherLeft.Load();
		}
		
		oldRocketAmount = rocketAmount;
		
		rl_Id = 0;
	}
	
	
	public void Update()
	{
		if (Globals.weaponID == 1 && rl[rl_Id].loaded)
		if (Input.GetKeyDown (KeyCode.Space) || Input.GetMouseButtonDown (0))
		{
			if (RocketLauncher.shootDelay > Time.time){ print ("Reload!"); return; }

			rl[rl_Id].LaunchRocket();
			rl[rl_Id].StartCoroutine(rl[rl_Id].Reload());

			RocketLauncher.shootDelay = Time.time + 0.2f;

			// Switches between launcher 0 and 1, so each launcher's one-second reload overlaps the
			// other's shots.
			rl_Id = 1 - rl_Id;
		}
	}
	
}
