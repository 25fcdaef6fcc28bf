/// <summary>
/// Holds scene names as string constants, here only the login scene's.
/// </summary>
public class ScreenName
{
    public const string LOGIN = "LoginScene";
}
