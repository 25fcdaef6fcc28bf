using System.Collections;

/// <summary>
/// State shared between scenes: the server replies waiting for the scene controller, the match
/// being joined or created, and the game times from the config.
/// </summary>
public class GlobalData {
	public static Queue ListRespone = Queue.Synchronized (new Queue ());
	public static MatchManager matchManager;
	public static NewGameModel newGame;
	public static TopCellComponent TopCell;
	public static GameTimeModel TaiXiuTime = new GameTimeModel ();
	public static GameTimeModel XocDiaTime = new GameTimeModel ();
	public static GameTimeModel BauCuaTime = new GameTimeModel ();
}
