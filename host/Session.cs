// Typed commands, one a line, that stand for a player's hand on the device:
// wait SECONDS | tap X Y | drag X1 Y1 X2 Y2 SECONDS | hold X Y SECONDS | back | pause | resume | type TEXT | screen | quit
// X and Y are GUI coordinates of the 640 x 1136 screen (origin top left).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
	public class Session
	{
		readonly TextWriter pOut_;

		public Session( TextWriter pOut )
		{
			pOut_ = pOut;
		}

		// Starts the game from its first level.
		public void Start()
		{
			Levels.Setup();
			// The game's log goes into the same transcript as the screens, in order.
			UnityPlayer.Log = pOut_;
			UnityPlayer.Boot( Levels.First );
			UnityPlayer.Frame();
		}

		static float F( string s )
		{
			return float.Parse( s, CultureInfo.InvariantCulture );
		}

		// Runs one command; returns false on quit.
		public bool Run( string sLine )
		{
			string[] pArgs = sLine.Trim().Split( new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
			if( pArgs.Length == 0 )
				return true;
			switch( pArgs[0] )
			{
			case "wait":
				UnityPlayer.Run( F( pArgs[1] ) );
				break;
			case "tap":
				UnityPlayer.TouchDown( new Vector2( F( pArgs[1] ), F( pArgs[2] ) ) );
				UnityPlayer.Frame();
				UnityPlayer.TouchUp();
				UnityPlayer.Frame();
				UnityPlayer.Frame();
				break;
			case "drag":
				Drag( new Vector2( F( pArgs[1] ), F( pArgs[2] ) ), new Vector2( F( pArgs[3] ), F( pArgs[4] ) ), F( pArgs[5] ) );
				break;
			case "hold":
				Vector2 vAt = new Vector2( F( pArgs[1] ), F( pArgs[2] ) );
				Drag( vAt, vAt, F( pArgs[3] ) );
				break;
			case "back":
				UnityPlayer.KeyDown( KeyCode.Escape );
				UnityPlayer.Frame();
				UnityPlayer.Frame();
				break;
			case "pause":
			case "resume":
				// The device's home key: the game goes to the background and comes back.
				UnityPlayer.Pause( pArgs[0] == "pause" );
				UnityPlayer.Frame();
				break;
			case "type":
				UnityPlayer.Type( sLine.Trim().Length > 5 ? sLine.Trim().Substring( 5 ) : "" );
				UnityPlayer.Frame();
				break;
			case "screen":
				foreach( string sItem in UnityPlayer.LastScreen )
					pOut_.WriteLine( sItem );
				break;
			case "quit":
				UnityPlayer.Quit();
				return false;
			default:
				pOut_.WriteLine( "unknown command: " + pArgs[0] );
				break;
			}
			return true;
		}

		// Touches at vFrom, moves evenly to vTo over fSeconds, then lifts.
		void Drag( Vector2 vFrom, Vector2 vTo, float fSeconds )
		{
			UnityPlayer.TouchDown( vFrom );
			UnityPlayer.Frame();
			int iFrames = Math.Max( 1, (int)Math.Round( fSeconds / UnityPlayer.FrameTime ) );
			for( int i = 1; i <= iFrames; i++ )
			{
				UnityPlayer.TouchMove( Vector2.Lerp( vFrom, vTo, (float)i / iFrames ) );
				UnityPlayer.Frame();
			}
			UnityPlayer.TouchUp();
			UnityPlayer.Frame();
			UnityPlayer.Frame();
		}

		// Screen lines that contain the text.
		public List<string> Find( string sText )
		{
			return UnityPlayer.LastScreen.FindAll( s => s.Contains( sText ) );
		}
	}
}
