using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : Game
{
	static Obstacle[] Obstacles => (Obstacle.collection ?? new Obstacle[0]).Where(o => o).ToArray();

	// In a new run, aims at the first obstacle ahead, fires when it is three points away, and holds on it until it breaks.
	bool BreakFirstObstacle(string fire, string release)
	{
		Play();
		Run("frames 60");
		Obstacle ob = Obstacles.Where(o => o.num > Globals.track.nearestPointNumber).OrderBy(o => o.num).First();
		CrackedFragment[] fragments = ob.fragments;
		System.Func<float> aim = () => AngleOf(ob.colliders.GetChild(0), ob.transform.parent);
		Steer(aim, () => ob.num - Globals.track.nearestPointNumber <= 3 && Mathf.Abs(Turned(Pivot.localEulerAngles.z, aim())) < 2);
		Run(fire);
		bool broken = Steer(aim, () => fragments.Any(f => f && f.isDetached), 120);
		Run(release, "frames 20");
		Assert.Equal(State.game, Globals.gameState);
		Run("call GameController StopGame", "frames 30");
		return broken;
	}

	[Fact]
	public void EachWeaponSwingsInAndBreaksTheObstacleAhead()
	{
		Launch();
		Run("call Menu SetWeapon 0", "call GameController SwitchWeapon", "frames 10");
		Weapon mg42 = Globals.data.weapons[0];
		Assert.True(mg42.gameObject.activeSelf);
		Assert.True(mg42.transform.localEulerAngles.x > 1 && mg42.transform.localEulerAngles.x < 44, "swinging in");
		Assert.True(BreakFirstObstacle("mouse down 640 360", "mouse up 640 360"), "MG42 chips fragments off");
		Assert.Contains(PlayerLoop.Roots(), o => o.GetComponent<SmokeParticle>());

		Run("call Menu SetWeapon 2", "call GameController SwitchWeapon", "frames 60");
		Assert.False(mg42.gameObject.activeSelf);
		Assert.True(Globals.data.weapons[2].gameObject.activeSelf);
		Assert.True(BreakFirstObstacle("mouse down 640 360", "mouse up 640 360"), "the railgun's laser blows the obstacle apart");
		Assert.Contains(PlayerLoop.Roots(), o => o.GetComponent<Explosion>());

		Run("call Menu SetWeapon 1", "call GameController SwitchWeapon", "frames 60");
		Assert.False(Globals.data.weapons[2].gameObject.activeSelf);
		Assert.True(Globals.data.weapons[1].gameObject.activeSelf);
		Assert.True(BreakFirstObstacle("key Space", "frames 1"), "a rocket blows the obstacle apart");

		Run("call Menu SetWeapon -1", "call GameController SwitchWeapon", "frames 30");
		Assert.False(Globals.data.weapons[1].gameObject.activeSelf);
		Assert.Empty(errors);
	}
}
