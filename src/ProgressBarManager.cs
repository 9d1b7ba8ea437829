/*
 * Drives the crafting progress bar. While the bar is shown and not paused, Update fills a UISlider
 * from 0 to 1 and writes a localized percentage on its label. A normal run fills at fBarSpeed per
 * second and hides the bar when it is full. A further-enchant run fills three times faster while
 * nRequiredHit is at least CraftSystem's nHit. When that run is full it can pause to show the
 * success-rate bonus, or hide when the hit counts are equal. ShowProgressBar starts a run and
 * waits about as long as one fill takes, so a caller can yield on it.
 */
using UnityEngine;
using System.Collections;

public class ProgressBarManager : MonoBehaviour
{
    public Vector3 ShowPosition = new Vector3(-244.7452f, -60.38351f, -5f);
    public bool bShow;
    [SerializeField]
    public float fBarSpeed = 0.4f;
    public float fProgressValue;
    /// <summary>
    /// This field is static, so every instance shares the same bar object. Show finds it again by
    /// name if it is null.
    /// </summary>
    public static GameObject goProgressBar;
    public bool bEnchantFurther;
    /// <summary>
    /// Init sets this to 3. It is compared with CraftSystem.nHit to choose the fast branch and to
    /// decide whether to hide the bar when it is full.
    /// </summary>
    public int nRequiredHit;
    private bool bPause;
    private GameObject goCraftSystem;
    private CraftSystem craftsystem;
    void Start()
    {
        bPause = false;
        bEnchantFurther = false;
        // Start needs objects named ProgressBar and CraftSystem in the scene, and CraftSystem must
        // carry a CraftSystem component.
        goProgressBar = GameObject.Find("ProgressBar");
        bShow = false;
        goCraftSystem = GameObject.Find("CraftSystem"); //담금질2
        craftsystem = goCraftSystem.GetComponent<CraftSystem>(); //담금질2        
    }
    void Awake()
    {

    }
    // Update is called once per frame
    void Update()
    {

        if (bShow && !bPause)
        {

            if (bShow)
            {
                Show();
            }
            // The fast branch runs only for a further enchant while nHit has not passed
            // nRequiredHit. A further enchant with nHit above nRequiredHit fills at normal speed
            // instead.
            if (bEnchantFurther && nRequiredHit >= craftsystem.nHit)//담금질2
            {//담금질2

                // The bar fills at three times the normal rate. With fBarSpeed 0.4 that is 1.2 per
                // second, so the bar is full after about 0.83 s.
                fProgressValue += (Time.deltaTime * fBarSpeed * 3);
                goProgressBar.GetComponent<UISlider>().sliderValue = fProgressValue;
                
                    if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
                    {
                        // The percentage is cut to a whole number, e.g. 0.456 shows "45"; a full bar
                        // shows "100".
                        goProgressBar.GetComponentInChildren<UILabel>().text = "담금질(" + (int)(Mathf.Min(fProgressValue, 1f) * 100) + "%)";
                    }
                    else
                    {
                        goProgressBar.GetComponentInChildren<UILabel>().text = "Enchanting(" + (int)(Mathf.Min(fProgressValue, 1f) * 100) + "%)";
                    }
                
                // Once full, the value is clamped to 1. The bar pauses if there is a success-rate
                // bonus, and hides and resets if nHit equals nRequiredHit. If neither holds, the
                // bar stays shown at 1, and each frame adds to the value and clamps it again.
                if (fProgressValue >= 1f)
                {
                    fProgressValue = 1;
                    goProgressBar.GetComponent<UISlider>().sliderValue = fProgressValue;
                    if (craftsystem.fAddSuccessRate > 0f) { Pause(); }
                    if (nRequiredHit == craftsystem.nHit) { Hide(); fProgressValue = 0; }
                }//담금질2
            }//담금질2
            else
            {//담금질2
                // The bar fills at the normal rate. With fBarSpeed 0.4 it is full after 2.5
                // seconds.
                fProgressValue += (Time.deltaTime * fBarSpeed);
                goProgressBar.GetComponent<UISlider>().sliderValue = fProgressValue;

                if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
                {
                    // The label takes the first two characters of the percentage string. For
                    // example, 0.456 gives "45.6", which shows as "45".
                    goProgressBar.GetComponentInChildren<UILabel>().text = "담금질(" + (fProgressValue * 100).ToString().Substring(0, 2) + "%)";
                }
                else
                {
                    goProgressBar.GetComponentInChildren<UILabel>().text = "Enchanting(" + (fProgressValue * 100).ToString().Substring(0, 2) + "%)";
                }
                if (fProgressValue >= 1f)
                {
                    Hide();
                    fProgressValue = 0;
                }
            }//담금질2
        }
    }
    /// <summary>
    /// Only a normal run calls Init, which sets bShow and resets nRequiredHit to 3. A
    /// further-enchant run keeps the current nRequiredHit.
    /// </summary>
    public IEnumerator ShowProgressBar(bool bFurtherEnchant)//담금질2
    {
        bEnchantFurther = bFurtherEnchant;
        bPause = false;
        
        if (!bFurtherEnchant)
        {
            Init();
        }
        Show();
        fProgressValue = 0f;
        goProgressBar.GetComponent<UISlider>().sliderValue = fProgressValue;
        if (bFurtherEnchant)
        {
            // The wait is 1 / (0.4 × 3), about 0.83 s, at the default speed. The normal branch
            // waits 1 / 0.4 = 2.5 s.
            yield return new WaitForSeconds(1 / (fBarSpeed * 3)); 
        }
        else
        {
            yield return new WaitForSeconds(1 / fBarSpeed); 
        }
        yield return true;
    }
    public void Init() { bShow = true; bPause = false; fProgressValue = 0.0f; nRequiredHit = 3; }

    private void Show()
    {
        if (goProgressBar == null)
        {
            goProgressBar = GameObject.Find("ProgressBar");
        }
        if (goProgressBar.transform.localPosition != ShowPosition) { goProgressBar.transform.localPosition = ShowPosition; }
        bShow = true;
    }
    private void Hide()
    {
        // Hides the bar by moving it to (1000, 1000, 1000) rather than deactivating it, and only
        // when it sits at ShowPosition.
        if (goProgressBar.transform.localPosition == ShowPosition) { goProgressBar.transform.localPosition = new Vector3(1000, 1000, 1000); }
        bShow = false;
    }
    /// <summary>
    /// While bPause is set, Update does nothing until ShowProgressBar clears it. The rate text is
    /// cut to at most four characters; for example, 12.345 becomes "12.3".
    /// </summary>
    private void Pause()
    {
        bPause = true;
        string szRate = craftsystem.fAddSuccessRate.ToString();
        szRate = szRate.Substring(0, Mathf.Min(4, szRate.Length));
        if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
        {
            goProgressBar.GetComponentInChildren<UILabel>().text = "+" + szRate + "%\n 성공확률이 높아졌습니다.";
        }
        else
        {
            goProgressBar.GetComponentInChildren<UILabel>().text = "+" + szRate + "%\n Success rate increased!!";
        }
    }

}
