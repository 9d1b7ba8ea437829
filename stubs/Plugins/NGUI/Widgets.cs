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
	public float fillAmount = 1f;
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
