/*
 * Plain data holder for one player's profile: the UDID and FBID strings, coin and cash amounts,
 * two sets of gold, silver and bronze medal counts, a last-exercise date, level and experience,
 * device type, tutorial flag, title, three item slots and a recent-character number.
 */
using UnityEngine;

public class UserProfile
{
    public string UDID;
    public string FBID;

    public int Coin;
    public int Cash;

    public int SingleSilverMedal;
    public int SingleBronzeMedal;
    public int SingleGoldMedal;

    public int GoldMedal;
    public int SilverMedal;
    public int BronzeMedal;

    public System.DateTime LastExcersiseDate;

    public int Level;
    public int Exp;

    public string DeviceType;

    public bool Tutorial;
    public string Title;


    public int ItemSlot1;
    public int ItemSlot2;
    public int ItemSlot3;

    public int nRecentCharacter;
}
