using UnityEngine;
using System.Collections.Generic;
using SYMENEX;

/// <summary>
/// The 2D effects of the fishing level, addressed by name: every child GameObject of this object
/// that carries an Effect is one effect, named after the GameObject. All start hidden.
/// </summary>
public class EffectManager : MonoBehaviour
{
	public static EffectManager shared = null;

	private Dictionary<string, Effect> pEffects_ = new Dictionary<string, Effect>();

	void Awake()
	{
		shared = this;

		pEffects_.Clear();
		for(int i = 0; i < transform.childCount; i++)
		{
			GameObject pChild = transform.GetChild(i).gameObject;
			Effect pEffect = pChild.GetComponent<Effect>();
			if(pEffect == null) continue;

			pEffects_[pChild.name] = pEffect;
			pEffect.init();
			pEffect.hide();
		}
	}

	/// <summary>
	/// Replays the effect from its start. An unknown name is ignored.
	/// </summary>
	public void showEffect(string sName)
	{
		showEffect(sName, null, null);
	}

	/// <summary>
	/// pDelegate gets the message sAction when the effect ends.
	/// </summary>
	public void showEffect(string sName, GameObject pDelegate, string sAction)
	{
		Effect pEffect;
		if(!pEffects_.TryGetValue(sName, out pEffect)) return;

		pEffect.pDelegate_ = pDelegate;
		pEffect.sAction_ = sAction;
		pEffect.show();
	}

	public void hideEffect(string sName)
	{
		Effect pEffect;
		if(pEffects_.TryGetValue(sName, out pEffect)) pEffect.hide();
	}

	public void hideAllEffect()
	{
		foreach(Effect pEffect in pEffects_.Values)
			pEffect.hide();
	}

	public void resetEffect(string sName)
	{
		Effect pEffect;
		if(pEffects_.TryGetValue(sName, out pEffect)) pEffect.init();
	}

	public bool isShowingEffect(string sName)
	{
		Effect pEffect;
		return pEffects_.TryGetValue(sName, out pEffect) && pEffect.isShowing();
	}
}
