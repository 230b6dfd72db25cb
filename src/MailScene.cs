/*
 * Shows the player's mailbox as a scrolling list, either as a full scene or, after
 * initMailScene(true), as a popup that skips the bottom bar and hides itself on back. init
 * publishes the instance through shared, has MailManager load the mails and their images, and
 * registers the "mail" scroll view; release frees those images. Each frame drawGUI draws the
 * header, the mail rows near the scroll position and the delete button, reading the list from
 * MailManager.shared.pMails_. pChecked_ holds the ticked mails: the delete button opens a
 * confirmation popup with their count, and removeMail removes them and empties the selection.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class MailScene : UIScene
{
    public static MailScene shared;

    /// <summary>
    /// Visible viewport of the mail list, taken in setRects from the mailbox background shifted
    /// down 74 units and shortened by 77.
    /// </summary>
    private Rect rScrollRect_;
    /// <summary>
    /// Scrolled content size; its width follows the viewport and its height is recomputed every
    /// frame from the mail count in drawReceivedMail.
    /// </summary>
    private Rect rScrollArea_ = new Rect(0, 0, 0, 0);
    /// <summary>
    /// Mails the player has ticked, matched by reference; entries stay until toggled off,
    /// deselected, cleared by select-all or removed by removeMail.
    /// </summary>
    private List<Mail> pChecked_ = new List<Mail>();

    //  리소스 --------------------
    private Texture2D pBG_;

    private Rect rBG_;
    private Rect rMenuBtn_;

    private Rect rMailBoxBG_;
    private GUIStyle pMailBoxTop_;
    private Rect rMailBoxTop_;
    private GUIStyle pMailBoxBody_;
    private Rect rMailBoxBody_;

    private Texture2D pSelectAllOn_;
    private Texture2D pSelectAllOff_;
    private Rect rSelectAll_;

    private GUIStyle pStateTitle_;
    private Rect rStateTitle_;
    private GUIStyle pMailCount_;
    private Rect rMailCount_;
    private GUIStyle pExplanation_;
    private Rect rExplanation_;

    private Texture2D pEmpTex_;

    private Texture2D pCheckBox_;
    private Texture2D pCheckMark_;

    private GUIStyle pFrom_;
    private GUIStyle pSender_;
    private GUIStyle pTime_;
    private GUIStyle pMessage_;

    private GUIStyle pItemSlotOn_;
    private GUIStyle pItemSlotOff_;
    private GUIStyle pCount_;
    private Rect rItemGet_;

    private Rect rDelete_;
    //--------------------------

    public bool bAutoPopup_;
    /// <summary>
    /// Picks how row shading is drawn in drawReceivedMail: while false, stripes fill every row slot
    /// of the viewport even where there is no mail.
    /// </summary>
    private bool bNeedScroll_;

    public MailScene()
    {
    }

    public void loadMails()
    {
        MailManager.shared.loadMails();
        MailManager.shared.loadImages();
    }

    /// <summary>
    /// Must run before any draw, since it fills MailManager and creates the "mail" scroll view with
    /// whatever rScrollRect_ and rScrollArea_ hold at this moment.
    /// </summary>
    public override void init(SceneID iID)
    {
        shared = this;
        base.init(iID);

        loadMails();

        //  리소스 연결 ----------------------------------
        pBG_ = getTexture("img_basic_bg");

        pMailBoxTop_ = getTexStyle("img_bbs_contents_top", new RectOffset(10, 10, 10, 10));
        pMailBoxBody_ = getTexStyle("img_bbs_contents_body", new RectOffset(10, 10, 10, 10));

        pSelectAllOn_ = getTexture("thum_title_select");
        pSelectAllOff_ = getTexture("thum_title_selectbox");

        pStateTitle_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft, true);
        pMailCount_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft, true);
        pExplanation_ = getFontStyle("Nanum", 18, GUIManager.ColorFromHex("cddbf4"), TextAnchor.MiddleRight, true);

        pFrom_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("e65f16ff"), TextAnchor.MiddleLeft, true);
        pSender_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("e65f16ff"), TextAnchor.MiddleLeft, true);
        pTime_ = getFontStyle("Nanum", 18, GUIManager.ColorFromHex("666666ff"), TextAnchor.MiddleRight, true);
        pMessage_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleLeft, true);
        pCount_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleRight, true);

        pEmpTex_ = getTexture("img_empty_pixel");

        pCheckBox_ = getTexture("thum_selectbox");
        pCheckMark_ = getTexture("thum_select");

        pItemSlotOn_ = getTexStyle("bbs_btn_item_on");
        pItemSlotOff_ = getTexStyle("bbs_btn_item_off");
        //  --------------------------------------

        bAllowEscape_ = true;

        addScrollView("mail", rScrollRect_, rScrollArea_, SceneManager.shared.pLightSkin_, ScrollViewType.eVerticalAdv);
    }

    public override void setRects()
    {
        base.setRects();

        rBG_ = GUIManager.GetRectAResize(0, 200, 640, 815, Anchor.eUL);
        rBG_.width = Screen.width;
        // In popup mode the background reaches 128 design units further down (321 - 193), matching
        // drawGUI leaving out the bottom bar then.
        if (!bAutoPopup_)
            rBG_.height = Screen.height - GUIManager.GetY(321, Anchor.eUL);
        else
            rBG_.height = Screen.height - GUIManager.GetY(193, Anchor.eUL);

        rMenuBtn_ = GUIManager.GetRectAResize(20, 220, 301, 74, Anchor.eUL);
        // Half of the screen width left after 20-unit margins on both sides.
        rMenuBtn_.width = (Screen.width - GUIManager.GetX(40, Anchor.eUL)) * 0.5f;

        rMailBoxBG_ = Ex.AddRect(rBG_, GUIManager.GetRectAResize(20, 20, -40, -124, Anchor.eUL));

        rMailBoxTop_ = Ex.MoveRect(GUIManager.GetRectAResize(20, 20, 600, 74, Anchor.eUL), rBG_);
        rMailBoxTop_.width = rMailBoxBG_.width;
        rMailBoxBody_ = Ex.AddRect(rBG_, GUIManager.GetRectAResize(20, 94, -40, -198, Anchor.eUL));

        rSelectAll_ = Ex.MoveRect(GUIManager.GetRectAResize(22, 19, 36, 36, Anchor.eUL), rMailBoxBG_);

        rStateTitle_ = Ex.MoveRect(GUIManager.GetRectAResize(69, 0, 150, 74, Anchor.eUL), rMailBoxBG_);
        rMailCount_ = Ex.MoveRect(GUIManager.GetRectAResize(219, 0, 100, 74, Anchor.eUL), rMailBoxBG_);
        rExplanation_ = Ex.MoveRect(GUIManager.GetRectAResize(-120, 0, 100, 74, Anchor.eUL), rMailBoxBG_, Anchor.eUR);
        rScrollRect_ = Ex.AddRect(rMailBoxBG_, GUIManager.GetRectAResize(0, 74, 0, -77, Anchor.eUL));
        rScrollArea_ = new Rect(0, 0, 640, 647);
        rScrollArea_.width = rScrollRect_.width;

        rDelete_ = Ex.MoveRect(GUIManager.GetRectAResize(0, 10, 294, 74, Anchor.eUL), rMailBoxBG_, Anchor.eLL);
        // Spans the whole width inside the same 20-unit side margins.
        rDelete_.width = Screen.width - GUIManager.GetX(40, Anchor.eUL);
    }

    public override void release()
    {
        base.release();

        // Frees the images that loadMails had MailManager load.
        MailManager.shared.releaseImages();
    }

    /// <summary>
    /// Only the popup case recomputes layout, because bAutoPopup_ changes rBG_'s height in
    /// setRects; the scroll view must be given the new rects or it keeps those it got in init.
    /// Called with false it only records the mode.
    /// </summary>
    public void initMailScene(bool bAuto = false)
    {
        bAutoPopup_ = bAuto;

        if (!bAutoPopup_)
        {
        }
        else
        {
            setRects();
            setScrollViewRect("mail", rScrollRect_, rScrollArea_);
        }
    }

    private void drawGUI()
    {
        // Draw order sets layering: player info first, then background, header, rows and buttons
        // on top.
        PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_, true);
        drawBG();

        drawTitle();
        drawMailBox();
        drawReceivedMail();
        drawButtons();

        if (!bAutoPopup_)
            PlayerManager.shared.drawBottom(bIsPopupOn_, true);
    }

    private void drawBG()
    {
        GUI.DrawTexture(rBG_, pBG_);
    }

    private void drawTitle()
    {
        if (PlayerManager.shared.drawTitle(GUIManager.GetText("mailbox"), bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);

            // The full scene returns to the recent main scene, while the popup only hides itself.
            if (!bAutoPopup_)
                SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
            else
                hide();
        }
    }

    private void drawMailBox()
    {
        GUI.Box(rMailBoxTop_, string.Empty, pMailBoxTop_);
        GUI.Box(rMailBoxBody_, string.Empty, pMailBoxBody_);
        drawSelectAll();

        LabelShadow(rStateTitle_, GUIManager.GetText("received_message"), pStateTitle_);
        // New count in orange rich text, then the total; 3 new of 10 mails gives
        // "<color=#fd7023>3</color>/10".
        LabelShadow(rMailCount_, "<color=#fd7023>" + MailManager.shared.iNewMail_.ToString() + "</color>/" + MailManager.shared.pMails_.Count.ToString(), pMailCount_);
        LabelShadow(rExplanation_, GUIManager.GetText("mail_notice"), pExplanation_);
    }

    private void drawSelectAll()
    {
        GUI.DrawTexture(rSelectAll_, pSelectAllOff_);

        // All-selected is judged by count alone; with an empty mailbox both counts are 0, so the
        // icon shows selected and a click clears.
        if (pChecked_.Count == MailManager.shared.pMails_.Count)
        {
            GUI.DrawTexture(rSelectAll_, pSelectAllOn_);
            // The hit area is 46 units square starting 5 up and left, so it overhangs the 36-unit
            // icon by 5 on each side.
            if (Button(Ex.MoveRect(GUIManager.GetRectAResize(-5, -5, 46, 46, Anchor.eUL), rSelectAll_), string.Empty, GUIStyle.none, bIsPopupOn_))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                selectAll(false);
            }
        }
        else if (Button(Ex.MoveRect(GUIManager.GetRectAResize(-5, -5, 46, 46, Anchor.eUL), rSelectAll_), string.Empty, GUIStyle.none, bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            selectAll(true);
        }
    }

    private void drawReceivedMail()
    {
        int iCount = 0;
        GUI.skin = SceneManager.shared.pLightSkin_;
        //  메일 리스트가 길면, 스크롤 형식으로 변환
        //  스크롤의 크기, 결국 세로 길이는 메일 덩이리 개수에 비례
        rScrollArea_.height = MailManager.shared.pMails_.Count * GUIManager.GetY(120, Anchor.eUL);

        beginScrollView("mail", rScrollArea_.height, bIsPopupOn_);
        if (!bNeedScroll_)
        {
            // Stripes every odd slot that fits in the viewport height, independent of how many
            // mails exist.
            for (int i = 0; i < rScrollRect_.height / GUIManager.GetY(120, Anchor.eUL); i++)
            {
                Rect rTmp = GUIManager.GetRectAResize(0, 120 * i, 600, 120, Anchor.eUL);
                rTmp.width = rScrollArea_.width;

                if ((i % 2) == 1)
                    drawTwoToneBG(rTmp);
            }
        }

        foreach (Mail pM in MailManager.shared.pMails_)
        {
            // Only rows within six of the first visible row are drawn; skipped rows still advance
            // iCount so positions stay right. At a scroll offset of 600 units, 600 / 120 = 5, so
            // rows 0 to 10 draw, with -1 and 11 excluded.
            if (iCount <= pScrollViews_["mail"].vPos_.y / GUIManager.fY_ / 120.0f - 6.0f ||
                iCount >= pScrollViews_["mail"].vPos_.y / GUIManager.fY_ / 120.0f + 6.0f)
            {
                iCount++;
                continue;
            }

            // Rows are placed by index, so row 3 starts at 360 units.
            Rect rT = GUIManager.GetRectAResize(0, 120 * iCount, 599, 120, Anchor.eUL);
            rT.width = rScrollArea_.width;

            if ((iCount % 2) == 1 && bNeedScroll_)
                drawTwoToneBG(rT);

            drawCheck(rT, pM);
            drawPic(rT, pM);
            drawMessage(rT, pM);
            // The item slot is drawn only for mails that carry item data.
            if (!Ex.IsDataNull(pM.pItemData_))
                drawItem(rT, pM);

            ++iCount;
        }

        endScrollView("mail");
    }

    private void drawTwoToneBG(Rect rBase)
    {
        Color cPrev = GUI.color;
        GUI.color *= GUIManager.ColorFromHex("d9d9d9ff");
        // Shaded strip is inset 2 units from the left and 5 narrower than the row.
        GUI.DrawTexture(Ex.AddRect(rBase, GUIManager.GetRectAResize(2, 0, -5, 0, Anchor.eUL)), pEmpTex_);
        GUI.color = cPrev;
    }

    private void drawCheck(Rect rBase, Mail pMail)
    {
        Rect rCheckbox = Ex.MoveRect(GUIManager.GetRectAResize(22, 42, 36, 36, Anchor.eUL), rBase);

        // The hit area grows the 36-unit checkbox by 5 units on each side.
        if (Button(Ex.AddRect(rCheckbox, GUIManager.GetRectAResize(-5, -5, 10, 10, Anchor.eUL)), string.Empty, GUIStyle.none, bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            checkMail(pMail);
        }
        GUI.DrawTexture(rCheckbox, pCheckBox_);
        // The check mark is layered over the empty box only for ticked mails.
        if (pChecked_.Contains(pMail))
        {
            GUI.DrawTexture(rCheckbox, pCheckMark_);
        }
    }

    private void drawPic(Rect rBase, Mail pM)
    {
        Rect rPic = Ex.MoveRect(GUIManager.GetRectAResize(68, 20, 80, 80, Anchor.eUL), rBase);
        // Rows whose sender has no photo leave the picture area blank.
        if (pM != null && pM.pSender_ != null && pM.pSender_.photo != null)
        {
            GUI.DrawTexture(rPic, pM.pSender_.photo);
        }
    }

    private void drawMessage(Rect rB, Mail pM)
    {
        Rect rMessage = Ex.MoveRect(GUIManager.GetRectAResize(158, 30, 180, 28, Anchor.eUL), rB);

        // The click area is rMessage moved 30 units up and enlarged by 200 by 120 units, so it
        // spans the sender line and the message line.
        if (Button(Ex.AddRect(GUIManager.GetRectAResize(0, -30, 200, 120, Anchor.eUL), rMessage), string.Empty, GUIStyle.none, bIsPopupOn_))
        {
            readMail(pM);
        }

        Rect rFrom = Ex.AddRect(rMessage, GUIManager.GetRectAResize(0, 6, 0, -6, Anchor.eUL));
        GUI.Label(rFrom, "From.", pFrom_);

        Rect rSender = Ex.AddRect(rMessage, GUIManager.GetRectAResize(60, 0, 20, 0, Anchor.eUL));
        // Mail from an admin ID shows the admin friend's nickname, looked up as a text key through
        // GetText.
        if (FriendManager.shared.pAdminIDs_.ContainsKey(pM.sSender_))
        {
            //  운영자가 보낸 메일이면 운영자 닉네임 표시
            Friend pAdmin = FriendManager.shared.getFriend(pM.sSender_);
            GUI.Label(rSender, GUIManager.GetText(pAdmin.nickname), pSender_);
        }
        else if (pSender_.CalcSize(new GUIContent(pM.sSender_)).x >= GUIManager.GetX(137, Anchor.eUL))
            GUI.Label(rSender, Ex.TruncateStringByWidth(pM.sSender_, pSender_, 137) + "..", pSender_);
        else
            GUI.Label(rSender, pM.sSender_, pSender_);

        Rect rText = Ex.AddRect(rMessage, GUIManager.GetRectAResize(0, 40, 380, -6, Anchor.eUL));
        // Newlines become spaces so the preview stays on one line.
        string sMessage = pM.sMessage_.Replace("\n", " ");

        // Previews at least 365 units wide are cut to that width and end in "..".
        if (pSender_.CalcSize(new GUIContent(sMessage)).x >= GUIManager.GetX(365, Anchor.eUL))
            GUI.Label(rText, Ex.TruncateStringByWidth(sMessage, pSender_, 365) + "..", pMessage_);
        else
            GUI.Label(rText, sMessage, pMessage_);
    }

    private void drawItem(Rect rB, Mail pM)
    {
        Rect rItem = Ex.MoveRect(GUIManager.GetRectAResize(-102, 14, 80, 80, Anchor.eUR), rB);
        // Fixes the slot 102 units in from the row's right edge.
        rItem.x = rB.width - GUIManager.GetX(102, Anchor.eUL);

        // The date sits just left of and 6 units above the slot, 85 units wide.
        Rect rDate = Ex.MoveRect(rItem, GUIManager.GetRectAResize(-85, -6, 85, 18, Anchor.eUL));

        GUI.Label(rDate, pM.sDate_, pTime_);

        Color cPrev = GUI.color;

        // Claimed items are tinted gray for the slot and icon below.
        if (pM.bGotItem_ == true)
            GUI.color *= GUIManager.ColorFromHex("707070ff");

        // A claimed item gets the off style and passes true in the argument the other buttons fill
        // with bIsPopupOn_.
        if (Button(rItem, string.Empty, !pM.bGotItem_ ? pItemSlotOn_ : pItemSlotOff_, bIsPopupOn_ || pM.bGotItem_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            pM.getItem();
        }
        // Item icon is inset 5 units inside the slot frame.
        GUI.Box(Ex.AddRect(rItem, GUIManager.GetRectAResize(5, 5, -10, -10, Anchor.eUL)), string.Empty, pM.pItemData_.pInvenImg_);

        // Restores the color so the gray tint does not reach later rows.
        GUI.color = cPrev;

        if (!Ex.IsDataNull(pM.pItemData_))
        {
            if (pM.pItemData_.bCountable_)
            {
                // Countable items show their amount, e.g. "x5", with a black 1-unit outline.
                LabelStroked(Ex.MoveRect(GUIManager.GetRectAResize(10, 52, 65, 25, Anchor.eUL), rItem), "x" + pM.iItemAmount_.iRealValue, pCount_, Color.black, 1);
            }
        }
    }

    private void drawButtons()
    {
        if (CommonButton(rDelete_, GUIManager.GetText("btn_delete"), Btn.eB03, bIsPopupOn_))
        {
            int iMailCount = pChecked_.Count;

            // With nothing ticked the button does nothing.
            if (iMailCount > 0)
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                WarningPopupScene.iState_ = WarningState.eRemoveMailConfirm;
                SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
                // The ticked count goes into the popup's parameters after the popup is added.
                WarningPopupScene.shared.pParams_.Add(iMailCount.ToString());
            }
        }
    }

    private void readMail(Mail pM)
    {
        // The mail is marked read before its popup opens and receives it.
        pM.read();
        SceneManager.shared.addPopupOnMainThread(SceneID.eMailPopup, true);
        MailPopupScene.shared.setMail(pM);
    }

    private void checkMail(Mail pMail)
    {
        // Clicking toggles the mail in or out of the selection.
        if (pChecked_.Contains(pMail))
            pChecked_.Remove(pMail);
        else
            pChecked_.Add(pMail);
    }

    /// <summary>
    /// Public way to drop one mail from the selection; does nothing if it is not ticked.
    /// </summary>
    public void deselectMail(Mail pMail)
    {
        if (pChecked_.Contains(pMail))
            pChecked_.Remove(pMail);
    }

    private void selectAll(bool bCheck)
    {
        if (bCheck)
        {
            // Clearing first keeps the list free of duplicates.
            pChecked_.Clear();
            pChecked_.AddRange(MailManager.shared.pMails_);
        }
        else
            pChecked_.Clear();
    }

    //  GUI 그리기 -------------------------------

    public override void draw()
    {
        base.draw();
        // Both draw paths wrap the same GUI in the eAlphaScale transition.
        preProcess(TransitionKind.eAlphaScale);

        drawGUI();

        postProcess(TransitionKind.eAlphaScale);
    }

    public override void drawNotInteractable()
    {
        // Same GUI as draw, so the scene looks unchanged when not interactable.
        base.drawNotInteractable();
        preProcess(TransitionKind.eAlphaScale);

        drawGUI();

        postProcess(TransitionKind.eAlphaScale);
    }

    public override void update(float fTime)
    {
        base.update(fTime);
    }

    public void removeMail()
    {
        // The message popup and removals run only when something is ticked.
        if (pChecked_.Count > 0)
        {
            MessagePopupScene.iState_ = MessageState.eMailDelete;
            SceneManager.shared.addPopupOnMainThread(SceneID.eMessagePopup, true);

            foreach (Mail iter in pChecked_)
                iter.remove();
        }

        // The selection is emptied in every case, so removed mails are not kept in it.
        pChecked_.Clear();
    }
}
