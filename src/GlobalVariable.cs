using UnityEngine;

/// <summary>
/// Values shared by every scene: the effect prefabs and the screen's scale against the 480x320
/// layout the UI was drawn for.
/// </summary>
public class GlobalVariable
{
	/// <summary>
	/// Effect prefabs under Resources/EffectPrefabs, named like the values.
	/// </summary>
	public enum ParticleType
	{
		Blood,
		ConfusionBombEffect,
		DeathGhost,
		DoubleEnchant,
		LightningStrike,
		ResurrectionEffect,
		SparksHit
	}

	private static GlobalVariable instance = null;
	private static readonly object padlock = new object();

	public static GlobalVariable GetInstance
	{
		get
		{
			lock (padlock)
			{
				if (instance == null)
				{
					instance = new GlobalVariable();
				}

				return instance;
			}
		}
	}

	/// <summary>
	/// Screen size over the 480x320 layout, per axis: a 960x640 screen gives (2, 2), an 800x480
	/// screen about (1.67, 1.5).
	/// </summary>
	public Vector2 GetRatio()
	{
		return new Vector2(Screen.width / 480f, Screen.height / 320f);
	}
}
