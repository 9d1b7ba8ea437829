// Stands in for the UI plug-in's widgets (labels, sprites, slider, panels, texture, font, UI camera).
// No drawing: each widget only keeps the state the scripts set and read.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
}

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public UIFont font;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	private float mFillAmount = 1f;

	// The plug-in keeps the fill between 0 and 1.
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = System.Math.Max(0f, System.Math.Min(1f, value)); } }
}

public class UISlicedSprite : UISprite
{
}

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIDraggablePanel : MonoBehaviour
{
	public bool repositionClipping;
}

public class UITexture : MonoBehaviour
{
	private Material mMaterial;

	public Material material
	{
		get { if (mMaterial == null) mMaterial = new Material(); return mMaterial; }
		set { mMaterial = value; }
	}
}
