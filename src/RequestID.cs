/// <summary>
/// Message ids of the table replies the card tables switch on, as MessageID has them.
/// </summary>
public enum RequestID {
	GET_MATCH_TURN = MessageID.MATCH_TURN,
	GET_POKER = MessageID.GET_POKER,
	GET_MATCH_END = MessageID.MATCH_END
}
