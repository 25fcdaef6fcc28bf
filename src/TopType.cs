/// <summary>
/// Ranking of the top list, sent as int in the request ("a") and kept on each row: 1 by money, 2 by
/// level (MessageID.TOP_MONEY, TOP_LEVEL).
/// </summary>
public enum TopType {
	TypeMoney = 1,
	TypeLevel = 2
}
