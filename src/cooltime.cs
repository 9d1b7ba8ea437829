/*
 * Drains a UISprite fill amount each frame as a cooldown gauge, at a rate picked by the parent
 * object's name.
 */
using UnityEngine;

public class cooltime : MonoBehaviour {

	public UISprite uiCooltimeGuage;

	// Use this for initialization
	void Start () {

		uiCooltimeGuage = GetComponent<UISprite>();

	}

    /// <summary>
    /// At 0.04 per second, a full gauge of 1 empties in 25 seconds.
    /// </summary>
    private float fHPRegenAmount = 0.04f;
    private float fSkillRegenAmount = 0.04f;

    // Update is called once per frame
    void Update()
    {

		if(uiCooltimeGuage.fillAmount !=0)
		{
			if(transform.parent.name == "HPButton")
				uiCooltimeGuage.fillAmount -= Time.deltaTime * fHPRegenAmount;
			else if (transform.parent.name == "SkillButton")
				uiCooltimeGuage.fillAmount -= Time.deltaTime * fSkillRegenAmount;
		}
		else if(uiCooltimeGuage.fillAmount< 0f)
		{
			uiCooltimeGuage.fillAmount = 0f;
		}
	}
}
