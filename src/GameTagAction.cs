/// <summary>
/// Menu buttons of the header and footer, passed as int to BaseGameController.OutGameAction.
/// </summary>
public enum GameTagAction {
	TagTop,
	TagSetting,
	TagNotification,
	TagMoney,
	TagMessages,
	TagFriends,
	TagFreeChip,
	TagFacebookFanpage,
	TagEvent,
	TagCashOut,
	TagMyProfile
}
