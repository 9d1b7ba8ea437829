/*
 * Debug panel that switches six assigned scene objects on and off. Each OnGUI pass draws six
 * buttons below a 200-pixel gap. A click flips the matching flag, and then each assigned object
 * whose active state differs from its flag is set, with its children, to that flag.
 */
using UnityEngine;

/// <summary>
/// 프레임 테스트.
/// </summary>
public class FrameTest : MonoBehaviour
{
    public GameObject goBackground;
    public GameObject goBillboard;
    public GameObject goBush;
    public GameObject goFence;
    public GameObject goSignboard;
    public GameObject goTree;
    /// <summary>
    /// Flags start true, so objects that begin active stay unchanged until their first click.
    /// </summary>
    private bool bBackground = true;
    private bool bBillborad = true;
    private bool bBush = true;
    private bool bFence = true;
    private bool bSignboard = true;
    private bool bTree = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// onGUI 함수
    /// </summary>
    void OnGUI()
    {
        // OnGUI can run several times per frame; a button returns true only on the pass that
        // handles the click.
        GUILayout.Space(200);

        //버튼 클릭 부분
        if(GUILayout.Button("BackGround", GUILayout.Width(100), GUILayout.Height(50) ) )
        {
            this.bBackground = !this.bBackground;
        }

        if (GUILayout.Button("Billboard", GUILayout.Width(100), GUILayout.Height(50)))
        {
            this.bBillborad = !this.bBillborad;
        }

        if (GUILayout.Button("Bush", GUILayout.Width(100), GUILayout.Height(50)))
        {
            this.bBush = !this.bBush;
        }

        if (GUILayout.Button("Fence", GUILayout.Width(100), GUILayout.Height(50)))
        {
            this.bFence = !this.bFence;
        }

        if (GUILayout.Button("Signboard", GUILayout.Width(100), GUILayout.Height(50)))
        {
            this.bSignboard = !this.bSignboard;
        }

        if (GUILayout.Button("Tree", GUILayout.Width(100), GUILayout.Height(50)))
        {
            this.bTree = !this.bTree;
        }

        //활성이 원래 되어있었지만 bBackground는 false로 바뀜
        //	 활성 is false && bBackground is false
        if (goBackground && goBackground.active != bBackground)
            goBackground.SetActiveRecursively(bBackground);

        // An unassigned field converts to false and is skipped. Comparing first means
        // SetActiveRecursively runs only when a flag has actually changed.
        if (goBillboard && goBillboard.active != bBillborad)
            goBillboard.SetActiveRecursively(bBillborad);

        if (goBush && goBush.active != bBush)
            goBush.SetActiveRecursively(bBush);

        if (goFence && goFence.active != bFence)
            goFence.SetActiveRecursively(bFence);

        if (goSignboard && goSignboard.active != bSignboard)
            goSignboard.SetActiveRecursively(bSignboard);

        if (goTree && goTree.active != bTree)
            goTree.SetActiveRecursively(bTree);
    }
}
