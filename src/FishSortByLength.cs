/*
 * Sorts Fish in ascending fLength_ order, and equal lengths compare as 0, so this comparer leaves
 * their relative order open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishSortByLength: IComparer<Fish>
{
	public FishSortByLength()
	{
	}
	
    public int Compare(Fish x, Fish y) 
    {
        if (x.fLength_ > y.fLength_)
        {
            return 1;
        }

        else if (x.fLength_ < y.fLength_)
        {
            return -1;
        }

        return 0;
    }
}
