/*
 * Drives an ingredient picker and sword crafting for a Unity UI. A lazily created singleton holds
 * the selected ingredient as a 1-based index into GameDataManager's ingredient list.
 * InitIngredient, NextIngredient and PreIngredient move that index and redraw the ingredient
 * sprite and name, the cost, a bonus percentage and a red warning when the user's gold is below
 * the price. InitIngredient must run first, since it sets the list size that NextIngredient wraps
 * at and finds the ingredient and cost objects the other two use. CreateSword picks a sword near
 * an ingredient's level, and CreateSwordFromSword rolls whether a sword advances one level or
 * falls to one of the last entries in the sword list.
 */
using UnityEngine;
using System.Collections.Generic;

public class IngredientManager {
	/// <summary>
	/// 1-based position in GameDataManager.GetInstance.ListAllIngredient; every read subtracts one
	/// before indexing.
	/// </summary>
	public int nCurrentIngredient;
	/// <summary>
	/// Set only by InitIngredient, to the ingredient list's count; NextIngredient wraps past it
	/// back to 1, and while it is still 0 any step forward lands on 1.
	/// </summary>
	public int nMaxIngredient;
	/// <summary>
	/// These lookups run when the singleton is first built. If the objects are not in the scene
	/// yet, the fields stay null until InitIngredient looks up the ingredient and cost objects
	/// again, or NextIngredient or PreIngredient the bonus label.
	/// </summary>
	public GameObject goIngredient = GameObject.Find("CurrentIngredient");
    GameObject goCost = GameObject.Find("Cost");

    GameObject goMaterialBonus = GameObject.Find("MaterialBonusLabel");

