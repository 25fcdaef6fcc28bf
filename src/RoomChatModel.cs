/// <summary>
/// A chat line of the table (mid 1300): who sent it ("sender") and the text ("msg"), which may be
/// an emoticon tag such as "[emoticon3]".
/// </summary>
public class RoomChatModel {
	public string userName = string.Empty;
	public string msg = string.Empty;
}
