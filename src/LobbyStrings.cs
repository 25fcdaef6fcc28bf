/// <summary>
/// Keys of the replies the lobby scenes read.
/// </summary>
public class LobbyStrings {
	public const string Code = "code";
	public const string Mid = "mid";
	public const string List = "list";
}
