/*
 * Shows one mail in a popup: the sender photo and name, a scrollable message and, when the mail
 * carries an item, the item slot, item name and a claim button. setMail must run before drawing,
 * because it loads the item's inventory image and measures the message height that sizes the
 * scroll area; release frees that image. Deleting goes through a confirmation warning popup.
 * removeMail then removes the mail, updates MailScene if it is open and hides the popup.
 */
using UnityEngine;

public class MailPopupScene : UIScene
{
    public static MailPopupScene shared;

    #region Properties
    /// <summary>
    /// Set by setMail; every draw method and release read it without a null check, so it must be
    /// assigned before the first draw.
    /// </summary>
    public Mail   pMail_;
    #endregion
    
    #region Resource
    Texture2D  pBasePic_;    
    
    Rect   rPic_;
    
    GUIStyle   pName_;
    Rect   rName_;
    
    GUIStyle   pContentBG_;
    Rect       rContentBG_;
    GUIStyle   pContent_;
    Rect       rContent_;
    Rect       rMailScroll_;
    
    GUIStyle   pItemTitle_;
    Rect       rItemTitle_;
    GUIStyle   pItemSlot_, pItemSlotOff_;
    Rect       rItemSlot_;
    Rect       rItem_;
    GUIStyle   pItemName_;
    Rect       rItemName_;
    
    GUIStyle   pCount_;
    Rect       rCount_;
    
    Rect       rButton101_;
    
    Rect       rButton201_, rButton202_;
    
    Rect       rScrollRect_, rScrollArea_;
    #endregion
    
    #region Initialize
    public override void init(SceneID iID)
    {
        shared = this;
        
        base.init(iID);
        
        initPopup("img_pop_top", "img_pop_body2", "img_pop_bottom", 102.0f, 596.0f, 138.0f, GUIManager.GetText("mail_eRead"));
        pBasePic_ = getTexture("thum_user_basic");
        
        pName_ = getFontStyle("Nanum", 28.0f, Color.white, TextAnchor.MiddleLeft);
        
        pContentBG_ = getTexStyle("img_mapinfo_bg", new RectOffset(10, 10, 10, 10));
        pContent_ = getFontStyle("Nanum", 20.0f, GUIManager.ColorFromHex("333333ff"));
        
        pItemTitle_ = getFontStyle("Nanum", 28.0f, GUIManager.ColorFromHex("67aaffff"), TextAnchor.MiddleCenter);
        pItemSlot_ = getTexStyle("bbs_btn_item_on");
        pItemSlotOff_ = getTexStyle("bbs_btn_item_off");
        pItemName_ = getFontStyle("Nanum", 22.0f, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter);
        
        pCount_ = getFontStyle("Nanum", 16.0f, Color.white, TextAnchor.MiddleRight);
        
        bAllowEscape_ = true;
        
        // The scroll view is created with the content background rect and an initial 490 x 226
        // area, whose height setMail later replaces.
        rScrollRect_ = rContentBG_;
        rScrollArea_ = GUIManager.GetRectAResize(20.0f, 20.0f, 490.0f, 226.0f, Anchor.eUL);
        addScrollView("mailpopup", rScrollRect_, rScrollArea_, SceneManager.shared.pLightSkin_, ScrollViewType.eVerticalAdv);
    }
    #endregion
    
