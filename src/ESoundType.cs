/// <summary>
/// Effect sounds ButtonSoundManager.PlayEffectSound sends to the SoundEffect object.
/// </summary>
public enum ESoundType
{
	BattleWin,
	GameStart,
	LevelUp,
	BattleDefeat,
	FootStep,
	FlyForward,
	ExclamationMark,
	QuestionMark,
	Teleport,
	GetGold,
	GetCash,
	GetCard,
	SellCard,
	Training,
	GetEXP,
	CardgateSound,
	RechargeGold,
	RechargeCash,
	RechargeActionEnergy,
	OpenPopup,
	ClosePopup,
	OpenSlideMenu,
	CloseSlideMenu,
	PickUpCard,
	PutDownCard
}
