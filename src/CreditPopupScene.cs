/*
 * Shows a fixed credits popup with a header line, then localized role labels on the left and
 * right-aligned names on the right, stepped down the popup body. setRects computes the base
 * rectangles, and drawCredit moves working copies of them downward on every frame. Both the OK
 * button and the popup frame close it.
 */
using UnityEngine;

public class CreditPopupScene : UIScene 
{
    /// <summary>
    /// Set in init so other code can reach the open credits popup.
    /// </summary>
    public static CreditPopupScene shared;

    GUIStyle pDeveloper_;
    Rect rDeveloper_;
    GUIStyle pName_;
    GUIStyle pGroup_;
    Rect rName_;
    Rect rGroup_;

    Rect rButton_;

    public override void init(SceneID iID)
    {
        SFXManager.shared.play( SFXKey.eMenuPopup );
        shared = this;
        base.init( iID );
        
        initPopup( "img_pop_top", "img_friend_table_bg", "img_pop_bottom", 102, 700, 138, GUIManager.GetText( "CREDIT" ), 0 );

        // Role labels are grey and left-aligned. Names are darker and right-aligned, so they all
        // end at the same right margin.
        pDeveloper_ = getFontStyle( "Nanum", 36, GUIManager.ColorFromHex( "333333ff" ), TextAnchor.UpperLeft, true );
        pGroup_ = getFontStyle( "Nanum", 22, GUIManager.ColorFromHex( "666666ff" ), TextAnchor.UpperLeft, true );
        pName_ = getFontStyle( "Nanum", 22, GUIManager.ColorFromHex( "333333ff" ), TextAnchor.UpperRight, true );
    }

    public override void setRects()
    {
        base.setRects();

        rDeveloper_ = GUIManager.GetRectAResize( 49, 20, 600, 36, Anchor.eUL ).MoveRect( rPopupBodyBG_ );
        rGroup_ = GUIManager.GetRectAResize( 49, 78, 600, 26, Anchor.eUL ).MoveRect( rPopupBodyBG_ );
        // Positioned from the body's upper-right corner; -600 plus a width of 541 leaves the right
        // edge 59 scaled units short of that corner.
        rName_ = GUIManager.GetRectAResize( -600, 78, 541, 26, Anchor.eUL ).MoveRect( rPopupBodyBG_, Anchor.eUR );

        // Placed from the bottom bar's lower-left corner, with a negative y that lifts the button
        // up into the bar.
        rButton_ = GUIManager.GetRectAResize( 49, -118, 532, 94, Anchor.eUL ).MoveRect( rPopupBottomBG_, Anchor.eLL );
    }

