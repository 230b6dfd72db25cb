using System.Collections.Generic;

//===============================================================
// Filler entries a manager registers in DataManager.pGarbages_ and removes again
// with DataManager.RemoveGarbage; DataManager.Update re-rolls them with rand().
public class GarbageData
{
	public int								iValue_ = 0;
	
	public static void AllocGarbageList(ref List<GarbageData> pList)
	{
		pList = new List<GarbageData>();
		for(int i = 0; i < 3 && DataManager.pGarbages_.Count < DataManager.iGarbageMax; i++)
		{
			GarbageData pGD = new GarbageData();
			pGD.rand();
			pList.Add(pGD);
			DataManager.pGarbages_.Add(pGD);
		}
	}
	
	public void rand() { iValue_ = UnityEngine.Random.Range(0, int.MaxValue); }
}
