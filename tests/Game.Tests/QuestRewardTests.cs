using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	// Quests, daily rewards, VIP, level up and its shops, event item expiry.
	public class QuestRewardTests
	{
		// A new player through the treasure tutorial (MenuJobsTests) to the free title: its daily popups are taken.
		static readonly string[] Tutorial = MenuJobsTests.Tutorial;

		// The same, stopped where the title's daily popups come (its last ten commands take them, then close quest 1).
		static readonly string[] ToTitlePopups = MenuJobsTests.Tutorial.Take( MenuJobsTests.Tutorial.Length - 10 ).ToArray();

		// The title's daily popups: the VIP daily reward (OK), the attendance (get, OK, confirm); quest 1 is offered next.
		static readonly string[] TitlePopups = {
			"wait 1", "screen", "tap 320 767", "wait 1", "tap 320 811", "wait 1", "screen", "tap 320 767", "wait 1", "tap 320 811", "wait 2" };

		// Quest 1 from the menu's quests: skip the talk, accept, finish it at once for cash, take the reward.
		static readonly string[] Quest1 = {
			"tap 53 1075", "wait 2", "tap 320 694", "wait 2", "tap 320 421", "wait 1",
			"tap 454 1031", "wait 1", "tap 320 1031", "wait 1", "screen",
			"tap 215 1031", "wait 1", "tap 320 786", "wait 1", "tap 185 1031", "wait 2", "screen" };

		// From the title: a carp caught (Play.Catch) and kept in the keepnet.
		static readonly string[] Catch = Play.Seq( Play.Catch, "tap 593 368", "wait 1", "tap 471 1074", "wait 3" );

		// Quest 1's EXP makes level 2 with the next level's EXP left (out of the level-up shop), so the first catch
		// makes level 3 (odd): its level-up popup, then the newbie shop.
		static readonly string[] ToLevel3 = Play.Seq( Tutorial, Quest1, new[] { "tap 320 982", "wait 2", "tap 320 786", "wait 1",
			"tap 586 169", "wait 2", "tap 185 792", "wait 2" }, Catch, new[] { "tap 320 982", "wait 2" } );

		// Two time zones (UTC offsets) in which the game's clock is before, then past, a daily reset (04:00: CPMW_FISHING dailyresettime 400).
		static int[] ResetOffsets()
		{
			DateTime pNow = DateTime.UtcNow;
			for( int o2 = 14; o2 >= -12; o2-- )
				for( int o1 = -12; o1 < o2; o1++ )
				{
					DateTime tReset = pNow.AddHours( o2 ).Date.AddHours( 4 );
					if( pNow.AddHours( o1 ) < tReset.AddMinutes( -10 ) && tReset.AddMinutes( 10 ) < pNow.AddHours( o2 ) && pNow.AddHours( o2 ).Hour < 22 && pNow.AddHours( o1 ).Hour < 22 )
						return new[] { o1, o2 };
				}
			return null;
		}

		static string RunIn( int iOffset, params string[] pCommands )
		{
			Environment.SetEnvironmentVariable( "TZ", iOffset == 0 ? "Etc/GMT" : "Etc/GMT" + ( iOffset > 0 ? "-" : "+" ) + Math.Abs( iOffset ) );
			try { return Play.Run( pCommands ); }
			finally { Environment.SetEnvironmentVariable( "TZ", null ); }
		}

		[Fact]
		public void DailyRewardsComeOnceADayByMail()
		{
			int[] pOffsets = ResetOffsets();
			Play.NewPlayer();
			string sFirst = RunIn( pOffsets[0], Play.Seq( ToTitlePopups, TitlePopups, new[] { "screen" } ) );
			// VIP daily reward, then today's attendance, both into the mailbox
			Assert.Contains( "\"token_03 x1\"", sFirst );
			Assert.Contains( "\"daycheck_get\"", sFirst );
			Assert.Contains( "\"gold x300\"", sFirst );

			// quest 1 is offered again (not accepted): closed, then the VIP box
			string sSecond = RunIn( pOffsets[0], "wait 8", "tap 593 76", "wait 1", "tap 173 459", "wait 2", "screen" );
			Assert.DoesNotContain( "eDailyReward", sSecond );
			Assert.DoesNotContain( "eGetRewardPopup", sSecond );
			Assert.Contains( "Label [596,68 35x34] \"2\"", sSecond );
			// the VIP box opens the VIP info: next grade and the cash charged toward it
			Assert.Contains( "scene loaded : eVIPInfoPopup", sSecond );
			Assert.Contains( "\"VIP 1\"", sSecond );
			Assert.Contains( "\"0 / 30\"", sSecond );

			// after the daily reset the VIP reward comes again
			string sThird = RunIn( pOffsets[1], "wait 8", "screen" );
			Assert.Contains( "resetDailyDatas", sThird );
			Assert.Contains( "\"token_03 x1\"", sThird );
		}

		[Fact]
		public void QuestIsAcceptedFinishedForCashAndRewarded()
		{
			Play.NewPlayer();
			string sFirst = Play.Run( Play.Seq( Tutorial, Quest1 ) );
			Assert.Contains( "\"quest_01_challenge_1 0/3\"", sFirst );
			Assert.Contains( "\"text_immediately_complete\"", sFirst );
			// 6 cash to finish, then gold 300, EXP, 5 hooks, a token and 2 cash
			string sRewarded = sFirst.Substring( sFirst.LastIndexOf( "scene loaded : eLevelUpPopup" ) );
			Assert.Contains( "\"Lv.2 Angler1\"", sRewarded );
			Assert.Contains( "\"1,300\"", sRewarded );
			Assert.Contains( "Label [252,74 200x54] \"6\"", sRewarded );
			Assert.Contains( "\"31+4\"", sRewarded );

			// Next start: no quest popup; then quest 2 accepted from the menu's quests (its talk, then accept).
			string sSecond = Play.Run( "wait 8", "screen", "tap 53 1075", "wait 2", "tap 320 694", "wait 2", "tap 320 421",
				"wait 1", "tap 320 1031", "wait 1", "tap 320 1031", "wait 1", "tap 551 70", "wait 1", "tap 586 169", "wait 2" );
			string sStart = sSecond.Substring( 0, sSecond.IndexOf( "scene loaded : eMenu" ) );
			Assert.DoesNotContain( "eQuestInfoPopup", sStart );
			Assert.Contains( "\"Lv.2 Angler1\"", sStart );
			Assert.Contains( "\"1,300\"", sStart );

			// A carp from kr_01 kept (its level-up and the newbie shop closed) and delivered from the keepnet: quest 2's
			// delivery challenge is done.
			string sDelivered = Play.Run( Play.Seq( "wait 8", Catch, "tap 320 982", "wait 2", "tap 586 169", "wait 2", "tap 185 792",
				"wait 3", "tap 65 188", "wait 2", "tap 60 346", "wait 0.5", "tap 165 958", "wait 1", "tap 320 782", "wait 3", "back",
				"wait 2", "screen" ) );
			Assert.Contains( "\"fishdelivery (1/1)\"", sDelivered );
		}

		[Fact]
		public void InstantFinishIsRefusedWithoutTheCash()
		{
			Play.NewPlayer();
			// 10 hooks bought for 5 of the 10 cash (buy, confirm, OK) leave less than quest 1's 6
			string sOut = Play.Run( Play.Seq( Tutorial, new[] { "tap 448 37", "wait 2", "tap 139 505", "wait 1", "tap 320 739", "wait 1",
				"tap 320 739", "wait 2", "tap 320 739", "wait 1", "tap 320 871", "wait 1" }, Quest1.Take( 11 ).ToArray(), new[] { "tap 215 1031", "wait 1", "screen" } ) );
			string sRefused = sOut.Substring( sOut.LastIndexOf( "scene loaded : eQuestInfoPopup" ) );
			Assert.Contains( "\"eNotEnoughCash\"", sRefused );
			Assert.Contains( "Label [252,74 200x54] \"5\"", sRefused );
			Assert.Contains( "\"quest_01_challenge_1 0/3\"", sRefused );
		}

		[Fact]
		public void CatchesCountForQuestAndAchievement()
		{
			Play.NewPlayer();
			string sFirst = Play.Run( Play.Seq( Tutorial, Catch, new[] { "screen" } ) );
			Assert.Contains( "\"fishget (1/3)\"", sFirst );

			string sSecond = Play.Run( "wait 8", "tap 593 76", "wait 1", "tap 53 1075", "wait 2", "tap 320 694", "wait 2", "screen",
				"tap 518 267", "wait 1", "screen" );
			Assert.Contains( "\"quest_01_challenge_1 (1/3)\"", sSecond );
			Assert.Contains( "\"achv_fishget_1 (1/10)\"", sSecond );
		}

		[Fact]
		public void LevelUpLeadsToTheLevelUpShopWhereGoldBuysByMail()
		{
			Play.NewPlayer();
			// level-up popup, the quest reward; then top_46 (10 cash, refused), rod_02 (250 gold)
			string sOut = Play.Run( Play.Seq( Tutorial, Quest1, new[] {
				"tap 320 982", "wait 2", "tap 320 786", "wait 1", "screen",
				"tap 282 733", "wait 1", "tap 320 953", "wait 1", "screen", "tap 455 737", "wait 1", "tap 593 154", "wait 1",
				"tap 104 733", "wait 1", "tap 320 953", "wait 1", "screen" } ) );
			Assert.Contains( "scene loaded : eLevelUpPopup", sOut );
			Assert.Contains( "scene loaded : eLevelUpShopPopup", sOut );
			string sShop = sOut.Substring( sOut.IndexOf( "scene loaded : eLevelUpShopPopup" ) );
			Assert.Contains( "\"Lv.2 rod_02\"", sShop );
			Assert.Contains( "\"eNotEnoughCash\"", sShop );
			// rod_02 for 250 gold of 1,300 comes by mail (the third)
			string sBought = sShop.Substring( sShop.IndexOf( "scene loaded : eLevelUpShopNoticePopup" ) );
			Assert.Contains( "\"1,050\"", sBought );
			Assert.Contains( "Label [252,74 200x54] \"6\"", sBought );
			Assert.Contains( "\"levelupshop_success_msg\"", sBought );
			Assert.Contains( "Label [596,68 35x34] \"3\"", sBought );
		}

		[Fact]
		public void NewbieShopComesAtLevelThreeAndItsPackageIsPaidOnly()
		{
			Play.NewPlayer();
			string sOut = Play.Run( Play.Seq( ToLevel3, new[] { "screen", "tap 320 971", "wait 1", "tap 320 953", "wait 1", "screen" } ) );
			Assert.Contains( "scene loaded : eLevelupNewbieShop", sOut );
			string sShop = sOut.Substring( sOut.IndexOf( "scene loaded : eLevelupNewbieShop" ) );
			Assert.Contains( "\"Lv.0 package_13\"", sShop );
			// a real-money package: the payment is refused, nothing is given
			Assert.Contains( "\"eIAPFailed", sShop );
			Assert.Contains( "Label [252,74 200x54] \"6\"", sShop );

			string sSecond = Play.Run( "wait 8", "screen" );
			Assert.Contains( "\"Lv.3 Angler1\"", sSecond );
		}

		// Out of the newbie shop and the fishing, the title's vending: one draw paid with quest 1's token
		// clears the bingo's vending square (bottom right of 2x2; above it: buy bait_01 x10).
		static readonly string[] ToVendingSquare = Play.Seq( ToLevel3, new[] { "tap 586 169", "wait 2", "tap 185 792", "wait 3", "back", "wait 1",
			"tap 501 703", "wait 10", "tap 586 169", "wait 2", "tap 67 847", "wait 2", "tap 179 622", "wait 12", "tap 586 169", "wait 1", "tap 320 792", "wait 2", "screen" } );

		// From the title: the menu's quests, bingo tab.
		static readonly string[] ToBingo = { "tap 53 1075", "wait 2", "tap 320 694", "wait 2", "tap 320 267", "wait 1", "screen" };

		[Fact]
		public void BingoBoardComesAtLevelThreeAndKeepsItsProgress()
		{
			Play.NewPlayer();
			string sFirst = Play.Run( ToVendingSquare );
			// the cleared square opens the bingo board (after the mailbox and the prize)
			string sBoard = sFirst.Substring( sFirst.LastIndexOf( "scene loaded : eQuest\n" ) );
			Assert.Contains( "\"bq_vending\"", sBoard );
			Assert.Contains( "Label [230,537 180x16] \"<color=#333333ff>( </color><color=#e65f16ff>1</color>", sBoard );

			string sSecond = Play.Run( Play.Seq( new[] { "wait 8" }, ToBingo ) );
			Assert.Contains( "\"购买bait_01\"", sSecond );
			Assert.Contains( "Label [230,537 180x16] \"<color=#333333ff>( </color><color=#e65f16ff>1</color>", sSecond );
		}

		[Fact]
		public void BingoLineIsRewardedOnce()
		{
			Play.NewPlayer();
			Play.Run( ToVendingSquare );
			// bait_01 x10 from the shop's bait tab (50 gold) completes the line; the board opens over the shop:
			// its one-line reward (500 gold) taken, OK, then tapped again
			string sOut = Play.Run( Play.Seq( "wait 8", "tap 160 1075", "wait 2", Play.BuyBait, "wait 2", "screen",
				"tap 131 1014", "wait 1", "tap 320 767", "wait 1", "tap 131 1014", "wait 1", "screen" ) );
			Assert.Contains( "Button [41,928 180x172]", sOut );
			Assert.Contains( "Label [0,74 196x54] \"1,300\"", sOut );
			string sTaken = sOut.Substring( sOut.LastIndexOf( "scene loaded : eGetRewardPopup" ) );
			Assert.Contains( "Label [0,74 196x54] \"1,800\"", sTaken );
			Assert.Contains( "Box [41,928 180x172]", sTaken );

			string sSecond = Play.Run( Play.Seq( new[] { "wait 8" }, ToBingo ) );
			Assert.Contains( "Label [0,74 196x54] \"1,800\"", sSecond );
			Assert.DoesNotContain( "Button [41,928 180x172]", sSecond );
		}

		// Achievement steps are claimed in the menu's quests, achievements tab, their rewards by mail. The last step's is an
		// event token whose date has passed: taken from the mail, it is taken away with its popup.
		[Fact]
		public void AchievementStepsAreRewardedByMailAndAnExpiredEventItemIsTakenAway()
		{
			Play.NewPlayer();
			// a purchase in the level-up shop (achv_itembuy step 1), then the menu's quests, achievements tab
			string[] pToAchievements = { "tap 53 1075", "wait 2", "tap 320 694", "wait 2", "tap 518 267", "wait 1" };
			string sFirst = Play.Run( Play.Seq( Tutorial, Quest1, new[] {
				"tap 320 982", "wait 2", "tap 320 786", "wait 1", "tap 104 733", "wait 1", "tap 320 953", "wait 2",
				"tap 320 792", "wait 1", "tap 586 169", "wait 2" }, pToAchievements, new[] {
				"tap 200 600", "wait 1", "screen", "tap 320 806", "wait 1", "screen", "tap 539 614", "wait 1", "screen",
				// bait_01 x10 from the shop (10 purchases), the last step claimed, its mail taken
				"tap 320 493", "wait 1", "tap 586 169", "wait 2", "tap 160 1075", "wait 2" }, Play.BuyBait, new[] { "wait 1",
				"tap 586 169", "wait 2" }, pToAchievements, new[] { "tap 539 614", "wait 1", "screen", "tap 320 493", "wait 1",
				"tap 586 169", "wait 2", "tap 576 101", "wait 2", "screen", "tap 558 348", "wait 1", "tap 320 493", "wait 1",
				"tap 586 169", "wait 2", "screen" } ) );
			Assert.Contains( "scene loaded : eArchieveGuidePopup", sFirst );
			Assert.Contains( "\"achv_itembuy_1 (1/1)\"", sFirst );
			string sRewarded = sFirst.Substring( sFirst.IndexOf( "scene loaded : eMessagePopup" ) );
			Assert.Contains( "\"achv_itembuy_1 (1/5)\"", sRewarded );
			Assert.Contains( "Label [596,68 35x34] \"4\"", sRewarded );
			Assert.DoesNotContain( "Exception", sFirst );
			Assert.Contains( "Label [178,364 442x22] \"achv_itembuy第2阶段奖励\"", sFirst );
			string sRemoved = sFirst.Substring( sFirst.IndexOf( "scene loaded : eItemRemovedPopup" ) );
			Assert.Contains( "\"text_item_fired\"", sRemoved );
			Assert.Contains( "\"token_04\"", sRemoved );

			string sSecond = Play.Run( Play.Seq( new[] { "wait 8" }, pToAchievements, new[] { "screen" } ) );
			Assert.Contains( "Label [180,624 440x20] \"achv_itembuy_1\"", sSecond );
			Assert.DoesNotContain( "eItemRemovedPopup", sSecond );
		}

		[Fact]
		public void HooksComeBackOneEveryRegenTime()
		{
			// in the treasure tutorial's fishing the hooks are one short of full (its wear adds one); 300 s bring it
			string[] pToFishing = Play.Seq( Play.ToTitle, new[] { "wait 1", "tap 320 959", "wait 10", "screen" } );
			Play.NewPlayer();
			string sFirst = Play.Run( Play.Seq( pToFishing, new[] { "wait 300", "screen" } ) );
			string sFishing = sFirst.Substring( sFirst.IndexOf( "scene loaded : eFishing" ) );
			Assert.Contains( "Label [331,10 225x54] \"30 (4:", sFishing );
			Assert.Contains( "Label [331,10 225x54] \"31\"", sFishing );
			Assert.Contains( "Label [331,10 225x54] \"31\"", Play.Run( "wait 8", "screen" ) );

			// also while the game is closed: an hour later (another time zone) the hook is back at the start
			Play.NewPlayer();
			Assert.Contains( "Label [331,10 225x54] \"30 (4:", RunIn( 0, pToFishing ) );
			Assert.Contains( "Label [331,10 225x54] \"31\"", RunIn( 1, "wait 8", "screen" ) );
		}

		[Fact]
		public void VipDailyGiftTakenFromTheMailIsKept()
		{
			Play.NewPlayer();
			// the VIP daily reward taken from the mail, then back to the title
			string sFirst = Play.Run( Play.Seq( Tutorial, new[] {
				"tap 576 101", "wait 2", "tap 368 490", "wait 1", "tap 185 915", "wait 1",
				"tap 593 192", "wait 1", "tap 586 169", "wait 2", "screen" } ) );
			Assert.Contains( "scene loaded : eMessagePopup", sFirst );
			Assert.DoesNotContain( "eItemRemovedPopup", sFirst );

			// after a restart it is in the inventory's etc tab
			string sSecond = Play.Run( "wait 8", "tap 593 76", "wait 1", "tap 266 1075", "wait 2", "tap 560 770", "wait 1", "tap 62 948", "wait 1", "screen" );
			Assert.Contains( "Label [243,344 200x28] \"token_03\"", sSecond );
		}
	}
}
