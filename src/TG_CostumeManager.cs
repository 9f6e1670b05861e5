using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Easy way for others script to access this instance from any where.
/// The Instance of a level space.
/// </summary>
public class TG_CostumeManager : MonoBehaviour {
    public static TG_CostumeManager instance;
	public List<TG_Costume> allCostumes;
	[HideInInspector]
	public List<TG_Costume> unlockedCostumes;
	public TG_Costume selectedCostume;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		if(instance!=null){
			Destroy(instance);
		}
		instance=this;

		unlockedCostumes=new List<TG_Costume>();
		for(int ind=0,countCost=allCostumes.Count; ind<countCost;ind++){
			TG_Costume cost=allCostumes[ind];
			if(!cost.isLocked){
				unlockedCostumes.Add(cost);
			}
		}
	}
	/// <summary>
	/// Finds the index of a costume inside the unlocked costumes by Id.
	/// </summary>
	/// <returns>The index of unlocked costume inside unlocked costumes array.</returns>
	/// <param name="id">Costume ID.</param>
	public int IdInsideUnlockedCostumes(string id){
		// Returns the position in unlockedCostumes, not allCostumes, or -1 if absent; with
		// duplicate ids the first match wins.
		for(int ind=0,countCost=unlockedCostumes.Count; ind<countCost;ind++){
			TG_Costume cost=unlockedCostumes[ind];
			if(id==cost.id){
				return ind;
			}
		}
		return -1;
	}
	/// <summary>
	/// Finds the costume with I.
	/// </summary>
	/// <returns>The costume with I.</returns>
	/// <param name="id">Identifier.</param>
	public TG_Costume FindCostumeWithID(string id){
		// Returns null when no id matches; with duplicate ids the first wins.
		for(int ind=0,countCost=allCostumes.Count; ind<countCost;ind++){
			TG_Costume cost=allCostumes[ind];
			if(id==cost.id){
				return cost;
			}
		}
		return null;
	}
}
