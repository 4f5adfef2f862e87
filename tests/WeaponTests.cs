using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : Game
{
	/// <summary>
	/// The collection may be null or hold destroyed obstacles, which Unity's bool conversion drops.
	/// </summary>
	static Obstacle[] Obstacles => (Obstacle.collection ?? new Obstacle[0]).Where(o => o).ToArray();

	// In a new run, aims at the first obstacle ahead, fires when it is eight points away, and holds on it until it is passed;
	// what share of its fragments was off when the first came off (broke() is called then), or 0 if none did.
	float BreakFirstObstacle(string fire, string release, System.Action broke = null)
	{
		Play();
		Run("frames 60");
		// Nearest obstacle ahead by track point number. First() throws if none lies ahead.
		Obstacle ob = Obstacles.Where(o => o.num > Globals.track.nearestPointNumber).OrderBy(o => o.num).First();
		CrackedFragment[] fragments = ob.fragments;
		System.Func<float> aim = () => AngleOf(ob.colliders.GetChild(0), ob.transform.parent);
		// Fire only when within eight points and aimed within 2 degrees, so the shot can land.
		Steer(aim, () => ob.num - Globals.track.nearestPointNumber <= 8 && Mathf.Abs(Turned(Pivot.localEulerAngles.z, aim())) < 2);
		Run(fire);
		// The share is counted when the first fragment comes off. It is 0 if none does within the
		// limit.
		float off = Steer(aim, () => fragments.Any(f => f && f.isDetached), 120) ? fragments.Count(f => f && f.isDetached) / (float)fragments.Length : 0;
		if (off > 0) broke?.Invoke();
		// !ob also holds once the obstacle is destroyed.
		Steer(aim, () => !ob || ob.num < Globals.track.nearestPointNumber, 300);
		Run(release, "frames 20");
		// Still in game after passing, so the run did not end on the obstacle.
		Assert.Equal(State.game, Globals.gameState);
		Run("call GameController StopGame", "frames 30");
		return off;
	}

	[Fact]
	public void EachWeaponSwingsInAndBreaksTheObstacleAhead()
	{
		Launch();
		Run("call Menu SetWeapon 0", "call GameController SwitchWeapon", "frames 10");
		Weapon mg42 = Globals.data.weapons[0];
		Assert.True(mg42.gameObject.activeSelf);
		// Ten frames after switching, the tilt is between its ends, so the weapon is still
		// swinging in.
		Assert.True(mg42.transform.localEulerAngles.x > 1 && mg42.transform.localEulerAngles.x < 44, "swinging in");
		Assert.InRange(BreakFirstObstacle("mouse down 640 360", "mouse up 640 360", () =>
			Assert.Contains(PlayerLoop.Roots(), o => o.GetComponent<SmokeParticle>())), 0.01f, 0.5f);	// chipped off, not ruined at the first hit

		Run("call Menu SetWeapon 2", "call GameController SwitchWeapon", "frames 60");
		Assert.False(mg42.gameObject.activeSelf);
		Assert.True(Globals.data.weapons[2].gameObject.activeSelf);
		Assert.True(BreakFirstObstacle("mouse down 640 360", "mouse up 640 360", () =>
		{
			// Two frames let the laser spawn and its texture move.
			Run("frames 2");
			Transform beam = PlayerLoop.Roots().First(o => o.name == "Laser(Clone)").transform.GetChild(0);
			Assert.NotEqual(0, beam.GetComponent<Renderer>().sharedMaterial.mainTextureOffset.y);	// the beam's texture scrolls
			Assert.Contains(PlayerLoop.Roots(), o => o.GetComponent<Explosion>());
		}) > 0, "the railgun's laser blows the obstacle apart");

		Run("call Menu SetWeapon 1", "call GameController SwitchWeapon", "frames 60");
		Assert.False(Globals.data.weapons[2].gameObject.activeSelf);
		Assert.True(Globals.data.weapons[1].gameObject.activeSelf);
		Assert.True(BreakFirstObstacle("key Space", "frames 1") > 0, "a rocket blows the obstacle apart");

		Run("call Menu SetWeapon -1", "call GameController SwitchWeapon", "frames 30");
		Assert.False(Globals.data.weapons[1].gameObject.activeSelf);
		// Errors logged during the whole run must stay empty.
		Assert.Empty(errors);
	}
}
