/*
 * Plays UI and event sounds by sending named messages to a scene object called "SoundEffect". A
 * lazily created singleton holds the lookup of that object. PlayButtonSound and PlayEffectSound
 * each retry the lookup if it failed before, and return quietly if it still fails. Each call
 * resolves to one SendMessage with a method name, and any component on that object that defines
 * the method handles it.
 */
using UnityEngine;

public class ButtonSoundManager : MonoBehaviour {
    private GameObject SoundObject;
    /// <summary>
    /// A single shared instance, created on first access through GetInstance and never replaced
    /// afterwards.
    /// </summary>
    private static ButtonSoundManager instance = null;
    private static readonly object padlock = new object( );

    /// <summary>
    /// If no instance exists yet, a new GameObject named "ButtonSoundManager" is created with this
    /// component added. The lock lets only one caller create it. Later calls return the same
    /// component.
    /// </summary>
    public static ButtonSoundManager GetInstance
    {
        get
        {
            lock ( padlock )
            {
                if ( instance == null )
                {
                    instance = new GameObject( "ButtonSoundManager" ).AddComponent<ButtonSoundManager>();
                }

                return instance;
            }
        }
    }

    void Start( )
    {
        // GameObject.Find matches only active objects by exact name. If "SoundEffect" does not
        // exist yet, this stays null and the play methods look it up again.
        SoundObject = GameObject.Find( "SoundEffect" );
    }

    public void PlayButtonSound( )
    {
        if ( SoundObject == null )
        {
            // SoundObject is null at this point, so the concatenation prints only the message
            // text.
            Debug.Log( SoundObject + "생성되어있지않아서생성" );
            SoundObject = GameObject.Find( "SoundEffect" );
        }
        // With no SoundEffect object in the scene the button sound is skipped rather than
        // throwing.
        if ( SoundObject == null )
            return;

        // The default SendMessage options require a receiver, so Unity logs an error if no
        // component on SoundObject has a ButtonClick method.
        SoundObject.SendMessage( "ButtonClick", string.Empty);
    }

     public void PlayEffectSound ( ESoundType eType )
    {
        if ( SoundObject == null )
            SoundObject = GameObject.Find( "SoundEffect" );
        if ( SoundObject == null )
            return;

        // Maps each enum value to a message name. Some names differ from the enum (BattleDefeat
        // sends "DefeatSound", FootStep sends "FootStepSound"), and any value not listed here
        // plays nothing.
        switch ( eType )
        {
            case ESoundType.BattleWin:
                SoundObject.SendMessage( "BattleWin", string.Empty );
                break;

            case ESoundType.GameStart:
                SoundObject.SendMessage( "GameStart", string.Empty );
                break;

            case ESoundType.LevelUp:
                SoundObject.SendMessage( "LevelUp", string.Empty );
                break;

            case ESoundType.BattleDefeat:
                SoundObject.SendMessage( "DefeatSound", string.Empty );
                break;

            case ESoundType.FootStep:
                SoundObject.SendMessage( "FootStepSound", string.Empty );
                break;

            case ESoundType.FlyForward:
                SoundObject.SendMessage( "FlyForwardSound", string.Empty );
                break;

            case ESoundType.ExclamationMark:
                SoundObject.SendMessage( "ExclamationMarkSound", string.Empty );
                break;
            case ESoundType.QuestionMark:
                SoundObject.SendMessage( "QuestionMarkSound", string.Empty );
                break;

            case ESoundType.Teleport:
                SoundObject.SendMessage( "TeleportSound", string.Empty );
                break;
            case ESoundType.GetGold:
                SoundObject.SendMessage( "GetGold", string.Empty );
                break;
            case ESoundType.GetCash:
                SoundObject.SendMessage( "GetCash", string.Empty );
                break;
            case ESoundType.GetCard:
                SoundObject.SendMessage( "GetCard", string.Empty );
                break;
            case ESoundType.SellCard:
                SoundObject.SendMessage( "SellCard", string.Empty );
                break;
            case ESoundType.Training:
                SoundObject.SendMessage( "Training", string.Empty );
                break;
            case ESoundType.GetEXP:
                SoundObject.SendMessage( "GetEXP", string.Empty );
                break;

            case ESoundType.CardgateSound:
                SoundObject.SendMessage( "CardgateSound", string.Empty );
                break;

            case ESoundType.RechargeGold:
                SoundObject.SendMessage( "RechargeGold", string.Empty );
                break;
            case ESoundType.RechargeCash:
                SoundObject.SendMessage( "RechargeCash", string.Empty );
                break;
            case ESoundType.RechargeActionEnergy:
                SoundObject.SendMessage( "RechargeActionEnergy", string.Empty );
                break;

            case ESoundType.OpenPopup:
                SoundObject.SendMessage( "OpenPopup", string.Empty );
                break;
            case ESoundType.ClosePopup:
                SoundObject.SendMessage( "ClosePopup", string.Empty );
                break;
            case ESoundType.OpenSlideMenu:
                SoundObject.SendMessage( "OpenSlideMenu", string.Empty );
                break;
            case ESoundType.CloseSlideMenu:
                SoundObject.SendMessage( "CloseSlideMenu", string.Empty );
                break;

            case ESoundType.PickUpCard:
                SoundObject.SendMessage( "PickUpCard", string.Empty );
                break;
            case ESoundType.PutDownCard:
                SoundObject.SendMessage( "PutDownCard", string.Empty );
                break;
        }
    }
}
