/*
 * Plays a timed sequence of hook levels. parsePattern fills parallel level and duration arrays
 * from a text pattern, and init loads the first duration. update counts that duration down, steps
 * to the next level with sound cues, and shows or hides the hook-now indicator. init must follow
 * parsePattern, because parsePattern leaves the timer at zero and the first update would then skip
 * the first segment. copy returns a sequence restarted from its first segment.
 */
using UnityEngine;

[System.Serializable]
public class HookPattern
{
	public int iID_ = 0;
	public int iGrade_ = 0;
	/// <summary>
	/// Level codes 0 to 5 from ParsePatternString; pTimes_[i] is how long level i lasts.
	/// </summary>
	public int[] pPatterns_ = null;
	public float[] pTimes_ = null;

	public int iCurr_ = 0;
	public float fTimer_ = 0.0f;

	public void init( )
	{
		this.iCurr_ = 0;
		this.fTimer_ = pTimes_[this.iCurr_];
	}

	public bool update( float fDeltaTime, bool bHookingTutorial = false )
	{
		// During the treasure tutorial's hooking step, the timer freezes whenever the current
		// level is 5.
		if( PlayerManager.shared.isTreasureTutorial( ) == true &&
			PlayerManager.shared.isTreasureTutorialHooking( ) == true &&
			pPatterns_[this.iCurr_] == 5 )
		{
		}
		else
		{
			this.fTimer_ -= fDeltaTime;
		}

		if( this.fTimer_ < 0.0f )
		{
			// When the last segment expires, update returns false without advancing.
			if( this.iCurr_ < this.pPatterns_.Length - 1 )
			{
				++this.iCurr_;

				this.fTimer_ = this.pTimes_[this.iCurr_];

				SFXManager.shared.play( SFXKey.eHookLevelChanged );

				if( this.pPatterns_[this.iCurr_] == 0 )
				{
					SFXManager.shared.play( SFXKey.eHookLevelNone );
				}
				else if( this.pPatterns_[this.iCurr_] == 5 )
				{
					InputManager.Vibrate( );
					
					SFXManager.shared.play( SFXKey.eHookLevelPerfect );
				}
			}
			else
			{
				return false;
			}
		}

		// Checked every frame, so the indicator follows the current level even when no step
		// happened.
		if( this.pPatterns_[this.iCurr_] == 5 )
		{
			FishingManager.shared.showHookNow();
		}
		else
		{
			FishingManager.shared.hideHookNow();
		}

		return true;
	}

	public void parsePattern( string sPattern )
	{
		// The format is comma-separated level_time pairs: "n_0.5,p_0.3" gives levels {0, 5} and
		// times {0.5, 0.3}.
		string[] pArgs = sPattern.Split( ',' );

		this.pPatterns_ = new int[pArgs.Length];
		this.pTimes_ = new float[pArgs.Length];
		
		for( int i = 0; i < pArgs.Length; ++i )
		{
			string[] pValue = pArgs[i].Split( '_' );

			this.pPatterns_[i] = ParsePatternString( pValue[0] );

			// Invariant culture parses "0.5" the same way whatever the device locale.
			this.pTimes_[i] = float.Parse( pValue[1], System.Globalization.CultureInfo.InvariantCulture );
		}

		this.iCurr_ = 0;
		this.fTimer_ = 0.0f;
	}

	public static int ParsePatternString( string sP )
	{
		// Spaces are stripped first, and an unrecognised letter maps to 0, the same as "n".
		sP = sP.Replace( " ", string.Empty );

		if( sP == "n" )
		{
			return 0;
		}
		else if( sP == "b" )
		{
			return 1;
		}
		else if( sP == "s" )
		{
			return 2;
		}
		else if( sP == "g" )
		{
			return 3;
		}
		else if( sP == "e" )
		{
			return 4;
		}
		else if( sP == "p" )
		{
			return 5;
		}
		else
		{
			return 0;
		}
	}

	public HookPattern copy( )
	{
		HookPattern pPattern = new HookPattern( );

		pPattern.iID_ = this.iID_;
		pPattern.iGrade_ = this.iGrade_;
		pPattern.pPatterns_ = new int[this.pPatterns_.Length];
		pPattern.pTimes_ = new float[this.pPatterns_.Length];
		for( int i = 0; i < this.pPatterns_.Length; ++i )
		{
			pPattern.pPatterns_[i] = this.pPatterns_[i];

			pPattern.pTimes_[i] = this.pTimes_[i];
		}

		pPattern.iCurr_ = this.iCurr_;
		pPattern.fTimer_ = this.fTimer_;

		// init overwrites the copied position and timer, so the copy starts again from the first
		// segment.
		pPattern.init( );

		return pPattern;
	}
}
