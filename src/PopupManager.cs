/*
 * Queues popup requests and shows them one at a time through a dedicated UI camera. The static Add
 * overloads build an item and pick its layout style from the button count and whether it has an
 * image. AddClass then shifts the item's priority by skin and queues it once Init has made sure a
 * manager instance exists. Play enables the component, which mutes every other enabled UICamera.
 * Update then shows the lowest-priority item through PickItem, while ButtonFunction and the
 * tween-finished messages close it, fire the chosen button's message and release the next item.
 * When the queue is empty the Play callback is sent and the component disables itself, restoring
 * the other cameras.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class PopupManager : MonoBehaviour
{
	//MAIN
	public GameObject _goUICameraPopupManager;
	/// <summary>
	/// Panel objects per skin, indexed by the numeric EPopupManagerStyle value of the item shown,
	/// so each array must have an element for every style used with that skin.
	/// </summary>
	public GameObject[] _goArrUIPanel_NORMAL;
	public GameObject[] _goArrUIPanel_WARNING;
	public GameObject[] _goArrUIPanel_BEAUTIFUL;

	//STATIC CONST
	public const string STR_OBJNAME_LABEL_TITLE = "Label_Title";
	/// <summary>
	/// These names are matched against panel children: labels by exact name, buttons and the
	/// texture by substring, so a child named Button_First_OK still counts as the first button.
	/// </summary>
	public const string STR_OBJNAME_LABEL_MESSAGE = "Label_Message";
	public const string STR_OBJNAME_BUTTON_FIRST = "Button_First";
	public const string STR_OBJNAME_BUTTON_SECOND = "Button_Second";
	public const string STR_OBJNAME_TEXTURE = "Texture";

    /// <summary>
    /// StopThis writes this texture back into _DefaultMaterial, undoing the item image that
    /// PickItem places in a UITexture's material.
    /// </summary>
    public Texture2D _DefaultTexture;
    public Material _DefaultMaterial;
    // STATIC VALUE
	private static UICamera _UICameraPopupManager = null;
	/// <summary>
	/// Static so the static API can reach the single live manager; Awake or Init sets it.
	/// </summary>
	private static PopupManager _compPopupManager = null;
	
	//PRIVATE VALUE
	private class CPopupManagerItem
	{
		public EPopupManagerSkinType eType;
		/// <summary>
		/// Lower values are shown first; AddClass raises this by skin before the item is queued.
		/// </summary>
		public int nPriority;
		public CPopupManagerContent Content;
		public CPopupManagerButton ButtonFirst;
		public CPopupManagerButton ButtonSecond;
		/// <summary>
		/// PickItem also uses this value as the index into the skin's panel array.
		/// </summary>
		public EPopupManagerStyle eStyle;
		
		//init
		public CPopupManagerItem(EPopupManagerSkinType p_eType, int p_nPriority, CPopupManagerContent p_Content)
		{
			eType = p_eType;
			nPriority = p_nPriority;
			Content = p_Content;
			


			
			// The constructor fixes the button count and texImage picks the image variant: here a
			// message with no image gives STYLE1 and one with an image gives STYLE4, and the other
			// two constructors map the same way to 2/5 and 3/6.
			if (Content.strMessage != string.Empty && Content.texImage == null)
			{
				eStyle = EPopupManagerStyle.STYLE1_TITLE_MESSAGE;
			}
			else if (Content.strMessage != string.Empty && Content.texImage != null)
			{
				eStyle = EPopupManagerStyle.STYLE4_TITLE_MESSAGE_IMAGE;
			}

			Debug.Log("팝업스타일 : " + eStyle);
		}
		
		public CPopupManagerItem(EPopupManagerSkinType p_eType, int p_nPriority, CPopupManagerContent p_Content, CPopupManagerButton p_Button)
		{
			eType = p_eType;
			nPriority = p_nPriority;
			Content = p_Content;
			ButtonFirst = p_Button;
			
			if (Content.strMessage != string.Empty && Content.texImage == null)
			{
				eStyle = EPopupManagerStyle.STYLE2_TITLE_MESSAGE_BUTTON;
			}
			else if (Content.strMessage != string.Empty && Content.texImage != null)
			{
				eStyle = EPopupManagerStyle.STYLE5_TITLE_MESSAGE_IMAGE_BUTTON;
			}
		}
		
		public CPopupManagerItem(EPopupManagerSkinType p_eType, int p_nPriority, CPopupManagerContent p_Content, CPopupManagerButton p_ButtonFirst, CPopupManagerButton p_ButtonSecond)
		{
			eType = p_eType;
			nPriority = p_nPriority;
			Content = p_Content;
			ButtonFirst = p_ButtonFirst;
			ButtonSecond = p_ButtonSecond;
			
			if (Content.strMessage != string.Empty && Content.texImage == null)
			{
				eStyle = EPopupManagerStyle.STYLE3_TITLE_MESSAGE_BUTTON_BUTTON;
			}
			else if (Content.strMessage != string.Empty && Content.texImage != null)
			{
				eStyle = EPopupManagerStyle.STYLE6_TITLE_MESSAGE_IMAGE_BUTTON_BUTTON;
			}
		}
	}
	/// <summary>
	/// One queue is shared by all instances, and Awake clears it, so items may only be added after
	/// Init has created the manager.
	/// </summary>
	private static List<CPopupManagerItem> _listPopupItem = new List<CPopupManagerItem>();
	/// <summary>
	/// Set when a popup is put on screen and cleared when its close tween finishes; Update waits
	/// while it is set.
	/// </summary>
	private static bool _bShowNow = false;
	
	//USAGE
	private GameObject _goUIPanel_Opened = null;
	
	//TWEEN ANIMATION
	//-- 0 is Open, 1 is Close
	private TweenPosition[] _TweenPosition_Opened = new TweenPosition[2];
	/// <summary>
	/// Filled from the opened panel's components in component order, so on each panel the first
	/// tween of each kind must be the open one.
	/// </summary>
	private TweenScale[] _TweenScale_Opened = new TweenScale[2];
	private TweenRotation[] _TweenRotation_Opened = new TweenRotation[2];
	
	//TARGET AND FUNCTION
	private static GameObject _goButtonTarget = null;
	/// <summary>
	/// ButtonFunction captures the button target, function and parameter, and OnCloseTweenFinished
	/// sends them after the panel closes; PickItem clears them for each new popup.
	/// </summary>
	private static string _strButtonFunction = string.Empty;
	private static object _objButtonParam = null;
	/// <summary>
	/// Callback object and message name given to Play, sent once the queue has drained.
	/// </summary>
	private static GameObject _goCallBack = null;
	private static string _strCallBack = null;
	
	/// <summary>
	/// Other UICameras that OnEnable switched off, so that OnDisable can turn them back on.
	/// </summary>
	private List<UICamera> _listUICameraEnabled = new List<UICamera>();
	
	//PUBLIC ACCECSOR
	public static bool IsShowNow { get { return _bShowNow; } }
	
	//AWAKE
	void Awake()
	{
		// Keeps the manager, and with it the static queue, alive across scene loads.
		DontDestroyOnLoad(transform.gameObject);
		
		if (_goArrUIPanel_NORMAL.Length == 0)
		{
			Debug.LogError("PopupManager : There must be PopupManager's UIPanels");
		}
		if (_goUICameraPopupManager == null)
		{
			Debug.LogError("PopupManager : There must be a PopupManager's UICamera");
			return;
		}
		_UICameraPopupManager = _goUICameraPopupManager.GetComponent<UICamera>();
		if (_UICameraPopupManager == null)
		{
			Debug.LogError("PopupManager : There must be a PopupManager's UICamera");
			return;
		}
		_compPopupManager = this;
		// Drops items queued before this instance woke; AddClass calls Init first so that its own
		// item survives.
		_listPopupItem.Clear();
		//-- setting Popups
		foreach (GameObject _go in _goArrUIPanel_NORMAL)
		{
			if (_go != null)
			{
				_go.SetActiveRecursively(false);
			}
		}
		
		//-- ready to use
		_UICameraPopupManager.enabled = false;
		_goUICameraPopupManager.GetComponent<Camera>().enabled = false;
		// The popup camera and its object stay off until OnEnable, so nothing is drawn before
		// Play.
		_goUICameraPopupManager.active = false;
	}

	
	//ENABLED AND DISABLED
	void OnEnable()
	{
		Debug.Log("PopupManager : Enabled");
        
		//COLLECT ALL UICAMERAS AND DISABLED THEM
		_listUICameraEnabled.Clear();
		// Each UICamera that is still enabled, apart from the popup's own, is switched off and
		// remembered, so other UI stops receiving events while popups play.
		UICamera[] _arrUICameraFoundOnScene = FindObjectsOfType(typeof(UICamera)) as UICamera[];
		foreach (UICamera _UICameraFoundOnScene in _arrUICameraFoundOnScene)
		{
			if (_UICameraFoundOnScene.enabled && _UICameraFoundOnScene != _UICameraPopupManager)
			{
				_listUICameraEnabled.Add(_UICameraFoundOnScene);
				_UICameraFoundOnScene.enabled = false;
			}
		}
		
		//PREVENT ANY EVENT
		DisableMyEvent();
		// The popup camera renders from here, but its UICamera events stay off until PickItem has
		// a panel on screen.
		_goUICameraPopupManager.GetComponent<Camera>().enabled = true;
		_goUICameraPopupManager.active = true;

		// Also clears a flag left set when the component was disabled mid-show, which lets Update
		// show the head item again.
		_bShowNow = false;
	}
	
	void OnDisable()
	{
		Debug.Log("PopupManager : Disabled");
		
		//IF THE UI IS DISAPPEARING NOW, RESET ANY TWEENS
		if (_bShowNow)
		{
			// Reached when the component is disabled while a popup is up, for example by Stop
			// during a show. The panel is hidden and its tweens rewound, but the item stays at the
			// head of the queue and is shown again after the next Play.
			DisableMyEvent();
			if (_goUIPanel_Opened)
			{
				_goUIPanel_Opened.SetActiveRecursively(false);
			}
			//RESET 
			if (_TweenPosition_Opened.Length == 2)
			{
				if (_TweenPosition_Opened[1])
				{
					_TweenPosition_Opened[1].Reset();
				}
				if (_TweenPosition_Opened[0])
				{
					_TweenPosition_Opened[0].Reset();
				}
			}
			if (_TweenScale_Opened.Length == 2)
			{
				if (_TweenScale_Opened[1])
				{
					_TweenScale_Opened[1].Reset();
				}
				if (_TweenScale_Opened[0])
				{
					_TweenScale_Opened[0].Reset();
				}
			}
			if (_TweenRotation_Opened.Length == 2)
			{
				if (_TweenRotation_Opened[1])
				{
					_TweenRotation_Opened[1].Reset();
				}
				if (_TweenRotation_Opened[0])
				{
					_TweenRotation_Opened[0].Reset();
				}
			}
		}
		
		//ENABLED OTHER UICAMERAS
		foreach (UICamera _UICameraEnabled in _listUICameraEnabled)
		{
			// Skips cameras destroyed since they were muted.
			if (_UICameraEnabled)
			{
				_UICameraEnabled.enabled = true;
			}
		}
		
		if (_goUICameraPopupManager)
		{
			_goUICameraPopupManager.GetComponent<Camera>().enabled = false;
			_goUICameraPopupManager.active = false;
			_listUICameraEnabled.Clear();
		}
	}
	
	//INIT
	private static void Init()
	{
		//FIND COMPONENT
		if (_compPopupManager == false)
		{
			// Unity's null check makes this true when no manager exists or the manager was
			// destroyed; the PopupManager prefab is then loaded from Resources, and its Awake runs
			// during Instantiate.
			GameObject goPopupManager = Instantiate(Resources.Load("PopupManager", typeof(GameObject)) as GameObject, new Vector3(0f, -20f, 0f), Quaternion.Euler(0f, 0f, 0f)) as GameObject;

			PopupManager compPopupManager = goPopupManager.GetComponent<PopupManager>();
			if (compPopupManager)
			{
				_compPopupManager = compPopupManager;
			}
			else
			{
			    Debug.LogError("PopupManager : ERROR! ");
			}
		}
	}
	
	//STATIC FUNCTION
	public static void Play()
	{
        
		Init();
		// Drops any earlier callback so that an old one is not fired when this queue drains.
		_goCallBack = null;
		_strCallBack = null;
		// Enabling runs OnEnable, which hands input to the popup camera; Update then starts
		// showing items.
		_compPopupManager.enabled = true;
	}
	
	public static void Play(GameObject p_objCallBack, string p_strCallBack)
	{
		Init();
		_goCallBack = p_objCallBack;
		_strCallBack = p_strCallBack;
		_compPopupManager.enabled = true;
	}
	
	public static void Stop()
	{
		// Needs a manager already created by Add or Play; stopping mid-show leaves the current
		// item queued.
		_compPopupManager.StopThis();
	}
	
	public void StopThis()
	{
        //텍스쳐 원상복귀
        _DefaultMaterial.mainTexture = _DefaultTexture;
		// Disabling runs OnDisable, which restores the muted cameras and hides any popup on
		// screen.
		_compPopupManager.enabled = false;
	}
	
	public static void Add(EPopupManagerSkinType p_eType, CPopupManagerContent p_Content)
	{
		//PRIORITY : TIME.TIME
		int _Now = (int) Time.time;
		// The default priority is whole seconds since startup, so within one skin earlier requests
		// show first; for example, an item added at 12.7 s gets 12.
		CPopupManagerItem _PopupItem = new CPopupManagerItem(

		   	p_eType,
			_Now,
			p_Content
		);
		AddClass(_PopupItem);
	}

	public static void Add(EPopupManagerSkinType p_eType, int p_Priority, CPopupManagerContent p_Content)
	{
		// An explicit priority is compared on the same scale as the time-based ones.
		CPopupManagerItem _PopupItem = new CPopupManagerItem(

		   	p_eType,
			p_Priority,
			p_Content
		);
		AddClass(_PopupItem);
	}
	
	public static void Add(EPopupManagerSkinType p_eType, CPopupManagerContent p_Content, CPopupManagerButton p_Button)
	{
		//PRIORITY : TIME.TIME
		int _Now = (int) Time.time;
		CPopupManagerItem _PopupItem = new CPopupManagerItem(

		   	p_eType,
			_Now,
			p_Content, 
			p_Button
		);
		AddClass(_PopupItem);
	}
	
	public static void Add(EPopupManagerSkinType p_eType, int p_Priority, CPopupManagerContent p_Content, CPopupManagerButton p_Button)
	{
		CPopupManagerItem _PopupItem = new CPopupManagerItem(

		   	p_eType,
			p_Priority,
			p_Content,
			p_Button
		);
		AddClass(_PopupItem);
	}	
	public static void Add(EPopupManagerSkinType p_eType, CPopupManagerContent p_Content, CPopupManagerButton p_ButtonFirst, CPopupManagerButton p_ButtonSecond)
	{
		//PRIORITY : TIME.TIME
		int _Now = (int) Time.time;
		CPopupManagerItem _PopupItem = new CPopupManagerItem(

		   	p_eType,
			_Now,
			p_Content, 
			p_ButtonFirst, 
			p_ButtonSecond
		);
		AddClass(_PopupItem);
	}
	
	public static void Add(EPopupManagerSkinType p_eType, int p_Priority, CPopupManagerContent p_Content, CPopupManagerButton p_ButtonFirst, CPopupManagerButton p_ButtonSecond)
	{
		CPopupManagerItem _PopupItem = new CPopupManagerItem(
			
		   	p_eType,
			p_Priority,
			p_Content,
			p_ButtonFirst,
			p_ButtonSecond
		);
		AddClass(_PopupItem);
	}
	
	//ALIGN PRIORITY AND ADD
	private static void AddClass(CPopupManagerItem p_ClassPopupManagerItem)
	{
		// Must run before the list is touched, because a newly instantiated manager's Awake clears
		// _listPopupItem.
		Init();
		
		//ALIGN PRIORITY
		switch (p_ClassPopupManagerItem.eType)
		{
			case EPopupManagerSkinType.NORMAL: 
				// Lower values show first, so WARNING comes before BEAUTIFUL (+1000) and NORMAL
				// (+2000) while priorities stay under 1000. For example, a NORMAL item added at 5
				// s becomes 2005 and a WARNING added at 40 s stays 40, so the warning shows first.
				p_ClassPopupManagerItem.nPriority += 2000;
				break;
			case EPopupManagerSkinType.WARNING: 
				p_ClassPopupManagerItem.nPriority = p_ClassPopupManagerItem.nPriority; 
				break;
			case EPopupManagerSkinType.BEAUTIFUL: 
				p_ClassPopupManagerItem.nPriority += 1000;
				break;
		}
		
		_listPopupItem.Add(p_ClassPopupManagerItem);
	}
	
	
	//UNITY FUNCTION
	void Update()
	{
		//PLEASE DON'T ADD THE ITEM WHILE SHOWING
		if (_bShowNow)
		{
			// OnCloseTweenFinished clears _bShowNow to release the next item.
			return;
		}
		
		//IS THERE ANY POPUP TO SHOW?
		if (_listPopupItem.Count == 0)
		{
			if (_goCallBack)
			{
				// The Play callback is sent only once, because StopThis disables the component and
				// Update stops running.
				_goCallBack.SendMessage(_strCallBack);
			}
			
			//STOP AND RESET MYSELF
			StopThis();
			return;
		}
		
		//PICK ITEM
		PickItem();
	}
	
	/// <summary>
	/// Sorts the queue ascending by nPriority and shows the head. The head stays at index 0 until
	/// OnCloseTweenFinished removes it, and ButtonFunction reads it there.
	/// </summary>
	private void PickItem()
	{
		//ORDER BY PRIORITY
		_listPopupItem.Sort
		(
			delegate(CPopupManagerItem p1, CPopupManagerItem p2)
			{
				return p1.nPriority.CompareTo(p2.nPriority);
			}
		);
		
		//GET PREFAB
		CPopupManagerItem _PopupItemToShow = _listPopupItem[0];
		
		switch (_PopupItemToShow.eType)
		{
			case EPopupManagerSkinType.NORMAL: 
			{
				// For example, a NORMAL item with STYLE4 uses the NORMAL array element at STYLE4's
				// numeric index.
				_goUIPanel_Opened = _goArrUIPanel_NORMAL[(int) _PopupItemToShow.eStyle];
				break;
			}
			case EPopupManagerSkinType.WARNING: 
			{
				_goUIPanel_Opened = _goArrUIPanel_WARNING[(int) _PopupItemToShow.eStyle];
				break;
			}
			case EPopupManagerSkinType.BEAUTIFUL: 
			{
				_goUIPanel_Opened = _goArrUIPanel_BEAUTIFUL[(int) _PopupItemToShow.eStyle];
				break;
			}
		}
		
		// Cleared so that a previous popup's button message is not sent for this one.
		_goButtonTarget = null;
		_strButtonFunction = string.Empty;
		_objButtonParam = null;
		
		//GET TWEENANIMATIONS
		TweenPosition[] _arrPosition = _goUIPanel_Opened.GetComponents<TweenPosition>();
		// Each panel needs exactly two tweens of each kind, first the open one and then the close
		// one.
		if (_arrPosition.Length == 2)
		{
			_TweenPosition_Opened[0] = _arrPosition[0];
			_TweenPosition_Opened[1] = _arrPosition[1];
		}
		else
		{
			Debug.Log(_arrPosition.Length);
			Debug.LogError("PopupManager : 닫힐때와 열릴때의 tweenPosition이 각각 필요하다!");
		}
		TweenScale[] _arrScale = _goUIPanel_Opened.GetComponents<TweenScale>();
		if (_arrScale.Length == 2)
		{
			_TweenScale_Opened[0] = _arrScale[0];
			_TweenScale_Opened[1] = _arrScale[1];
		}
		else
		{
			Debug.LogError("PopupManager : 닫힐때와 열릴때의 tweenScale이 각각 필요하다!");
		}
		TweenRotation[] _arrRotation = _goUIPanel_Opened.GetComponents<TweenRotation>();
		if (_arrRotation.Length == 2)
		{
			_TweenRotation_Opened[0] = _arrRotation[0];
			_TweenRotation_Opened[1] = _arrRotation[1];
		}
		else
		{
			Debug.LogError("PopupManager : 닫힐때와 열릴때의 tweenRotation이 각각 필요하다!");
		}
				
		//ENABLE
		_goUIPanel_Opened.SetActiveRecursively(true);
		
		//ADD TEXT
		UILabel[] arrLabel = _goUIPanel_Opened.GetComponentsInChildren<UILabel>();
		// An empty title or message keeps the label text the prefab already has.
		foreach (UILabel _compLabel in arrLabel)
		{
			if (_listPopupItem[0].Content.strTitle != string.Empty && _compLabel.gameObject.name == STR_OBJNAME_LABEL_TITLE)
			{
				_compLabel.text = _listPopupItem[0].Content.strTitle;
			}
			if (_listPopupItem[0].Content.strMessage != string.Empty && _compLabel.gameObject.name == STR_OBJNAME_LABEL_MESSAGE)
			{
				_compLabel.text = _listPopupItem[0].Content.strMessage;
			}
		}
		//ADD BUTTON
		Transform[] arrButton = _goUIPanel_Opened.GetComponentsInChildren<Transform>();
		// The list includes the panel's own transform. Because of the else-if chain, a child
		// matching a button name is never also treated as the texture.
		foreach (Transform _compGameObject in arrButton)
		{
			if (_listPopupItem[0].ButtonFirst != null && _listPopupItem[0].ButtonFirst.bUse && _compGameObject.gameObject.name.Contains(STR_OBJNAME_BUTTON_FIRST))
			{
				UILabel _compLabel = _compGameObject.gameObject.GetComponentInChildren<UILabel>();
				// The button's caption is the first UILabel under the button object.
				_compLabel.text = _listPopupItem[0].ButtonFirst.strName;
			}
			else if (_listPopupItem[0].ButtonSecond != null && _listPopupItem[0].ButtonSecond.bUse && _compGameObject.gameObject.name.Contains(STR_OBJNAME_BUTTON_SECOND))
			{
				UILabel _compLabel = _compGameObject.gameObject.GetComponentInChildren<UILabel>();
				_compLabel.text = _listPopupItem[0].ButtonSecond.strName;
			}
			
			else if (_listPopupItem[0].Content.texImage != null && _compGameObject.gameObject.name.Contains(STR_OBJNAME_TEXTURE))
			{
                UITexture _compTexture = _compGameObject.gameObject.GetComponentInChildren<UITexture>();
                // The image goes into the UITexture's material, which StopThis resets through
                // _DefaultMaterial.
                _compTexture.material.mainTexture = _listPopupItem[0].Content.texImage;
			}
		}
		
		//TWEEN
		_TweenPosition_Opened[1].enabled = false;
		_TweenPosition_Opened[0].enabled = true;
		_TweenPosition_Opened[0].Play(true);
		
		_TweenScale_Opened[1].enabled = false;
		_TweenScale_Opened[0].enabled = true;
		_TweenScale_Opened[0].Play(true);
		
		_TweenRotation_Opened[1].enabled = false;
		_TweenRotation_Opened[0].enabled = true;
		_TweenRotation_Opened[0].Play(true);
		
		//CAMERA
		_UICameraPopupManager.enabled = true;
		
		//MARK SHOWING
		_bShowNow = true;
	}
	
	//EVENTS
	public static void ButtonFunction()
	{
		if (!_bShowNow)
		{
			return;
		}
		// Closing without a button leaves the target empty, so nothing is sent when the close
		// finishes.
		ButtonFunction(EPopupManagerClosed.NO_BUTTON_PRESSED);
	}
	
	public static void ButtonFunction(EPopupManagerClosed p_eButton)
	{
		if (!_bShowNow)
		{
			return;
		}
		
		// Stops further clicks on this popup; PickItem re-enables input for the next one.
		DisableMyEvent();
		
		switch (_listPopupItem[0].eType)
		{
			case EPopupManagerSkinType.NORMAL: 
			case EPopupManagerSkinType.WARNING:
			case EPopupManagerSkinType.BEAUTIFUL: 
			{
				if (p_eButton == EPopupManagerClosed.NO_BUTTON_PRESSED)
				{
					;
				}
				else if (p_eButton == EPopupManagerClosed.FIRST_BUTTON_PRESSED)
				{
					// Only recorded here; OnCloseTweenFinished sends the message after the panel
					// has closed.
					_goButtonTarget = _listPopupItem[0].ButtonFirst.goSendMessageTarget;
					_strButtonFunction = _listPopupItem[0].ButtonFirst.strSendMessageFunction;
					_objButtonParam = _listPopupItem[0].ButtonFirst.objSendMessageParam;
				}
				else if (p_eButton == EPopupManagerClosed.SECOND_BUTTON_PRESSED)
				{
					_goButtonTarget = _listPopupItem[0].ButtonSecond.goSendMessageTarget;
					_strButtonFunction = _listPopupItem[0].ButtonSecond.strSendMessageFunction;
					_objButtonParam = _listPopupItem[0].ButtonSecond.objSendMessageParam;
				}
				break;
			}
		}
		
		
	}
	
	//RECEIVE MESSAGES
	public void OnOpenTweenFinished()
	{
		Debug.Log("Popup Opened!");
	}
	
	public void OnOpenTweenFinishedNoButton()
	{
		// Keeps a popup with no buttons on screen for 1.2 s after it opens, then starts the close
		// tweens.
		Invoke("OnOpenTweenFinishedNoButton_Next", 1.2f);
	}
	
	public void OnOpenTweenFinishedNoButton_Next()
	{
		//TWEEN
		_TweenPosition_Opened[0].enabled = false;
		_TweenPosition_Opened[1].enabled = true;
		_TweenPosition_Opened[1].Play(true);
		
		_TweenScale_Opened[0].enabled = false;
		_TweenScale_Opened[1].enabled = true;
		_TweenScale_Opened[1].Play(true);
		
		_TweenRotation_Opened[0].enabled = false;
		_TweenRotation_Opened[1].enabled = true;
		_TweenRotation_Opened[1].Play(true);
	}
	
	//RECEIVE MESSAGES
	public void OnCloseTweenFinished()
	{
		//EXIT ANIMATION
		_goUIPanel_Opened.SetActiveRecursively(false);
		_goUIPanel_Opened = null;
		// Removes the item just shown, which is still at index 0 from PickItem's sort.
		_listPopupItem.RemoveAt(0);
		
		
		//RESET
		_TweenPosition_Opened[1].Reset();
		_TweenPosition_Opened[0].Reset();
		// Nulled so that the next PickItem fills them from its own panel.
		_TweenPosition_Opened[1] = null;
		_TweenPosition_Opened[0] = null;
		_TweenScale_Opened[1].Reset();
		_TweenScale_Opened[0].Reset();
		_TweenScale_Opened[1] = null;
		_TweenScale_Opened[0] = null;
		_TweenRotation_Opened[1].Reset();
		_TweenRotation_Opened[0].Reset();
		_TweenRotation_Opened[1] = null;
		_TweenRotation_Opened[0] = null;
		
		//TELL TARGET
		if (_goButtonTarget && !string.IsNullOrEmpty(_strButtonFunction))
		{
			// The parameter is passed only when one was given.
			if (_objButtonParam != null)
			{
				_goButtonTarget.SendMessage(_strButtonFunction, _objButtonParam);
			}
			else
			{
				_goButtonTarget.SendMessage(_strButtonFunction);
			}
		}
		
		//SHOW NEXT ITEM
		_bShowNow = false;
	}

	/// <summary>
	/// Turns off the popup's UICamera so it stops handling input; PickItem turns it back on for the
	/// next popup.
	/// </summary>
	public static void DisableMyEvent()
	{
		if (_UICameraPopupManager)
		{
			_UICameraPopupManager.enabled = false;
		}
	}
}
