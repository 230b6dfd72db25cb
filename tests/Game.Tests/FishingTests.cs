using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	// Fishing from the lobby, played by a hand that reads the screen before it acts:
	// the bite comes after a random wait, so the hook is tapped when PERFECT shows.
	public class FishingTests
	{
		internal class Hand : IDisposable
		{
			readonly Process pProcess_;
			int iMark_;

			// A player past the treasure tutorial (or, with false, the saved player as it is), from the title to the
			// lobby with the area popup open; with sLocale, on a device set to that locale.
			public Hand( bool bPastTutorial = true, string sLocale = null )
			{
				if( bPastTutorial )
					Play.PastTutorial();
				ProcessStartInfo pInfo = new ProcessStartInfo( "dotnet", "\"" + typeof( Host.Program ).Assembly.Location + "\"" );
				if( sLocale != null )
					pInfo.Environment["LC_ALL"] = sLocale;
				pInfo.RedirectStandardInput = pInfo.RedirectStandardOutput = pInfo.RedirectStandardError = true;
				pInfo.WorkingDirectory = Path.GetDirectoryName( typeof( Host.Program ).Assembly.Location );
				pProcess_ = Process.Start( pInfo );
				pProcess_.BeginErrorReadLine();
				Assert.Contains( "scene loaded : eAreaSelectPopup", Do( "wait 8", "tap 593 76", "wait 1", "tap 480 1075", "wait 2" ) );
			}

			// Runs the commands, then returns what they printed and the screen.
			public string Do( params string[] pCommands )
			{
				string sMark = "mark" + ++iMark_;
				foreach( string s in pCommands.Concat( new[] { "screen", sMark } ) )
					pProcess_.StandardInput.WriteLine( s );
				List<string> pLines = new List<string>();
				string sLine;
				while( ( sLine = pProcess_.StandardOutput.ReadLine() ) != null && sLine != "unknown command: " + sMark )
					pLines.Add( sLine );
				return string.Join( "\n", pLines );
			}

			// Enters the area shown in the area popup; fishing waits for the first tap.
			public string Enter()
			{
				string s = Do( "tap 320 881", "wait 8" );
				Assert.Contains( "set fishingstate : eEnter", s );
				return s;
			}

			// Taps to cast (past the first-cast tip), pulls back and flicks up; returns when the fish
			// bites, or after the commands given for while the float is out.
			public string Cast( params string[] pWhileWaiting )
			{
				if( Do( "tap 320 600", "wait 1" ).Contains( "eTipConfigPopup" ) )
					Do( "tap 317 815", "wait 1", "tap 320 600", "wait 1" );
				string s = Do( "drag 320 400 320 800 0.5", "drag 320 800 320 300 0.1" ) + Do( pWhileWaiting );
				for( int i = 0; i < 150 && pWhileWaiting.Length == 0 && !s.Contains( "eHooking" ); i++ )
					s += Do( "wait 0.1" );
				return s;
			}

			// Taps when the float shows PERFECT, then reels by holding until the fish is landed.
			public string Catch()
			{
				string s = Cast();
				for( int i = 0; i < 60 && !s.Contains( "PERFECT_on" ); i++ )
					s = Do( "wait 0.1" );
				s = Tip( Do( "tap 320 600" ) );
				for( int i = 0; i < 200 && !s.Contains( "eSuccess" ) && !s.Contains( "eRunaway" ); i++ )
					s = Tip( Do( "hold 320 600 0.5" ) );
				Assert.Contains( "set fishingstate : eSuccess", s );
				return Popups( Do( "wait 8" ) );
			}

			// Casts and leaves the bite unhooked until the failed popup opens.
			public string Miss()
			{
				string s = Cast();
				for( int i = 0; i < 100 && !s.Contains( "eFailedPopup" ); i++ )
					s += Do( "wait 0.1" );
				return s;
			}

			// A fishing tip opens its button after 3 s.
			public string Tip( string s )
			{
				return s.Contains( "scene loaded : eTutorial" ) ? s + Do( "wait 3.5", "tap 293 1093", "wait 1" ) : s;
			}

			// Closes the offers that come over the result or the failed popup (shop offer, reward box).
			public string Popups( string s )
			{
				for( int i = 0; i < 3; i++ )
				{
					Match m = Regex.Match( s, @"scene loaded : (eShopBuyPopup|eGetRewardPopup)[\s\S]*$" );
					if( !m.Success )
						break;
					s = Do( "wait 1" );
					string sButton = m.Groups[1].Value == "eShopBuyPopup" ? Regex.Match( s, @"Button \[551,(\d+) 84x84\]" ).Value
						: Regex.Matches( s, @"Button \[\d+,\d+ \d+x\d+\]" ).Last().Value;
					s = Do( "tap " + Center( sButton ), "wait 1" );
				}
				return s;
			}

			public void Dispose()
			{
				pProcess_.StandardInput.WriteLine( "quit" );
				pProcess_.WaitForExit();
			}
		}

		// The middle of the rect of a screen line.
		static string Center( string sLine )
		{
			Match m = Regex.Match( sLine, @"\[(\d+),(\d+) (\d+)x(\d+)\]" );
			int[] v = Enumerable.Range( 1, 4 ).Select( i => int.Parse( m.Groups[i].Value ) ).ToArray();
			return ( v[0] + v[2] / 2 ) + " " + ( v[1] + v[3] / 2 );
		}

		// The text of the last label at the rect's top-left corner.
		internal static string Label( string s, string sAt )
		{
			return Regex.Matches( s, @"Label \[" + sAt + @" [^\]]*\] ""(.*)""" ).Last().Groups[1].Value;
		}

		internal static int Gold( string s )
		{
			return int.Parse( Label( s, "0,74" ).Replace( ",", "" ) );
		}

		[Fact]
		public void ACaughtFishIsKeptDeliveredForGoldAndTheAnglerLeaves()
		{
			using( Hand h = new Hand() )
			{
				h.Enter();
				int iGold = Gold( h.Do() );
				string s = h.Catch();
				string sLength = Label( s, "141,832" );
				Assert.Matches( @"^\d+ Exp$", Label( s, "141,917" ) );
				s = h.Do( "tap 471 1074", "wait 2" );
				Assert.Contains( "set fishingstate : eStandby", s );
				Assert.True( Gold( s ) > iGold, "a new fish pays its catch gold" );
				iGold = Gold( s );

				s = h.Do( "tap 65 188", "wait 2" );
				Assert.Contains( "scene loaded : eNet", s );
				Assert.Equal( sLength.Replace( " ", "" ), Label( s, "273,354" ) );
				h.Do( "tap 60 346", "wait 0.5" );
				s = h.Do( "tap 165 958", "wait 1" );
				int iDelivery = int.Parse( Regex.Match( s, @"\\n\\n(\d+) gold" ).Groups[1].Value );
				s = h.Do( "tap 320 782", "wait 3" );
				Assert.Equal( iGold + iDelivery, Gold( s ) );
				Assert.Contains( "text_nofish_inthisnet", s );

				h.Do( "back", "wait 2" );
				s = h.Do( "tap 586 1075", "wait 1" );
				Assert.Contains( "scene loaded : eFishingExitPopup", s );
				s = h.Do( "tap 501 703", "wait 10" );
				Assert.Contains( "scene loaded : eLobby", s );
			}
		}

		// The game's data write decimals with a point; a device whose locale writes them with a comma reads them alike.
		[Fact]
		public void OnADeviceWithACommaDecimalLocaleTheFishIsCaught()
		{
			using( Hand h = new Hand( true, "de_DE.UTF-8" ) )
			{
				h.Enter();
				Assert.Contains( "scene loaded : eResultPopup", h.Catch() );
			}
		}

		[Fact]
		public void ACastCostsAHookALockedFishStaysOutOfTheSelectionAndAReleasedOneGivesItsBuff()
		{
			using( Hand h = new Hand() )
			{
				int iHP = int.Parse( Label( h.Enter(), "331,10" ) );
				string sFish = Regex.Match( Label( h.Catch(), "0,770" ), @"^\S+" ).Value;
				// the cast cost a hook
				Assert.StartsWith( ( iHP - 1 ) + " (", Label( h.Do( "tap 471 1074", "wait 2" ), "331,10" ) );
				h.Do( "tap 65 188", "wait 2" );
				string s = h.Do( "tap 561 346", "wait 0.5", "tap 60 258", "wait 0.5" );
				Assert.Contains( "Box [20,294 600x104]", s );
				Assert.Equal( "0", Label( s, "398,733" ) );
				s = h.Do( "tap 561 346", "wait 0.5", "tap 60 346", "wait 0.5" );
				Assert.NotEqual( "0", Label( s, "398,733" ) );
				s = h.Do( "tap 475 958", "wait 2" );
				Assert.Contains( "text_nofish_inthisnet", s );
				Assert.EndsWith( sFish + "+1</color>", Label( s, "298,239" ) );
			}
		}

		[Fact]
		public void APausedCastGoesOnAndAPotionBoughtAtItsSlotIsUsedInTheFight()
		{
			using( Hand h = new Hand() )
			{
				h.Enter();
				// Back opens the exit menu, and Back again closes it.
				Assert.Contains( "\"text_exit_menu\"", h.Do( "back", "wait 1" ) );
				Assert.DoesNotContain( "\"text_exit_menu\"", h.Do( "back", "wait 1" ) );
				h.Do( "tap 589 321", "wait 1", "tap 320 777", "wait 1" );
				Assert.Equal( "x1", Label( h.Do( "tap 320 739", "wait 2" ), "548,280" ) );
				// The home key while the float is out: the pause popup, then on with fishing.
				string s = h.Cast( "pause", "wait 1", "resume", "wait 1" );
				Assert.Contains( "scene loaded : eFishingPausePopup", s );
				s = h.Do( "tap 320 589", "wait 0.5" );
				for( int i = 0; i < 200 && !s.Contains( "PERFECT_on" ); i++ )
					s = h.Do( "wait 0.1" );
				h.Tip( h.Do( "tap 320 600", "hold 320 600 0.3" ) );
				s = h.Do( "tap 589 321", "wait 0.5" );
				Assert.Equal( "x0", Label( s, "548,280" ) );
				Assert.Contains( "+30%", Label( s, "0,354" ) );
			}
		}

		[Fact]
		public void AFishNotHookedRunsAway()
		{
			using( Hand h = new Hand() )
			{
				h.Enter();
				Assert.Contains( "set fishingstate : eRunaway", h.Miss() );
				Assert.Equal( "text_eHookingTimeout", Label( h.Do( "wait 3" ), "313,917" ) );
			}
		}

		// Misses the bite of a big fish; returns what came from entering until 4 s after the failed popup.
		static string ABigFishFails( Hand h, params string[] pBefore )
		{
			return DrinkReleasePotion( h, pBefore ) + h.Miss() + h.Do( "wait 4" );
		}

		// From the lobby, after the commands given: buys the release potion (shop, etc tab; it makes the
		// next fish big, which a player below level 4 gets no other way), enters kr_01 and drinks it.
		internal static string DrinkReleasePotion( Hand h, params string[] pBefore )
		{
			h.Do( new[] { "back", "wait 2" }.Concat( pBefore ).Concat( new[] { "tap 160 1075", "wait 2", "tap 586 785", "wait 1" } )
				.Concat( Enumerable.Repeat( new[] { "drag 500 911 100 911 0.5", "wait 1" }, 3 ).SelectMany( p => p ) ).ToArray() );
			Assert.Equal( "potion_07", Label( h.Do( "tap 374 911", "wait 1", "tap 374 911", "wait 1" ), "235,414" ) );
			h.Do( "tap 320 777", "wait 1", "tap 320 739", "wait 1", "back", "wait 2", "tap 480 1075", "wait 2" );
			return h.Enter() + h.Do( "tap 589 597", "wait 1", "tap 184 801", "wait 1" );
		}

		[Fact]
		public void ALostBigFishIsRetriedForCashAndBitesAgain()
		{
			using( Hand h = new Hand() )
			{
				string s = ABigFishFails( h );
				Assert.Contains( "scene loaded : eRetryPopup", s );
				Assert.Equal( "2", Label( s, "435,642" ) );
				s = h.Do( "tap 320 739", "wait 1", "tap 538 1064", "wait 2" );
				Assert.Equal( "8", Label( s, "252,74" ) );
				Assert.StartsWith( "eBig ", Label( s, "0,836" ) );
				// No potion now: only the retried fish is big enough to be offered again.
				Assert.Contains( "scene loaded : eRetryPopup", h.Miss() + h.Do( "wait 4" ) );
			}
		}

		[Fact]
		public void WithoutTheCashNoRetryIsOffered()
		{
			using( Hand h = new Hand() )
			{
				// All 10 cash for 1,000 gold (cash shop from the top bar).
				string s = ABigFishFails( h, "tap 142 101", "wait 1", "tap 139 505", "wait 1", "tap 320 739", "wait 1", "tap 320 739", "wait 1", "tap 320 739", "wait 1", "back", "wait 2" );
				Assert.Equal( "0", Label( s, "252,74" ) );
				s += h.Popups( s ) + h.Do( "wait 4" );
				Assert.DoesNotContain( "eRetryPopup", s );
				Assert.Equal( "text_retry", Label( s, "466,1022" ) );
			}
		}

		// From the lobby's area popup to the treasure island's (the pt map, right of the lobby's map).
		static readonly string[] TreasureIsland = { "tap 593 226", "wait 1", "drag 600 500 100 500 0.5", "wait 1", "tap 343 543", "wait 1",
			"tap 343 543", "wait 2" };

		// The treasure island: the event fish (a wait before the cast picks it) gets its result popup with keep and release,
		// and is kept in the keepnet.
		[Fact]
		public void TheTreasureIslandsEventFishIsKept()
		{
			using( Hand h = new Hand() )
			{
				string s = h.Do( TreasureIsland );
				Assert.Equal( "宝藏岛", Label( s, "45,316" ) );
				h.Enter();
				h.Do( "wait 0.4" );
				s = h.Catch();
				Assert.Contains( "\"金鲤鱼\"", s );
				Assert.DoesNotContain( "Exception", s );
				Assert.Contains( "Button [323,1032 297x84]", s );
				string sLength = Regex.Match( s, @"""(\d+\.\d+) cm""" ).Groups[1].Value;
				Assert.Contains( "\"" + sLength + "cm\"", h.Do( "tap 471 1074", "wait 3", "tap 65 188", "wait 2" ) );
			}
		}

		// After the event fish is released (the treasure island), a fish of another kind asks first: no leaves its result
		// popup, yes releases it, and its release buff replaces the other's.
		[Fact]
		public void AFishOfAnotherKindThanTheReleasedOneIsReleasedOnYes()
		{
			using( Hand h = new Hand() )
			{
				h.Do( TreasureIsland );
				h.Enter();
				h.Do( "wait 0.4" );
				Assert.Contains( "\"金鲤鱼\"", h.Catch() );
				Assert.Contains( "\"金鲤鱼+1\"", h.Do( "tap 168 1074", "wait 2" ) );
				string sFish = Label( h.Catch(), "0,770" );
				Assert.NotEqual( "金鲤鱼", sFish );
				Assert.Contains( "\"eDifferentFishWarning\"", h.Do( "tap 168 1074", "wait 2" ) );
				string s = h.Do( "tap 455 737", "wait 2" );
				Assert.DoesNotContain( "\"eDifferentFishWarning\"", s );
				Assert.Contains( "\"text_button_tokeepnet\"", s );
				s = h.Do( "tap 168 1074", "wait 2", "tap 185 737", "wait 2" );
				Assert.Contains( "Label [2,210 126x16] \"" + sFish + "+1\"", s );
				Assert.DoesNotContain( "cm\"", h.Do( "tap 65 188", "wait 2" ) );
			}
		}

		[Fact]
		public void AreasRefuseAPlayerWithoutTheLevelTheBoatOrTheVIPGrade()
		{
			using( Hand h = new Hand() )
			{
				string s = h.Do( "tap 605 550", "wait 1" );
				Assert.Equal( "Lv.5 text_enter", Label( s, "56,834" ) );
				Assert.DoesNotContain( "Button [55,834 532x94]", s );
				s = h.Do( "tap 605 550", "wait 1" );
				Assert.Contains( "<color=#d70000ff>ship_01</color>", s );
				// The refusal opens after the area popup closes.
				s = h.Do( "tap 320 881", "wait 1", "tap 593 226", "wait 1" );
				Assert.Contains( "scene loaded : eShopBuyPopup", s );
				Assert.Equal( "2,000", Label( s, "486,642" ) );
				s = h.Do( "tap " + Center( Regex.Match( s, @"Button \[551,(\d+) 84x84\]" ).Value ), "wait 1", "tap 480 1075", "wait 2" );
				s = h.Do( "tap 605 550", "wait 1", "tap 605 550", "wait 1", "tap 605 550", "wait 1", "tap 320 881", "wait 1", "tap 593 226", "wait 1" );
				Assert.Contains( "scene loaded : eWarningPopup", s );
				Assert.Contains( "eNotEnoughVIPGradeArea", s );
			}
		}
	}
}
