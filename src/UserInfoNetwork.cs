/*
 * Runs a timed loading-label sequence and, mainly, a set of static coroutines that each send one
 * request to the game server under UserInfoManager.serverIP and store the reply in the
 * UserInfoManager or GameDataManager singletons. Most requests encrypt their fields with
 * AESEncrypt over btMother and btpop, add UtcNow ticks, rebuild the same fields as a query string,
 * and send the encrypted GenerateMAC of that string as MAC. Replies are decrypted and read with
 * XmlSerializer, or compared with fixed strings such as "authenication failed". GetMomAndPop and
 * then ConvertMomAndPop must run before any call that uses btMother, btpop, szMother or szPop.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using SA.Android.App;
using SA.Pattern;
using SA.Android.ResourcesManager;
using SA.Android.Apps;
using SA.Android.Market;
using SA.Android.InApp;

/// <summary>
/// Only Start, Connect, HideLogo and ReceivePaidItemInfo use the instance. The static coroutines
/// have no instance of their own, so some live MonoBehaviour has to start them with StartCoroutine,
/// and a caller that yields on one resumes only after its last yield.
/// </summary>
public class UserInfoNetwork : MonoBehaviour
{
	/// <summary>
	/// Connect writes its progress text here. Every write is wrapped in a Unity null check, so an
	/// unassigned or destroyed label just skips the text and does not throw.
	/// </summary>
	public UILabel labelLoading;
	public UILabel labelLocale;

	public static bool bLoadedUserInfo;
	GameObject goStartButton;
	GameObject SpriteLoading;
	GameObject goLogo;
	GameObject goSpriteLoading;
	UISprite spLogo;
	UISprite spLogoBG;

	bool bEndLogoAnim;
	float fLogoAnimAccTime;
	float fLogoAnimTime = 0.75f;

	GameObject goDeli;
	UISprite spDeliImg;
	UILabel laDeli;
	bool bStartDeliAnim;
	bool bEndDeliAnim;
	float fDeliAnimAccTime;
	float fDeliAnimTime = 0.75f;
	bool bConnectStart;
	float fConnectTime;
	/// <summary>
	/// Static, so it is shared by every instance. When true, Connect skips the staged 0–80% steps,
	/// waits one second and shows 100%.
	/// </summary>
	public static bool bOffLine = false;
	

	public void Awake()
	{
	}

	/// <summary>
	/// Unity runs Start as a coroutine because it returns IEnumerator. It waits for Intro, which
	/// yields a single frame, so Start finishes on the next frame. Connect is not started from
	/// here.
	/// </summary>
	IEnumerator Start()
	{
		yield return StartCoroutine(Intro());
	}

	/// <summary>
	/// OnApplicationQuit and OnDestroy can both run when the app quits. Calling ClearAll twice does
	/// no harm, because it only assigns null.
	/// </summary>
	void OnApplicationQuit()
	{
		ClearAll();
	}

	void OnDestroy()
	{
		//이미지 유지 삭제
		ClearAll();
	}

	/// <summary>
	/// Drops this component's references to scene objects and labels. The objects are not
	/// destroyed; they just stop being reachable through these fields.
	/// </summary>
	void ClearAll()
	{
		labelLoading = null;
		labelLocale = null;

		goStartButton = null;
		SpriteLoading = null;
		goLogo = null;
		goSpriteLoading = null;
		spLogo = null;
		spLogoBG = null;

		goDeli = null;
		spDeliImg = null;
		laDeli = null;
	}

	/// <summary>
	/// Yields true once, which Unity treats as waiting one frame, and then ends.
	/// </summary>
	IEnumerator Intro()
	{
		yield return true;
	}

	/// <summary>
	/// Moves the label through fixed percentages on a timer; no request is made here. Online, 0%
	/// shows at once, then 10, 15, 25, 35, 45, 67 and 80% after each 0.7 s wait. Seven waits take
	/// 4.9 s, then one more second gives 100%, about 5.9 s in all. The nested braces are plain
	/// blocks, so the steps run in a straight line.
	/// </summary>
	IEnumerator Connect()
	{
		if(!bOffLine)
		{
			if(labelLoading)
			{
				labelLoading.text = "Loading Data...0% ";
			}

			// Set only on the online path. Offline runs leave it at its previous value.
			bConnectStart = true;

			yield return new WaitForSeconds(0.7f);
			{
				if(labelLoading)
				{
					labelLoading.text = "Loading Data...10% ";
				}

				yield return new WaitForSeconds(0.7f);
				{
					if(labelLoading)
					{
						labelLoading.text = "Loading Data...15% ";
					}
					
					yield return new WaitForSeconds(0.7f);
					{
						if(labelLoading)
						{
							labelLoading.text = "Loading Data...25% ";
						}
						
						yield return new WaitForSeconds(0.7f);
						{
							if(labelLoading)
							{
								labelLoading.text = "Loading Data...35% ";
							}
							
							yield return new WaitForSeconds(0.7f);
							{
								if(labelLoading)
								{
									labelLoading.text = "Loading Data...45% ";
								}
								
								yield return new WaitForSeconds(0.7f);
								{
									if(labelLoading)
									{
										labelLoading.text = "Loading Data...67% ";
									}
									
									yield return new WaitForSeconds(0.7f);
									{
										if(labelLoading)
										{
											labelLoading.text = "Loading Data...80% ";
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Both the online and the offline path reach this final one-second wait before 100% is
		// shown.
		yield return new WaitForSeconds(1.0f);
		if(labelLoading)
		{
			labelLoading.text = "Loading Data...100% ";
		}
		
		yield return true;
	}

	/// <summary>
	/// GameObject.Find returns only active objects. The method therefore needs an active object
	/// named LoadingCamera. Once that object is hidden, a repeat call gets null and SetActive
	/// throws a NullReferenceException.
	/// </summary>
	public void HideLogo()
	{
		GameObject.Find("LoadingCamera").SetActive(false);
	}

	void Update()
	{
	}

	public static IEnumerator SetItemPay(string szOrderID)
	{
		#region 광고데이터 쿠폰 지급 정상처리 받아서 아마존 프로모션에 건내주기
		// Logs the order ID before it is encrypted.
		Debug.Log("주문번호 : "+szOrderID);
		// Sends only the encrypted OrderID and the Type code, with no UtcNow or MAC. The reply is
		// awaited but never read, so the coroutine ends the same way whatever the server answers.
		WWWForm wwwFormUser = new WWWForm ();
		wwwFormUser.AddField ("OrderID", AESEncrytion.AESEncrypt(szOrderID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField ("Type", (int)MSNWEB.TYPE.CHAR_IGAW_USERCOHORT);
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "MM.aspx", wwwFormUser);
		yield return www;	
		yield return true;
		#endregion
	}
	#region ★★★ 구글 영수증 인증 함수     GoogleReceiptValidate() ★★★
	/// <summary>
	/// ★★★ 구글 영수증 함수 ★★★
	/// </summary>
	/// <returns>The verify trasaction.</returns>
	public static IEnumerator GoogleReceiptValidate(string szPayload, string szOrderID, string szToken, string szPackageName, string szProuctID, string szPurchaseTime)
	{
		// The numbers 1, 2 and 3 logged through this method mark how far validation got.
		Debug.Log(1);
		WWWForm wwwFormUser = new WWWForm ();
		// The field order of the form does not matter to the MAC. What matters is that each value
		// posted here appears the same way in msg below.
		wwwFormUser.AddField ("Type", (int)MSNWEB.TYPE.CHAR_PAYMENTINFO);
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(UserInfoManager.GetInstance.szUDID,UserInfoManager.GetInstance.btMother,UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("developerPayload",AESEncrytion.AESEncrypt(szPayload, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("OrderID",AESEncrytion.AESEncrypt(szOrderID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("Token",AESEncrytion.AESEncrypt(szToken,UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("PackageName",AESEncrytion.AESEncrypt(szPackageName, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("ProuctID",AESEncrytion.AESEncrypt(szProuctID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("PurchaseTime", AESEncrytion.AESEncrypt(szPurchaseTime, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		// DateTime.UtcNow.Ticks counts 100-nanosecond intervals. The same sztick string goes into
		// the UtcNow field and into msg, so the value the server reads and the value inside the
		// MAC agree.
		string sztick=System.DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", sztick);
		
		// Rebuilds every posted field as Type, udid, developerPayload, OrderID, Token,
		// PackageName, ProuctID, PurchaseTime, UtcNow, calling AESEncrypt again for each one. The
		// MAC only matches the form if AESEncrypt returns the same text for the same input. A
		// field added to the form must also be added here, in the order the server expects. The
		// key ProuctID is spelled as the server reads it.
		string msg="Type="				+((int)MSNWEB.TYPE.CHAR_PAYMENTINFO).ToString()+""+
			"&udid="						+AESEncrytion.AESEncrypt(UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop) +
				"&developerPayload="		+AESEncrytion.AESEncrypt(szPayload, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&OrderID="					+AESEncrytion.AESEncrypt(szOrderID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&Token="					+AESEncrytion.AESEncrypt(szToken, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&PackageName="				+AESEncrytion.AESEncrypt(szPackageName, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&ProuctID="				+AESEncrytion.AESEncrypt(szProuctID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&PurchaseTime="			+AESEncrytion.AESEncrypt(szPurchaseTime, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&UtcNow="					+sztick
				;
		// The MAC field is GenerateMAC of msg, encrypted once more with the same two byte arrays
		// as the other fields.
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(msg), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		Debug.Log(2);
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		// Yielding the WWW suspends until the download ends, whether it succeeded or failed.
		yield return www;
		
		// A null error only means the transport worked. The body can still be the failure string
		// or an encrypted false.
		if(www.error==null){
			
			// Debug builds show the raw reply body in a message box before it is interpreted.
			if(Debug.isDebugBuild)
			{
      			  MessageBoxManager.GetInstance.Show(MBStyle.OK, www.text);
			}
			// An exact, case-sensitive match, so the server must send this spelling. Show is given
			// the UIManager object and the method name ExitGame along with the text.
			if(www.text=="authenication failed"){
				
				// The Korean text is chosen when either the device language is Korean or the
				// in-game language setting holds the Korean label. Otherwise the English text is
				// used.
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)" , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
			}else{
				// The body is decrypted, then read by Convert.ToBoolean, which accepts "True" or
				// "False" in any case and throws FormatException for any other text.
				if(!Convert.ToBoolean(	AESEncrytion.AESDecrypt(www.text, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)))
				{	
					if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
						MessageBoxManager.GetInstance.Show (MBStyle.OK, "결제 실패하였습니다. help@game-support.example 으로 영수증 번호와 함께 문의해주세요");
					}else{
						MessageBoxManager.GetInstance.Show (MBStyle.OK, "Fail to validate receipt, please contact to help@game-support.example with the receipt number");
					}
					// 1e12 seconds is about 31,700 years, so this coroutine does not continue in
					// practice. A caller that yields on it stays suspended.
					yield return new WaitForSeconds(1000000000000.0f);
				}
				else if(Convert.ToBoolean(AESEncrytion.AESDecrypt(www.text, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)))
				{
					www.Dispose ();
					www = null;
					Debug.Log (3);

#region GA아이템에 대한 로그
					// Sends a Google Analytics event with category InApp, action Buy and the
					// product ID as its label, only after the server confirmed the receipt.
					Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("InApp" ,"Buy" ,szProuctID);

#endregion

					
					yield return true;
				}
			}
		}else{
			// On a transport error, the request is disposed and the coroutine parks the same way
			// as on a rejected receipt, but no message box is shown.
			www.Dispose();
			www = null;
			yield return new WaitForSeconds(1000000000000.0f);
		}
		
		
	}
	#endregion
	#region ★★★ 쿠폰 정보를 얻어 오기위한 쿼리   ReceiveMyCouponList()   ★★★



	public static IEnumerator ReceiveMyCouponList(){
		
		WWWForm wwwFormUser = new WWWForm ();
		// Asks for the coupon list of this device's udid. The MAC covers Type, udid and UtcNow in
		// that order.
		wwwFormUser.AddField ("Type", (int)MSNWEB.TYPE.CHAR_MYCOUPONLIST);
		wwwFormUser.AddField ("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		string sztick=System.DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", sztick);
		
		string msg=
			"Type="				+((int)MSNWEB.TYPE.CHAR_MYCOUPONLIST).ToString()+
				"&udid="			+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&UtcNow="			+sztick;
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(msg),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		string xml = AESEncrytion.AESDecrypt(www.text, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		
		if(www.error==null){
			if(www.text=="authenication failed"){
				
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)" , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
			}else{
				// The decrypted text is turned into UTF-8 bytes for the reader. XmlResolver is set
				// to null so the reader does not load external DTDs or entities.
				MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
				XmlTextReader textReader = new XmlTextReader(streamRead);
				textReader.XmlResolver = null;
				XmlSerializer ser = new XmlSerializer(typeof(List<MyCoupon>));
				// The deserialized list replaces ListMycoupon as a whole. On any failure branch,
				// the earlier list stays untouched.
				GameDataManager.GetInstance.ListMycoupon = (List<MyCoupon>)ser.Deserialize (textReader);
				textReader.Close ();
				streamRead.Close ();
			}
			
			
			
		}
		
		// The request is disposed on every path, including transport errors, which show no message
		// here.
		www.Dispose();
		www = null;	
		yield return true;
	}
	#endregion
	#region ★★★ payload 정보를 얻어 오기위한 쿼리   ReceivePayload()   ★★★
	public static IEnumerator ReceivePayload(){
		
		WWWForm wwwFormUser = new WWWForm ();
		// Fetches a value the server keeps for this udid. On success it becomes
		// UserInfoManager.szPayload, which ComparePayload later sends back.
		wwwFormUser.AddField ("Type", (int)MSNWEB.TYPE.CHAR_HASH);
		wwwFormUser.AddField ("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		string sztick=System.DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", sztick);
		
		string msg=
			"Type="+((int)MSNWEB.TYPE.CHAR_HASH).ToString()+
				"&udid="			+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&UtcNow="+sztick;
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(msg), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop ));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		if(www.error==null){
			
			if(www.text=="authenication failed"){
				
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)" , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
			}else if(www.text=="error"){
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "나중에 재시도 해주십시오");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "Please retry later");
				}
			}else{
				// Any other body is taken as the encrypted payload, and its decrypted text is
				// stored.
				UserInfoManager.GetInstance.szPayload=AESEncrytion.AESDecrypt(www.text, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
			}
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
	}
	#endregion
	public static IEnumerator GetMomAndPop(){
		
		WWWForm wwwFormUser = new WWWForm ();
		// This request carries no udid and no encrypted fields. btMother and btpop are filled only
		// by ConvertMomAndPop, from the values this call returns.
		wwwFormUser.AddField ("Type", (int)MSNWEB.TYPE.CHAR_INITIAL_SET);
		
		string sztick=System.DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", sztick);
		
		string msg=
			"Type="+((int)MSNWEB.TYPE.CHAR_INITIAL_SET).ToString()+
				"&UtcNow="+sztick;
		// Because of that, GenerateMAC's output is sent without the extra AESEncrypt the other
		// requests apply.
		wwwFormUser.AddField ("MAC", MD5Cryptography.GenerateMAC(msg));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		
		yield return www;
		
		if(www.error==null){
			
			if(www.text=="authenication failed"){
				
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)" , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
			}else if(www.text=="error"){
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "나중에 재시도 해주십시오");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "Please retry later");
				}
			}else{
				// The body is split on commas. Part 0 becomes szMother and part 1 becomes szPop,
				// so "abc,def" gives "abc" and "def". Extra parts are ignored, and a body with no
				// comma makes index 1 throw IndexOutOfRangeException. Both values stay in their
				// received form until ConvertMomAndPop runs.
				UserInfoManager.GetInstance.szMother=www.text.Split(',')[0];
				UserInfoManager.GetInstance.szPop=www.text.Split(',')[1];
			}
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
		
	}
	/// <summary>
	/// Decrypts szPop and szMother with the fixed KeyforKey and keyforIVkey, writes each result
	/// back into its string field, then converts it into btpop and btMother. Running it twice would
	/// decrypt the already-decrypted strings again, so it belongs exactly once after GetMomAndPop.
	/// All work happens before its only yield.
	/// </summary>
	public static IEnumerator ConvertMomAndPop(){
		UserInfoManager.GetInstance.szPop=AESEncrytion.AESDecrypt(UserInfoManager.GetInstance.szPop, AESEncrytion.KeyforKey, AESEncrytion.keyforIVkey);
		UserInfoManager.GetInstance.btpop=AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop);
		UserInfoManager.GetInstance.szMother=AESEncrytion.AESDecrypt(UserInfoManager.GetInstance.szMother, AESEncrytion.KeyforKey, AESEncrytion.keyforIVkey);
		UserInfoManager.GetInstance.btMother=AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother);
		yield return true;
	}
	#region ★★★  payload비교를 위한 쿼리    ComparePayload()   ★★★
	public static IEnumerator ComparePayload(string szPayload){
		
		
		WWWForm wwwFormUser = new WWWForm ();
		wwwFormUser.AddField ("Type", (int)MSNWEB.TYPE.CHAR_HASH_CHECK);
		wwwFormUser.AddField ("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		// szCheckKey is the stored payload from ReceivePayload, sent unencrypted both in the form
		// and in the MAC string.
		wwwFormUser.AddField ("szCheckKey", UserInfoManager.GetInstance.szPayload);
		string sztick=System.DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", sztick);
		
		string msg=
			"Type="			+((int)MSNWEB.TYPE.CHAR_HASH_CHECK).ToString()+
				"&udid="		+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&szCheckKey="	+UserInfoManager.GetInstance.szPayload+
				"&UtcNow="	+sztick;
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(msg), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		if(www.error==null){
			
			// As in GoogleReceiptValidate, debug builds show the raw reply first.
			if(Debug.isDebugBuild)
			{
      			  MessageBoxManager.GetInstance.Show(MBStyle.OK, www.text);
			}
			// bInappOK is set on every branch. Only a reply that parses as true makes it true.
			// Every other outcome sets it false and parks the coroutine with the same 1e12-second
			// wait.
			if(www.text=="authenication failed"){
				UserInfoManager.GetInstance.bInappOK = false;
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)", GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
				
				yield return new WaitForSeconds(1000000000000.0f);
			}else if(!Convert.ToBoolean(www.text))
			{	
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "나중에 재시도 해주십시오");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "Please retry later");
				}
				UserInfoManager.GetInstance.bInappOK = false;

				
				yield return new WaitForSeconds(1000000000000.0f);
			}else if(Convert.ToBoolean(www.text)){
				UserInfoManager.GetInstance.bInappOK = true;
			}
		}else{
			UserInfoManager.GetInstance.bInappOK = false;
			
			yield return new WaitForSeconds(1000000000000.0f);
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
	}
	#endregion
	#region ★★★  udid에 대한 유저 정보를 받아오는 쿼리  ReceiveAccountInfo()   ★★★
	public static IEnumerator ReceiveAccountInfo() 
	{
		WWWForm wwwFormUser = new WWWForm ();
	
		// Requests the full User record for this udid. The MAC string uses the order udid, Type,
		// UtcNow.
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField("Type",((int)MSNWEB.TYPE.CHAR_USERINFO));
		wwwFormUser.AddField ("UtcNow", szTick);
		string szEnc="udid="	+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&Type="			+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_USERINFO )) +
				"&UtcNow="		+szTick;
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));

		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		yield return www;		

		// After ConvertMomAndPop, StringToByteArray of szMother and szPop yields the same bytes as
		// btMother and btpop, so this decrypts with the same arrays used to encrypt.
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		if(www.error==null)
		{
			
			if(www.text=="authenication failed")
			{
				
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)" , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
				
			}else{	
				MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
				XmlTextReader textReader = new XmlTextReader(streamRead);
				textReader.XmlResolver = null;
				XmlSerializer ser = new XmlSerializer(typeof(User));
				// The deserialized User replaces userInfo as a whole, including MySword, which the
				// loop below swaps for a catalog entry.
				UserInfoManager.GetInstance.userInfo = (User)ser.Deserialize (textReader);
				
				#region 어드민 작업 // 현재 유저의 젬 개수를 알아내서 Gem에 저장
				// In the Windows editor the gem count is fixed at 10. On devices it comes from
				// TapjoyPlugin.QueryTapPoints.
				if(Application.platform==RuntimePlatform.WindowsEditor)
				{
					UserInfoManager.GetInstance.nGem=10;
				}
				else{
					UserInfoManager.GetInstance.nGem=TapjoyPlugin.QueryTapPoints();
				}
				#endregion 어드민 작업 끝

				textReader.Close ();
				streamRead.Close ();

				// Swaps MySword for the ListAllSword entry with the same nSwordID, so
				// ReceiveAllSword has to have filled that list first. With no match MySword stays
				// as deserialized. The loop has no break, so with duplicate IDs the last one wins:
				// ID 7 found at indexes 3 and 9 ends on index 9.
				for(int i=0; i<GameDataManager.GetInstance.ListAllSword.Count; i++){
					if(GameDataManager.GetInstance.ListAllSword[i].nSwordID==UserInfoManager.GetInstance.userInfo.MySword.nSwordID){
						UserInfoManager.GetInstance.userInfo.MySword=GameDataManager.GetInstance.ListAllSword[i];
					}
				}
			}
		}
		www.Dispose();
		www = null;	
		yield return true;
	}
	#endregion
	#region ★★★ PVP배틀 결과를 서버의 유저로그에 저장하고 맵의 좌표 값을 갖게 하면서, 갱신된userInfo를 저장시키는 쿼리 -ReceiveAccountInfoAfterPVP() ★★★ 
	public static IEnumerator ReceiveAccountInfoAfterPVP() 
	{
		WWWForm wwwFormUser = new WWWForm ();
		
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		string szTick=DateTime.UtcNow.Ticks.ToString();
		// Same request and handling as ReceiveAccountInfo, differing only in this Type code.
		wwwFormUser.AddField("Type",((int)MSNWEB.TYPE.CHAR_USERINFO_PVP));
		wwwFormUser.AddField ("UtcNow", szTick);
		string szEnc="udid="	+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&Type="			+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_USERINFO_PVP )) +
				"&UtcNow="		+szTick;
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		yield return www;		
		
		// Decrypted before the error check, as in ReceiveAccountInfo.
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		if(www.error==null)
		{
			
			if(www.text=="authenication failed")
			{
				
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)" , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
				
			}else
			{	
				MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
				XmlTextReader textReader = new XmlTextReader(streamRead);
				textReader.XmlResolver = null;
				XmlSerializer ser = new XmlSerializer(typeof(User));
				UserInfoManager.GetInstance.userInfo = (User)ser.Deserialize (textReader);


				#region 어드민 작업 // 현재 유저의 젬 개수를 알아내서 Gem에 저장
				if(Application.platform==RuntimePlatform.WindowsEditor)
				{
					UserInfoManager.GetInstance.nGem=10;
				}
				else{
					UserInfoManager.GetInstance.nGem=TapjoyPlugin.QueryTapPoints();
				}
				#endregion 어드민 작업 끝


				textReader.Close ();
				streamRead.Close ();
				
				// Same catalog swap as in ReceiveAccountInfo, and it relies on ListAllSword in the
				// same way.
				for(int i=0; i<GameDataManager.GetInstance.ListAllSword.Count; i++){
					if(GameDataManager.GetInstance.ListAllSword[i].nSwordID==UserInfoManager.GetInstance.userInfo.MySword.nSwordID){
						UserInfoManager.GetInstance.userInfo.MySword=GameDataManager.GetInstance.ListAllSword[i];
					}
				}
			}
		}
		www.Dispose();
		www = null;	
		yield return true;
	}
	#endregion
	#region ★★★ ss서버에서 재료를 불러오는  ALLIngredient.xml 쿼리 ReceiveAllIngredient() ★★★
	/// <summary>
	/// ★★★ ss서버에서 재료를 불러오는  ALLIngredient.xml 쿼리 ALLIngredient() ★★★
	/// </summary>
	/// <returns>The ingredients.</returns>
	public static IEnumerator ReceiveAllIngredient()
	{
		// This form is built but never sent. The WWW below uses the one-argument constructor, so
		// the file is fetched with a plain GET.
		WWWForm wwwFormUser = new WWWForm();
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "ALLIngredient.xml");
		
		yield return www;		
		
		if(www.error ==null) {
			MemoryStream streamRead = new MemoryStream(www.bytes);
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<Ingredient>));
			GameDataManager.GetInstance.ListAllIngredient = (List<Ingredient>)ser.Deserialize (textReader);		
			textReader.Close ();
		
			streamRead.Close ();
		}
		
		www.Dispose();
		www = null;	
		yield return true;
	}
	#endregion
	#region ★★★ 무기 생성을 위한 데이터를 운영서버로 보내어 데이터를 받는 쿼리  RequestSwordMakingServer()  ★★★
	
	/// <summary>
	/// 무기 생성을 위한 데이터를 운영서버로 보내어 데이터를 받는 쿼리
	/// </summary>
	/// <returns>The request sword making SS.</returns>
	/// <param name="EncryptedXml">Encrypted xml.</param>
	public static IEnumerator RequestSwordMakingServer(string EncryptedXml)
	{
		
		WWWForm wwwFormUser = new WWWForm();
		
		// Sends the sword-making inputs for this udid: the user's level, the success-rate bonus
		// and the source data.
		wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_SWORD_MAKING);
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("UserLevel",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.userInfo.nLevel.ToString(), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		// Reads fAddSuccessRate from the active CraftSystem object. The lookup is done again when
		// the MAC string is built, so the object must exist for both, and a change in between
		// would make the two values differ.
		wwwFormUser.AddField("addRate",AESEncrytion.AESEncrypt(	GameObject.Find("CraftSystem").GetComponent<CraftSystem>().fAddSuccessRate.ToString(), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		// SourceSword is passed through unchanged, and it appears unchanged in the MAC string as
		// well.
		wwwFormUser.AddField("SourceSword",EncryptedXml);

		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		
		string szEnc=
			"Type="			+Convert.ToString(((int)MSNWEB.TYPE.CHAR_SWORD_MAKING))+
				"&udid="		+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&UserLevel="	+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.userInfo.nLevel.ToString(), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&addRate="		+AESEncrytion.AESEncrypt(	GameObject.Find("CraftSystem").GetComponent<CraftSystem>().fAddSuccessRate.ToString(), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&SourceSword="+EncryptedXml+"&UtcNow="+szTick;		
		
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		//XMl 값이 되돌아옴...
		string xml = AESEncrytion.AESDecrypt(www.text, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		// There is no failure-string check here. A body that does not decrypt to Sword XML makes
		// XmlSerializer.Deserialize throw InvalidOperationException.
		if(www.error==null){
			MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			
			XmlSerializer ser = new XmlSerializer(typeof(Sword));
			
			// The server's result replaces the user's current sword.
			UserInfoManager.GetInstance.userInfo.MySword= (Sword)ser.Deserialize (textReader);
			
			#region GA에 아이템 제작 로그를 남기는 부분

			// Sends a Google Analytics event with category CreateSword, action Making, label
			// SwordID, and the new sword's ID as the value.
			Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("CreateSword" ,"Making" ,"SwordID",  System.Convert.ToInt64(UserInfoManager.GetInstance.userInfo.MySword.nSwordID));
			#endregion
			// Only IDs below 1000 are also kept as swordRecent. ID 250 is stored there; ID 1200 is
			// not.
			if(UserInfoManager.GetInstance.userInfo.MySword.nSwordID<1000)
			{
				GameDataManager.GetInstance.swordRecent=UserInfoManager.GetInstance.userInfo.MySword;
			}
			textReader.Close ();
			
			streamRead.Close ();
		}
		
		
		www.Dispose();
		www = null;
		
		yield return true;
	}
	#endregion
	#region ★★★ 검의 데이터를 운영서버로 보내어 받는 쿼리    ★★★
	public static IEnumerator ReceiveAllCouponList(){
		WWWForm wwwFormUser = new WWWForm ();
		// Sends only the Type code, with no udid, UtcNow or MAC. The list it stores in ListCoupon
		// is the one SetCoupon searches by CouponID.
		wwwFormUser.AddField ("Type", (int)MSNWEB.TYPE.CHAR_AMAZONCOUPON);
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		yield return www;		
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		if(www.error==null){
			MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<AmazonCoupon>));
			GameDataManager.GetInstance.ListCoupon = (List<AmazonCoupon>)ser.Deserialize (textReader);
			textReader.Close ();
			streamRead.Close ();
		}			
		www.Dispose();
		www = null;	
		yield return true;			
	}

	public static IEnumerator ReceiveAllSword()
	{
		// The form is unused. ALLSword.xml is fetched by GET and parsed as plain XML.
		WWWForm wwwFormUser = new WWWForm();
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "ALLSword.xml");
		
		yield return www;		
		
		if(www.error ==null) {
			MemoryStream streamRead = new MemoryStream(www.bytes);
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<Sword>));
			// ListAllSword is the catalog that the MySword lookups after each User download match
			// against. It has to be loaded before those calls.
			GameDataManager.GetInstance.ListAllSword = (List<Sword>)ser.Deserialize (textReader);		
			textReader.Close ();

			streamRead.Close ();
		}
				
		www.Dispose();
		www = null;	
		yield return true;
	}
	#endregion
	#region ★★★ ss서버에서 ExpTable.xml 쿼리 ReceiveExpTable() ★★★
	/// <summary>
	/// ★★★ ss서버에서 ExpTable.xml 쿼리 ReceiveExpTable() ★★★
	/// </summary>
	/// <returns>The exp table.</returns>
	public static IEnumerator ReceiveExpTable()
	{
		// The form is unused. ExpTable.xml is fetched by GET and parsed as plain XML into ListExp.
		WWWForm wwwFormUser = new WWWForm();
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "ExpTable.xml");
		
		yield return www;		
		
		if(www.error ==null) {
			MemoryStream streamRead = new MemoryStream(www.bytes);
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<ExpTable>));
			GameDataManager.GetInstance.ListExp = (List<ExpTable>)ser.Deserialize (textReader);		
			textReader.Close ();
			
			streamRead.Close ();
		}
		
		www.Dispose();
		www = null;	
		yield return true;
	}
	#endregion
	#region ★★★ 인벤토리의 0번째 데이터 아이템인 현재 장착한 검의 정보 ( solo 혹은 pvp에서의 남은 damage 값이 반영된 )를 db로 부터              얻어오는 ★ GetInventoryWeapon() 하는 쿼리 ★★★

	/// <summary>
	/// Gets the inventory weapon.인벤토리의 0번째 데이터 아이템인 solo 혹은 pvp에서의 남은 damage 값이 반영된 현재 장착한 검의 정보를 db로 부터 얻어오는   ★ GetInventoryWeapon()   하는 쿼리
	/// </summary>
	/// <returns>The inventory weapon.</returns>
	public static IEnumerator GetInventoryWeapon()
	{
		// Fetches the inventory list for this udid. Callers of ErodeSword and SetInventory read
		// element 0 of it as the equipped sword.
		WWWForm wwwFormUser = new WWWForm ();
		wwwFormUser.AddField ("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField ("Type", (int)MSNWEB.TYPE.CHAR_INVENTORY_WEAPON);
		
		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		
		string szEnc="udid="	+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&Type="			+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_INVENTORY_WEAPON )) +
				"&UtcNow="		+szTick;
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "MM.aspx", wwwFormUser);
		
		yield return www;
		
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		
		if(www.error==null){
			
			if(www.text=="authenication failed"){
				
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)" , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
				
			}else{
				
				MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
				
				XmlTextReader textReader = new XmlTextReader(streamRead);
				textReader.XmlResolver = null;
				
				XmlSerializer ser = new XmlSerializer(typeof(List<Inventory>));
				
				// The whole inventory list is replaced by the server's copy.
				UserInfoManager.GetInstance.inventory=(List<Inventory>)ser.Deserialize (textReader);
				
				
				textReader.Close ();
				
				streamRead.Close ();
			
			}
		}else{
			// Unlike the catalog downloads, a transport error here shows a message box whose Show
			// call is given UIManager and ExitGame.
			if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "통신이 원활한 곳에서 다시 시도해주십시오", GameObject.Find("UIManager"), "ExitGame");
			}else{
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "Disconnected \n Try later", GameObject.Find("UIManager"), "ExitGame");
			}
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
		
	}

	/// <summary>
	/// FIndSword 는 인벤토리에서의 0번째 검이 무엇인지 알아내는 부분이다.
	/// </summary>
	/// <returns><c>true</c>, if the game sword is the user's sword, <c>false</c> otherwise.</returns>
	/// <param name="gamesword">Gamesword.</param>
	private static bool FindSword(GameSword gamesword)
	{
		// Used as the List.Find predicate in SetInventory. It matches a GameSword by nSwordID
		// against the equipped sword in userInfo.MySword.
		if(gamesword.nSwordID==UserInfoManager.GetInstance.userInfo.MySword.nSwordID)
		{
			return true;
		}
		else return false;
	}
	#endregion
	#region ★★★ 검의 내구도를 깎는 동작을 위한 쿼리  ʎ ErodeSword() ʎ  ★★★
	/// <summary>
	/// ★★★ 검의 내구도를 깎는 동작을 위한 쿼리  ErodeSword() ★★★
	/// </summary>
	/// <returns>The eroded sword.</returns>
	public static IEnumerator ErodeSword(int nErode)
	{
		// Requires at least one inventory entry and an active BattleManager object. When the
		// duration left after wear falls below 5, the durability panel is shown with cost set to
		// nSwordID squared. For example, duration 8 with nErode 4 leaves 4, which is below 5; with
		// sword ID 12 the panel shows Mathf.Pow(12, 2) = 144.
		if(UserInfoManager.GetInstance.inventory[0].nSwordDuration-nErode<5)
		{
			GameObject.Find("BattleManager").GetComponent<BattleManager>().goDurability.transform.FindChild("Cost").GetComponent<UILabel>().text = Convert.ToString(Mathf.Pow(UserInfoManager.GetInstance.inventory[0].nSwordID, 2));
			GameObject.Find("BattleManager").GetComponent<BattleManager>().goDurability.SetActive(true);
		}

		WWWForm wwwFormUser = new WWWForm();
		string szID=AESEncrytion.AESEncrypt(UserInfoManager.GetInstance.inventory[0].ID.ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		
		wwwFormUser.AddField("ID",szID);	
		
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		// The new duration is computed on the client as the current value minus nErode and sent
		// encrypted. The server answers with the updated inventory list.
		string szSwordDuration=AESEncrytion.AESEncrypt((UserInfoManager.GetInstance.inventory[0].nSwordDuration-nErode).ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		wwwFormUser.AddField("SwordDuration",szSwordDuration);	
		wwwFormUser.AddField("Type", (int)MSNWEB.TYPE.CHAR_INVENTORY_WEAPON_DOWN);
		
		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		
		string szEnc=
			"ID="			+szID+
				"&udid="		+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&SwordDuration="+szSwordDuration+
				"&Type="			+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_INVENTORY_WEAPON_DOWN )) +
				"&UtcNow="		+szTick;
		
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
	
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "MM.aspx", wwwFormUser);
		
		yield return www;

		// Logs the encrypted reply text before decryption.
		Debug.Log(www.text+"암호화된 xml");
		
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		
		if(www.error==null){
			
			if(www.text=="authenication failed"){
				
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)" , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
				
			}else{
				
				MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
				
				XmlTextReader textReader = new XmlTextReader(streamRead);
				textReader.XmlResolver = null;
				
				XmlSerializer ser = new XmlSerializer(typeof(List<Inventory>));
				
				UserInfoManager.GetInstance.inventory=(List<Inventory>)ser.Deserialize (textReader);
				
				// Logs the sword ID of entry 0. An empty list from the server would make this
				// index throw.
				Debug.Log(UserInfoManager.GetInstance.inventory[0].nSwordID + "현재 장착한 검");
				
				textReader.Close ();
				
				streamRead.Close ();
			}
		}else{
			if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "통신이 원활한 곳에서 다시 시도해주십시오", GameObject.Find("UIManager"), "ExitGame");
			}else{
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "Disconnected \n Try later", GameObject.Find("UIManager"), "ExitGame");
			}
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
	}
	#endregion
	#region ★★★ 인벤토리를 업데이트 하는 쿼리 SetInventory() ★★★
	/// <summary>
	/// ★★★ 인벤토리를 업데이트 하는 쿼리 SetInventory() ★★★
	/// </summary>
	/// <returns>The inventory weapon.</returns>
	public static IEnumerator SetInventory()
	{
		// The two branches differ only in ID. An empty inventory sends the encrypted string "-1";
		// otherwise it sends the ID of entry 0.
		WWWForm wwwFormUser = new WWWForm();
		string szID;
		string szArmedWeapon;
		string szSwordDuration;
		if(UserInfoManager.GetInstance.inventory.Count==0)
		{	
			szID=AESEncrytion.AESEncrypt("-1",UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
			wwwFormUser.AddField("ID",szID);

			wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
			szArmedWeapon=AESEncrytion.AESEncrypt(UserInfoManager.GetInstance.userInfo.MySword.nSwordID.ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
			wwwFormUser.AddField("ArmedWeapon",szArmedWeapon);	
			
			// The duration sent is the catalog nDuration of the GameSword matching MySword, so
			// ReceiveGameSword must have filled ListGameSword. If no entry matches, Find returns
			// the default value and reading nDuration throws.
			szSwordDuration=AESEncrytion.AESEncrypt(GameDataManager.GetInstance.ListGameSword.Find (new Predicate<GameSword>(FindSword)).nDuration.ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
			wwwFormUser.AddField("SwordDuration",szSwordDuration);
		}
		else
		{
			szID=AESEncrytion.AESEncrypt(UserInfoManager.GetInstance.inventory[0].ID.ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
			wwwFormUser.AddField("ID",szID);
			wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
			szArmedWeapon=AESEncrytion.AESEncrypt(UserInfoManager.GetInstance.userInfo.MySword.nSwordID.ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
			wwwFormUser.AddField("ArmedWeapon",szArmedWeapon);	
			
			szSwordDuration=AESEncrytion.AESEncrypt(GameDataManager.GetInstance.ListGameSword.Find (new Predicate<GameSword>(FindSword)).nDuration.ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
			wwwFormUser.AddField("SwordDuration",szSwordDuration);
		}	
		// The MAC string below uses the order ID, udid, ArmedWeapon, SwordDuration, Type, UtcNow,
		// with the already-encrypted values reused.
		wwwFormUser.AddField("Type", (int)MSNWEB.TYPE.CHAR_INVENTORY_WEAPON_SET);
		
		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		
		string szEnc=
			"ID="			+szID+
				"&udid="		+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&ArmedWeapon="	+szArmedWeapon+
				"&SwordDuration="+szSwordDuration+
				"&Type="			+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_INVENTORY_WEAPON_SET )) +
				"&UtcNow="		+szTick;
		
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "MM.aspx", wwwFormUser);
		
		yield return www;
		
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		
		if(www.error==null){
			
			if(www.text=="authenication failed"){
				
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)" , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
				
			}else{
				
				MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
				
				XmlTextReader textReader = new XmlTextReader(streamRead);
				textReader.XmlResolver = null;
				
				XmlSerializer ser = new XmlSerializer(typeof(List<Inventory>));
				
				// The server's list replaces the local inventory, as in GetInventoryWeapon.
				UserInfoManager.GetInstance.inventory=(List<Inventory>)ser.Deserialize (textReader);
				
				textReader.Close ();
				
				streamRead.Close ();
			}
		}else{
			if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "통신이 원활한 곳에서 다시 시도해주십시오", GameObject.Find("UIManager"), "ExitGame");
			}else{
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "Disconnected \n Try later", GameObject.Find("UIManager"), "ExitGame");
			}
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
	}
	#endregion
	#region ★★★ 유저정보를 업데이트하는 쿼리 - UpdateUserInfo() ★★★
	/// <summary>
	/// ★★★ 유저정보를 업데이트하는 쿼리  - UpdateUserInfo() ★★★
	/// </summary>
	/// <returns>The user info.</returns>
	public static IEnumerator UpdateUserInfo() 
	{
		WWWForm wwwFormUser = new WWWForm();
		
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		// Gold and sword ID are encrypted, while level, exp and hash are sent as plain text. The
		// MAC below covers all of them in the form's order.
		string szGold=AESEncrytion.AESEncrypt(UserInfoManager.GetInstance.userInfo.nGold.ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		wwwFormUser.AddField("gold",szGold);
		string szLevel=UserInfoManager.GetInstance.userInfo.nLevel.ToString();
		wwwFormUser.AddField("level",szLevel);
		string szExp=UserInfoManager.GetInstance.userInfo.nExp.ToString();
		wwwFormUser.AddField("exp",szExp);
		string szSwordId=AESEncrytion.AESEncrypt(UserInfoManager.GetInstance.userInfo.MySword.nSwordID.ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		wwwFormUser.AddField("swordid",szSwordId);
		string szHash=UserInfoManager.GetInstance.userInfo.szHash;
		wwwFormUser.AddField("hash",szHash);
	
	// Everything after this point runs in the same method body as the lines above.
	wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_USERINFO_SET);

	string szTick=DateTime.UtcNow.Ticks.ToString();
	wwwFormUser.AddField ("UtcNow", szTick);
	
	string szEnc="udid="	+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&gold="		+szGold+								
				"&level="		+szLevel+
				"&exp="		+szExp+
				"&swordid="	+szSwordId+
				"&hash="		+szHash+
				"&Type="		+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_USERINFO_SET )) +
				"&UtcNow="	+szTick;
		
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "MM.aspx", wwwFormUser);
		
		yield return www;
		
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		
		if(www.error==null){
			
			if(www.text=="authenication failed"){
				
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"보안상의 이유로 접속이 제한되고 있습니다. 이메일로 연락 바랍니다. (help@game-support.example)" , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
				
			}else{
				
				MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
				
				XmlTextReader textReader = new XmlTextReader(streamRead);
				textReader.XmlResolver = null;
				
				XmlSerializer ser = new XmlSerializer(typeof(User));
				
				// The server answers with the whole User record, which replaces userInfo. The gem
				// count and the MySword catalog swap follow as in ReceiveAccountInfo.
				UserInfoManager.GetInstance.userInfo=(User)ser.Deserialize (textReader);	
				
				#region 어드민 작업 // 현재 유저의 젬 개수를 알아내서 Gem에 저장
				if(Application.platform==RuntimePlatform.WindowsEditor)
				{
					UserInfoManager.GetInstance.nGem=10;
				}
				else{
					UserInfoManager.GetInstance.nGem=TapjoyPlugin.QueryTapPoints();
				}
				#endregion 어드민 작업 끝

				textReader.Close ();
				
				streamRead.Close ();
				
				for(int i=0; i<GameDataManager.GetInstance.ListAllSword.Count; i++){
					if(GameDataManager.GetInstance.ListAllSword[i].nSwordID==UserInfoManager.GetInstance.userInfo.MySword.nSwordID){
						UserInfoManager.GetInstance.userInfo.MySword=GameDataManager.GetInstance.ListAllSword[i];
					}
				}
			}
		}else{
			if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "통신이 원활한 곳에서 다시 시도해주십시오", GameObject.Find("UIManager"), "ExitGame");
			}else{
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "Disconnected \n Try later", GameObject.Find("UIManager"), "ExitGame");
			}
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
	}
	#endregion
	#region ★★★★★★★★★★ 쿠폰 구매 SetCoupon() ★★★★★★★★★★★★★
	public static IEnumerator SetCoupon(string objName)
	{
		// The wait box stays up until a later Show replaces it or Hide is called on the success
		// path.
		if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){			
			MessageBoxManager.GetInstance.Show (MBStyle.Wait,"쿠폰을 발급받고 있습니다.");
		}else{
			MessageBoxManager.GetInstance.Show (MBStyle.Wait, "Receiving a coupon" );
		}

		int CouponIndex=-1;
		// Finds the coupon whose CouponID text equals objName, with no break, so the last match
		// wins. If nothing matches, CouponIndex stays -1 and ListCoupon[-1] below throws
		// ArgumentOutOfRangeException before any request is sent.
		for(int i=0; i<GameDataManager.GetInstance.ListCoupon.Count; i++)
		{
			if(GameDataManager.GetInstance.ListCoupon[i].CouponID.ToString()==objName.ToString())
			{
				CouponIndex=i;
			}
		}
	
		
		WWWForm wwwFormUser = new WWWForm ();
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		wwwFormUser.AddField ("Type", (int)MSNWEB.TYPE.CHAR_SETCOUPON);	
		// Coupon type, gold cost and coupon ID all come from the ListCoupon entry filled by
		// ReceiveAllCouponList, and each is sent encrypted.
		string Coupontype=GameDataManager.GetInstance.ListCoupon[CouponIndex].CouponType;
		Coupontype=AESEncrytion.AESEncrypt(Coupontype,UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		wwwFormUser.AddField("coupontype",Coupontype);
		int nGold=GameDataManager.GetInstance.ListCoupon[CouponIndex].GoldCost;
		string szGold=AESEncrytion.AESEncrypt(nGold.ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		wwwFormUser.AddField("gold",szGold);
		
		int nCouponID=GameDataManager.GetInstance.ListCoupon[CouponIndex].CouponID;
		
		string szCouponID=AESEncrytion.AESEncrypt(nCouponID.ToString(),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		wwwFormUser.AddField("couponid",szCouponID);
		
		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		
		string szEnc="udid="	+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&Type="			+((int)MSNWEB.TYPE.CHAR_SETCOUPON).ToString()+
				"&coupontype="	+Coupontype+
				"&gold="		+szGold+	
				"&couponid="	+szCouponID+									  
				"&UtcNow="	+szTick;
		
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "MM.aspx", wwwFormUser);
		
		yield return www;
		
		// The body is decrypted here, before the text replies below are checked.
		string xml = AESEncrytion.AESDecrypt(www.text, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		if(www.error==null)
		{
			if(www.text=="authenication failed")
			{
				
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"보안상의 이유로 접속이 제한되고 있습니다.이메일로 연락 부탁드립니다. (help@game-support.example) " , GameObject.Find("UIManager"), "ExitGame");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK,"Fail to Connect to Server as security reason, Please contact at help@game-support.example" , GameObject.Find("UIManager"), "ExitGame");
				}
			}else if(www.text=="MoreThan1Time")
			{
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "일주일에 한번만 쿠폰을 받을 수 있습니다. 다음주에 만나요~");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "You can get a coupon per a week. please wait few days");
				}
			}else if(www.text=="Not Enough")
			{
				if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "준비된 쿠폰이 소진되었습니다. \n help@game-support.example 으로 연락주세요");
				}else{
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "Coupon is depleted \n Please contact via help@game-support.example ");
				}
			}else
			{
				
				MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
				XmlTextReader textReader = new XmlTextReader(streamRead);
				textReader.XmlResolver = null;
				XmlSerializer ser = new XmlSerializer(typeof(User));
				UserInfoManager.GetInstance.userInfo=(User)ser.Deserialize (textReader);
				#region 어드민 작업 // 현재 유저의 젬 개수를 알아내서 Gem에 저장
				// Unlike the other User downloads, the editor branch does not set the gem count
				// here, so nGem keeps its previous value in the editor.
				if(Application.platform!=RuntimePlatform.WindowsEditor)
				{
					UserInfoManager.GetInstance.nGem=TapjoyPlugin.QueryTapPoints();
				}
				#endregion 어드민 작업 끝

				textReader.Close ();
				streamRead.Close ();
				
				for(int i=0; i<GameDataManager.GetInstance.ListAllSword.Count; i++){
					if(GameDataManager.GetInstance.ListAllSword[i].nSwordID==UserInfoManager.GetInstance.userInfo.MySword.nSwordID){
						UserInfoManager.GetInstance.userInfo.MySword=GameDataManager.GetInstance.ListAllSword[i];
					}
				}

				// The wait box is closed only on this success path. The other branches replace it
				// with an OK box instead.
				MessageBoxManager.GetInstance.Hide();

				// The rating prompt appears only after a coupon costing more than 1000 gold. A
				// cost of 1500 triggers it; a cost of exactly 1000 does not.
				if(nGold>1000){
					RatingManager.GetInstance.Show();
				}

			}
		}else{
			if(Application.systemLanguage==SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어" ){
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "쿠폰을 발급받는데 문제가 있습니다. \n 통신이 원활한 곳에서 다시 시도해주십시오");
			}else{
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "Try later");
			}
		}
		
		www.Dispose();
		www = null;
		yield return true;
	}
	#endregion
	#region ★★★ TAPJoy에서 젬을 불러 왔는지의 여부를 판단하는 SetTapPointStatus() ★★★
	public static IEnumerator SetTapPointStatus(int nGem, string szPage)
	{
		WWWForm wwwFormUser = new WWWForm();
		// Sends the gem count and page name with no UtcNow or MAC; the Gems value is not
		// encrypted. The reply is awaited and ignored.
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_GET_SSCASH );
		wwwFormUser.AddField("page",szPage);
		wwwFormUser.AddField("Gems",nGem);
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "MM.aspx", wwwFormUser);
		yield return www;		
		yield return true;
	}
	#endregion
	#region ★★★ UserInfo에서 UDID와 동일한 유저명의 문맥정보를 받아오는 GetUserRecordByUDID.aspx 쿼리 ReceiveMyRecord() ★★★
	public static IEnumerator ReceiveMyRecord()
	{
		WWWForm wwwFormUser = new WWWForm();
		// This endpoint takes the field name UDID in capitals, and its MAC string covers only UDID
		// and UtcNow, with no Type.
		wwwFormUser.AddField("UDID",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));

		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		string szEnc="UDID="	+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
			"&UtcNow="	+szTick;
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "GetUserRecordByUDID.aspx", wwwFormUser);
		yield return www;		
		
		if(www.error == null)
		{
			// A body whose first character is numeric is read as an ErrorEnum code. An empty body
			// makes Char.IsNumber throw ArgumentOutOfRangeException, and a body like "12abc" makes
			// Convert.ToInt32 throw FormatException.
			if(Char.IsNumber( www.text,0))
			{
				MSNWEB.ErrorEnum errorCode = (MSNWEB.ErrorEnum)System.Convert.ToInt32(www.text);
				// The No_Information code is matched but has no action, so recordInfo keeps its
				// old value.
				if(errorCode == MSNWEB.ErrorEnum.No_Information)
				{
				}
			}
			else // 정보가 있으니까 정보 출력
			{
				MemoryStream streamRead = new MemoryStream(www.bytes);
				XmlTextReader textReader = new XmlTextReader(streamRead);
				textReader.XmlResolver = null;
				XmlSerializer ser = new XmlSerializer(typeof(RecordInfo));
				UserInfoManager.GetInstance.recordInfo=(RecordInfo)ser.Deserialize (textReader);
				textReader.Close ();
				
				streamRead.Close ();
			}
			
			// Progress is added on every successful transport, whether a record came back or an
			// error code did.
			GameDataManager.GetInstance.AddProgress(1);
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
	}
	#endregion
	#region ★★★ 인게임 구매아이템(금빛 칼날) 정보를 XML로 불러오는 쿼리 ReceivePaidItemInfo() ★★★
	/// <summary>
	/// Private and non-static, so it has to be started on an instance. The reader is opened and
	/// closed without being read, so the only effect is AddProgress(1) after a successful download.
	/// </summary>
	IEnumerator ReceivePaidItemInfo()
	{
		string szPath = UserInfoManager.GetInstance.serverIP + "MSNPaidItems.aspx";
		
		WWW www = new WWW(szPath);
		
		yield return www;
		if(www.error == null)
		{		
			
			MemoryStream streamRead = new MemoryStream(www.bytes);
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.Close ();
			streamRead.Close ();
			
			GameDataManager.GetInstance.AddProgress(1);
			
		}
		
		www.Dispose();
		www = null;
		yield return true;
	}
	#endregion
	#region ★★★ ss서버에서 수정된 GameSword.xml 쿼리  ReceiveGameSword()★★★
	/// <summary>
	/// ★★★ ss서버에서 수정된 GameSword.xml 쿼리  ReceiveGameSword()★★★
	/// </summary>
	/// <returns>The game swords.</returns>
	public static IEnumerator ReceiveGameSword()
	{
		// Only the Type code is sent. The decrypted list becomes ListGameSword, which SetInventory
		// searches through FindSword.
		WWWForm wwwFormUser = new WWWForm();
		
		wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_GAMESWORD);
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		
		if(www.error==null){
			MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<GameSword>));
			GameDataManager.GetInstance.ListGameSword = (List<GameSword>)ser.Deserialize (textReader);
			textReader.Close ();
			streamRead.Close ();
			
		}
		www.Dispose();
		www = null;	
		yield return true;
	}
	#endregion
	#region ★★★ ss서버에서 수정된 PurchasableCharacters.xml 쿼리  ReceivePurchasableCharacters()★★★
	public static IEnumerator ReceivePurchasableCharacters()
	{
		WWWForm wwwFormUser = new WWWForm();
		
		// Only the Type code is sent, with no udid or MAC. The decrypted list replaces
		// ListPurchasableCharacters.
		wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_PURCHASABLECHAR);
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		
		if(www.error==null){
			MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<PurchasableCharacters>));
			GameDataManager.GetInstance.ListPurchasableCharacters = (List<PurchasableCharacters>)ser.Deserialize (textReader);
			textReader.Close ();
			streamRead.Close ();
		}	
		www.Dispose();
		www = null;	
		yield return true;
	}
	#endregion
	#region ★★★ ss서버에서  PurchasedCharacters.xml 쿼리  ReceiveUserCharacter()★★★
	public static IEnumerator ReceiveUserCharacter()
	{
		WWWForm wwwFormUser = new WWWForm();
		// Sends the udid with a MAC over udid, Type and UtcNow. The reply replaces
		// ListUserCharacters, with no failure-string check.
		wwwFormUser.AddField ("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		string szTick=DateTime.UtcNow.Ticks.ToString();
		
		wwwFormUser.AddField ("Type",(int)MSNWEB.TYPE.CHAR_PURCHASEDCHAR);
		wwwFormUser.AddField ("UtcNow", szTick);
		
		string szEnc="udid="	+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&Type="			+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_PURCHASEDCHAR )) +
				"&UtcNow="		+szTick;
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		
		if(www.error==null){
			MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<UserCharacters>));
			GameDataManager.GetInstance.ListUserCharacters = (List<UserCharacters>)ser.Deserialize (textReader);
			textReader.Close ();
			streamRead.Close ();
		}		
		www.Dispose();
		www = null;	
		yield return true;
	}
	#endregion
	#region ★★★ ss서버에서 NPCList.xml 쿼리  ReceiveAllNPCList()★★★
	public static IEnumerator ReceiveAllNPCList()
	{
		WWWForm wwwFormUser = new WWWForm();
		
		// Only the Type code is sent. The decrypted list replaces ListAllNPC; on a transport error
		// the old list stays.
		wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_NPCLIST);
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		yield return www;
		
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		
		if(www.error==null){
			MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<NPCInfo>));
			GameDataManager.GetInstance.ListAllNPC = (List<NPCInfo>)ser.Deserialize (textReader);
			textReader.Close ();
			streamRead.Close ();
		}		
		www.Dispose();
		www = null;	
		yield return true;
	}
	#endregion
	#region ★★★ ss서버에서 DungeonList.xml 쿼리  ReceiveAllDungeonList()★★★
	public static IEnumerator ReceiveAllDungeonList()
	{
		WWWForm wwwFormUser = new WWWForm();
		
		// Only the Type code is sent. The decrypted list replaces ListAllDungeon; on a transport
		// error the old list stays.
		wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_DUNGEONLIST);
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		yield return www;
		
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		
		if(www.error==null){
			MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<DungeonInfo>));
			GameDataManager.GetInstance.ListAllDungeon = (List<DungeonInfo>)ser.Deserialize (textReader);
			textReader.Close ();
			streamRead.Close ();
		}		
		www.Dispose();
		www = null;
		yield return true;
	}
	#endregion

	#region ★★★ 광고로 얻은 젬을 보유한 젬으로 바꾸는 쿼리 SetTapjoyGems();★★★
	public static IEnumerator SetTapjoyGems()
	{
		WWWForm wwwFormUser = new WWWForm();
		
		wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_UPDATE_TAP);
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		// Sends the current local nGem, encrypted, with no MAC or UtcNow. The reply is only logged
		// and nothing local changes.
		wwwFormUser.AddField("Gems",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.nGem.ToString(), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		yield return www;
		Debug.Log(www.text);
		if(www.error == null)
		{
			
		}
		
		www.Dispose();
		www = null;	
		
		yield return true;
	}
	#endregion
	#region ★★★ PVP 리스트를 업데이트 하는 쿼리 GetPVPList() 또는 FSetPVPHistory() ★★★
	public static IEnumerator GetPVPList()
	{
		WWWForm wwwFormUser = new WWWForm();
		
		// Only the Type code is sent. The decrypted list replaces ListAllPVP.
		wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_PVPLIST);
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		yield return www;
		string xml = AESEncrytion.AESDecrypt(www.text, AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szMother), AESEncrytion.StringToByteArray(UserInfoManager.GetInstance.szPop));
		
		if(www.error==null){
			MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<PVPInfo>));
			GameDataManager.GetInstance.ListAllPVP = (List<PVPInfo>)ser.Deserialize (textReader);
			textReader.Close ();
			streamRead.Close ();
		}		
		www.Dispose();
		www = null;
		yield return true;
	}
	public static IEnumerator SetPVPHistory(string EncryptedXml)
	{
		WWWForm wwwFormUser = new WWWForm();
		
		wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_PVPHISTORY);
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		// The history arrives from the caller ready to send and is placed unchanged in both the
		// form and the MAC string.
		wwwFormUser.AddField("pvpHistory",EncryptedXml);
		
	string szTick=DateTime.UtcNow.Ticks.ToString();
	wwwFormUser.AddField ("UtcNow", szTick);
	
	string szEnc=
			"Type="+Convert.ToString(((int)MSNWEB.TYPE.CHAR_PVPHISTORY ))+
				"&udid="		+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&pvpHistory="	+EncryptedXml+"&UtcNow="+szTick;		
		
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		Debug.Log(www.text);
		// The reply is decrypted with btMother and btpop and also replaces ListAllPVP, so
		// recording a battle refreshes the PVP list too.
		string xml = AESEncrytion.AESDecrypt(www.text, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		
		if(www.error==null){
			MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<PVPInfo>));
			GameDataManager.GetInstance.ListAllPVP = (List<PVPInfo>)ser.Deserialize (textReader);
			textReader.Close ();
			streamRead.Close ();
		}
		www.Dispose();
		www = null;
		
		yield return true;
		
	}
	#endregion
	#region ★★★ 내가 공격당한 PVP 리스트(복수) ★★★
	public static IEnumerator GetPVPHistory()
	{
		WWWForm wwwFormUser = new WWWForm();

		// Sends the udid with a MAC over Type, udid and UtcNow. The decrypted list replaces
		// listWhoAttackMe.
		wwwFormUser.AddField("Type",(int)MSNWEB.TYPE.CHAR_REVENGE_LIST);
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		string szEnc=
			"Type="+Convert.ToString(((int)MSNWEB.TYPE.CHAR_REVENGE_LIST ))+
				"&udid="		+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&UtcNow="+szTick;
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		yield return www;
		
		string xml = AESEncrytion.AESDecrypt(www.text, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		
		if(www.error==null){
			MemoryStream streamRead = new MemoryStream(System.Text.Encoding.UTF8.GetBytes (xml));
			XmlTextReader textReader = new XmlTextReader(streamRead);
			textReader.XmlResolver = null;
			XmlSerializer ser = new XmlSerializer(typeof(List<PVPRecord>));
			GameDataManager.GetInstance.listWhoAttackMe = (List<PVPRecord>)ser.Deserialize (textReader);
			textReader.Close ();
			streamRead.Close ();
		}
		www.Dispose();
		www = null;
		yield return true;
	}
	#endregion
	#region ★★★ 복수에 성공한 나에게 복수를 하겠다는 설정을 초기화 하는 쿼리 SetRevengeTrue() ★★★
	public static IEnumerator SetRevengeTrue()
	{
		
		Debug.Log("setTrue");
		WWWForm wwwFormUser = new WWWForm();
		
		// The empty value is overwritten right away by the encrypted ID of GameDataManager's
		// pvpHistory, which must already be set.
		string szID=string.Empty;
		
		szID=AESEncrytion.AESEncrypt(GameDataManager.GetInstance.pvpHistory.nID.ToString(), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
		
		wwwFormUser.AddField("ID",szID);
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("Type", (int)MSNWEB.TYPE.CHAR_PVPHISTORY_REVENGE);
		
		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		
		string szEnc=
			"ID="			+szID+
				"&udid="		+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&Type="			+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_PVPHISTORY_REVENGE )) +
				"&UtcNow="		+szTick;
		
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "MM.aspx", wwwFormUser);
		
		// The reply is awaited and then disposed without being read.
		yield return www;
		
		www.Dispose();
		www = null;
		
		yield return true;
		
	}
	#endregion
	#region ★★★ 보호받는 동안 구입하는 물건에 해둔 설정을 넣는 쿼리 SetProtectItem() ★★★
	public static IEnumerator SetProtectItem()
	{
		string szProtectItemHour=string.Empty;
		
		// Maps the last bought item name to a protection length in hours, as text. For example,
		// "protect_4hours" gives "4". Any name not listed gives "-100".
		if(GameDataManager.GetInstance.szRecentBuyItem=="protect_24hours")
		{
			szProtectItemHour="24";
		}
		else if(GameDataManager.GetInstance.szRecentBuyItem=="protect_1hour")
		{
			szProtectItemHour="1";
		}
		else if(GameDataManager.GetInstance.szRecentBuyItem=="protect_12hours_recreated_20140526")
		{
			szProtectItemHour="12";
		}
		else if(GameDataManager.GetInstance.szRecentBuyItem=="protect_4hours")
		{
			szProtectItemHour="4";
		}
		else if(GameDataManager.GetInstance.szRecentBuyItem=="protect_8hours")
		{
			szProtectItemHour="8";
		}
		else
		{
			szProtectItemHour="-100";
		}
		
		WWWForm wwwFormUser = new WWWForm();
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		// Calling ToString on a string returns the same text, so the hours value is encrypted as
		// chosen above.
		wwwFormUser.AddField("ProtectHours",AESEncrytion.AESEncrypt(szProtectItemHour.ToString(), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("Type", (int)MSNWEB.TYPE.CHAR_SETPROTECTION);
		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		
		string szEnc=
			"udid="	+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&ProtectHours="+AESEncrytion.AESEncrypt(szProtectItemHour.ToString(), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&Type="			+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_SETPROTECTION )) +
				"&UtcNow="		+szTick;
		
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "MM.aspx", wwwFormUser);
		
		yield return www;
		
		if(www.error == null)
		{
			Debug.Log(www.text);
			// The reply is read as the protection end time. Convert.ToDateTime uses the current
			// culture, and a body that is not a date throws FormatException.
			GameDataManager.GetInstance.dtProtectEndTime=Convert.ToDateTime(www.text);
			Debug.Log("ProtectEndtime"+GameDataManager.GetInstance.dtProtectEndTime);

			// The icon is refreshed only when a System object is active. Otherwise only the stored
			// end time changes.
			if(GameObject.Find("System")!=null)
			{
				GameObject.Find("System").GetComponent<MainMenuSystem>().ShowProtectionIcon();
			}
		}	
		
		
		www.Dispose();
		www = null;
		yield return true;
	}
	#endregion
		
	#region ★★★ 서버 시간을 받아오는 쿼리 GetServerTime() ★★★
	public static IEnumerator GetServerTime()
	{
		WWWForm wwwFormUser = new WWWForm();
		
		// Only the Type code is sent. The reply is read as a date with Convert.ToDateTime.
		wwwFormUser.AddField("Type", (int)MSNWEB.TYPE.CHAR_SERVERTIME);
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		if(www.error == null)
		{
			GameDataManager.GetInstance.dtServerTime=Convert.ToDateTime(www.text);
			// TimeManager.Init runs only after dtServerTime has been set from this reply, and is
			// skipped on a transport error.
			TimeManager.Init();
		}		
		
		www.Dispose();
		www = null;
		yield return true;
	}
	#endregion
	#region ★★★ 무료 젬으로 충전하기 전에 시간을 체크하는 쿼리 GetRechargingTime() ★★★
	public static IEnumerator GetRechargingTime()
	{
		WWWForm wwwFormUser = new WWWForm();
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("Type", (int)MSNWEB.TYPE.CHAR_GETRECHARGINGTIME);
		
		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		
		string szEnc=
			"udid="		+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&Type="		+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_GETRECHARGINGTIME )) +
				"&UtcNow="		+szTick;
		
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		if(www.error==null)
		{
			// "NoTime" sets the recharge time to the server time minus one day, a moment already
			// past. That relies on GetServerTime having filled dtServerTime first.
			if(www.text == "NoTime")
			{
				UserInfoManager.GetInstance.dtRechargingTime=GameDataManager.GetInstance.dtServerTime.AddDays(-1);	
			}
			else
			{
				// Any other reply is read as a date in the current culture. Text that is not a
				// date throws FormatException.
				UserInfoManager.GetInstance.dtRechargingTime=Convert.ToDateTime(www.text);
			}
			Debug.Log("RechargingTime"+www.text);
			Debug.Log("무료 충전시간"+UserInfoManager.GetInstance.dtRechargingTime);
		}
		else
		{
			Debug.Log(www.error.ToString());
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
		
		
	}
	#endregion
	#region ★★★ 무료 젬으로 충전하기 전에 시간을 체크하는 쿼리 SetRechargingTime() ★★★
	public static IEnumerator SetRechargingTime()
	{
		WWWForm wwwFormUser = new WWWForm();
		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		wwwFormUser.AddField("Type", (int)MSNWEB.TYPE.CHAR_SETRECHARGINGTIME);
		
		string szTick=DateTime.UtcNow.Ticks.ToString();
		wwwFormUser.AddField ("UtcNow", szTick);
		
		string szEnc=
			"udid="		+AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop)+
				"&Type="		+Convert.ToString( ((int)MSNWEB.TYPE.CHAR_SETRECHARGINGTIME )) +
				"&UtcNow="		+szTick;
		
		wwwFormUser.AddField ("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc),UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		if(www.error==null)
		{
			// The server replies with the new recharge time, which replaces the local value. On a
			// transport error only the error is logged.
			UserInfoManager.GetInstance.dtRechargingTime=System.Convert.ToDateTime(www.text);
		}
		else
		{
			Debug.Log(www.error.ToString());
		}
		
		www.Dispose();
		www = null;
		
		yield return true;
		
	}
	#endregion
	#region ★★★ 보호중인지 아닌지를 판단하기 전에 미리 알아오는 쿼리 GetProtectionStatus() ★★★
	public static IEnumerator GetProtectionStatus()
	{

		WWWForm wwwFormUser = new WWWForm();
		
		// Sends the Type code and udid with no UtcNow or MAC.
		wwwFormUser.AddField("Type", (int)MSNWEB.TYPE.CHAR_GETPROTECTION);

		wwwFormUser.AddField("udid",AESEncrytion.AESEncrypt(	UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
		
		WWW www = new WWW (UserInfoManager.GetInstance.serverIP + "mm.aspx", wwwFormUser);
		
		yield return www;
		
		if(www.error == null)
		{
			// The reply replaces dtProtectEndTime, the same field SetProtectItem writes. Unlike
			// SetProtectItem, the icon is not refreshed here.
			GameDataManager.GetInstance.dtProtectEndTime=Convert.ToDateTime(www.text);
			Debug.Log("ProtectEndtime"+GameDataManager.GetInstance.dtProtectEndTime);
		}		
		
		www.Dispose();
		www = null;
		yield return true;
	}
	#endregion
}
