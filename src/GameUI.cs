using UnityEngine;

public class GameUI : MonoBehaviour
{

    /// <summary>
    /// Anchor, offsets and minimum size are set in the inspector. This class only holds them.
    /// </summary>
    public EUIAnchorType eAnchorType;

    public float fOffsetX;
    public float fOffsetY;
    public float fOffsetZ;

    public float fMinWidth;
    public float fMinHeight;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