    void drawCredit()
    {
        GUI.Label( rDeveloper_, "ELRANOR Co.,Ltd.", pDeveloper_ );

        // Working copies are stepped downward so the stored rectangles stay the same and every
        // frame starts from the top again.
        Rect rGroup = new Rect( rGroup_ );
        Rect rName = new Rect( rName_ );
        
		GUI.Label( rGroup, GUIManager.GetText("text_Producer"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Producer"), pName_ );

        // A 31-unit step separates one role from the next.
        rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
        rName.y += GUIManager.GetY( 31, Anchor.eUL );

        GUI.Label( rGroup, GUIManager.GetText("text_Director1"), pGroup_ );
        GUI.Label( rName, GUIManager.GetText("Director1"), pName_ );
		// A smaller 26-unit step puts a second name under the same role, with no new role label
		// beside it.
		rGroup.y += GUIManager.GetY( 26, Anchor.eUL );
		rName.y += GUIManager.GetY( 26, Anchor.eUL );
		GUI.Label( rName, GUIManager.GetText("Director2"), pName_ );

        rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
        rName.y += GUIManager.GetY( 31, Anchor.eUL );

        GUI.Label( rGroup, GUIManager.GetText("text_Technical Director"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Technical Director"), pName_ );
        
        rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
        rName.y += GUIManager.GetY( 31, Anchor.eUL );

        GUI.Label( rGroup, GUIManager.GetText("text_Project Manager1"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Project Manager1"), pName_ );
		rGroup.y += GUIManager.GetY( 26, Anchor.eUL );
		rName.y += GUIManager.GetY( 26, Anchor.eUL );
		GUI.Label( rName, GUIManager.GetText("Project Manager2"), pName_ );

        rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
        rName.y += GUIManager.GetY( 31, Anchor.eUL );

        GUI.Label( rGroup, GUIManager.GetText("text_Lead Programmer"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Lead Programmer"), pName_ );
        
        rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
        rName.y += GUIManager.GetY( 31, Anchor.eUL );

        GUI.Label( rGroup, GUIManager.GetText("text_Server Programmer1"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Server Programmer1"), pName_ );
		rGroup.y += GUIManager.GetY( 26, Anchor.eUL );
		rName.y += GUIManager.GetY( 26, Anchor.eUL );
		GUI.Label( rName, GUIManager.GetText("Server Programmer2"), pName_ );

        rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
        rName.y += GUIManager.GetY( 31, Anchor.eUL );
		
		GUI.Label( rGroup, GUIManager.GetText("text_Programmer"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Programmer"), pName_ );
		
		rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
		rName.y += GUIManager.GetY( 31, Anchor.eUL );
		
		GUI.Label( rGroup, GUIManager.GetText("text_Lead Designer"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Lead Designer"), pName_ );

        rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
        rName.y += GUIManager.GetY( 31, Anchor.eUL );

        GUI.Label( rGroup, GUIManager.GetText("text_Game Designer"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Game Designer"), pName_ );

		rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
		rName.y += GUIManager.GetY( 31, Anchor.eUL );
		
		GUI.Label( rGroup, GUIManager.GetText("text_Level Designer"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Level Designer"), pName_ );

        rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
        rName.y += GUIManager.GetY( 31, Anchor.eUL );

        GUI.Label( rGroup, GUIManager.GetText("text_Art Director"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Art Director"), pName_ );
		
		rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
		rName.y += GUIManager.GetY( 31, Anchor.eUL );
		
		GUI.Label( rGroup, GUIManager.GetText("text_Artwork1"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Artwork1"), pName_ );
		rGroup.y += GUIManager.GetY( 26, Anchor.eUL );
		rName.y += GUIManager.GetY( 26, Anchor.eUL );
		GUI.Label( rName, GUIManager.GetText("Artwork2"), pName_ );

        rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
        rName.y += GUIManager.GetY( 31, Anchor.eUL );

		GUI.Label( rGroup, GUIManager.GetText("text_Product Manager1"), pGroup_ );
		GUI.Label( rName, GUIManager.GetText("Product Manager1"), pName_ );
		rGroup.y += GUIManager.GetY( 26, Anchor.eUL );
		rName.y += GUIManager.GetY( 26, Anchor.eUL );
		GUI.Label( rName, GUIManager.GetText("Product Manager2"), pName_ );
		
		rGroup.y += GUIManager.GetY( 31, Anchor.eUL );
		rName.y += GUIManager.GetY( 31, Anchor.eUL );
    }

    void drawOutline()
    {
        // When drawPopup reports true, the popup plays the OK sound and hides itself.
        if ( drawPopup( false, bIsPopupOn_ ) )
        {
            SFXManager.shared.play( SFXKey.eMenuOK );
            hide();
        }
    }

    /// <summary>
    /// Unlike drawCredit, this shifts the stored base rectangles, so the offset carries into every
    /// later frame until setRects recomputes them.
    /// </summary>
    void addLineSpace(float fY)
    {
        rGroup_.y += GUIManager.GetY( fY, Anchor.eUL );
        rName_.y += GUIManager.GetY( fY, Anchor.eUL );
    }

    void drawBottom()
    {
        // Plays the same sound and hide as the frame's close path, so both ways of dismissing
        // behave alike.
        if ( CommonButton( rButton_, GUIManager.GetText( "OK" ), Btn.eA01, bIsPopupOn_ ) )
        {
            SFXManager.shared.play( SFXKey.eMenuOK );
            hide();
        }
    }

    void drawGUI()
    {
        drawOutline();
        drawCredit();
        drawBottom();
    }

    /// <summary>
    /// The same GUI is drawn here and in drawNotInteractable, so the credits stay visible when
    /// another popup covers them. Controls receive bIsPopupOn_ in both cases.
    /// </summary>
    public override void draw()
    {
        base.draw();
        
        preProcess();
        drawGUI();
        postProcess();
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();

        preProcess();
        drawGUI();
        postProcess();
    }
}
