// Runs the start program (host/) in its own process on typed commands, as a player would,
// and returns what it printed. Each run starts the game from its first level.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Game.Tests
{
	public static class Play
	{
		public static readonly string PrefsFile = "/data/data/" + PluginManager.sPackageName_ + "/shared_prefs/" + PluginManager.sPackageName_ + ".xml";

		// A new player agrees to the terms, picks the first character with nickname Angler1 and reaches the title.
		public static readonly string[] ToTitle = {
			"wait 3", "tap 100 787", "tap 320 869", "wait 5",
			"tap 320 913", "type Angler1", "tap 320 1033", "wait 2", "tap 475 1033", "wait 5" };

		// From the title: lobby, kr_01, the tip settings shown before the first cast, then a carp (hooked on PERFECT;
		// the start program's random numbers repeat run to run), landed: the result popup, a material offer over it.
		public static readonly string[] Catch = Seq( "tap 480 1075", "wait 3", "tap 320 881", "wait 10", "tap 320 568", "wait 1",
			"tap 318 815", "wait 1", "tap 320 568", "wait 1", "drag 320 300 320 800 1", "drag 320 800 320 200 0.1", "wait 8.2",
			"tap 320 600", Rep( 8, "hold 320 600 0.3" ), "tap 293 1093", Rep( 19, "hold 320 600 0.3" ), "wait 5" );

		// In the open shop: bait_01 x10 (50 gold) from the bait tab: its buy popup, the bundle of 10, buy, confirm.
		public static readonly string[] BuyBait = { "tap 58 706", "wait 1", "tap 480 785", "wait 1", "tap 104 911", "wait 1",
			"tap 104 911", "wait 1", "tap 273 612", "wait 1", "tap 320 777", "wait 1", "tap 320 739" };

		static byte[] pPastTutorial_;

		// A new player who has played the treasure tutorial through and stands on the free title.
		// Played once a test run; later calls put that saved player back.
		public static void PastTutorial()
		{
			if( pPastTutorial_ == null )
			{
				NewPlayer();
				Run( MenuJobsTests.Tutorial );
				pPastTutorial_ = File.ReadAllBytes( PrefsFile );
				return;
			}
			File.WriteAllBytes( PrefsFile, pPastTutorial_ );
		}

		// Forgets the saved player: the next start is a new player's.
		public static void NewPlayer()
		{
			if( File.Exists( PrefsFile ) )
				File.Delete( PrefsFile );
		}

		// Commands in a row: single commands and lists of them.
		public static string[] Seq( params object[] pParts )
		{
			return pParts.SelectMany( p => p is string ? new[] { (string)p } : (IEnumerable<string>)p ).ToArray();
		}

		// The same commands, iTimes over.
		public static IEnumerable<string> Rep( int iTimes, params string[] pCommands )
		{
			return Enumerable.Repeat( pCommands, iTimes ).SelectMany( p => p );
		}

		public static string Run( params string[] pCommands )
		{
			ProcessStartInfo pInfo = new ProcessStartInfo( "dotnet", "\"" + typeof( Host.Program ).Assembly.Location + "\"" );
			pInfo.RedirectStandardInput = true;
			pInfo.RedirectStandardOutput = true;
			pInfo.RedirectStandardError = true;
			pInfo.WorkingDirectory = Path.GetDirectoryName( typeof( Host.Program ).Assembly.Location );
			using( Process pProcess = Process.Start( pInfo ) )
			{
				var pErr = pProcess.StandardError.ReadToEndAsync();
				foreach( string sCommand in pCommands.Concat( new[] { "quit" } ) )
					pProcess.StandardInput.WriteLine( sCommand );
				pProcess.StandardInput.Close();
				string sOut = pProcess.StandardOutput.ReadToEnd();
				pProcess.WaitForExit();
				return sOut + pErr.Result;
			}
		}
	}
}
