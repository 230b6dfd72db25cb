/*
 * Tests that drive the game through Play: each one resets to a new player or a post-tutorial
 * state, runs a script of wait, screen, tap and type commands, and checks the returned text log
 * for loaded scenes and screen contents. Parallel runs are disabled so the shared static resets
 * and runs don't interleave.
 */
using System.Linq;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void NewPlayerAgreesToTheTermsAndIsAskedForACharacter()
		{
			Play.NewPlayer();
			string sOut = Play.Run( "wait 3", "screen", "tap 320 869", "wait 1", "screen", "tap 100 787", "tap 320 869", "wait 5", "screen" );
			Assert.Contains( "scene loaded : eTermsViewPopup", sOut );
			// OK without the box ticked keeps the terms up; ticked, the loading goes on to the character select.
			int iTicked = sOut.IndexOf( "scene loaded : eSelectCharacter" );
			Assert.True( iTicked > 0 );
			// Searching only after the character-select load checks the screen captured there,
			// which must show an empty text field.
			Assert.Contains( "TextField [176,886 287x54] \"\"", sOut.Substring( iTicked ) );
		}

		[Fact]
		public void NicknameMustBeGivenAndNotForbidden()
		{
			Play.NewPlayer();
			// After the first four title steps, confirm is tapped once with no nickname and once
			// with "admin" typed.
			string sOut = Play.Run( Play.ToTitle.Take( 4 ).Concat( new[] {
				"tap 320 1033", "wait 1", "screen",
				"tap 320 913", "type admin", "tap 320 1033", "wait 1", "screen" } ).ToArray() );
			Assert.DoesNotContain( "select character :", sOut );
			Assert.Contains( "\"eContainsForbidden\"", sOut );
		}

		[Fact]
		public void NewPlayerReachesTheTitleAndIsFoundOnTheNextStart()
		{
			Play.NewPlayer();
			string sFirst = Play.Run( Play.ToTitle.Concat( new[] { "screen" } ).ToArray() );
			Assert.Contains( "select character : eMyoung Angler1", sFirst );
			Assert.Contains( "scene loaded : eTitle", sFirst );

			// No NewPlayer call here, so this run starts from the player the first run left
			// behind.
			string sSecond = Play.Run( "wait 8", "screen" );
			Assert.DoesNotContain( "eTermsViewPopup", sSecond );
			Assert.DoesNotContain( "eSelectCharacter", sSecond );
			Assert.Contains( "scene loaded : eTitle", sSecond );
			Assert.Contains( "\"Lv.1 Angler1\"", sSecond );
		}

		[Fact]
		public void TitlesFishingButtonOpensTheLobbyWithTheAreaSelect()
		{
			Play.PastTutorial();
			string sOut = Play.Run( "wait 8", "tap 593 76", "wait 1", "tap 480 1075", "wait 2", "screen" );
			Assert.Contains( "scene loaded : eLobby", sOut );
			Assert.Contains( "scene loaded : eAreaSelectPopup", sOut );
		}
	}
}
