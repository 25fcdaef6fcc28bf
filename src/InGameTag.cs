/// <summary>
/// Buttons of a table's menu, passed as int to BaseGamePlayController.InGameAction.
/// </summary>
public enum InGameTag {
	TagBack,
	TagChat,
	TagMoney,
	TagNetWork,
	TagInvited,
	TagBackBacay,
	TagSetting
}
