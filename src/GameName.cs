/// <summary>
/// Game ids the room list treats specially. ZingSlot39K is the game joined with the new join
/// request (mid 96), whose reply always opens game 4.
/// </summary>
public enum GameName {
	ZingSlot39K = 4
}
