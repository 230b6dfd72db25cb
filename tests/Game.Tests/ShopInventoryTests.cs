using System.Linq;
using Xunit;

namespace Game.Tests
{
	// Shop, cash shop and inventory.
	public class ShopInventoryTests
	{
		// A player past the tutorial (Play.PastTutorial: 1,000 gold, 10 cash, rod/reel/line_01 worn) on the title,
		// quest 1's offer closed.
		static string RunNewPlayer( params string[] pCommands )
		{
			Play.PastTutorial();
			return RunAgain( pCommands );
		}

		static string RunAgain( params string[] pCommands )
		{
			return Play.Run( new[] { "wait 8", "tap 593 76", "wait 1" }.Concat( pCommands ).ToArray() );
		}

		const string Gold = "Label [0,74 196x54] ";
		const string Cash = "Label [252,74 200x54] ";

		static string After( string sOut, string sMark )
		{
			return sOut.Substring( sOut.LastIndexOf( sMark ) );
		}

		[Fact]
		public void ShopSellsGearWearAndBaitForGoldAndTheyAreWorn()
		{
			string sOut = RunNewPlayer( Play.Seq(
				"tap 160 1075", "wait 2",
				// line_02 (300): previewed, then its buy popup (a set part: tall), buy, confirm, equip
				"tap 373 785", "wait 1", "tap 282 911", "wait 1", "tap 282 911", "wait 1", "tap 320 953", "wait 1", "tap 320 739", "wait 1", "tap 320 927", "wait 1",
				// top_02 (200)
				"tap 142 706", "wait 1", "tap 104 911", "wait 1", "tap 104 911", "wait 1", "tap 320 739", "wait 1", "tap 320 739", "wait 1", "tap 320 927", "wait 1",
				// bait_01 x10 (50)
				Play.BuyBait, "wait 1" ) );
			Assert.Contains( "scene loaded : eShopBuyConfirmPopup", sOut );
			Assert.Contains( "scene loaded : eEquipPopup", sOut );

			string sAgain = RunAgain( "screen", "tap 266 1075", "wait 2", "tap 156 948", "wait 1", "screen" );
			Assert.Contains( Gold + "\"450\"", sAgain );
			string sInfo = After( sAgain, "scene loaded : eInventoryItemInfoPopup" );
			Assert.Contains( "</color> line_02\"", sInfo );
			Assert.Contains( "\"text_unequip\"", sInfo );
		}

		[Fact]
		public void ShopRefusesAFullBagAndTooLittleGold()
		{
			// seven rod_01 (100) fill the gear bag (10); the eighth is refused, uncharged, with the bag's expand popup
			string[] pRod = { "tap 104 911", "wait 1", "tap 320 739", "wait 1", "tap 320 739", "wait 1" };
			string[] pCommands = new[] { "tap 160 1075", "wait 2", "tap 160 785", "wait 1" }
				.Concat( Enumerable.Repeat( pRod.Concat( new[] { "tap 593 180", "wait 1" } ), 7 ).SelectMany( p => p ) )
				.Concat( pRod ).Concat( new[] { "screen", "tap 593 330", "wait 1", "tap 593 368", "wait 1",
					// top_02 (200) once with 300 gold, then again with 100
					"tap 142 706", "wait 1", "tap 104 911", "wait 1", "tap 104 911", "wait 1", "tap 320 739", "wait 1", "tap 320 739", "wait 1", "tap 593 180", "wait 1",
					"tap 104 911", "wait 1", "tap 320 739", "wait 1", "screen" } ).ToArray();
			string sOut = RunNewPlayer( pCommands );
			string sFull = After( sOut, "scene loaded : eInventoryExpandPopup" );
			Assert.Contains( "背包已满", sFull );
			Assert.Contains( Gold + "\"300\"", sFull );
			string sPoor = After( sOut, "scene loaded : eWarningPopup" );
			Assert.Contains( "\"eNotEnoughGold\"", sPoor );
			Assert.Contains( Gold + "\"100\"", sPoor );
		}

