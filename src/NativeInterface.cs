/*
 * Static entry points that route purchase, store and banner-ad requests from game code either to
 * Android Java code or to a scene object named "AndroidManager". CarrierPayment, ShowGoogleMarket
 * and SetupAds look up the Unity player's current activity through JNI and, on Android, rebuild
 * the shared ppFacade bound to it; ShowGoogleMarket and SetupAds then call into that facade.
 * CarrierPayment instead sends a MarketInApp request chosen by carrier, and does so on every
 * platform. The banner and interstitial methods make no platform check, and each call looks up
 * "AndroidManager" by name and its AndroidGoogleAdsExample component, so that object must exist in
 * the loaded scene.
 */
using UnityEngine;

public class NativeInterface  {

    /// <summary>
    /// Shared Java bridge. On Android, CarrierPayment, ShowGoogleMarket and SetupAds each replace it
    /// with a new one bound to the current activity when one is found.
    /// </summary>
    static  AndroidJavaObject ppFacade = null;
    /// <summary>
    /// The facade setup runs only on Android, but the carrier dispatch below runs on every
    /// platform. szItemID is passed to the MarketInApp request next to the product id, and a
    /// Carrier value that matches none of the four branches sends no request.
    /// </summary>
    public static void CarrierPayment(Carrier Carrier, string szProductID, string szItemID, int nItemID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Attaches the calling thread to the Java VM so that the JNI calls that follow can run
            // from it.
            JavaVM.AttachCurrentThread();
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // When no current activity is found, the facade from an earlier call is kept as it is.
            if (activity != null)
            {
                ppFacade = new AndroidJavaObject("com.payment.unity3d.MarketActivity");
                ppFacade.Call("initializeMarket", new object[] { activity });
            }

        }      
       
        // Exactly one MarketInApp request runs for LGU, KT, SK or GOOGLE, each taking the same two
        // strings.
        if (Carrier == Carrier.LGU)
        {

            MarketInApp.requestInAppPurchase_LG(szProductID, szItemID);           

        }
        else if (Carrier == Carrier.KT)
        {

            MarketInApp.requestInAppPurchase_KT(szProductID, szItemID);
        }
        else if (Carrier == Carrier.SK)
        {

            MarketInApp.requestInAppPurchase_SK(szProductID, szItemID);          

        }
        else if (Carrier == Carrier.GOOGLE)
        {
            MarketInApp.requestInAppPurchase_GOOGLE(szProductID, szItemID);

        }
    }

    //구글 마켓 열림
    public static void ShowGoogleMarket(string szIAPID)
    {
        //구글에 결제 요청
        if (Application.platform == RuntimePlatform.Android)
        {
            JavaVM.AttachCurrentThread();
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity != null)
            {
                ppFacade = new AndroidJavaObject("com.payment.unity3d.MarketActivity");
                ppFacade.Call("initializeMarket", new object[] { activity });
            }
            // The same IAP id is passed as both arguments of paymentGOOGLE.
            ppFacade.Call("paymentGOOGLE", new object[] { szIAPID, szIAPID });
        }
    }

    //AdMod 광고 초기화
    public static void SetupAds()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            JavaVM.AttachCurrentThread();
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity != null)
            {
                ppFacade = new AndroidJavaObject("com.payment.unity3d.MarketActivity");
                ppFacade.Call("initializeMarket", new object[] { activity });
            }
            // Calls SetupAds on whichever facade is current, whether it was just built or kept
            // from an earlier call.
            ppFacade.Call("SetupAds");
        }
    }
    //AdMod 광고 보기
    //nLocaction 1 좌하단 2 우하단 3 좌상단 4 가운데 상단
    public static void ShowAds(int nLocation)
    {

        // Values 1 to 4 each create one banner at a fixed position, with 4 at the upper center.
        // Any other value falls to default and creates nothing.
        switch (nLocation)
        {
            case 1:
                GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().CreateBannerBottomLeft();
                break;
            case 2:
                GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().CreateBannerBottomRight();
                break;
            case 3:
                GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().CreateBannerUpperLeft();
                break;
            case 4:
                GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().CreateBannerUpperCneter();
                break;
            default:
                break;
        }

    }

    public static void ShowInterstitialAd()
    {
        GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().ShowInterstitialAd();
    }

    public static void LoadInterstitialAd()
    {
        GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().LoadInterstitialAd();
    }
    //AdMod 광고 끄기
    public static void DestoryAds()
    {
        GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().B1Destrouy();

    }
    //AdMod 광고 옮기기
    public static void MoveAds(int nLocation)
    {
        // Only 1 (left) and 2 (right) move the banner. Other values do nothing.
        switch (nLocation)
        {
            case 1:
                GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().ChangePostToLeft();
                break;
            case 2:
                GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().ChangePostToRight();
                break;
            default:
                break;
        }

    }

    //AdMod 광고 Hide
    public static void HideAds()
    {
        // Hides the banner and then refreshes it, both on the same component.
        GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().B1Hide();
        GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().B1Refresh();
    }

    public static void GetLanguage()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            JavaVM.AttachCurrentThread();
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls GetLanguage on the activity itself rather than on ppFacade. The untyped Call
            // returns nothing, so no language value comes back to C#.
            activity.Call("GetLanguage");
        }
    }

}
