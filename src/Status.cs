/// <summary>
/// Integer connection-state codes 0 to 3, equal in value to TCPConnection's constants.
/// </summary>
public class Status
{
	public const int NOT_CONNECTED = 0;
	public const int CONNECTING = 1;
	public const int CONNECTED = 2;
	public const int DIS_CONNECTED = 3;
	public Status ()
	{
	}
}