    #region Sync.
    public override void setRects()
    {
        base.setRects();
        
        // Body positions are design offsets moved relative to the popup body background.
        rPic_ = Ex.MoveRect(GUIManager.GetRectAResize(49.0f, 20.0f, 80.0f, 80.0f, Anchor.eUL), rPopupBodyBG_);
        
        rName_ = Ex.MoveRect(GUIManager.GetRectAResize(142.0f, 20.0f, 460.0f, 80.0f, Anchor.eUL), rPopupBodyBG_);
        rContentBG_ = Ex.MoveRect(GUIManager.GetRectAResize(49.0f, 120.0f, 532.0f, 266.0f, Anchor.eUL), rPopupBodyBG_);
        rContent_ = Ex.MoveRect(GUIManager.GetRectAResize(20.0f, 20.0f, 490.0f, 226.0f, Anchor.eUL), rContentBG_);
        rMailScroll_ = GUIManager.GetRectAResize(0.0f, 0.0f, 490.0f, 226.0f, Anchor.eUL);
        rItemTitle_ = Ex.MoveRect(GUIManager.GetRectAResize(49.0f, 414.0f, 532.0f, 28.0f, Anchor.eUL), rPopupBodyBG_);
        rItemSlot_ = Ex.MoveRect(GUIManager.GetRectAResize(275.0f, 458.0f, 80.0f, 80.0f, Anchor.eUL), rPopupBodyBG_);
        // AddRect with 4, 4, -8, -8 insets the item image 4 units on every side of the 80-square
        // slot, giving 72 x 72.
        rItem_ = Ex.AddRect(GUIManager.GetRectAResize(4.0f, 4.0f, - 8.0f, - 8.0f, Anchor.eUL), rItemSlot_);
        rItemName_ = Ex.MoveRect(GUIManager.GetRectAResize(49.0f, 548.0f, 532.0f, 22.0f, Anchor.eUL), rPopupBodyBG_);
        
        // The count label is placed relative to the slot's lower-right corner, 66 units left and
        // 21 up.
        rCount_ = Ex.MoveRect(GUIManager.GetRectAResize(-66.0f, -21.0f, 61.0f, 16.0f, Anchor.eUL), rItemSlot_, Anchor.eLR);
        
        // A single 530-wide button is used when there is no item. Otherwise two 261-wide buttons
        // sit 50 units in from each end with an 8-unit gap, since 50 + 261 + 8 + 261 = 580 = 50 +
        // 530.
        rButton101_ = Ex.MoveRect(GUIManager.GetRectAResize(50.0f, -118.0f, 530.0f, 94.0f, Anchor.eUL), rPopupBottomBG_, Anchor.eLL);

        rButton201_ = Ex.MoveRect(GUIManager.GetRectAResize(50.0f, -118.0f, 261.0f, 94.0f, Anchor.eUL), rPopupBottomBG_, Anchor.eLL);
        rButton202_ = Ex.MoveRect(GUIManager.GetRectAResize(-311.0f, -118.0f, 261.0f, 94.0f, Anchor.eUL), rPopupBottomBG_, Anchor.eLR);
    }
    #endregion
    
    #region Destructor
    public override void release()
    {
        base.release();
        
        // Pairs with loadInvenImg in setMail.
        if ( !Ex.IsDataNull(pMail_.pItemData_) ) {
            pMail_.pItemData_.releaseInvenImg();
        }
    }
    #endregion
    
    #region Drawing
    public void setMail(Mail pMail)
    {
        pMail_ = pMail;
        if ( !Ex.IsDataNull(pMail_.pItemData_) ) {
            pMail_.pItemData_.loadInvenImg();
        }
        // The return value of LabelMultiLine becomes the scroll content height, which drawBody
        // passes to beginScrollView.
        rScrollArea_.height = LabelMultiLine(rContent_, pMail_.sMessage_, pContent_);
    }
    
    void drawOutLine()
    {
        if ( drawPopup(true, bIsPopupOn_) ) {
            SFXManager.shared.play(SFXKey.eMenuOK);
            hide();
        }
        // Without a sender, the default picture is shown and no name is drawn.
        GUI.DrawTexture(rPic_, pMail_.pSender_ == null ? pBasePic_ : pMail_.pSender_.photo);
        GUI.Box(rContentBG_, string.Empty, pContentBG_);
        if ( pMail_.pSender_ != null ) {
            // Admin senders' nicknames are passed through GetText as text keys, while other
            // nicknames are shown as they are; both are truncated to fit the name style.
            if ( FriendManager.shared.pAdminIDs_.ContainsKey(pMail_.pSender_.memberID) ) {
                LabelShadow(rName_, GUIManager.GetText("sender") + " : " + Ex.TruncateNickNameShort(GUIManager.GetText(pMail_.pSender_.nickname), pName_), pName_);
            } else {
                LabelShadow(rName_, GUIManager.GetText("sender") + " : " + Ex.TruncateNickNameShort(pMail_.pSender_.nickname, pName_), pName_);
            }
        }
    }
    
