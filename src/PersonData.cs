/*
 * Holds a member's identity and profile picture, and loads the photo through repeated polling. The
 * photo getter and didGotPhoto keep calling loadPhoto until bGotPhoto_ is set. Admin IDs get an
 * "admin" texture at once, and other members start with a base profile picture. loadPhoto spaces
 * its counted attempts at least one second apart and hands off to stopRequest once the counter
 * passes 3. Whenever the identity or photo URL is reset, the counters are zeroed and the request
 * field is disposed and cleared.
 */
using UnityEngine;

public class PersonData {

	public string sMemberID_ = string.Empty;
	public string sNickName_ = string.Empty;
	public string sPhotoURL_ = string.Empty;

	private WWW pPhotoRequest_;

	public bool bMessageBlocked_ = false;
	/// <summary>
	/// Once true, the photo getter stops calling loadPhoto.
	/// </summary>
	public bool bGotPhoto_ = false;
	private Texture2D pPhoto_;
	private int iRequestCount_;
	/// <summary>
	/// realtimeSinceStartup of the last counted attempt, used for the one-second spacing.
	/// </summary>
	private float fRequesetTime_;

	public PersonData() { }

	public PersonData(string sMemberID, string sNickName, string sPhotoURL, bool bMessageBlocked = false) {
		sMemberID_ = sMemberID;
		sNickName_ = sNickName;
		sPhotoURL_ = sPhotoURL;
		bMessageBlocked_ = bMessageBlocked;

		// An empty URL counts as already loaded, so the base picture stays and no loading is
		// tried.
		bGotPhoto_ = string.IsNullOrEmpty(sPhotoURL_);

		// Admin membership overrides the URL rule and fixes the photo to the "admin" texture.
		if (FriendManager.shared.pAdminIDs_.ContainsKey (sMemberID)) {
			pPhoto_ = GUIManager.GetTexture (sPhotoURL, "admin");
			bGotPhoto_ = true;
		} else {
			pPhoto_ = FriendManager.shared.getBaseProfilePic (sMemberID_);
		}

		fRequesetTime_ = 0f;
		iRequestCount_ = 0;

		if(pPhotoRequest_ != null)
			pPhotoRequest_.Dispose();

		pPhotoRequest_ = null;
	}

	public Texture2D photo {
		get {
			if(!bGotPhoto_ && pPhotoRequest_ == null) {
				loadPhoto();
			}

			return pPhoto_;
		}
	}

	/// <summary>
	/// An object with no member ID yet is fully reinitialized, the same way as the constructor.
	/// Otherwise new values are merged in: empty nicknames and URLs keep the old ones, and the
	/// message-blocked flag is always overwritten.
	/// </summary>
	public void updatePerson(string sMemberID, string sNickName, string sPhotoURL, bool bMessageBlocked = false) {
		if(string.IsNullOrEmpty(sMemberID_)) {
			sMemberID_ = sMemberID;
			sNickName_ = sNickName;
			sPhotoURL_ = sPhotoURL;
			bMessageBlocked_ = bMessageBlocked;

			bGotPhoto_ = string.IsNullOrEmpty(sPhotoURL_);

			if (FriendManager.shared.pAdminIDs_.ContainsKey (sMemberID)) {
				pPhoto_ = GUIManager.GetTexture (sPhotoURL, "admin");
				bGotPhoto_ = true;
			} else {
				pPhoto_ = FriendManager.shared.getBaseProfilePic (sMemberID_);
			}

			fRequesetTime_ = 0f;
			iRequestCount_ = 0;

			if(pPhotoRequest_ != null)
				pPhotoRequest_.Dispose();

			pPhotoRequest_ = null;
		} else {
			sMemberID_ = sMemberID;

			if(!string.IsNullOrEmpty(sNickName)) {
				sNickName_ = sNickName;
			} 

			// Photo state resets only when the URL really changes. Passing the same URL keeps the
			// loaded photo and the retry counters.
			if(!string.IsNullOrEmpty(sPhotoURL) && sPhotoURL_ != sPhotoURL) {
				sPhotoURL_ = sPhotoURL;

				bGotPhoto_ = string.IsNullOrEmpty(sPhotoURL_);
				if (FriendManager.shared.pAdminIDs_.ContainsKey (sMemberID)) {
					pPhoto_ = GUIManager.GetTexture (sPhotoURL, "admin");
					bGotPhoto_ = true;
				} else {
					pPhoto_ = FriendManager.shared.getBaseProfilePic (sMemberID_);
				}

				fRequesetTime_ = 0f;
				iRequestCount_ = 0;

				if(pPhotoRequest_ != null)
					pPhotoRequest_.Dispose();
				
				pPhotoRequest_ = null;
			}

			bMessageBlocked_ = bMessageBlocked;
		}
	}

	public void loadPhoto() {
		if (FriendManager.shared.pAdminIDs_.ContainsKey (sMemberID_)) {
			pPhoto_ = GUIManager.GetTexture (sPhotoURL_, "admin");
			bGotPhoto_ = true;
			return;
		}

		// Only the non-16-length branch increments the counter, so it reaches 4 on the fourth
		// counted attempt. The next call then falls back to the base picture, whatever the elapsed
		// time.
		if (iRequestCount_ > 3) {
			stopRequest ();
			return;
		}

		// Skips the attempt if less than one second has passed since the previous counted one. The
		// very first attempt is never skipped.
		if (iRequestCount_ > 0 && Time.realtimeSinceStartup - fRequesetTime_ < 1f)
			return;

		if (sMemberID_.Length != 16) {
			iRequestCount_++;
			fRequesetTime_ = Time.realtimeSinceStartup;
		} else {
			// A cached texture replaces the current photo only if one exists for the URL. Either
			// way the photo is marked as final.
			if (GUIManager.HaveTexture (sPhotoURL_)) {
				Texture2D pPhoto = GUIManager.GetTexture (sPhotoURL_, sMemberID_);
				if (pPhoto != null) {
					pPhoto_ = pPhoto;
				}
			}

			if (pPhotoRequest_ != null)
				pPhotoRequest_.Dispose ();
			pPhotoRequest_ = null;

			bGotPhoto_ = true;
		}
	}

	/// <summary>
	/// Returns true once the photo is final. A finished request that failed, or that had no
	/// texture, sends the object back through loadPhoto.
	/// </summary>
	public bool didGotPhoto() {
		if(pPhotoRequest_ != null) {
			if(pPhotoRequest_.isDone) {
				if (string.IsNullOrEmpty(pPhotoRequest_.error) && pPhotoRequest_.texture != null) {
					bGotPhoto_ = true;
					pPhoto_ = pPhotoRequest_.texture;
					return true;
				}
				else{
					loadPhoto();
					return false;
				}

			}
			else {
				return false;
			}
		} else {
			if(bGotPhoto_)
				return true;
			else {
				loadPhoto();
				return false;
			}
		}
	}

	/// <summary>
	/// Ends loading by marking the photo as got and reverting to the base picture. The manager
	/// check lets this run when FriendManager.shared is null.
	/// </summary>
	public void stopRequest() {
		bGotPhoto_ = true;
		if (FriendManager.shared != null)
			pPhoto_ = FriendManager.shared.getBaseProfilePic (sMemberID_);

		if (pPhotoRequest_ != null) {
			pPhotoRequest_.Dispose ();
		}

		pPhotoRequest_ = null;
	}
}
