/*
 * Cycles this renderer's material through the pTex_ textures at fFPS_ frames per second, wrapping
 * back to the first texture after the last one.
 */
using UnityEngine;

public class BG2D : MonoBehaviour {

    public Texture2D[] pTex_;
    public float fFPS_ = 24.0f;

    private int iIndex_ = 0;
    private float fTime_ = 0.0f;

    /// <summary>
    /// Instance material captured once in Start, so Update can swap textures without looking it up
    /// each frame.
    /// </summary>
    private Material pBG_;

	// Use this for initialization
	void Start () {
        pBG_ = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
        fTime_ += Time.deltaTime;
        // Subtracting one interval keeps the leftover time, so timing does not drift. At most one
        // frame advances per Update, even after a long frame.
        if (fTime_ > 1.0f / fFPS_) {
            fTime_ -= 1.0f / fFPS_;
            iIndex_++;
            if (iIndex_ >= pTex_.Length) {
                iIndex_ = 0;
            }
            pBG_.mainTexture = pTex_[iIndex_];
        }
	}
}
