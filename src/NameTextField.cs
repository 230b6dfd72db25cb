/*
 * Shows a localized prompt in a nickname input field until the user types, mirrors typed text into
 * sNickname_ while the field is focused, and profitNickname filters that text and writes it back
 * into the field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;


public class NameTextField : MonoBehaviour {
	string			sNoNick_;
	public string	sNickname_				= string.Empty;
	InputField		pIF_;
	Text			pText_;

	void Awake() {
	}
	
	void Start() {
		pIF_		= transform.FindChild("InputField").GetComponent<InputField>();
		pText_		= transform.FindChild("InputField").FindChild("Text").GetComponent<Text>();
		sNoNick_	= GUIManager.GetText("text_enter_nickname");

		gameObject.GetComponent<Canvas>().worldCamera = CharacterManager.shared.transform.FindChild("CharacterCamera").gameObject.camera;
	}
	
	// Update is called once per frame
	void Update() {
		if( pIF_.isFocused == true ) {
			// The prompt is cleared once on focus so it never becomes part of the nickname.
			if( pText_.text == sNoNick_ ) {
				pText_.text = string.Empty;
				sNickname_ = string.Empty;
			}
			sNickname_ = pIF_.text;
		}
		else if( string.IsNullOrEmpty(sNickname_) == true ) {
			pText_.text = sNoNick_;
			sNickname_ = string.Empty;
		}
	}

	public string profitNickname() {
		sNickname_ = sNickname_.Replace( "\n", string.Empty );
		sNickname_ = sNickname_.Replace( "\t", string.Empty );
		// Strips everything but ASCII letters, digits and the listed CJK range, so "ab c!1"
		// becomes "abc1"; at most 20 characters are kept after that.
		sNickname_ = Regex.Replace(sNickname_, @"[^a-zA-Z0-9一-龥]", string.Empty);
		if( sNickname_.Length > 20 ) {
			sNickname_ = sNickname_.Remove(20);
		}

		pIF_.text = sNickname_;
		return sNickname_;
	}
}