		[Fact]
		public void CashShopSellsGoldForCashAndRefusesHooksAndUnpaidPacks()
		{
			string sOut = RunNewPlayer(
				// gold tab from the top bar: 1,000 gold for 10 cash
				"tap 142 101", "wait 1", "tap 139 505", "wait 1", "tap 320 739", "wait 1", "tap 320 739", "wait 1", "screen", "tap 320 739", "wait 1",
				// hooks for 5 cash with none left
				"tap 143 363", "wait 1", "tap 139 505", "wait 1", "tap 320 739", "wait 1", "screen", "tap 455 737", "wait 1", "tap 593 368", "wait 1",
				// a cash pack for money: the billing answers unpaid
				"tap 499 363", "wait 1", "tap 139 505", "wait 1", "tap 320 739", "wait 1", "tap 320 739", "wait 1", "screen" );
			Assert.Contains( "\"text_buy_success\"", After( sOut, "scene loaded : eShopBuySuccessPopup" ) );
			Assert.Contains( "\"eNotEnoughCash\"", sOut );
			Assert.Contains( "\"eIAPFailed\\n\"", After( sOut, "scene loaded : eWarningPopup" ) );

			string sAgain = RunAgain( "screen" );
			Assert.Contains( Gold + "\"2,000\"", sAgain );
			Assert.Contains( Cash + "\"0\"", sAgain );
		}

		[Fact]
		public void InventoryUnequipsSellsAndExpandsForCash()
		{
			string sOut = RunNewPlayer(
				// unequip line_01
				"tap 266 1075", "wait 2", "tap 156 854", "wait 1", "tap 139 801", "wait 1",
				// a second rod_01 (100), left in the bag, then sold (10)
				"tap 160 1075", "wait 2", "tap 160 785", "wait 1", "tap 104 911", "wait 1", "tap 320 739", "wait 1", "tap 320 739", "wait 1", "tap 593 180", "wait 1",
				"tap 266 1075", "wait 2", "tap 62 948", "wait 1", "tap 501 801", "wait 1", "tap 320 747", "wait 1",
				// the gear bag's locked slots: 2 more for 5 cash
				"tap 532 901", "wait 1", "tap 456 777", "wait 1" );
			Assert.Contains( "scene loaded : eInventoryItemSellPopup", sOut );

			string sAgain = RunAgain( "tap 266 1075", "wait 2", "tap 156 854", "wait 1", "screen" );
			Assert.Contains( Gold + "\"910\"", sAgain );
			Assert.Contains( Cash + "\"5\"", sAgain );
			Assert.Contains( "Box [485,807 94x94]", sAgain );
			string sInfo = After( sAgain, "scene loaded : eInventoryItemInfoPopup" );
			Assert.Contains( "</color> line_01\"", sInfo );
			Assert.Contains( "\"text_equip\"", sInfo );
		}

		[Fact]
		public void AfterACatchAMaterialIsOfferedAndWornGearIsRepairedForGold()
		{
			// lobby, kr_01, tips, one cast (each costs a point of durability) and the catch (Play.Catch)
			string sOut = RunNewPlayer( Play.Seq( Play.Catch, "screen",
				// the material offer: buy, confirm (it comes by mail); the fish to the keepnet; back from the mail
				"tap 320 739", "wait 1", "tap 320 739", "wait 1", "tap 472 1075", "wait 3", "screen", "tap 586 169", "wait 3",
				// the fishing screen's inventory: repair the rod, then the rest at once
				"tap 160 1074", "wait 3", "tap 62 854", "wait 1", "tap 320 801", "wait 1", "screen", "tap 320 709", "wait 1",
				"tap 58 691", "wait 1", "tap 320 928", "wait 1", "screen" ) );
			Assert.Contains( "\"ematerial_01\"", After( sOut, "scene loaded : eShopBuyPopup" ) );
			Assert.Contains( "\"ematerial_01 X 1\"", After( sOut, "scene loaded : eMail" ) );
			Assert.Contains( "\"durability : 99/100\"", After( sOut, "scene loaded : eInventoryRepairPopup" ) );
			Assert.Contains( Gold + "\"977\"", After( sOut, "scene loaded : eInventoryAllRepairPopup" ) );

			string sAgain = RunAgain( "tap 266 1075", "wait 2", "tap 156 854", "wait 1", "screen" );
			Assert.Contains( Gold + "\"977\"", sAgain );
			Assert.Contains( "\"durability : 100/100\"", sAgain );
		}
	}
}