    private static IngredientManager instance = null;
    private static readonly object padlock = new object();
    public static IngredientManager GetInstance
    {
        get
        {
            // Taking the lock before the null check keeps two threads from each building an
            // instance; the field initializers, and so their GameObject.Find calls, run inside
            // this first construction.
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new IngredientManager();
                }
                return instance;
            }
        }
    }
	/// <summary>
	/// nIngredientID is 1-based: 1 shows the first list entry, and 0 or anything above the count
	/// makes the list indexer throw.
	/// </summary>
	public void InitIngredient(int nIngredientID)
    {
        if (goIngredient == null)
        {
            goIngredient = GameObject.Find("CurrentIngredient");
        }
        if(goCost== null)
        {
            goCost = GameObject.Find("Cost");
        }
		nCurrentIngredient = nIngredientID;
		// The sprite name is "Gem-0" followed by the entry's nIngredientID as written, so an ID of
		// 5 gives "Gem-05" and 12 gives "Gem-012".
		goIngredient.GetComponentInChildren<UISprite>().spriteName = "Gem-0"+ GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient - 1].nIngredientID;
		goIngredient.GetComponentInChildren<UILabel>().text = GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient-1].szIngredientName;
		// The cost and bonus labels are left as they are here; they are filled only when
		// NextIngredient or PreIngredient moves the index.
		nMaxIngredient = GameDataManager.GetInstance.ListAllIngredient.Count;
	
	}
	/// <summary>
	/// Steps forward with wraparound and redraws every label; with 5 ingredients, index 5 goes to 1
	/// and 3 goes to 4.
	/// </summary>
	public void NextIngredient(){
        if (nCurrentIngredient + 1 > nMaxIngredient)
        {
            nCurrentIngredient = 1;
        }
        else
        {
            nCurrentIngredient++;
        }
        if (goMaterialBonus == null)
        {
            goMaterialBonus = GameObject.Find("MaterialBonusLabel");
        }
       
        // Relies on goIngredient and goCost already being found, by the field initializers or
        // InitIngredient; this method searches again only for the bonus label.
        goIngredient.GetComponentInChildren<UISprite>().spriteName = "Gem-0" + GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient-1].nIngredientID;
		goIngredient.GetComponentInChildren<UILabel>().text = GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient-1].szIngredientName;
        // Korean text is used when either the device language is Korean or the user's stored
        // language setting matches the literal compared here; otherwise the English text is used.
        if(Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
        {
            goCost.GetComponentInChildren<UILabel>().text =  "재료비:"+ GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient - 1].nPrice.ToString() +" 골드";
        }
        else
        {
            goCost.GetComponentInChildren<UILabel>().text = "Cost:" + GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient - 1].nPrice.ToString() + " Golds";
        }
       
        // Reset to white on every move so a red left by a too-expensive ingredient does not carry
        // over.
        goCost.GetComponentInChildren<UILabel>().color = Color.white;
        if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
        {
            // The bonus is a natural log of the 1-based index: the 1.8 factor is written first and
            // replaced by the 0.9 factor below index 28. Index 1 shows 0%, 10 about 2.07%, 27
            // about 2.97% and 28 about 6.00%, printed with float's default formatting rather than
            // rounded.
            goMaterialBonus.GetComponent<UILabel>().text = "추가 확률\n " + (1.8f * Mathf.Log(nCurrentIngredient)).ToString() + "%";
            if (nCurrentIngredient < 28)
            {
                goMaterialBonus.GetComponent<UILabel>().text = "추가 확률\n " + (0.9f * Mathf.Log(nCurrentIngredient)).ToString() + "%";
            }
        }
        else
        {
            goMaterialBonus.GetComponent<UILabel>().text = "Bonus\n " + (1.8f * Mathf.Log(nCurrentIngredient)).ToString() + "%";
            if (nCurrentIngredient < 28)
            {
                goMaterialBonus.GetComponent<UILabel>().text = "Bonus\n " + (0.9f * Mathf.Log(nCurrentIngredient)).ToString() + "%";
            }
        }

        // The price is compared with the user's gold at the moment of the move; gold equal to the
        // price counts as enough, and the warning is appended after the cost text set above.
        if (GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient - 1].nPrice > UserInfoManager.GetInstance.userInfo.nGold)
        {
            goCost.GetComponentInChildren<UILabel>().color = Color.red;
            if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
            {
                goCost.GetComponentInChildren<UILabel>().text += "\n 골드가 부족합니다.";
            }
            else
            {
                goCost.GetComponentInChildren<UILabel>().text += "\n insufficient gold";
            }
               
        }
	}
	/// <summary>
	/// Steps backward: index 1 wraps to the current list count, read here rather than from
	/// nMaxIngredient, so the wrap target does not depend on InitIngredient having run.
	/// </summary>
	public void PreIngredient(){
        if (nCurrentIngredient - 1< 1)
        {
            nCurrentIngredient = GameDataManager.GetInstance.ListAllIngredient.Count;
        }
        else
        {
            nCurrentIngredient--;
        }
        if (goMaterialBonus==null)
        {
            goMaterialBonus = GameObject.Find("MaterialBonusLabel");
        }
        // This redraw repeats NextIngredient's step for step, so a change to the labels or the
        // bonus formula has to be made in both methods.
        goIngredient.GetComponentInChildren<UISprite>().spriteName = "Gem-0" + GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient-1].nIngredientID;
		goIngredient.GetComponentInChildren<UILabel>().text = GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient-1].szIngredientName;
        if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
        {
            goCost.GetComponentInChildren<UILabel>().text = "재료비:" + GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient - 1].nPrice.ToString()+ " 골드";
        }
        else
        {
            goCost.GetComponentInChildren<UILabel>().text = "Cost:" + GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient - 1].nPrice.ToString() + " Golds";
        }
        goCost.GetComponentInChildren<UILabel>().color = Color.white;
        if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
        {
            goMaterialBonus.GetComponent<UILabel>().text = "추가 확률\n " + (1.8f * Mathf.Log(nCurrentIngredient)).ToString() + "%";
            if (nCurrentIngredient < 28)
            {
                goMaterialBonus.GetComponent<UILabel>().text = "추가 확률\n " + (0.9f * Mathf.Log(nCurrentIngredient)).ToString() + "%";
            }
        }
        else
        {
            goMaterialBonus.GetComponent<UILabel>().text = "Bonus\n " + (1.8f * Mathf.Log(nCurrentIngredient)).ToString() +"%";
            if (nCurrentIngredient < 28)
            {
                goMaterialBonus.GetComponent<UILabel>().text = "Bonus\n " + (0.9f * Mathf.Log(nCurrentIngredient)).ToString() + "%";
            }
        }

        if (GameDataManager.GetInstance.ListAllIngredient[nCurrentIngredient - 1].nPrice > UserInfoManager.GetInstance.userInfo.nGold)
        {
            goCost.GetComponentInChildren<UILabel>().color = Color.red;
            if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
            {
                goCost.GetComponentInChildren<UILabel>().text += "\n 골드가 부족합니다.";
            }
            else
            {
                goCost.GetComponentInChildren<UILabel>().text += "\n insufficient gold";
            }
               
        }
	}

    /// <summary>
    /// nIngredientID is a 1-based index into the ingredient list; only that entry's
    /// nIngredientLevel is used, and the result is taken from GameDataManager's sword list.
    /// </summary>
    public Sword CreateSword(int nIngredientID)
    {
        int nIngredientLevel = GameDataManager.GetInstance.ListAllIngredient[nIngredientID - 1].nIngredientLevel;
        System.Random rand = new System.Random();
        int nSwordLevel;
       
      
        // Random.Next excludes its upper bound, so the level is drawn from max(1, L-3) to min(L+3,
        // 40). For example, L=10 gives 7 to 13, and L=40 gives 37 to 40.
        nSwordLevel = rand.Next(Mathf.Max(1,nIngredientLevel-3), Mathf.Min(nIngredientLevel + 3,40) + 1);

        Sword newSword;
        List<Sword> ListLevelSword = new List<Sword>();
        // Collects every sword whose level equals the drawn level, so each of them is equally
        // likely whatever its place in the list.
        for (int i = 0; i < GameDataManager.GetInstance.ListAllSword.Count; i++)
        {
            if (GameDataManager.GetInstance.ListAllSword[i].nSwordLevel == nSwordLevel)
            {
                ListLevelSword.Add(GameDataManager.GetInstance.ListAllSword[i]);
            }
        }

        // The upper bound is exclusive, so the index runs from 0 to Count-1. With no match at that
        // level, the index is out of range and this throws.
        newSword = ListLevelSword[rand.Next(0, ListLevelSword.Count)];

        return newSword;
    }
    /// <summary>
    /// Rolls one upgrade attempt: success yields a random sword one level above SourceSword, and
    /// failure yields one of the last five entries of the sword list by a weighted roll.
    /// </summary>
    public Sword CreateSwordFromSword(Sword SourceSword)
    {
        System.Random rand = new System.Random();
        Sword newSword;
        double dSuccessRoll = rand.NextDouble();
        // The success chance adds three parts: SourceSword.dProbability, half a thousandth per
        // user level, and fAddSuccessRate read as a percentage from the scene's CraftSystem
        // object. For example, 0.5 with level 20 and a rate of 5 gives 0.5 + 0.01 + 0.05 = 0.56.
        // If no object named CraftSystem exists, Find returns null and the GetComponent call
        // throws.
        if (dSuccessRoll < SourceSword.dProbability + (UserInfoManager.GetInstance.userInfo.nLevel * 0.001f * 0.5f)+ GameObject.Find("CraftSystem").GetComponent<CraftSystem>().fAddSuccessRate*0.01f)
        {
            
            List<Sword> ListNextLevelSword = new List<Sword>();
            for (int i = 0; i < GameDataManager.GetInstance.ListAllSword.Count; i++)
            {
                if (GameDataManager.GetInstance.ListAllSword[i].nSwordLevel == SourceSword.nSwordLevel+1)
                {
                    ListNextLevelSword.Add(GameDataManager.GetInstance.ListAllSword[i]);
                }
            }
            if (ListNextLevelSword.Count!=0)
            {
                // Any sword one level higher can be picked, the last one included.
                newSword = ListNextLevelSword[rand.Next(0, ListNextLevelSword.Count)];
            }
            else
            {
                // With no sword at the next level, the sixth entry from the end is used; this
                // fallback and the failure tables index from the end, so every branch needs a
                // sword list of at least six entries.
                newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count -6 ];
            }
        }
        else
        {
            // Which failure table applies depends on the ingredient currently selected in this
            // singleton, not on SourceSword; indexes up to 17 use the first table.
            if (GetInstance.nCurrentIngredient <= 17)
            {
                double dFailRoll = rand.NextDouble();
                // Cumulative cutoffs: 65% goes to the fifth-from-last entry, 30% to the last, 2%
                // each to the second- and third-from-last, and the remaining 1% to the
                // fourth-from-last.
                if (dFailRoll < 0.65f)
                {
                    newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count - 5];
                }
                else if (dFailRoll < 0.95f)
                {
                    newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count - 1];
                }
                else if (dFailRoll < 0.97f)
                {
                    newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count - 2];
                }
                else if (dFailRoll < 0.99f)
                {
                    newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count - 3];
                }
                else
                {
                    newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count - 4];
                }
            }

            else
            {
                double dFailRoll = rand.NextDouble();
                // For later ingredients the weights shift: 50% fifth-from-last, 10% last, 25%
                // second-from-last, 10% third-from-last and 5% fourth-from-last.
                if (dFailRoll < 0.5f)
                {
                    newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count - 5];
                }
                else if (dFailRoll < 0.60f)
                {
                    newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count - 1];
                }
                else if (dFailRoll < 0.85f)
                {
                    newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count - 2];
                }
                else if (dFailRoll < 0.95f)
                {
                    newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count - 3];
                }
                else
                {
                    newSword = GameDataManager.GetInstance.ListAllSword[GameDataManager.GetInstance.ListAllSword.Count - 4];
                }
            }
        }
       
        return newSword;
    }
}
