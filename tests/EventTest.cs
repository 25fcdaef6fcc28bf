/*
 * Opens the events scene from the home menu and checks that the server's news items show with
 * their comments and dates.
 */
using Xunit;

[Collection ("Player")]
public class EventTest {
	[Fact]
	public void EventsListTheServerNewsWithTheirDates ()
	{
		using (GameSession game = new GameSession ()) {
			game.Register ("reader", "pw");
			game.Execute ("click OutGameAction 8");
			Assert.True (game.WaitForScene ("EventScene"));
			Assert.True (game.WaitForShow ("Event2/TxtDate [Text \"03/08/2026\"]"));
			Assert.Contains ("Event1/TxtComment [Text \"Nạp thẻ lần đầu tặng thêm 10%.\"]", game.Execute ("show"));
		}
	}
}
