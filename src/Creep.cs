/*
 * Holds Zergling objects that stay alive until their update returns false, and uses three lists so
 * the living list is never changed while it is being iterated. Objects passed to add wait in the
 * spawning list. They join the living list at the end of update, after the dead have been removed,
 * so they are first drawn after that update.
 */
using UnityEngine;
using System.Collections.Generic;
using SYMENEX;

public class Creep{
  private List<Zergling> pSpawningPool_ = new List<Zergling>();
  private List<Zergling> pLivingPool_   = new List<Zergling>();
  private List<Zergling> pDeadPool_     = new List<Zergling>();

  public Creep(){}

  public int count{get{return pLivingPool_.Count;}}
  public Zergling first{
    get{
      if(pLivingPool_.Count > 0) return pLivingPool_[0];
      return null;
    }
  }
  public Zergling last{
    get{
      if(pLivingPool_.Count > 0) return pLivingPool_[pLivingPool_.Count - 1];
      return null;
    }
  }
  
  /// <summary>
  /// Objects queued by add but not yet promoted are kept here and still join the living list on the
  /// next update.
  /// </summary>
  public void clear(){
    pLivingPool_.Clear();
    pDeadPool_.Clear();
  }
  
  public void add(Zergling pZ){
    pSpawningPool_.Add(pZ);
  }
  
  public void update(float fDeltaTime){
    //首先遍历生命池，更新生命池的每个生物
    foreach(Zergling pZ in pLivingPool_){
      if(! pZ.update(fDeltaTime)){
        pDeadPool_.Add(pZ);
      }
    }
    //处理死亡池
    foreach(Zergling pZ in pDeadPool_){
      pLivingPool_.Remove(pZ);
    }
    pDeadPool_.Clear();
    //处理孵化池
    pLivingPool_.AddRange(pSpawningPool_);
    pSpawningPool_.Clear();
  }
  
  public void draw(){
    foreach(Zergling pZ in pLivingPool_){
      pZ.draw();
    }
  }
}

public abstract class Zergling{
  protected Zergling(){}
  public abstract bool update(float fDeltaTime);
  public abstract void draw();
}
