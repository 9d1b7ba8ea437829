/*
 * Scales x and y by screen size over 800×480, so 1600×960 doubles both; z becomes 0.
 */
using UnityEngine;

public class ResolutionTexture : MonoBehaviour 
{
    void Awake()
    {
        Vector3 vScale = transform.localScale;
        transform.localScale = new Vector3(vScale.x * Screen.width / 800, vScale.y * Screen.height / 480, 0);
    }
}
