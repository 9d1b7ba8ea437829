/*
 * At Start, shows the assigned texture in the UI image as a sprite spanning the whole texture,
 * pivoted at its centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultimediaSceneController : MonoBehaviour
{
	public Image SampleImage;

	public Texture2D SampleTexture;

	public void PickImage()
	{
	}

	public void SaveScreenshot()
	{
	}

	private void Start()
	{
		Rect rect = new Rect(0f, 0f, this.SampleTexture.width, this.SampleTexture.height);
		this.SampleImage.sprite = Sprite.Create(this.SampleTexture, rect, new Vector2(0.5f, 0.5f));
	}
}
