/*
 * Draws editor gizmos: a square grid around vOffset_, 19 angle rays, and 50 half-rings. The rays
 * and rings are centred on the rod's distance start point, which Update copies in flattened to y
 * 0.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{
	//그리드
	public int iRow_				= 50;
	public int iCol_				= 50;
	public Vector3 vOffset_			= Vector3.zero;
	public bool bGrid_				= true;

	//원 그리드
	public Vector3 vCircleOffset_	= Vector3.zero;
	public int iSegs_				= 12;
	public bool bCircleGrid_		= true;


	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		vCircleOffset_ = CurrRod.shared.vDistanceStart_;
		vCircleOffset_.y = 0;

	}

	void OnDrawGizmos()
	{
		//그리드
		if(bGrid_) {
			int i;

			//세로줄
			for(i=-iCol_; i<=iCol_; ++i) {
				// Every fifth line counted from the -iCol_ edge is red. Vertical lines are half
				// transparent, while horizontal lines below are opaque.
				if((i+iCol_) % 5 == 0) {
					Gizmos.color = new Color(1,0,0,0.5f);
				}
				else {
					Gizmos.color = new Color(1,1,1,0.5f);
				}

				Gizmos.DrawLine(new Vector3(i, 0, -iRow_) + vOffset_, new Vector3(i,0,iRow_) + vOffset_);
			}

			//가로줄
			for(i=-iRow_; i<=iRow_; ++i) {
				if((i+iRow_) % 5 == 0) {
					Gizmos.color = new Color(1,0,0,1);
				}
				else {
					Gizmos.color = new Color(1,1,1,1);
				}

				Gizmos.DrawLine(new Vector3(-iCol_, 0, i) + vOffset_, new Vector3(iCol_,0,i) + vOffset_);
			}
		}

		//각도 그리드
		int j;
		// 19 rays run from -90 to +90 degrees in 10 degree steps around +Z. Every third ray, at
		// each 30 degree mark, is red, and each ray is 50 units long.
		for(j=0; j<=18; ++j) {

			if(j%3==0) {
				Gizmos.color =  Color.red;
			}
			else {
				Gizmos.color = Color.yellow;
			}

			Vector3 out_dir = Quaternion.AngleAxis(-90 + j*10, Vector3.up) * Vector3.forward;
			Gizmos.DrawLine(vCircleOffset_, vCircleOffset_ + out_dir * 50);
		}

		if(bCircleGrid_) {
			Vector3 curr_line_pos = Vector3.zero;
			Vector3 last_line_pos = Vector3.zero;	
			// Rings have radius 1 to 50 units. Each fifth ring is red. vOffset_ does not shift
			// them.
			for (int circles=1;circles<=50;circles++) 
			{

				if(circles % 5 == 0) {
					Gizmos.color = new Color(1,0,0,1);
				}
				else {
					Gizmos.color = new Color(1,1,1,1);
				}


				float radius=circles;
				float theta=0f; // faux-inly 'angle' as in algorithm description
				curr_line_pos.x = radius*Mathf.Cos(theta);
				curr_line_pos.z = radius*Mathf.Sin(theta);
				// Only half of iSegs_ chords are drawn, so each ring is a half circle from angle 0
				// to 180 on the +Z side. With iSegs_ 12, that is 6 chords of 30 degrees.
				for (int i=1;i<=iSegs_/2;i++) // made whole numbers for segmentation to avoid floating point value errors
				{
					
										
					
					last_line_pos.x=radius*Mathf.Cos(((2f*Mathf.PI)/iSegs_)*i);
					last_line_pos.z=radius*Mathf.Sin(((2f*Mathf.PI)/iSegs_)*i);
					
					Gizmos.DrawLine(curr_line_pos + vCircleOffset_, last_line_pos + vCircleOffset_);
					curr_line_pos=last_line_pos; // again avoids a single calculation repeating
				}
			}

		}

	}

}
