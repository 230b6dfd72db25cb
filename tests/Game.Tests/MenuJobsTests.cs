using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
	// Fishbook, ranking, rally, options and tutorials.
	public class MenuJobsTests
	{
		const string Next = "tap 293 1093", Cast = "drag 320 300 320 800 1", Flick = "drag 320 800 320 200 0.1";

		// A new player from the terms through the whole treasure tutorial (3 scripted catches, enchant,
		// reward box, newbie shop, daily reward, quest 1) to the title with free bars.
		internal static readonly string[] Tutorial = Play.Seq( Play.ToTitle, "wait 1", "tap 320 959", "wait 8", "tap 320 568",
			Play.Rep( 3, "wait 1", Next ), "wait 7", Next, "wait 1", Cast, "wait 3", Play.Rep( 2, Cast, "wait 2" ), Cast, Flick, "wait 13",
			Next, "wait 1", Next, "wait 8", Next, "wait 3", Play.Rep( 40, "tap 320 600", "wait 0.1" ), "wait 2",
			Play.Rep( 8, Next, "wait 1" ), "wait 5", Next, "wait 1", "hold 320 600 15", "wait 3", Next, "wait 4", Next, "wait 4", Next,
			"wait 10", "tap 471 1074", "wait 3", "tap 320 959", "wait 2", "tap 320 568", "wait 1", Cast, Flick, "wait 4",
			Play.Rep( 80, "hold 320 600 0.2" ), "wait 4", "tap 471 1074", "wait 3", "tap 320 959", "wait 3",
			"tap 145 691", "wait 3", "tap 320 242", "wait 2", "tap 320 745", "wait 2", "tap 437 833", "wait 7", "tap 320 982",
			"wait 3", "tap 593 84", "wait 3", "tap 586 169", "wait 4", "tap 320 959", "wait 2", "tap 320 568", "wait 1", Cast, Flick,
			"wait 4", Play.Rep( 80, "hold 320 600 0.2" ), "wait 1", "drag 320 300 320 800 0.05", "wait 1", "drag 320 800 320 300 0.05",
			"wait 1", Play.Rep( 100, "hold 320 600 0.2" ), "wait 2", "tap 320 767", "wait 2", "tap 471 1074", "wait 3", "tap 320 1031",
			"wait 3", "tap 320 767", "wait 3", "tap 160 1075", "wait 3", "tap 560 770", "wait 2", "tap 62 948", "wait 2",
			"tap 184 801", "wait 3", "tap 185 737", "wait 4", "tap 320 821", "wait 4", "tap 320 767", "wait 3", "tap 586 169",
			"wait 8", "screen", "tap 320 1011", "wait 2", "tap 593 184", "wait 2", "tap 185 792", "wait 3", "tap 320 767", "wait 2",
			"tap 320 811", "wait 2", "tap 320 767", "wait 1", "tap 320 811", "wait 2", "tap 593 76", "wait 2" );

		// After the tutorial: the first catch (Play.Catch); the material offer over the result is closed and the carp
		// kept in the keepnet.
		static readonly string[] FirstCatch = Play.Seq( Tutorial, Play.Catch, "screen", "tap 593 368", "wait 1", "tap 471 1074", "wait 3" );

		// A later start: the title, with quest 1's popup closed; then the menu.
		static readonly string[] ToMenu = { "wait 8", "tap 593 76", "wait 1", "tap 53 1075", "wait 2" };

		[Fact]
		public void TreasureTutorialEndsOnceAndStaysDone()
		{
			Play.NewPlayer();
			string sOut = Play.Run( Tutorial );
			Assert.Contains( "treasure_tutorial_eTutorialDidOpenBox_title", sOut );
			string sAgain = Play.Run( "wait 8", "tap 593 76", "wait 1", "screen" );
			Assert.DoesNotContain( "eTreasureTutorialPopup", sAgain );
			Assert.Contains( "Button [320,1015 320x121]", sAgain );
		}

		[Fact]
		public void OptionsAreKeptAcrossStarts()
		{
			Play.NewPlayer();
			// Sound, vibration and notifications off, water quality low; in the tips (help) the fighting tip,
			// shown in the tutorial, on and off again.
			Play.Run( Play.Seq( Tutorial, "tap 53 1075", "wait 2", "tap 121 885", "wait 1",
				"tap 221 269", "tap 499 269", "tap 221 343", "tap 139 422", "wait 1",
				"tap 185 949", "wait 1", "tap 320 520", "wait 1", "tap 320 520", "wait 1" ) );
			string sOut = Play.Run( Play.Seq( ToMenu, "tap 121 885", "wait 1", "screen", "tap 185 949", "wait 1", "screen" ) );
			Assert.Contains( "Texture [235,485 170x70] UI/btn/a_04", sOut );
			// The thumb covers the side opposite the setting: at ON (x 129/407) the option is off.
			Assert.Contains( "Box [129,242 99x54]", sOut );
			Assert.Contains( "Box [407,242 99x54]", sOut );
			Assert.Contains( "Box [129,316 99x54]", sOut );
			Assert.Contains( "Texture [54,390 170x64] UI/btn/c_01", sOut );
		}

		[Fact]
		public void CatchFillsRankingAndFishbookAcrossStarts()
		{
			Play.NewPlayer();
			Assert.Contains( "scene loaded : eResultPopup", Play.Run( FirstCatch ) );
			// Ranking: the length king (best catch), then total points and count.
			string sRanking = Play.Run( Play.Seq( ToMenu, "tap 121 694", "wait 2", "screen", "tap 320 360", "wait 1", "screen",
				"tap 519 360", "wait 1", "screen", "tap 183 169", "wait 1", "screen" ) );
			Assert.Contains( "Label [199,476 420x22] \"鲤鱼 24text_rank_point\"", sRanking );
			Assert.Contains( "Label [199,476 420x22] \"24text_rank_point\"", sRanking );
			Assert.Contains( "Label [199,476 420x22] \"1text_rank_count\"", sRanking );
			// The title's tip button: the ranking's page tip.
			Assert.Contains( "\"tip_rank_title\"", sRanking );
			// Fishbook: the carp fills one place in each of the 3 kr sets that list it (of 18 in the 5 kr sets).
			string sBook = Play.Run( Play.Seq( ToMenu, "tap 519 502", "wait 2", "screen" ) );
			Assert.Contains( "<color=#e65f16ff>3</color><color=#333333ff> / 18)", sBook );
		}

		// A time zone whose clock is iMinutes ahead of UTC, for the start program's TZ: a TZif file with that one offset.
		static string Zone( int iMinutes )
		{
			string sPath = Path.Combine( Path.GetTempPath(), "utc" + iMinutes + ".tzif" );
			using( BinaryWriter w = new BinaryWriter( File.Create( sPath ) ) )
			{
				w.Write( Encoding.ASCII.GetBytes( "TZif" ) );
				w.Write( new byte[16] );
				foreach( int i in new[] { 0, 0, 0, 0, 1, 4, iMinutes * 60 } )
					w.Write( BinaryPrimitives.ReverseEndianness( i ) );
				w.Write( new byte[2] );
				w.Write( Encoding.ASCII.GetBytes( "UTC\0" ) );
			}
			return sPath;
		}

		[Fact]
		public void RallyFishCaughtInRallyTimeIsRewardedOnceOnALaterDay()
		{
			Play.NewPlayer();
			// The rally runs 20:00-21:00: a zone where it is 20:05 now, from the tutorial on (the player's days
			// follow that clock). Rally day = days since 2013-01-01 06:00 + 1; rally_01's fish is the carp on
			// odd days (day % 30 + 1), the crucian carp on even ones.
			DateTime pNow = DateTime.UtcNow;
			int iRally = 20 * 60 + 5 - pNow.Hour * 60 - pNow.Minute;
			if( iRally > 14 * 60 )
				iRally -= 24 * 60;
			int iDay = (int)( pNow.AddMinutes( iRally ) - new DateTime( 2013, 1, 1, 6, 0, 0 ) ).TotalDays + 1;
			bool bCarp = ( iDay % 30 + 1 ) % 2 == 1;
			try
			{
				Environment.SetEnvironmentVariable( "TZ", Zone( iRally ) );
				Play.Run( Tutorial );
				string sCatch = Play.Run( Play.Seq( "wait 8", "tap 593 76", "wait 1", "tap 480 1075", "wait 3", "tap 320 881",
					bCarp ? "wait 11" : "wait 10", "tap 320 568", "wait 1", Cast, Flick, bCarp ? "wait 10" : "wait 7.3333",
					"tap 320 600", Play.Rep( 8, "hold 320 600 0.3" ), Next, Play.Rep( 19, "hold 320 600 0.3" ), "wait 5", "screen" ) );
				Assert.Contains( bCarp ? "\"鲤鱼\"" : "\"鲫鱼\"", sCatch );
				// Another rally day (05:05, or the next morning at 06:05 after the new day's rewards): the title
				// shows the result (the reward mailbox opens over it), whose result button opens the rally with
				// today's rally popup.
				bool bBefore = iRally >= 3 * 60;
				Environment.SetEnvironmentVariable( "TZ", Zone( bBefore ? iRally - 15 * 60 : iRally + 10 * 60 ) );
				string[] pNewDay = bBefore ? new string[0] : new[] { "tap 320 767", "wait 2", "tap 320 811", "wait 2",
					"tap 320 767", "wait 1", "tap 320 811", "wait 2" };
				string sResult = Play.Run( Play.Seq( "wait 8", pNewDay, "screen", "tap 586 169", "wait 2", "screen", "tap 185 969", "wait 2" ) );
				Assert.Contains( "目标鱼种：" + ( bCarp ? "鲤鱼" : "鲫鱼" ), sResult );
				Assert.Contains( "比赛第1名奖励", sResult );
				Assert.Contains( "scene loaded : eRallyTodayPopup", sResult );
				Assert.DoesNotContain( "eRallyResultPopup", Play.Run( "wait 8" ) );
			}
			finally
			{
				Environment.SetEnvironmentVariable( "TZ", null );
			}
		}

		// The release potion's big crucian carp (a second's wait before the cast picks that fish): on its
		// page in the fishbook (fishing bar button) the big mark pays the big size's reward once.
		[Fact]
		public void ABigCatchPaysItsFishbookSizeRewardOnce()
		{
			using( FishingTests.Hand h = new FishingTests.Hand() )
			{
				FishingTests.DrinkReleasePotion( h );
				h.Do( "wait 1" );
				Assert.Contains( "Label [0,770 615x42] \"鲫鱼\"", h.Catch() );
				int iGold = FishingTests.Gold( h.Do( "tap 471 1074", "wait 3", "tap 373 1075", "wait 3", "tap 132 470", "wait 2" ) );
				string s = h.Do( "tap 556 520", "wait 1" );
				Assert.Contains( "Label [177,450 122x25] \"text_reward_eBig\"", s );
				Assert.Contains( "Label [177,475 122x25] \"200 gold\"", s );
				Assert.Equal( iGold + 200, FishingTests.Gold( s ) );
				s = h.Do( "tap 320 801", "wait 1", "tap 556 520", "wait 1" );
				Assert.DoesNotContain( "eFishbookRewardPopup", s );
				Assert.Equal( iGold + 200, FishingTests.Gold( s ) );
			}
			string sLater = Play.Run( Play.Seq( ToMenu, "tap 519 502", "wait 2", "tap 400 450", "wait 2", "tap 400 440", "wait 2",
				"tap 132 470", "wait 2", "tap 556 520", "wait 1" ) );
			Assert.Contains( "scene loaded : eFishbookPopup", sLater );
			Assert.DoesNotContain( "eFishbookRewardPopup", sLater );
		}

		[Fact]
		public void FishbookGroupRewardIsTakenOnce()
		{
			Play.NewPlayer();
			Play.Run( FirstCatch );
			// A crucian carp completes group_kr_small (carp + crucian carp): the fishing bar's fishbook button shows the
			// reward mark, and after a new start the menu's, before the fishbook is opened; the reward is taken from the kr_01
			// set of the fishbook (that button), and the menu then has none.
			string sCatch = Play.Run( Play.Seq( "wait 8", "tap 593 76", "wait 1", "tap 480 1075", "wait 3", "tap 320 881", "wait 11",
				"tap 320 568", "wait 1", Cast, Flick, "wait 8.6", "tap 320 600", Play.Rep( 21, "hold 320 600 0.3" ), "wait 5",
				"tap 471 1074", "wait 3", "screen" ) );
			Assert.Contains( "Texture [380,1029 35x34] img_alert_pop_gift", sCatch );
			string sOut = Play.Run( Play.Seq( ToMenu, "screen", "tap 519 502", "wait 2", "tap 400 450", "wait 2", "tap 400 440", "wait 2",
				"screen", "tap 525 574", "wait 2", "screen", "tap 320 786", "wait 1", "back", "wait 2", "tap 53 1075", "wait 2", "screen" ) );
			Assert.Contains( "Texture [558,433 35x34] img_alert_pop_gift", sOut.Substring( 0, sOut.IndexOf( "scene loaded : eFishbook" ) ) );
			Assert.Contains( "\"gold x 100\"", sOut );
			Assert.Contains( "Label [259,615 122x22] \"100 gold\"", sOut );
			Assert.DoesNotContain( "img_alert_pop_gift", sOut.Substring( sOut.LastIndexOf( "scene loaded : eMenu" ) ) );
			// Next start: the set offers the next size's reward, to view only.
			string sBook = Play.Run( Play.Seq( ToMenu, "tap 519 502", "wait 2", "tap 400 450", "wait 2", "tap 400 440", "wait 2", "screen" ) );
			Assert.Contains( "<size=22> (2 / 4)</size>", sBook );
			Assert.Contains( "\"gold x 300\"", sBook );
			Assert.Contains( "Label [450,544 150x60] \"reward_view\"", sBook );
		}

		// Casts after the wait given, hooks when the float shows PERFECT and reels (a tip may come between).
		static string[] Land( string sWait, string sBite, params object[] pReel )
		{
			return Play.Seq( "wait " + sWait, "tap 320 600", "wait 1", "drag 320 400 320 800 0.5", "drag 320 800 320 300 0.1",
				"wait " + sBite, "tap 320 600", Play.Seq( pReel ), "wait 8" );
		}

		// Quest 1 finished at once gives level 2 and bait_02 (shop, bait tab, x50), which kr_01's rare fish likes: the
		// catfish, the mandarin fish (after the tip settings) and a crucian carp; then bait_01 (x1, put on) for a carp.
		// The fishbook's emblem tab puts on kr_02's, kr_04's, then kr_01's normal emblem again: the title shows it, with no
		// new-emblem mark (each stays put on), also after a new start.
		[Fact]
		public void AFullSetsEmblemIsShownOnTheTitleAcrossStarts()
		{
			Play.PastTutorial();
			string[] Tip = { "wait 3.5", Next, "wait 1" }, Box = { "wait 1", "tap 320 767", "wait 1" }, Keep = { "tap 471 1074", "wait 3" };
			string sOut = Play.Run( Play.Seq( "wait 8", "tap 593 76", "wait 1", "tap 53 1075", "wait 2", "tap 320 694", "wait 2",
				"tap 320 421", "wait 1", "tap 454 1031", "wait 1", "tap 320 1031", "wait 1", "tap 215 1031", "wait 1", "tap 320 786",
				"wait 1", "tap 185 1031", "wait 2", "tap 320 982", "wait 2", "tap 320 786", "wait 1", "tap 586 169", "wait 2",
				"tap 185 792", "wait 2", "tap 160 1075", "wait 2", "tap 480 785", "wait 1", "tap 282 911", "wait 1", "tap 282 911",
				"wait 1", "tap 467 612", "wait 1", "tap 320 777", "wait 1", "tap 320 739", "wait 1", "tap 320 927", "wait 1",
				"tap 480 1075", "wait 3", "tap 320 881", "wait 8", Land( "5.4", "8", Tip, Play.Rep( 6, "hold 320 600 0.5" ) ), Box, Keep,
				"tap 320 982", "wait 2", "tap 586 169", "wait 3", "tap 185 792", "wait 3", "wait 0.6", "tap 320 600", "wait 1",
				"tap 317 815", Land( "1", "10", Play.Rep( 7, "hold 320 600 0.5" ) ), Box, Keep,
				Land( "0", "8.1", Play.Rep( 3, "hold 320 600 0.5" ), Tip, Play.Rep( 4, "hold 320 600 0.5" ) ), Keep,
				"tap 267 1075", "wait 2", "tap 480 785", "wait 1", "tap 104 911", "wait 1", "tap 104 911", "wait 1", "tap 79 612",
				"wait 1", "tap 320 777", "wait 1", "tap 320 739", "wait 1", "tap 320 927", "wait 1", "back", "wait 3",
				Land( "0.2", "10.1", Play.Rep( 7, "hold 320 600 0.5" ) ), Keep, "tap 374 1075", "wait 2", "tap 470 257", "wait 2",
				"tap 103 515", "wait 1", "tap 103 805", "wait 1", "tap 103 892", "wait 1", "tap 103 515", "wait 1", "screen",
				"tap 167 958", "wait 2", "tap 586 169", "wait 2", "tap 586 1075", "wait 2", "tap 501 703", "wait 10", "back", "wait 3",
				"screen" ) );
			Assert.Contains( "\"already_got\"", sOut );
			string sTitle = sOut.Substring( sOut.LastIndexOf( "scene loaded : eTitle" ) );
			Assert.Contains( "Label [329,266 108x85] \"湖边\"", sTitle );
			Assert.DoesNotContain( "\"N\"", sTitle );
			Assert.Contains( "Label [329,266 108x85] \"湖边\"", Play.Run( "wait 8", "screen" ) );
		}
	}
}
