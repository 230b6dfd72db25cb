/*
 * Runs delayed SendMessage calls. TimerManager.Add queues a TimeSchedule, and each frame's Update
 * ticks every active schedule, fires those whose time has run out and removes them. New and
 * removed schedules pass through pAdd_ and pRemove_ and are applied after the tick loop, because
 * changing pSchedules_ during its foreach would throw.
 */
using UnityEngine;
using System.Collections.Generic;

//Scheduler class
public class TimeSchedule {
	public GameObject pDelegate_;
	public string sMethod_;
	public float fTime_;
	public object pArgs_;
	
	public TimeSchedule(GameObject pDelegate, string sMethod, float fTime, object pArgs)
	{
		pDelegate_ = pDelegate;
		sMethod_ = sMethod;
		fTime_ = fTime;
		pArgs_ = pArgs;
	}
	
	public bool update()
	{
		// Counts down with the scaled Time.deltaTime; a destroyed or null target still returns
		// true, so the schedule is dropped without a call.
		fTime_ -= Time.deltaTime;
		if(fTime_ < 0f) {
			if(pDelegate_ != null && !string.IsNullOrEmpty(sMethod_)) {
				pDelegate_.SendMessage (sMethod_, pArgs_);
			}
			return true;
		}
		return false;
	}
}

public class TimerManager : MonoBehaviour {
	//Scheduler
	public List<TimeSchedule> pAdd_ = new List<TimeSchedule>();
	public List<TimeSchedule> pSchedules_ = new List<TimeSchedule>();
	public List<TimeSchedule> pRemove_ = new List<TimeSchedule>();

	//Collector
	List<GarbageData> pGs = new List<GarbageData>();
	
	//Instance
	static TimerManager _shared = null;
	
	static TimerManager shared
	{
		get
		{ 
			// The first access creates a GameObject with this component, and its Awake registers
			// it as _shared.
			if(_shared == null)
			{
				GameObject pTM = new GameObject("TimerManager");
				_shared = pTM.AddComponent<TimerManager>();
			}
			return _shared;
		}
	}
	
	void Awake()
	{
		if(_shared == null)
		{
			_shared = this;
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			DestroyObject(gameObject);
		}
	}
	
	public static void Add(GameObject pDelegate, string sMethod, float fTime, object pArgs = null)
	{
		shared.add(pDelegate, sMethod, fTime, pArgs);
	}
	
	public static void Cancel(GameObject pDelegate, string sMethod)
	{
		shared.cancel(pDelegate, sMethod);
	}
	
	void add(GameObject pDelegate, string sMethod, float fTime, object pArgs)
	{
		pAdd_.Add (new TimeSchedule(pDelegate, sMethod, fTime, pArgs));
	}
	
	void cancel(GameObject pDelegate, string sMethod)
	{
		TimeSchedule pTS = null;
		// Only active schedules are searched, so one added this frame and still in pAdd_ is not
		// found, and only the first match is cancelled.
		foreach(TimeSchedule pS in pSchedules_) {
			if(pS.pDelegate_ == pDelegate && pS.sMethod_ == sMethod) {
				pTS = pS;
				break;
			}
		}
		if(pTS != null) {
			pRemove_.Add(pTS);
		}
	}
	
	// Use this for initialization
	void Start () {
		//Preparing Collector
		GarbageData.AllocGarbageList(ref pGs);
	}

	public static void ClearManager()
	{
		if(shared != null) {
			shared.clearManager();
		}
	}
	
	void clearManager()
	{
		// pAdd_ is kept, so schedules queued before the clear join on the next Update.
		pSchedules_.Clear();
		pRemove_.Clear();
	}
	
	// Update is called once per frame
	void Update () {
		foreach(TimeSchedule pS in pSchedules_) {
			if(pS.update ()) {
				pRemove_.Add (pS);
			}
		}
		
		if(pAdd_.Count > 0) {
			foreach(TimeSchedule pA in pAdd_) {
				pSchedules_.Add (pA);
			}
			pAdd_.Clear();
		}
		
		if(pRemove_.Count > 0) {
			foreach(TimeSchedule pR in pRemove_) {
				pSchedules_.Remove (pR);
			}
			pRemove_.Clear();
		}
	}
}
