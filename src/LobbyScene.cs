/*
 * Shows the world map lobby: a horizontally scrolling map with route dots and one button per map
 * entry, plus the player title, info and bottom bars. setRects rebuilds the button and label
 * rectangles for each map, keyed by map name, and drawMap reads them every frame to draw each
 * shown map as locked, event, selected or available. Clicking an unselected map selects it through
 * setMap. Clicking the selected one again calls openMap, which picks an area for the player's
 * level and opens the area selection popup. update advances the route animation every half second,
 * and goFishing moves on to either the fishing loading popup or a data download popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyScene : UIScene
{
    /// <summary>
    /// Assigned in init before base.init runs, so it already points at this instance during base
    /// initialisation.
    /// </summary>
    public static LobbyScene shared;
    
    #region Resource
    Texture2D  pMap_;
    Rect       rMap_;
        
    Texture2D  pLocked_;
    Texture2D  pAvailable_;
    Texture2D  pSelected_;    
    Texture2D  pEvent_;
    GUIStyle   pName_;    
    GUIStyle   pNameL_;    
    GUIStyle   pProperLev_;    
    GUIStyle   pProperLevL_;    
    Texture2D  pRouteOff_;
    Texture2D  pRouteOn_;
    GUIStyle   pQuest_;
    Rect       rQuest_;
    
    /// <summary>
    /// Layout for each map, keyed by MapData.sName_ and rebuilt by setMapBtnRects; drawMap skips
    /// any map with no entry in pBtns_ and reads the other three dictionaries with the same key.
    /// </summary>
    Dictionary<string, Rect> pBtns_     = new Dictionary<string, Rect>();
    Dictionary<string, Rect> pLabels_   = new Dictionary<string, Rect>();
    Dictionary<string, Rect> pLabelsL_   = new Dictionary<string, Rect>();
    Dictionary<string, TextAnchor> pAnchors_   = new Dictionary<string, TextAnchor>();
    #endregion    
    
    #region Properties
    /// <summary>
    /// The map picked by the last click; it is drawn with the selected texture and large labels,
    /// and a second click on it opens it.
    /// </summary>
    MapData        pSelectedMap_;
    AreaData       pSelectedArea_;
    public AreaLevel   iAreaLevel_;
    ScrollView     pScrollView_;
    #endregion
    
    #region Initialize
    public override void init(SceneID iID)
    {
        shared = this;
        
        base.init(iID);
        
        BGMManager.shared.playBGM(BGMKey.eMain);
        BGMManager.shared.stopAmbientNow();
        CharacterManager.shared.setWeaved();
        CharacterManager.shared.setEquipped();
        CharacterManager.shared.setState(CharacterState.eHidden);
        
        pMap_ = getTexture("map_all_1320x778");
        pLocked_ = getTexture("btn_mapselect_lock");
        pAvailable_ = getTexture("btn_mapselect_nm");
        pSelected_ = getTexture("btn_mapselect_progress");
        pEvent_ = getTexture("btn_mapselect_special");
        pRouteOff_ = getTexture("map_dot_1_28");
        pRouteOn_ = getTexture("map_dot_2_28");
        
        pName_ = getFontStyle("Nanum", 20.0f, GUIManager.ColorFromHex("d1dbe8"), TextAnchor.MiddleCenter);
        pProperLev_ = getFontStyle("Nanum", 16.0f, GUIManager.ColorFromHex("d1dbe8"), TextAnchor.MiddleCenter);        
        pNameL_ = getFontStyle("Nanum", 30.0f, Color.white, TextAnchor.MiddleCenter);
        pProperLevL_ = getFontStyle("Nanum", 26.0f, Color.white, TextAnchor.MiddleCenter);
        
        pQuest_ = getStyle("img_mapselect_alert", "Nanum", 22.0f, GUIManager.ColorFromHex("fe7200"), TextAnchor.MiddleCenter);
        
        // The view spans the full screen width starting at design y 200, while the scrollable
        // content is the 1320-wide map, so only horizontal scrolling is needed.
        Rect   rV = GUIManager.GetRectAResize(0f, 200.0f, 0.0f, 815.0f, Anchor.eUL);
        rV.width = Screen.width;
        Rect   rA = GUIManager.GetRectAResize(0f, 0f, 1320.0f, 800.0f, Anchor.eUL);
        pScrollView_ = addScrollView("map", rV, rA, SceneManager.shared.pBasicSkin_, ScrollViewType.eHorizontal);
        
        MapManager.UpdateQuestCount();
        
        if ( pSelectedMap_ != null ) {
            // 두개 겹쳐있을때 안풀린곳이 선택되어 스크롤됨을 방지
            if ( pBtns_.ContainsKey(pSelectedMap_.sName_) ) {
                Rect r = pBtns_[pSelectedMap_.sName_];
                pScrollView_.vPos_.x = Mathf.Clamp(0.0f, r.x + r.width * 0.5f - Screen.width * 0.5f, pScrollView_.rArea_.width - Screen.width);
            }            
        }
        
        MapManager.CalcRootLimit();
        bAllowEscape_ = true;
    }
    #endregion
    
    #region Setting
    public override void setRects()
    {
        base.setRects();
        
        // The map image is 1320 x 818 design units; the 42-square quest badge rect is offset up
        // and left, and drawMap moves it onto each button's upper-right corner.
        rMap_ = GUIManager.GetRectAResize(0f, 0f, 1320.0f, 818.0f, Anchor.eUL);
        rQuest_ = GUIManager.GetRectAResize(-32.0f, -10.0f, 42.0f, 42.0f, Anchor.eUL);
        
        setMapBtnRects();
    }
    
    void setMapBtnRects()
    {
        // Clearing first lets setRects run again without Add throwing on keys already present; two
        // maps sharing an sName_ would still throw here.
        pBtns_.Clear();
        pLabels_.Clear();
		pLabelsL_.Clear();
        pAnchors_.Clear();
        
		foreach ( MapData pValue in MapManager.pMapDatas_.Values ) {
            pBtns_.Add(pValue.sName_, calcBtnRect(pValue.vBtn_));
            pLabels_.Add(pValue.sName_, calcLabelRect(pValue.vBtn_));
            pLabelsL_.Add(pValue.sName_, calcLabelLRect(pValue.vBtn_));            
            // Every label gets UpperCenter; drawMap copies this into the shared styles before
            // drawing each label.
            pAnchors_.Add(pValue.sName_, TextAnchor.UpperCenter);
        }
    }
	
    Rect  calcBtnRect(Vector2 vPos)
    {
        return GUIManager.GetRectAResize(vPos.x, vPos.y, 86.0f, 86.0f, Anchor.eUL);
    }
    
    Rect  calcLabelRect(Vector2 vPos)
    {
        // The 100-wide label starts 7 units left of the 86-wide button, so both centres meet at x
        // + 43, and it sits 90 units down, just under the button.
        return GUIManager.GetRectAResize(vPos.x - 7.0f, vPos.y + 90.0f, 100.0f, 20.0f, Anchor.eUL);
    }
    
    Rect  calcLabelLRect(Vector2 vPos)
    {
        // Same placement as calcLabelRect but 30 high, for the larger selected-map font.
        return GUIManager.GetRectAResize(vPos.x - 7.0f, vPos.y + 90.0f, 100.0f, 30.0f, Anchor.eUL);
    }
    #endregion
    
    #region Destructor
    public override void release()
    {
        base.release();
    }
    #endregion
    
    #region Drawing
    public override void draw()
    {
        base.draw();
        
        drawUI();
    }
    
    public override void drawNotInteractable()
    {
        base.drawNotInteractable();
        
        drawUI();
    }
    
    void drawUI()
    {
        // The map is drawn inside the transition that preProcess sets up; the title and player
        // bars are drawn after postTransform.
        preProcess(TransitionKind.eAlphaScale);
        drawMap();
        postTransform();
        // A click on the title bar plays the confirm sound and returns to the title scene.
        if ( PlayerManager.shared.drawTitle(GUIManager.GetText("text_lobby"), bIsPopupOn_) ) {
            SFXManager.shared.play(SFXKey.eMenuOK);
            SceneManager.shared.loadScene(SceneID.eTitle);
        }
        postTransparency();
        PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_);  
        PlayerManager.shared.drawBottom(bIsPopupOn_, false);
        
        // 빵점이 읽은뒤에 장비하기를 강조함
        if ( MapManager.pCurrMap_.iMapID_ == 1 && QuestManager.shared.isCurrQuest(1) && !bIsPopupOn_ ) {
            QuestManager.shared.drawArrow(PlayerManager.shared.rFishingBtn_);
        }
        
        // Same arrow on the fishing button for quest 14, shown while the current map has ID 1 and
        // no popup is open.
        if ( MapManager.pCurrMap_.iMapID_ == 1 && QuestManager.shared.isCurrQuest(14) && !bIsPopupOn_ ) {
            QuestManager.shared.drawArrow(PlayerManager.shared.rFishingBtn_);
        }
    }
            
    void drawMap()
    {
        beginScrollView("map", GUIManager.GetX(1320f), bIsPopupOn_);
        GUI.DrawTexture(rMap_, pMap_);
        // A route dot is lit only when its iSeq_ equals MapManager.iRouteOn_ and iRouteLimit_
        // exceeds 1, so with a limit of 0 or 1 every dot stays off.
        foreach ( Route pRoute in MapManager.pRoutes_ ) {
            if ( MapManager.iRouteOn_ == pRoute.iSeq_ && MapManager.iRouteLimit_ > 1 )
                GUI.DrawTexture(GUIManager.GetRectAResize(pRoute.vPos_.x, pRoute.vPos_.y, 28.0f, 28.0f, Anchor.eUL), pRouteOn_);
            else
                GUI.DrawTexture(GUIManager.GetRectAResize(pRoute.vPos_.x, pRoute.vPos_.y, 28.0f, 28.0f, Anchor.eUL), pRouteOff_);
        }
        
        foreach ( KeyValuePair<AreaKind, MapData> pData in MapManager.pMapDatas_ ) {
            MapData pMD = pData.Value;
            if ( !pMD.bShow_ )
                continue;
            
            if ( !pBtns_.ContainsKey(pMD.sName_) )
                continue;            
            Rect r = pBtns_[pMD.sName_];
            
            // Texture priority: locked comes first, then the event texture for ePT maps even when
            // they are selected, then selected, then available.
            if ( !pData.Value.bOpened_ ) {
                GUI.DrawTexture(r, pLocked_);
            } else if ( pMD.iKind_ == AreaKind.ePT ) {
                GUI.DrawTexture(r, pEvent_);
            } else if ( pMD == pSelectedMap_ ) {
                GUI.DrawTexture(r, pSelected_);
            } else {
                GUI.DrawTexture(r, pAvailable_);
            }
            
            // The first click on a map selects it; a click on the map that is already selected
            // opens it.
            if ( Button(r, string.Empty, GUIStyle.none, bIsPopupOn_) ) {
                SFXManager.shared.play(SFXKey.eMenuOK);
                if ( pSelectedMap_ == pMD )
                    openMap();
                else
                    setMap(pMD);
            }
            
            // The quest badge is placed at the button's upper-right corner and shows iQuestCount_.
            DrawBadge(Ex.MoveRect(rQuest_, r, Anchor.eUR), pQuest_, pMD.iQuestCount_, (float)GUIManager.GetFontSize(22.0f));
            
            // 빵점이 지렁이 잡기를 권고
            if ( MapManager.pCurrMap_.iMapID_ != 1 && pMD.iMapID_ == 1 && QuestManager.shared.isCurrQuest(1) && !bIsPopupOn_ ) {
                QuestManager.shared.drawArrow(r);
            }
            
            // When the player is on another map, the arrow points at map 1's button for quest 14
            // as well as quest 1.
            if ( MapManager.pCurrMap_.iMapID_ != 1 && pMD.iMapID_ == 1 && QuestManager.shared.isCurrQuest(14) && !bIsPopupOn_ ) {
                QuestManager.shared.drawArrow(r);
            }
            
            
            if ( pMD == pSelectedMap_ ) {
				// The alignment is written into the shared styles each time because one GUIStyle
				// serves every map. The selected map uses the large styles with its level range 35
				// units below the name; other maps use 25 units.
				pNameL_.alignment = pAnchors_[pMD.sName_];
				pProperLevL_.alignment = pAnchors_[pMD.sName_];
                LabelShadow(pLabelsL_[pMD.sName_], GUIManager.GetText("map_" + pMD.sName_), pNameL_);
                // The level text reads like "(10 - 20)", built from vProperLevel_ x and y.
                LabelShadow(Ex.AddRect(GUIManager.GetRectAResize(0.0f, 35.0f, 0.0f, 0.0f, Anchor.eUL), pLabelsL_[pMD.sName_]), "(" + pMD.vProperLevel_.x + " - " + pMD.vProperLevel_.y + ")", pProperLevL_);
            } else {
				pName_.alignment = pAnchors_[pMD.sName_];
				pProperLev_.alignment = pAnchors_[pMD.sName_];
                LabelShadow(pLabels_[pMD.sName_], GUIManager.GetText("map_" + pMD.sName_), pName_);
                LabelShadow(Ex.AddRect(GUIManager.GetRectAResize(0.0f, 25.0f, 0.0f, 0.0f, Anchor.eUL), pLabels_[pMD.sName_]), "(" + pMD.vProperLevel_.x + " - " + pMD.vProperLevel_.y + ")", pProperLev_);
            }
        }
        endScrollView("map");
    }
    
    #endregion
    
    #region Functions
    float fTime_ = 0f;
    public override void update(float fTime)
    {
        base.update(fTime);
        
        // Uses Time.deltaTime, not the fTime argument. On reaching 0.5 s the timer resets to zero
        // and drops any overshoot, so at 60 fps updateRoute runs about every 30 frames.
        fTime_ += Time.deltaTime;
        if ( fTime_ >= 0.5f ) {
            fTime_ = 0f;
            MapManager.updateRoute();
        }
    }
    
    public void openMap()
    {
        // With nothing selected, the first map in dictionary order whose proper level range
        // includes the player's real level becomes selected; for example, level 12 matches a map
        // with range 10 - 20.
        if ( pSelectedMap_ == null ) {
            foreach ( MapData pMD in MapManager.pMapDatas_.Values ) {
                if ( PlayerManager.shared.iLevel_.iRealValue >= pMD.vProperLevel_.x && PlayerManager.shared.iLevel_.iRealValue <= pMD.vProperLevel_.y ) {
                    pSelectedMap_ = pMD;
                    MapManager.SetMap(pSelectedMap_);
                    break;
                }
            }
        }
        
        // A locked map returns before any stat, popup or scroll change.
        if ( !pSelectedMap_.bOpened_ ) return;
        
        switch ( pSelectedMap_.iKind_ ) {
        case AreaKind.eKR:
            break;
        case AreaKind.eSP:
            break;
        case AreaKind.eNA:
            break;
        case AreaKind.ePT:
            break;
        // Moving to these two kinds records a move stat, but only while the given quest is
        // current.
        case AreaKind.eMS:
            if ( QuestManager.shared.isCurrQuest(201) ) {    // 심해 퀘스트에서 가지도구 이동한 경우
                StatManager.shared.updateValue("moveto_ms", 1, true);
            }
            break;
        case AreaKind.eSE:
            if ( QuestManager.shared.isCurrQuest(301) ) {    // 심해 퀘스트에서 가지도구 이동한 경우
                StatManager.shared.updateValue("moveto_se", 1, true);
            }
            break;
        }
        
        int iLevel = 0;
        AreaData pAD = null;
        // Picks the non-hard area of the selected map's kind with the highest minimum level the
        // player meets; the strict > keeps the first one on ties. At level 12 with minimums 1, 10
        // and 15, the area with 10 is chosen. If none qualifies, pAD stays null and the popup
        // opens with no preset area.
        foreach ( AreaData pData in AreaManager.pAreaDatas_.Values ) {
            if (
                pData.iKind_ == pSelectedMap_.iKind_ && 
                pData.iAreaLevel_ != AreaLevel.eHard && 
                pData.iMinLevel_ <= PlayerManager.shared.iLevel_.iRealValue && 
                pData.iMinLevel_ > iLevel
            ) {
                iLevel = pData.iMinLevel_;
                pAD = pData;
            }
        }
        
        SceneManager.shared.addPopupOnMainThread(SceneID.eAreaSelectPopup);
        if ( pAD != null ) {
            AreaSelectPopupScene.shared.setMap(pAD);
        }
        // Scrolls so the map button's design x, converted by GetX, sits half a screen from the
        // left edge, never below zero.
        getScroll("map").vPos_.x = Mathf.Max(0f, GUIManager.GetX(pSelectedMap_.vBtn_.x) - Screen.width / 2.0f);
    }
    
    public void setMap (MapData pMD)
    {
        // Selects the map both in MapManager and here; drawMap reads pSelectedMap_ to choose the
        // selected texture and large labels.
        MapManager.SetMap(pMD);
        pSelectedMap_ = pMD;
    }
    
    public void goFishing()
    {
        // The download popup is shown only when the area needs downloaded data and DataManager
        // reports that a download is due; otherwise fishing loading starts.
        if ( AreaManager.pCurrArea_.bNeedDown_ && DataManager.shared.needToDownload() ) {
            SceneManager.shared.addPopupOnMainThread(SceneID.eDataDownloadPopup, true);
        } else {
            // A zero entry stat for the area marks a first entry, which is reported to
            // PluginManager.
            if ( StatManager.shared.getStatValue("areaenter_" + AreaManager.pCurrArea_.sName_) == 0 ) {
                PluginManager.shared.EnterArea(AreaManager.pCurrArea_.iAreaID_);
            }
            // Unused assets are unloaded before the loading popup is added.
            Resources.UnloadUnusedAssets();
            SceneManager.shared.addPopupOnMainThread(SceneID.eFishingLoading);
        }
    }
    #endregion
}
