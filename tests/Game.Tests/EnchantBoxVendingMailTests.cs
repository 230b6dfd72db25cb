using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	// Enchant, boxes, coupons, vending and mail.
	public class EnchantBoxVendingMailTests
	{
		// A later start of the saved player (Play.PastTutorial), at the title with quest 1's offer closed.
		static readonly string[] Restart = { "wait 8", "tap 593 76", "wait 1" };

		// Title -> vending, machine tab (ematerial 170 / wear 470), eleven draws for 10 cash (confirmed); the mailbox opens.
		static string[] Eleven( int iTabX )
		{
			return new[] { "tap 67 847", "wait 2", "tap " + iTabX + " 257", "wait 1", "tap 460 622", "wait 1", "tap 185 737", "wait 15" };
		}

		static string After( string sOut, string sMark )
		{
			int i = sOut.LastIndexOf( sMark );
			return i < 0 ? string.Empty : sOut.Substring( i );
		}

		// Mailbox rows (0 = top) that carry the item, from a list screen and the one scrolled down 4 rows after it.
		internal static List<int> MailRows( string sList, string sItem )
		{
			return Regex.Matches( sList, @"Label \[178,(\d+) 442x22\] ""获得" + sItem + "！" )
				.Select( m => ( int.Parse( m.Groups[1].Value ) - 364 ) / 120 + ( m.Index > sList.LastIndexOf( "\"mailbox\"" ) ? 4 : 0 ) )
				.Distinct().OrderBy( i => i ).ToList();
		}

		// Eleven draws at the machine tab past the tutorial; after a new start the mailbox list (rows 0-9). The prizes are
		// random (they follow from the first wait): a draw that lacks the wanted ones is made again, waiting a little longer
		// first. The first wait dates the prizes after the tutorial's mails (the saved player's clock ran ~5 minutes ahead),
		// so they head the list.
		internal static string Draw( int iFirstWait, int iTabX, params string[] pWanted )
		{
			for( int i = 0; ; i++ )
			{
				Play.PastTutorial();
				Play.Run( Play.Seq( Restart, new[] { "wait " + ( iFirstWait + i ) }, Eleven( iTabX ) ) );
				string sList = Play.Run( Play.Seq( Restart, new[] { "tap 576 101", "wait 2", "screen", "drag 300 900 300 420 1", "wait 3", "screen" } ) );
				if( pWanted.GroupBy( w => w ).All( g => MailRows( sList, g.Key ).Count >= g.Count() ) || i == 5 )
					return sList;
			}
		}

		// Takes the items of mailbox rows (rows 5-9 after scrolling down 4 rows), closing each message.
		internal static IEnumerable<string> Claims( params int[] pRows )
		{
			bool bScrolled = false;
			foreach( int i in pRows.OrderBy( i => i ) )
			{
				if( i >= 5 && !bScrolled )
				{
					bScrolled = true;
					yield return "drag 300 900 300 420 1";
					yield return "wait 3";
				}
				yield return "tap 558 " + ( 348 + 120 * ( bScrolled ? i - 4 : i ) );
				yield return "wait 1";
				yield return "tap 300 170";
				yield return "wait 1";
			}
		}

		[Fact]
		public void EnchantNeedsMaterialsRollsByTheRateAndInstantEnchantSucceeds()
		{
			Play.PastTutorial();
			string sOut = Play.Run( Play.Seq( Restart, new[] {
				// reinforce the rod without an enhance stone
				"tap 171 847", "wait 2", "tap 320 260", "tap 320 745", "wait 2", "screen", "tap 593 84", "wait 1", "tap 586 169", "wait 2",
				// ten stones from the shop for 500 gold
				"tap 275 847", "wait 2", "tap 586 785", "wait 1", "tap 460 911", "tap 460 911", "wait 1", "tap 273 612", "tap 320 777", "wait 1", "tap 320 739", "wait 1", "tap 586 169", "wait 2",
				// reinforce: a roll at the data's 70%; on a failure enchant at once for 2 cash, on a success confirm
				"tap 171 847", "wait 2", "tap 320 260", "tap 320 745", "wait 2", "screen", "tap 437 833", "wait 6", "screen", "tap 456 1000", "wait 6", "tap 456 1000", "wait 2", "screen" } ) );
			Assert.Contains( "\"need_more_material\"", sOut );
			string sReady = After( sOut, "scene loaded : eEnchantPopup" );
			Assert.Contains( "\"enchant_rate : 70%\"", sReady );
			Assert.Contains( "\"estone_01\\n10 / 1\"", sReady );
			Match pRoll = Regex.Match( sReady, @"\n(\d+) : (\d+)\s+enchant result : (\w+)" );
			Assert.Equal( "70", pRoll.Groups[2].Value );
			bool bSuccess = int.Parse( pRoll.Groups[1].Value ) < 70;
			Assert.Equal( bSuccess.ToString(), pRoll.Groups[3].Value );
			Assert.Contains( bSuccess ? "\"reinforce_success\"" : "\"reinforce_failed\"", sReady );
			// 500 for the stones, 69 for the enchant; the instant enchant costs 2 cash and never fails
			Assert.Contains( "Label [0,74 196x54] \"431\"", sReady );
			Assert.Contains( "Label [252,74 200x54] \"" + ( bSuccess ? 10 : 8 ) + "\"", sReady );
			Assert.Single( Regex.Matches( sReady, "enchant result : True" ) );
			// the next step asks for a higher player level
			Assert.Contains( "\"text_buy_item_dialog_notenough_level\"", sReady );

			string sSecond = Play.Run( Play.Seq( Restart, new[] { "tap 171 847", "wait 2", "screen" } ) );
			Assert.Contains( "Label [365,249 270x24] \"reinforce_status : 1reinforce_step\"", sSecond );
			Assert.Contains( "Label [0,74 196x54] \"431\"", sSecond );
		}

		[Fact]
		public void VendingTakesATokenThenCashAndMailsThePrizes()
		{
			Play.PastTutorial();
			string sOut = Play.Run( Play.Seq( Restart.Take( 1 ), new[] {
				// quest 1 finished for 6 cash gives a vending token (and a level); then out of the level-up shop
				"tap 454 1031", "wait 1", "tap 320 1031", "wait 1", "tap 185 1031", "wait 2", "tap 320 786", "wait 3", "tap 185 1031", "wait 3",
				"tap 320 982", "wait 2", "tap 320 786", "wait 2", "tap 586 169", "wait 2", "tap 186 792", "wait 2",
				// one draw with the token, one for 1 cash, then eleven (10 cash) refused
				"tap 67 847", "wait 2", "tap 179 622", "wait 12", "screen", "tap 586 169", "wait 1", "tap 320 792", "wait 2",
				"tap 179 622", "wait 12", "screen", "tap 586 169", "wait 1", "tap 320 792", "wait 2",
				"tap 460 622", "wait 1", "tap 185 737", "wait 1", "screen" } ) );
			string sToken = After( sOut, "scene loaded : eVending\n" );
			string sFirst = sToken.Substring( 0, sToken.LastIndexOf( "scene loaded : eMail" ) );
			Assert.Contains( "Label [252,74 200x54] \"6\"", sFirst );
			Assert.Single( Regex.Matches( sFirst, @"Label \[178,\d+ 442x22\] ""获得" ) );
			string sCash = After( sOut, "scene loaded : eWarningPopup" );
			Assert.Contains( "Label [252,74 200x54] \"5\"", sCash );
			Assert.Contains( "\"eNotEnoughCash\"", sCash );

			// both prizes wait in the mailbox after a new start
			string sSecond = Play.Run( Play.Seq( Restart, new[] { "tap 576 101", "wait 2", "screen" } ) );
			Assert.Equal( 2, Regex.Matches( sSecond, @"Label \[178,\d+ 442x22\] ""获得" ).Count );
		}

		[Fact]
		public void TreasureBoxOpensWithItsKeyOnly()
		{
			string sList = Draw( 300, 170, "treasurebox_01", "treasurebox_01", "key_01" );
			List<int> pBoxes = MailRows( sList, "treasurebox_01" );

			// two boxes into the bag (etc tab: the tutorial's material, the boxes): opening asks for the key; with the key
			// taken from the mail (etc: material, key, boxes) the box opens into a reward
			string sOut = Play.Run( Play.Seq( Restart, new[] { "tap 576 101", "wait 2" }, Claims( pBoxes[0], pBoxes[1] ), new[] {
				"tap 586 169", "wait 2", "tap 266 1075", "wait 2", "tap 560 770", "wait 1", "tap 62 948", "wait 1", "tap 184 801", "wait 1", "screen",
				"tap 185 737", "wait 1", "screen", "tap 320 737", "wait 1", "tap 586 169", "wait 2", "tap 576 101", "wait 2" }, Claims( MailRows( sList, "key_01" )[0] ), new[] {
				"tap 586 169", "wait 2", "tap 266 1075", "wait 2", "tap 560 770", "wait 1", "tap 156 854", "wait 1", "tap 184 801", "wait 1",
				"tap 185 737", "wait 1", "tap 320 821", "wait 1", "screen" } ) );
			Assert.Contains( "\"eOpenTreasureBox\"", sOut );
			Assert.Contains( "\"eNotEnoughKey\"", sOut );
			Assert.Contains( "\"text_get_reward\"", After( sOut, "scene loaded : eGetRewardPopup" ) );
		}

		[Fact]
		public void LuckyBagOpensIntoARewardAndIsUsedUp()
		{
			string sList = Draw( 300, 170, "luckybag_01" );

			// the bag beside the tutorial's material in the etc tab opens into a reward; then neither of the next two slots holds a bag
			string sOut = Play.Run( Play.Seq( Restart, new[] { "tap 576 101", "wait 2" }, Claims( MailRows( sList, "luckybag_01" )[0] ), new[] {
				"tap 586 169", "wait 2", "tap 266 1075", "wait 2", "tap 560 770", "wait 1", "tap 62 948", "wait 1", "screen",
				"tap 184 801", "wait 1", "tap 320 821", "wait 1", "screen", "tap 320 767", "wait 1",
				"tap 62 948", "wait 1", "screen", "tap 593 316", "wait 1", "tap 156 854", "wait 1", "screen" } ) );
			Assert.Contains( "\"button_openluckybag\"", sOut );
			string sOpened = After( sOut, "scene loaded : eGetRewardPopup" );
			Assert.Contains( "\"text_get_reward\"", sOpened );
			Assert.DoesNotContain( "\"button_openluckybag\"", sOpened );
		}

		[Fact]
		public void CouponFromTheWearMachineIsExchangedForWear()
		{
			string sList = Draw( 300, 470, "coupon_01" );

			// the coupon from the mail (wear tab), exchanged for the female top, confirmed and worn
			string sOut = Play.Run( Play.Seq( Restart, new[] { "tap 576 101", "wait 2" }, Claims( MailRows( sList, "coupon_01" )[0] ), new[] {
				"tap 586 169", "wait 2", "tap 266 1075", "wait 2", "tap 240 770", "wait 1", "tap 62 854", "wait 1", "tap 184 801", "wait 1",
				"tap 320 400", "wait 1", "tap 320 953", "wait 1", "tap 320 739", "wait 1", "screen", "tap 320 927", "wait 1" } ) );
			string sEquip = After( sOut, "scene loaded : eEquipPopup" );
			Assert.Contains( "\"text_equip_item\"", sEquip );
			Assert.Contains( "\"Lv.0 top_46\"", sEquip );

			string sSecond = Play.Run( Play.Seq( Restart, new[] { "tap 266 1075", "wait 2", "tap 240 770", "wait 1", "tap 62 854", "wait 1", "screen" } ) );
			Assert.Contains( "\"Lv.0 top_46\"", sSecond );
			Assert.Contains( "\"text_unequip\"", sSecond );
			Assert.DoesNotContain( "\"coupon_01\"", sSecond );
		}

		[Fact]
		public void MailIsReadClaimedAndRemoved()
		{
			Play.PastTutorial();
			// the attendance mail (300 gold) read, its gold taken, then removed (confirmed)
			string sOut = Play.Run( Play.Seq( Restart, new[] {
				"tap 576 101", "wait 2", "tap 268 354", "wait 1", "screen", "tap 186 915", "wait 1", "tap 455 915", "wait 1", "screen", "tap 185 737", "wait 1",
				"tap 300 170", "wait 1", "tap 300 170", "wait 1", "screen" } ) );
			Assert.Contains( "\"dayreward_mail_msg\"", After( sOut, "scene loaded : eMailPopup" ) );
			Assert.Contains( "\"eRemoveMailConfirm\"", sOut );

			string sSecond = Play.Run( Play.Seq( Restart, new[] { "tap 576 101", "wait 2", "screen" } ) );
			Assert.Contains( "Label [0,74 196x54] \"1,300\"", sSecond );
			Assert.DoesNotContain( "\"dayreward_mail_msg\"", sSecond );
			Assert.Contains( "\"<color=#fd7023>1</color>/1\"", sSecond );
		}
	}
}
