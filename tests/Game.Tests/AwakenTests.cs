using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	// Awakening: a normal gear at enchant step 5 awakens (step 0) only with each material's full amount.
	public class AwakenTests
	{
		const string Keep = "\"text_button_tokeepnet\"";

		// What closes each popup that comes in the fishing after a catch, by a text of it (the one drawn last is on top):
		// the fish kept, quest rewards taken (quest 3 from the quest list), a fish's reward box, level-ups, level-up and
		// newbie shops closed. A fish of another kind than the one released before is not released (no to the question), but
		// kept.
		static readonly Dictionary<string, string[]> Closers = new Dictionary<string, string[]> {
			{ Keep, new[] { "tap 471 1074", "wait 2" } },
			{ "\"eDifferentFishWarning\"", new[] { "tap 455 737", "wait 2", "tap 471 1074", "wait 2" } },
			{ "[21,139 532x62] \"quest\"", new[] { "tap 586 169", "wait 2" } },
			{ "\"quest_03_challenge_1 (3/3)\"", new[] { "tap 320 421", "wait 1", "tap 320 1031", "wait 1" } },
			{ "[21,139 532x62] \"fishbook\"", new[] { "tap 586 169", "wait 2" } },
			{ "\"text_button_reward\"", new[] { "tap 185 1031", "wait 2" } },
			{ "[56,340 100x28] \"text_get_reward\"", new[] { "tap 320 786", "wait 2" } },
			{ "[55,721 532x94] \"确定\"", new[] { "tap 320 767", "wait 2" } },
			{ "[21,139 532x62] \"text_levelupshop\"", new[] { "tap 586 169", "wait 2", "tap 185 792", "wait 2" } },
			{ "[29,528 584x97] \"levelup_title\"", new[] { "tap 320 982", "wait 2" } },
			{ "[29,528 584x97] \"新钓场溪谷开放！\"", new[] { "tap 320 982", "wait 2" } } };

		// In the fishing: the keepnet's fish (all selected) delivered for gold, back to the fishing.
		static readonly string[] Deliver = { "tap 65 188", "wait 2", "tap 60 258", "wait 0.5", "tap 165 958", "wait 1", "tap 320 782", "wait 3",
			"back", "wait 2" };

		// Catches until the fishing screen is as wanted, each fish kept (the keepnet holds 10) or released, and what comes
		// after it closed.
		static void CatchTo( FishingTests.Hand h, bool bRelease, Func<string, bool> pDone )
		{
			int i = 0;
			for( string s = h.Do(); !pDone( s ); s = h.Do() )
				for( string sTop, s2 = h.Catch(); ( sTop = Closers.Keys.Where( s2.Contains ).OrderBy( s2.LastIndexOf ).LastOrDefault() ) != null; Assert.True( ++i < 200 ) )
					s2 = h.Do( bRelease && sTop == Keep ? new[] { "tap 168 1074", "wait 2" } : Closers[sTop] );
		}

		[Fact]
		public void AwakeningTakesTheFullAmountOfEachMaterial()
		{
			// Eleven draws at the material machine (all 10 cash) mail two amaterial_01, ematerial_02 and four ematerial_01 x2
			// (the prizes follow from the wait before the draw).
			string sList = EnchantBoxVendingMailTests.Draw( 637, 170, "amaterial_01", "amaterial_01", "ematerial_02", "ematerial_01", "ematerial_01",
				"ematerial_01", "ematerial_01" );
			int[] pRows = new[] { "amaterial_01", "ematerial_02", "ematerial_01" }
				.SelectMany( i => EnchantBoxVendingMailTests.MailRows( sList, i ).Take( i == "ematerial_01" ? 4 : 1 ) ).ToArray();
			using( FishingTests.Hand h = new FishingTests.Hand( false ) )
			{
				// those mails but the second amaterial_01 taken (title's mailbox), then kr_01
				h.Do( Play.Seq( "back", "wait 2", "tap 576 101", "wait 2", EnchantBoxVendingMailTests.Claims( pRows ), "tap 586 169", "wait 2",
					"tap 480 1075", "wait 2" ) );
				h.Enter();
				// quest 1's three catches and reward make Lv.2, the next catch Lv.3; two fish delivered (quest 2); bait_03 (shop,
				// bait tab, x10) brings kr_01's rare and boss fish: Lv.5, quest 2 (500 gold) and quest 3 (5 estones, 5 cash)
				CatchTo( h, false, s => s.Contains( "\"Lv.3 Angler1\"" ) );
				h.Do( Play.Seq( Deliver, "tap 267 1075", "wait 2", "tap 480 785", "wait 1", "tap 460 911", "wait 1", "tap 460 911", "wait 1",
					"tap 273 612", "wait 1", "tap 320 777", "wait 1", "tap 320 739", "wait 1", "tap 320 927", "wait 1", "back", "wait 3" ) );
				CatchTo( h, true, s => s.Contains( "\"Lv.5 Angler1\"" ) && !s.Contains( "fishdelivery" ) );
				// two fish delivered for gold, out to the title; from the shop's etc tab twenty estones (1,000 gold), then
				// blueprint_01 (300, last)
				h.Do( Play.Seq( Deliver, "tap 586 1075", "wait 1", "tap 501 703", "wait 10", "back", "wait 3", "tap 275 847", "wait 2",
					"tap 586 785", "wait 1" ) );
				h.Do( Play.Seq( Play.Rep( 2, "tap 460 911", "wait 1", "tap 460 911", "wait 1", "tap 273 612", "wait 1", "tap 320 777", "wait 1",
					"tap 320 739", "wait 1" ), Play.Rep( 3, "drag 500 911 100 911 0.5", "wait 1" ), "tap 560 911", "wait 1", "tap 560 911", "wait 1",
					"tap 320 739", "wait 1", "tap 320 739", "wait 1", "tap 586 169", "wait 2" ) );

				// rod_01 reinforced to step 5 (title's reinforce shortcut, the first gear): at once while the cash covers it, else
				// by a roll, rolled again after a failure; the first reinforce finishes quest 4, whose reward is taken
				string s = h.Do( "tap 171 847", "wait 2", "tap 320 260", "tap 320 745", "wait 2" );
				int iQuest4 = 0;
				for( int i = 0; i < 15 && !s.Contains( "scene loaded : eAwakenPopup" ); i++ )
				{
					bool bCash = int.Parse( FishingTests.Label( s, "252,74" ) ) >= int.Parse( FishingTests.Label( s, "116,967" ) );
					s = h.Do( bCash ? "tap 437 991" : "tap 437 833", "wait 6" );
					if( s.Contains( "\"quest_04_challenge_1 1/1\"" ) && s.Contains( "\"text_button_reward\"" ) && iQuest4++ == 0 )
						h.Do( "tap 185 1031", "wait 2", "tap 320 786", "wait 2" );
					s = h.Do( s.Contains( "\"reinforce_failed\"" ) ? "tap 184 1042" : "tap 320 982", "wait 2" );
				}
				Assert.Equal( 1, iQuest4 );
				// step 5 opens the awaken popup: one amaterial_01 of the two is not enough, and its button does nothing
				Assert.Contains( "scene loaded : eAwakenPopup", s );
				Assert.Contains( "\"amaterial_01\\n1 / 2\"", s );
				Assert.Contains( "\"not_enough_material_for_awaken\"", s );
				s = h.Do( "tap 320 1023", "wait 6" );
				Assert.DoesNotContain( "awaken_success", s );
				Assert.Contains( "\"amaterial_01\\n1 / 2\"", s );

				// the second amaterial_01 from the mail; the rod at step 5 stays in the reinforce list, whose button awakens it
				h.Do( Play.Seq( "tap 593 84", "wait 1", "tap 586 169", "wait 2", "tap 576 101", "wait 2",
					EnchantBoxVendingMailTests.Claims( EnchantBoxVendingMailTests.MailRows( sList, "amaterial_01" )[1] ), "tap 586 169", "wait 2" ) );
				s = h.Do( "tap 171 847", "wait 2", "tap 320 260", "tap 320 745", "wait 2" );
				Assert.Contains( "\"amaterial_01\\n2 / 2\"", s );
				Assert.Contains( "\"ready_to_awaken\"", s );
				s = h.Do( "tap 320 1023", "wait 6" );
				Assert.Contains( "\"awaken_success\"", s );
				Assert.Contains( "\"rod_01 0awaken_step text_arrow1awaken_step\"", s );
				// its confirm opens the reinforce popup for step 6
				s = h.Do( "tap 320 982", "wait 2" );
				Assert.Contains( "\"5reinforce_step text_arrow \"", s );
				Assert.DoesNotContain( "Exception", s );
			}
		}
	}
}
