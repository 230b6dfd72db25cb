/*
 * Shows one floating damage number. The constructor splits the whole part of the damage into
 * digits and picks the position, scale, lifetime and digit texture by damage type. update counts
 * the lifetime down, moves the number up and sets its fade, and returns false once the lifetime
 * runs out. draw renders each digit as one tenth of a strip texture, with a backdrop behind
 * critical hits, using the position, scale and colour that the constructor and update leave
 * behind.
 */
using UnityEngine;

[System.Serializable]
public class DamageEffect : Zergling
{
	public float fTime_ = 0.0f;
	public Rect  cRect_ = new Rect( );
	public Vector2 vScale_ = new Vector2( 1.0f, 1.0f );
	public Vector2 vPos_ = new Vector2( );
	public Texture2D pTex_ = null;
	public DamageType iType_ = DamageType.eNormal;

	/// <summary>
	/// Decimal digits of the truncated damage, most significant first; a damage of 123.7 becomes
	/// {1, 2, 3}.
	/// </summary>
	public int[] pDamages_ = null;

	public Color cColor_ = new Color( );

	/// <summary>
	/// Backdrop rectangle, computed in draw only for critical hits.
	/// </summary>
	Rect cBGRect_ = new Rect( 0.0f, 0.0f, 0.0f, 0.0f );
	public Texture2D pBGTex_ = null;

	public DamageEffect( float fDamage, Vector3 vPos, DamageType iType )
	{
		this.iType_ = iType;

		// The int cast truncates toward zero, so the fraction is dropped before the digits are
		// taken.
		string sDamage = ((int)fDamage).ToString( );

		this.pDamages_ = new int[sDamage.Length];
		for( int i = 0; i < sDamage.Length; ++i )
		{
			this.pDamages_[i] = int.Parse( sDamage[i].ToString( ) );
		}

		float fR = 1.0f;

		if( iType_ == DamageType.eSkill )
		{
			// Skill damage ignores the hit position and is placed at the horizontal centre, 100
			// pixels below the vertical middle.
			vPos.x = Screen.width * 0.5f;
			vPos.y = Screen.height * 0.5f + 100.0f;
			this.vPos_ = vPos;
			this.vScale_ = new Vector2( 1.5f, 1.5f );
			this.fTime_ = 1.0f;
		}
        else if (iType_ == DamageType.eCritical)
        {
			// 数字が画面外に飛んで消えることがある問題への対応。
            vPos.x = Mathf.Clamp(vPos.x, 50.0f, Screen.width - 50.0f);
            vPos.y = Mathf.Clamp(vPos.y, 50.0f, Screen.height - 50.0f);

            this.vPos_ = vPos;

            // Depth shrinks the number: z 20 gives 1 - 0.4 = 0.6, any z of 40 or more gives the
            // floor of 0.2, and a negative z keeps 1.
            fR = 1.0f - Mathf.Clamp(vPos.z / 50.0f, 0.0f, 0.8f);

            this.vScale_ = new Vector2(fR, fR) * 1.5f;

            this.fTime_ = 0.7f;
        }
        else
        {
			// 数字が画面外に飛んで消えることがある問題への対応。
            vPos.x = Mathf.Clamp(vPos.x, 50.0f, Screen.width - 50.0f);
            vPos.y = Mathf.Clamp(vPos.y, 50.0f, Screen.height - 50.0f);

            this.vPos_ = vPos;

            fR = 1.0f - Mathf.Clamp(vPos.z / 50.0f, 0.0f, 0.8f);

            this.vScale_ = new Vector2(fR, fR);

            this.fTime_ = 0.5f;
		}

		if( iType_ == DamageType.eSkill )
		{
			this.pTex_ = FishingScene.shared.pDamageRed_;
		}
		else if( iType_ == DamageType.eCritical )
		{
			this.pTex_ = FishingScene.shared.pDamageWhite_;

			this.pBGTex_ = FishingScene.shared.pDamageCriticalBG_;
		}
		else
		{
			// Normal hits are coloured by the tension grade of the current rod's line, and grade 3
			// or higher also gets the 1.5× scale.
			if( CurrRod.shared.pLine_.iTensionGrade_ <= 1 )
			{
				this.pTex_ = FishingScene.shared.pDamageWhite_;
			}
			else if( CurrRod.shared.pLine_.iTensionGrade_ == 2 )
			{
				this.pTex_ = FishingScene.shared.pDamageYellow_;
			}
			else
			{
				this.vScale_ = new Vector2( fR, fR ) * 1.5f;
				
				this.pTex_ = FishingScene.shared.pDamageRed_;
			}
		}

		this.cColor_ = Color.white;
	}

	public override bool update( float fDeltaTime )
	{
		this.fTime_ -= fDeltaTime;
		if( this.fTime_ < 0.0f )
		{
			return false;
		}

		if( iType_ == DamageType.eSkill )
		{
			// y decreases each frame, so the number rises on screen; skill numbers drift slowest
			// and normal ones fastest.
			this.vPos_.y -= fDeltaTime * GUIManager.fR_ * 30.0f;
		}
		else if( iType_ == DamageType.eCritical )
		{
			this.vPos_.y -= fDeltaTime * GUIManager.fR_ * 150.0f;
		}
		else
		{
			this.vPos_.y -= fDeltaTime * GUIManager.fR_ * 250.0f;
		}

		this.cRect_ = GUIManager.GetRectAResize( -38 * this.pDamages_.Length, -41, 76, 82, Anchor.eUL );

		this.cRect_.x += this.vPos_.x;

		this.cRect_.y += this.vPos_.y;

		// Alpha is four times the remaining time, so it stays above 1 until the last quarter
		// second; a 0.5 s normal hit starts at 2.0.
		this.cColor_.a = this.fTime_ * 4.0f;

		return true;
	}

	public override void draw( )
	{
		// ScaleAroundPivot changes GUI.matrix, so the matrix and colour are saved here and
		// restored at the end, leaving later GUI drawing unscaled and untinted.
		Matrix4x4 pMat = GUI.matrix;
		Color cOldColor = GUI.color;

		GUI.color *= this.cColor_;

		GUIUtility.ScaleAroundPivot( this.vScale_, this.vPos_ );

		if( iType_ == DamageType.eCritical )
		{
			float fW = 57 * this.pDamages_.Length + 160;

			this.cBGRect_ = GUIManager.GetRectAResize( -38 * this.pDamages_.Length - 75, -81, fW, 162, Anchor.eUL ).MoveRect( this.vPos_ );

			GUI.DrawTexture( this.cBGRect_, this.pBGTex_ );
		}

		this.cRect_ = GUIManager.GetRectAResize( -38 * this.pDamages_.Length, -41, 76, 82, Anchor.eUL ).MoveRect( this.vPos_ );

		for( int i = 0; i < this.pDamages_.Length; ++i )
		{
			// Each digit selects its tenth of the strip by u coordinate; digit 7 reads u from 0.7
			// to 0.8.
			GUI.DrawTextureWithTexCoords( this.cRect_, this.pTex_, new Rect( 0.1f * this.pDamages_[i], 0.0f, 0.1f, 1.0f ) );

			// The next digit starts 57 units to the right, scaled by GUIManager.fR_.
			this.cRect_.x += GUIManager.fR_ * 57;
		}

		GUI.matrix = pMat;
		GUI.color = cOldColor;
    }
}
