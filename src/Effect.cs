using UnityEngine;

namespace SYMENEX
{
	/// <summary>
	/// Base of the 2D effects drawn through OnGUI (Particle2D, TextAnimation, TextureAnimation).
	/// An effect is showing while the component is enabled; EffectManager finds it by its
	/// GameObject's name. pDelegate_ gets sAction_ when a timed effect ends.
	/// </summary>
	public class Effect : MonoBehaviour
	{
		public int					iDepth = 0;
		public GameObject			pDelegate_ = null;
		public string				sAction_ = null;

		public virtual void init()
		{
		}

		public virtual void show()
		{
			enabled = true;
		}

		public virtual void hide()
		{
			enabled = false;
		}

		public bool isShowing()
		{
			return enabled;
		}

		/// <summary>
		/// Swaps textures for the current language; only texture effects have any.
		/// </summary>
		public virtual void updateGlobalTexture()
		{
		}
	}
}
