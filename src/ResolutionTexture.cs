using UnityEngine;

public class ResolutionTexture : MonoBehaviour 
{
    void Awake()
    {
        Vector3 dd = transform.localScale;
        // Scales from an 800x480 layout, so on 1600x960 both x and y double. Z is set to 0.
        transform.localScale = new Vector3(dd.x * Screen.width / 800, dd.y * Screen.height / 480, 0);
    }
}
