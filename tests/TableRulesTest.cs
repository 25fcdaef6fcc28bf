using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection ("Player")]
public class TableRulesTest {
	/// <summary>
	/// ResortPlayerWithOrder hides a dropped player's UserUI, so every test player needs a seat
	/// with a controller and a UserUI.
	/// </summary>
	static UserModel Seated (int uid)
	{
		GameObject seat = new GameObject ("seat" + uid);
		seat.AddComponent<IngamePlayerController> ().UserUI = new GameObject ("UserUI");
		return new UserModel { Uid = uid, PlayerUI = seat };
	}

	[Fact]
	public void ResortPlayerWithOrderKeepsTheServersTurnOrderFromThePlayerAndDropsTheOthers ()
	{
		// The order is rotated to start at this uid. 4,2,9,3,5 without 9 is 4,2,3,5, and starting
		// from 3 that gives 3,5,4,2.
		BaseGameController.myPlayer = new UserModel { Uid = 3 };
		try {
			MatchManager match = new MatchManager { GameId = 8 };
			match.ListPlayer.AddRange (new[] { 1, 2, 3, 4, 5 }.Select (Seated));
			UserModel gone = match.ListPlayer [0];
			// 9 has not joined yet: it gets no seat.
			IList order = new[] { 4, 2, 9, 3, 5 }.Select (uid => (IDictionary)new Dictionary<string, object> { { "id", uid } }).ToList ();
			match.ResortPlayerWithOrder (order);
			Assert.Equal (new[] { 3, 5, 4, 2 }, match.ListPlayer.Select (p => p.Uid));
			Assert.Equal (new[] { 0, 1, 2, 3 }, match.ListPlayer.Select (p => p.Seat));
			Assert.False (gone.PlayerUI.GetComponent<IngamePlayerController> ().UserUI.activeSelf);
		} finally {
			// The static player is cleared so that later tests in the collection do not see uid 3.
			BaseGameController.myPlayer = null;
		}
	}

	[Fact]
	public void AGameTenJoinReadsEachPlayerAndMarksTheOwner ()
	{
		MatchManager match = new MatchManager ();
		// The JSON is written with single quotes and turned into double quotes before MiniJSON
		// parses it. roomOwner_id 5 marks only the second player.
		match.pasterDataMatch ((IDictionary)MiniJSON.Json.Deserialize (("{'joinZone':10,'match_id':'7','28':100,'capacity':32,'isPlaying':false,'matchNum':0,"
			+ "'roomOwner_id':5,'82':[{'uid':4,'a':'Hà','30':900,'level':2},{'uid':5,'a':'Quân','30':800,'level':3}]}").Replace ('\'', '"')));
		Assert.Equal (new[] { "Hà", "Quân" }, match.ListPlayer.Select (p => p.UserName));
		Assert.Equal (new[] { 900L, 800L }, match.ListPlayer.Select (p => p.Money));
		Assert.Equal (new[] { false, true }, match.ListPlayer.Select (p => p.Owner));
	}

	[Fact]
	public void ACardsValueRanksAceAndTwoHighAndItsTypeOrdersTheSuits ()
	{
		CardController card = new GameObject ("card").AddComponent<CardController> ();
		// Each case is {card value, GetCardByValue, GetCardByType}. For example, value 1 ranks 14
		// and value 41 ranks 15, both above the 13 of value 13.
		int[][] cases = { new[] { 3, 3, 14 }, new[] { 12, 12, 23 }, new[] { 13, 13, 24 }, new[] { 15, 15, 13 }, new[] { 1, 14, 26 }, new[] { 16, 3, 1 }, new[] { 41, 15, 52 } };
		foreach (int[] c in cases) {
			card._cardValue = c [0];
			Assert.Equal (c [1], card.GetCardByValue ());
			Assert.Equal (c [2], card.GetCardByType ());
		}
	}

	[Fact]
	public void CheckCardPlaySoundNamesTheSoundOfAPlay ()
	{
		// Sound is switched on so that each play reaches AudioSource, and the static is reset
		// afterwards.
		BaseGameController.appConfig = new AppConfig { InGameSound = true };
		try {
			string[][] plays = { new[] { "2", "Heo" }, new[] { "28", "Heo" }, new[] { "41", "HaiCo" }, new[] { "9", "myturn" }, new[] { "3#4", "myturn" },
				new[] { "5#44#18#31", "tuquy" }, new[] { "5#6#7#8", "myturn" }, new[] { "3#4#5#6#7#8", "BoNay" } };
			foreach (string[] p in plays) {
				new MatchManager ().CheckCardPlaySound (p [0], 0);
				Assert.Equal (p [1], AudioSource.clipsPlayedAtPoint.Last ());
			}
			// With 2 as the second argument, this play names ChatNay.
			new MatchManager ().CheckCardPlaySound ("3#16#4#17#5#18", 2);
			Assert.Equal ("ChatNay", AudioSource.clipsPlayedAtPoint.Last ());
		} finally {
			BaseGameController.appConfig = null;
		}
	}
}