    void drawBody()
    {
        beginScrollView("mailpopup", rScrollArea_.height, bIsPopupOn_);
        LabelMultiLine(rMailScroll_, pMail_.sMessage_, pContent_);
        endScrollView("mailpopup");
        if ( !Ex.IsDataNull(pMail_.pItemData_) ) {
            LabelShadow(rItemTitle_, GUIManager.GetText("will_receive_item"), pItemTitle_);
            Color pOldColor = GUI.color;
            // A received item is dimmed to grey and its slot button disabled; GUI.color is
            // restored after the count is drawn.
            if ( pMail_.bGotItem_ )
                GUI.color *= GUIManager.ColorFromHex("707070ff");
            if ( Button(rItemSlot_, string.Empty, pMail_.bGotItem_ ? pItemSlotOff_ : pItemSlot_, bIsPopupOn_ || pMail_.bGotItem_) ) {
                pMail_.getItem();
            }
            GUI.Box(rItem_, string.Empty, pMail_.pItemData_.pInvenImg_);
            if ( pMail_.pItemData_.bCountable_ ) {
                LabelStroked(rCount_, "x" + pMail_.iItemAmount_.iViewValue, pCount_, Color.black);
            }
            GUI.color = pOldColor;
            
            // Cash shows the amount before the name and countable items show the name then xN, for
            // example "Name x3"; other items show the name only.
            if ( pMail_.pItemData_.iType2_ == ContentTypeDepth2.eCash ) {
                LabelShadow(rItemName_, pMail_.iItemAmount_.iViewValue + " " + GUIManager.GetText(pMail_.sItemName_), pItemName_);
            } else if ( pMail_.pItemData_.bCountable_ ) {
                LabelShadow(rItemName_, GUIManager.GetText(pMail_.sItemName_) + " x" + pMail_.iItemAmount_.iViewValue, pItemName_);
            } else {                
                LabelShadow(rItemName_, GUIManager.GetText(pMail_.sItemName_), pItemName_);
            }
        }
    }
    
    void drawButton()
    {
        // Delete only asks for confirmation: the warning popup gets state eRemoveMailConfirm and
        // the parameter "1".
        if ( CommonButton(rButton101_, GUIManager.GetText("text_button_delete"), Btn.eA01, bIsPopupOn_) ) {
            SFXManager.shared.play(SFXKey.eMenuOK);
            WarningPopupScene.iState_ = WarningState.eRemoveMailConfirm;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
            WarningPopupScene.shared.pParams_.Add("1");
        }
    }
    
    void drawButtons()
    {
        Color pOldColor = GUI.color;
        if ( pMail_.bGotItem_ )
            GUI.color *= GUIManager.ColorFromHex("707070ff");
        // Claiming is live only for an item not yet received; otherwise the button is drawn in the
        // eA04 look and disabled.
        if ( !Ex.IsDataNull(pMail_.pItemData_) && !pMail_.bGotItem_ ) {
            if ( CommonButton(rButton201_, GUIManager.GetText("btn_itemget"), Btn.eA02, bIsPopupOn_) ) {
                SFXManager.shared.play(SFXKey.eMenuOK);
                pMail_.getItem();
            }
        } else {
            CommonButton(rButton201_, GUIManager.GetText("btn_itemget"), Btn.eA04, true);
        }
        GUI.color = pOldColor;
        if ( CommonButton(rButton202_, GUIManager.GetText("text_button_delete"), Btn.eA01, bIsPopupOn_) ) {
            SFXManager.shared.play(SFXKey.eMenuOK);            
            WarningPopupScene.iState_ = WarningState.eRemoveMailConfirm;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
            WarningPopupScene.shared.pParams_.Add("1");
        }
    }
    
    public void removeMail()
    {
        // The message popup is queued and the mail removed; then MailScene, if open, drops its
        // selection of this mail before this popup hides.
        MessagePopupScene.iState_ = MessageState.eMailDelete;
        SceneManager.shared.addPopupOnMainThread(SceneID.eMessagePopup, true);
        pMail_.remove();
        if ( MailScene.shared != null ) {
            MailScene.shared.deselectMail(pMail_);
        }
        hide();
    }
    
    void drawGUI()
    {
        drawOutLine();
        drawBody();
        // A mail with no item gets the single delete button; a mail with an item gets claim and
        // delete.
        if ( Ex.IsDataNull(pMail_.pItemData_) ) {
            drawButton();
        } else {
            drawButtons();
        }
    }
    
    public override void draw()
    {
        base.draw();
        
        preProcess(TransitionKind.eAlphaScale);
        drawGUI();
        postProcess(TransitionKind.eAlphaScale);
    }
    
    public override void drawNotInteractable ()
    {
        // The same GUI is drawn when the popup is not interactable.
        base.drawNotInteractable ();
        
        preProcess(TransitionKind.eAlphaScale);
        drawGUI();
        postProcess(TransitionKind.eAlphaScale);
    }
    #endregion
}
