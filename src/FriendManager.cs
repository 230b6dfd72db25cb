/*
 * Keeps one persistent registry of the local player, their friends and admin entries. The first
 * instance becomes the shared singleton and survives scene loads, and Start loads three profile
 * textures. The add and init methods fill separate dictionaries keyed by member ID, from JSON
 * messages or from PlayerManager data. getFriend resolves an ID against the player, then game
 * friends, then admins. ClearManager stops each entry's request before emptying the dictionaries.
 * initPlayer needs PlayerManager.shared and RankingManager.shared to be set before it runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FriendManager : MonoBehaviour
{
	public static FriendManager shared; //唯一のシングルトンクンです

    public Friend pPlayer = null; //自分の名前とかプロフ画像へのURLとか入ってるクンです

    public Texture2D pTexBaseProfile_ = null; //ベースキャラのプロフ画像のテクスチャクンです

    public Texture2D pTexPoongProfile_ = null; //ポンキャラのプロフ画像のテクスチャクンです

	public Texture2D pTexMyoungProfile_ = null; //みょんキャラのプロフ画像のテクスチャクンです

    public string sTargetFriendID_ = string.Empty;
	/// <summary>
	/// Keyed by member ID; add360Friends stores only IDs that contain a hyphen, and getFriend never
	/// searches this dictionary.
	/// </summary>
	public Dictionary<string, Friend> p360Friends_ = new Dictionary<string, Friend>( );
	/// <summary>
	/// Keyed by member ID; add360UsingFriends stores only IDs without a hyphen.
	/// </summary>
	public Dictionary<string, Friend> pGameFriends_ = new Dictionary<string, Friend>( );
    public Dictionary<string, Friend> pAdminIDs_ = new Dictionary<string, Friend>( );

    public static int iMsgCoolTime_ = 60;
	
	public int iSleepDuration_ = 10;
	
	List<GarbageData> pGs = new List<GarbageData>( );
	
	void Awake( )
	{
		// Any later instance destroys its own GameObject at once, so only the first one stays
		// registered as shared.
		if( shared == null )
		{
			shared = this;
			
			DontDestroyOnLoad( gameObject );
		}
		else
		{
			DestroyImmediate( gameObject );
			
			return;
		}
		
		this.useGUILayout = false;
	}
	
	void Start( )
	{
		GarbageData.AllocGarbageList( ref pGs );

		this.pTexBaseProfile_ = GUIManager.GetTexture( "thum_user_basic", "FriendManager" );
		this.pTexPoongProfile_ = GUIManager.GetTexture( "thum_user_poong", "FriendManager" );
		this.pTexMyoungProfile_ = GUIManager.GetTexture( "thum_user_myoung", "FriendManager" );
	}

    /// <summary>
    /// Only the local player's own ID gets a character-specific picture, and only for Poong or
    /// Myoung characters. Every other case returns the base picture, including a missing
    /// PlayerManager or character.
    /// </summary>
    public Texture2D getBaseProfilePic(string sMemberID)
    {
		if( PlayerManager.shared != null )
		{
			if( PlayerManager.shared.pCharacter_ != null )
			{
				if( sMemberID == PlayerManager.shared.memberID )
				{
					if( PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong )
					{
						return this.pTexPoongProfile_;
					}
					else if( PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung )
					{
						return this.pTexMyoungProfile_;
					}
				}
			}
		}

		return this.pTexBaseProfile_;
    }

    void Update( )
	{
	} 

    public static void ClearManager()
    {
        // Does nothing when no instance exists, so it can be called at any time.
        if (shared != null)
        {
            shared.clearManager();
        }
    }

    private void clearManager()
    {
		// Each entry's request is stopped before its dictionary is cleared, since the entries can
		// no longer be reached afterward.
		foreach( Friend pP in this.p360Friends_.Values )
		{
			pP.data.person.stopRequest( );
		}
        this.p360Friends_.Clear();

		foreach( Friend pP in this.pGameFriends_.Values )
		{
			pP.data.person.stopRequest( );
		}
        this.pGameFriends_.Clear();

		foreach( Friend pP in this.pAdminIDs_.Values )
		{
			pP.data.person.stopRequest( );
		}
        this.pAdminIDs_.Clear();

		// The player's request is stopped, but pPlayer itself is kept, unlike the dictionary
		// entries.
		if( this.pPlayer != null )
		{
			this.pPlayer.data.person.stopRequest( );
		}

		GUIManager.ReleaseTexture( ref this.pTexBaseProfile_, "FriendManager" );
    }

    public void initPlayer()
    {
        Friend f = new Friend();
        // The player is marked as a supported device, with no hashed ID.
        f.init(PlayerManager.shared.memberID, PlayerManager.shared.sNickname_, string.Empty, PlayerManager.shared.sProfilePictureUrl_, true,PlayerManager.shared.bMessageBlocked_);
        // Assigned through the static instance rather than through this.
        FriendManager.shared.pPlayer = f;
        // Ranking info is initialised only after pPlayer has been set.
        RankingManager.shared.initMyInfo();
    }

    public void initAdmin(string id, string name, string pic)
    {
        Friend f = new Friend();
        f.init(id, name, string.Empty, pic, false,false);
        // Dictionary.Add throws if the same admin ID is registered twice.
        this.pAdminIDs_.Add(f.memberID, f);
    }

    public void add360Friends(string msg)
    {
        // Expects a JSON object with all six keys. A missing key, or a flag that bool.Parse cannot
        // read, throws before anything is stored.
        Hashtable ht = (Hashtable)Procurios.Public.JSON.JsonDecode(msg);
        string memberID = ht["user_id"].ToString();
        string hashedmemberID = ht["hashed_talk_user_id"].ToString();
        string nickname = ht["nickname"].ToString();
        string profileImageURL = ht["profile_image_url"].ToString();
        bool supporteddevice = bool.Parse(ht["supported_device"].ToString());
        bool messageblocked = bool.Parse(ht["message_blocked"].ToString());
        Friend f = new Friend();
        f.init(memberID, nickname, hashedmemberID, profileImageURL, supporteddevice , messageblocked);
        f.data.bGameFriend_ = false;
        // A repeated ID is ignored, so the first entry stays.
        if (!this.p360Friends_.ContainsKey(f.memberID) && f.memberID.Contains("-"))
        {
            this.p360Friends_.Add(f.memberID, f);
        }
    }

    public void add360UsingFriends(string msg)
    {
        Hashtable ht = (Hashtable)Procurios.Public.JSON.JsonDecode(msg);
        string memberID = ht["user_id"].ToString();
        string hashedmemberID = ht["hashed_talk_user_id"].ToString();
        string nickname = ht["nickname"].ToString();
        string profileImageURL = ht["profile_image_url"].ToString();
        bool messageblocked = bool.Parse(ht["message_blocked"].ToString());
        Friend f = new Friend();
        // Using friends are always marked as supported devices and as game friends.
        f.init(memberID, nickname, hashedmemberID, profileImageURL, true, messageblocked);
        f.data.bGameFriend_ = true;
        if (!this.pGameFriends_.ContainsKey(f.memberID) && !f.memberID.Contains("-"))
        {
            this.pGameFriends_.Add(f.memberID, f);
        }
    }

	public Friend getFriend( string sMemberID )
	{
        // The player's own ID returns pPlayer, which is still null if initPlayer has not run.
        if (sMemberID == PlayerManager.shared.memberID)
        {
            return pPlayer;
        }

		if( this.pGameFriends_.ContainsKey( sMemberID ) == true )
		{
			return this.pGameFriends_[sMemberID];
		}
		
		if( this.pAdminIDs_.ContainsKey( sMemberID ) == true )
		{
			return this.pAdminIDs_[sMemberID];
		}

		// Any unknown ID falls back to the admin entry stored under "90001"; if that entry is
		// absent, the indexer throws KeyNotFoundException.
		return this.pAdminIDs_["90001"];
	}
}
