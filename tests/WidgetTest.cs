/*
 * Checks single scene components in the running player, each test starting a fresh GameSession at
 * the login scene and building its objects on the engine thread. On runs a function there and
 * hands the result back, and Field reads a component's private field by reflection. The tests let
 * frames pass with the session's wait command before reading state again, and compare against
 * ranges where timing can vary.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene widgets doing their jobs in the running player: where a scene of the game places one
// (a table seat, the home's mini-game launcher) through that caller, else on an object of its own.
[Collection ("Player")]
public class WidgetTest {
	/// <summary>
	/// Runs f on the engine thread through Player.Run and returns what it produced, so callers can
	/// read scene state from the test thread.
	/// </summary>
	static T On<T> (Func<T> f)
	{
		T v = default (T);
		Player.Run (() => v = f ());
		return v;
	}

	/// <summary>
	/// Reads an instance field, public or not, by name; GetField returns null for an unknown name,
	/// so a misspelt name throws on GetValue.
	/// </summary>
	static object Field (object o, string name)
	{
		return o.GetType ().GetField (name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue (o);
	}

	/// <summary>
	/// The caller owns the returned session and must dispose it; the test fails here if the login
	/// scene never appears.
	/// </summary>
	static GameSession AtLogin ()
	{
		GameSession game = new GameSession ();
		Assert.True (game.WaitForScene ("LoginScene"));
		return game;
	}

	[Fact]
	public void ASeatsTurnRingCountsDown ()
	{
		using (GameSession game = AtLogin ()) {
			IngamePlayerController seat = On (() => {
				// Sets the app's game id before the seat prefab is created and its turn countdown
				// started.
				BaseGameController.appConfig.gameID = 1;
				IngamePlayerController s = ((GameObject)UnityEngine.Object.Instantiate (Resources.Load ("UI/Player"))).GetComponent<IngamePlayerController> ();
				s.PlayerThingking (true);
				return s;
			});
			GameObject ring = (GameObject)Field (seat, "TimeCounter");
			game.Execute ("wait 1.5");
			float fill = On (() => ring.GetComponent<Image> ().fillAmount);
			// After 1.5 s the ring's fillAmount must already have dropped into 0.8 to 0.95.
			Assert.InRange (fill, 0.8f, 0.95f);
			Player.Run (() => seat.PlayerThingking (false));
			// Ending the turn hides the ring at once, with no wait between.
			Assert.False (ring.activeSelf);
		}
	}

	[Fact]
	public void TheMarqueeWrapsToTheRightEdge ()
	{
		using (GameSession game = AtLogin ()) {
			GameObject text = On (() => {
				GameObject parent = new GameObject ("Marquee");
				((RectTransform)parent.transform).sizeDelta = new Vector2 (400, 50);
				GameObject t = new GameObject ("Text");
				t.transform.SetParent (parent.transform);
				((RectTransform)t.transform).sizeDelta = new Vector2 (150, 50);
				// Starts 25 to the right of the wrap point given below, so the wrap happens within
				// the half-second wait.
				t.transform.localPosition = new Vector3 (-250, 0, 0);
				t.AddComponent<TextScroll> ().parent = parent;
				return t;
			});
			game.Execute ("wait 0.5");
			// Past the parent's left edge (x -275) it jumps to 275 and goes on left.
			Assert.InRange (On (() => text.transform.localPosition.x), 150f, 275f);
		}
	}

	[Fact]
	public void TheGradientColoursAMeshTopToBottom ()
	{
		using (GameSession game = AtLogin ()) {
			List<UIVertex> quad = new List<UIVertex> ();
			// Six vertices form two triangles spanning y 0 to 40, all with red 9 before the
			// Gradient recolours them by height.
			foreach (float y in new[] { 0f, 40f, 40f, 40f, 10f, 0f }) {
				quad.Add (new UIVertex { position = new Vector3 (0, y, 0), color = new Color32 (9, 9, 9, 255) });
			}
			VertexHelper mesh = new VertexHelper ();
			mesh.AddUIVertexTriangleStream (quad);
			// ModifyMesh runs on the engine thread against a helper built on the test thread.
			Player.Run (() => new GameObject ("Title").AddComponent<Gradient> ().ModifyMesh (mesh));
			UIVertex v = new UIVertex ();
			mesh.PopulateUIVertex (ref v, 1);
			Assert.Equal (255, v.color.r);
			mesh.PopulateUIVertex (ref v, 0);
			Assert.Equal (0, v.color.r);
			mesh.PopulateUIVertex (ref v, 4);
			// Vertex 4 sits at y 10, a quarter of the way up: 0.25 × 255 = 63.75, stored as 63.
			Assert.Equal (63, v.color.r);
		}
	}

	[Fact]
	public void TheSoundButtonTogglesTheSoundSetting ()
	{
		using (GameSession game = AtLogin ()) {
			SpriteRenderer icon = On (() => {
				GameObject b = new GameObject ("sound_button");
				b.AddComponent<ButtonController> ();
				return b.AddComponent<SpriteRenderer> ();
			});
			// The click arrives as OnMouseDown, which Execute names in its reply; the first click
			// turns sound off and swaps the icon.
			Assert.Contains ("OnMouseDown", game.Execute ("click sound_button"));
			// Reading with default 1 means a missing key would count as on.
			Assert.Equal (0, On (() => PlayerPrefs.GetInt ("sound", 1)));
			Assert.Equal ("off_sound", icon.sprite.name);
			game.Execute ("click sound_button");
			Assert.Equal (1, On (() => PlayerPrefs.GetInt ("sound", 1)));
			Assert.Equal ("on_sound", icon.sprite.name);
		}
	}

	[Fact]
	public void TheCloseButtonRemovesItsPopup ()
	{
		using (GameSession game = AtLogin ()) {
			GameObject popup = On (() => {
				GameObject p = new GameObject ("PopupRule");
				GameObject close = new GameObject ("close_button");
				close.transform.SetParent (p.transform);
				close.AddComponent<ButtonController> ();
				return p;
			});
			// The object's name picks the ButtonController's action, as with sound_button and
			// vongquay.
			game.Execute ("click close_button");
			// Unity destroys objects at the end of the frame, hence the short wait; its == null is
			// true for a destroyed object.
			game.Execute ("wait 0.1");
			Assert.True (On (() => popup == null));
		}
	}

	[Fact]
	public void TheWheelButtonOpensTheLuckySpin ()
	{
		using (GameSession game = AtLogin ()) {
			Player.Run (() => new GameObject ("vongquay").AddComponent<ButtonController> ());
			game.Execute ("click vongquay");
			Assert.True (game.WaitForScene ("LuckySpinScene"));
		}
	}

	[Fact]
	public void ASeatShowsItsHandTypeLabel ()
	{
		using (GameSession game = AtLogin ()) {
			Player.Run (() => ((GameObject)UnityEngine.Object.Instantiate (Resources.Load ("UI/Player"))).GetComponent<IngamePlayerController> ().TLMNEndRank (100));
			Assert.True (game.WaitForShow ("CardType/ImgCardType [Image thang_trang]"));
		}
	}

	[Fact]
	public void AChipFliesToItsSpotAndACancelledBetReturnsIt ()
	{
		using (GameSession game = AtLogin ()) {
			ChipMoveController chip = On (() => new GameObject ("Chip").AddComponent<ChipMoveController> ());
			// From the origin to x 120; half a second later it must sit exactly at 120, so the
			// move is over by then.
			Player.Run (() => chip.moveChipFromPointToPoint (Vector3.zero, new Vector3 (120, 0, 0), 7));
			game.Execute ("wait 0.5");
			Assert.Equal (120f, On (() => chip.transform.position.x));
			// Cancelling with null must destroy the chip within half a second.
			Player.Run (() => chip.CancelBet (null));
			game.Execute ("wait 0.5");
			Assert.True (On (() => chip == null));
		}
	}

	[Fact]
	public void TheCarouselSnapsToTheButtonNearestTheCentre ()
	{
		using (GameSession game = AtLogin ()) {
			ScrollRectSnap_Auto snap = On (() => {
				// Buttons are laid 300 apart from x 0 and the panel offset to -250, so button 0 is
				// 250 from the centre and button 2 350.
				ScrollRectSnap_Auto s = ((GameObject)UnityEngine.Object.Instantiate (Resources.Load ("UI/Banner"))).GetComponent<ScrollRectSnap_Auto> ();
				for (int i = 0; i < s.bttn.Length; i++) {
					s.bttn [i].transform.SetParent (s.panel, false);
					s.bttn [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (300 * i, 0);
				}
				s.panel.anchoredPosition = new Vector2 (-250, 0);
				return s;
			});
			game.Execute ("wait 1");
			// Button 1 (at 50 from the centre) is the nearest: the panel eases from -250 toward -300.
			Assert.InRange (On (() => snap.panel.anchoredPosition.x), -300f, -255f);

			// While the player drags, the panel stays where the drag puts it; released, it snaps again.
			Player.Run (() => {
				snap.StartDrag ();
				snap.panel.anchoredPosition = new Vector2 (-550, 0);
			});
			game.Execute ("wait 0.5");
			// Exact equality: no easing moves the panel while the drag lasts.
			Assert.Equal (-550f, On (() => snap.panel.anchoredPosition.x));
			Player.Run (() => snap.EndDrag ());
			game.Execute ("wait 1");
			// Button 2 (at 50 from the centre) is the nearest now: the panel eases toward -600.
			Assert.InRange (On (() => snap.panel.anchoredPosition.x), -600f, -555f);
		}
	}

	[Fact]
	public void TheScaleAndFpsWidgetsHoldTheScaleAndDrawTheFrameRate ()
	{
		using (GameSession game = AtLogin ()) {
			GameObject board = On (() => {
				GameObject b = new GameObject ("Board");
				// Scale starts at 2,2,2; after the test resets it to one, x and y must be back at
				// 2 while z keeps the 1 set.
				b.transform.localScale = new Vector3 (2, 2, 2);
				b.AddComponent<ScaleUIWithScreen> ();
				b.AddComponent<FPSDisplay> ();
				return b;
			});
			game.Execute ("wait 0.2");
			Player.Run (() => board.transform.localScale = Vector3.one);
			// Waiting for the FPS label also lets frames pass before the scale is read.
			Assert.True (game.WaitForShow (" fps)\""));
			Assert.Equal ("2,2,1", On (() => board.transform.localScale.x + "," + board.transform.localScale.y + "," + board.transform.localScale.z));
		}
	}
}
