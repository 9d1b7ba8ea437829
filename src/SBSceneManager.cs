/*
 * A lock-guarded singleton that loads scenes by the name of a SceneType value and remembers the
 * current and previous scene. ChangeScene ignores a request for the scene that is already current;
 * otherwise it collects garbage, unloads unused assets, shows a wait box, waits 0.1 s and loads
 * the scene. ChangePrevScene loads the previous scene and swaps the two fields, so two calls in a
 * row return to the starting scene. GetCurSceneName turns the current type into a display name.
 */
using UnityEngine;
using System.Collections;
using System;

public class SBSceneManager
{
    private static SBSceneManager instance = null;
    private static readonly object padlock = new object();
    public static SBSceneManager GetInstance
    {
        get
        {
            lock (padlock)
            {
                if (instance == null) { instance = new SBSceneManager(); }
                return instance;
            }
        }
    }
    private SceneType curScene;
	private SceneType oldScene;

    public IEnumerator ChangeScene(SceneType scene) 
	{
		if(curScene == scene)
		{
			yield break;
		}

        GC.Collect();
        Resources.UnloadUnusedAssets();
		MessageBoxManager.GetInstance.Show(MBStyle.Wait, GlobalTextManager.GetInstance.GetMessage(3));
        yield return new WaitForSeconds(0.1f);
        // Application.LoadLevel needs a scene in the build whose name matches the enum member's
        // name exactly.
        Application.LoadLevel(scene.ToString());

        oldScene = curScene;
        curScene = scene;

        yield return true;
    }
    public IEnumerator ChangePrevScene() 
    {
        Resources.UnloadUnusedAssets();
        MessageBoxManager.GetInstance.Show(MBStyle.Wait, GlobalTextManager.GetInstance.GetMessage(4));
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel(oldScene.ToString());

        // Swapping the fields, rather than only overwriting one, is what lets a second call go
        // back again.
        SceneType tempScene = curScene;
        curScene = oldScene;
        oldScene = tempScene;
         
        yield return true;
    }   

    public SceneType GetCurScene() { return curScene; }
    public SceneType GetOldScene() { return oldScene; }
    public bool IsScene(SceneType type) 
    { 
        if (curScene == type) 
        { 
            return true; 
        } 
        
        return false; 
    }
    public string GetCurSceneName()
    {
		string szSceneName;
        szSceneName = curScene.ToString();
		if(SceneType.MenuScene == curScene) { return "MENU";  }
        else if (SceneType.MakeSwordScene == curScene) { return "Make Your Own Gadget"; }
		
        // Other scenes keep the part of the name before "Scene" in upper case, so a value named
        // ShopScene gives "SHOP". A name without "Scene" makes IndexOf return -1, and Substring
        // then throws.
        szSceneName = szSceneName.Substring(0, szSceneName.IndexOf("Scene"));
        return szSceneName.ToUpper();
    }
}
