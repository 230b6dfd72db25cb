/*
 * A gold coin sprite for a one-second reward burst. update launches it upward and bends its path
 * with a downward pull and a random sideways push that decays, then reports expiry at one second;
 * draw fades the coin in and out.
 */
using UnityEngine;

public class GoldRect
{
	public Rect cRect_;
	public Vector2 vVelocity_;
	public Vector2 vAccel_;
	float fLife_;
	
	public GoldRect(Rect cInitRect)
	{
		cRect_ = cInitRect;
		vVelocity_ = new Vector2(0, -300);
		vAccel_ = new Vector2(Random.Range(-100, 100), 300 + Random.Range(-50, 50));
		fLife_ = 0;
	}
	
	public bool update()
	{
		fLife_ += Time.deltaTime;
		
		vAccel_.x += (0 - vAccel_.x) * Time.deltaTime * 5;
		vVelocity_ += vAccel_ * Time.deltaTime * 2;
		cRect_.center += vVelocity_ * Time.deltaTime * 2;
		
		if (fLife_ >= 1f) return true;
		return false;
	}
	
	public void draw(Texture2D pGold)
	{
		Color tempColor = GUI.color;
		if (fLife_ < 0.2f)
		{
			GUI.color *= new Color(1, 1, 1, fLife_ * 5f);
		}
		else if (fLife_ > 0.8f)
		{
			GUI.color *= new Color(1, 1, 1, (1f - fLife_) * 5f);
		}
		GUI.DrawTexture(cRect_, pGold);
		GUI.color = tempColor;
	}
}
