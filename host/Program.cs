// The start program: runs the game from its first level and reads typed commands from standard input.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main( string[] args )
		{
			Session pSession = new Session( Console.Out );
			pSession.Start();
			string sLine;
			while( ( sLine = Console.ReadLine() ) != null )
			{
				if( !pSession.Run( sLine ) )
					return 0;
			}
			pSession.Run( "quit" );
			return 0;
		}
	}
}
