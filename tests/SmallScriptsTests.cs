// The small scripts that need nothing but the engine stand-in, run through their own code.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test resets the engine with EngineHost.Reset, builds objects in code and advances time with
/// EngineHost.Run (seconds) or EngineHost.Step (one frame).
/// </summary>
public class SmallScriptsTests
{
	/// <summary>
	/// The component is returned, so tests can set its fields before its first frame runs.
	/// </summary>
	static T Make<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	[Fact]
	public void DestroyerRemovesItsObjectAfterItsTimer()
	{
		EngineHost.Reset();
		Destroyer d = Make<Destroyer>("Smoke", Vector3.zero);
		d.timer = 1f;
		EngineHost.Run(0.9f);
		// After 0.9 s of a 1 s timer the object still exists. Another 0.2 s (1.1 s in all) removes
		// it.
		Assert.True(GameObject.Find("Smoke") != null);
		EngineHost.Run(0.2f);
		// The engine's overloaded == makes a destroyed object compare equal to null.
		Assert.True(d.gameObject == null);
		Assert.Null(GameObject.Find("Smoke"));
	}

	[Fact]
	public void BulletMovesAlongZAndIsGoneAfterTwoRealSecondsEvenWhenPaused()
	{
		EngineHost.Reset();
		Bullet b = Make<Bullet>("Bullet", new Vector3(1f, 2f, 0f));
		EngineHost.Run(1f);
		Vector3 p = b.transform.position;
		Assert.Equal(1f, p.x, 3);
		Assert.Equal(2f, p.y, 3);
		Assert.InRange(p.z, 0.7f, 0.85f);
		// With the time scale at 0 the bullet stops moving, but its lifetime counts real time. 1.5
		// s is short of two seconds, and after 0.6 s more (2.1 s) the bullet is gone.
		Time.timeScale = 0f;
		EngineHost.Run(0.5f);
		Assert.True(b != null);
		Assert.Equal(p.z, b.transform.position.z, 4);
		EngineHost.Run(0.6f);
		Assert.True(b == null);
	}

	[Fact]
	public void ResizeScalesByHalfTheGrowthOverA480x320Screen()
	{
		EngineHost.Reset();
		Resize r = Make<Resize>("Panel", Vector3.zero);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), r.transform.localScale);
	}

	[Fact]
	public void ResolutionTextureScalesFromAn800x480Layout()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("Background");
		go.transform.localScale = new Vector3(2f, 3f, 5f);
		go.AddComponent<ResolutionTexture>();
		// x and y are scaled, while z is set to 0 instead of scaled.
		Assert.Equal(new Vector3(2.4f, 4f, 0f), go.transform.localScale);
	}

	[Fact]
	public void TimeManagerCountsTimeAndInitZeroesItOnTheNextFrame()
	{
		EngineHost.Reset();
		Make<TimeManager>("TimeManager", Vector3.zero);
		EngineHost.Run(1f);
		Assert.Equal(1f, TimeManager.fAccumeTime, 3);
		TimeManager.Init();
		// Init does not zero the total at once. The reset takes effect on the next frame.
		Assert.Equal(1f, TimeManager.fAccumeTime, 3);
		EngineHost.Step();
		Assert.Equal(0f, TimeManager.fAccumeTime);
	}

	[Fact]
	public void FollowKeepsItsOffsetToTheTarget()
	{
		EngineHost.Reset();
		GameObject target = new GameObject("Player");
		target.transform.position = new Vector3(1f, 2f, 3f);
		Follow f = Make<Follow>("Camera", new Vector3(4f, 2f, 3f));
		f.goFollowTarget = target;
		// The first frame records the offset from the target, (3, 0, 0). Moving the target to (10,
		// 0, 0) puts the follower at (13, 0, 0).
		EngineHost.Step();
		target.transform.position = new Vector3(10f, 0f, 0f);
		EngineHost.Step();
		Assert.Equal(new Vector3(13f, 0f, 0f), f.transform.position);
	}

	[Fact]
	public void FlyGameobjectFliesTowardItsDestinationAndDestroysItselfAfterFTime()
	{
		EngineHost.Reset();
		FlyGameobject fly = Make<FlyGameobject>("Gem", new Vector3(1f, 0f, 0f));
		fly.vStartPos = new Vector3(1f, 0f, 0f);
		fly.vDestinationPos = new Vector3(3f, 0f, 0f);
		fly.fTime = 1f;
		// One frame runs before Fly is called, so the component has started.
		EngineHost.Step();
		fly.Fly();
		EngineHost.Run(0.5f);
		// Halfway through its 1 s flight it is near x = 2, between 1 and 3. After 1.1 s it has
		// destroyed itself.
		Assert.InRange(fly.transform.position.x, 1.9f, 2.1f);
		EngineHost.Run(0.6f);
		Assert.True(fly == null);
	}

	[Fact]
	public void WeaponControlWithoutAHandSpawnsNoWeapon()
	{
		EngineHost.Reset();
		WeaponGroup group = Make<WeaponGroup>("WeaponGroup", Vector3.zero);
		group.weapons = new Transform[] { new GameObject("Axe01").transform };
		weaponControl control = Make<weaponControl>("Bip01", Vector3.zero);
		// Update, as each frame calls it: the engine would only log what it throws
		typeof(weaponControl).GetMethod("Update", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, null);
		// No clone of Axe01 exists, so no weapon was spawned.
		Assert.Null(GameObject.Find("Axe01(Clone)"));
	}
}
