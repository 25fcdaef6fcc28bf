using System.Collections;

/// <summary>
/// Round times of a timed game from the config ("7" game id): betting, dealer and end phases in
/// seconds.
/// </summary>
public class GameTimeModel {
	public int GameTime;
	public int DealerTime;
	public int EndTime;

	public void PasterData (IDictionary obj) {
		if (obj ["d"] != null) {
			GameTime = int.Parse (obj ["d"].ToString ());
		}
		if (obj ["c"] != null) {
			DealerTime = int.Parse (obj ["c"].ToString ());
		}
		if (obj ["e"] != null) {
			EndTime = int.Parse (obj ["e"].ToString ());
		}
	}
}
