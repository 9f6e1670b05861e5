/*
 * Copies game progress between the live costume and challenge managers and a TG_GameData object,
 * and copies it back on load. SaveAll fills gameData from TG_CostumeManager and
 * TG_ChallengeManager. LoadAll rebuilds the managers' unlocked costumes and challenge state from
 * gameData. Each save method clears its list before filling it, so repeated saves replace earlier
 * data instead of appending to it. Start hands off to TG_SaveLoad.Load, after Awake has created an
 * empty gameData.
 */
using UnityEngine;

public class TG_DataFunction : MonoBehaviour {

	public static TG_DataFunction instance;

	public string id;

	public TG_GameData gameData;

	/// <summary>
	/// A newer instance destroys the older one's component and takes over the static reference;
	/// gameData always starts empty here.
	/// </summary>
	void Awake()
	{
		if (instance != null) {
			Destroy(instance);
		}
		
		instance = this;

		gameData = new TG_GameData ();
	}

	public void SaveUnlockedCostumeIds()
	{
		this.gameData.unlockedCustomIds.Clear ();

		int count = TG_CostumeManager.instance.unlockedCostumes.Count;

		for (int i = 0; i < count; i++) {
			this.gameData.unlockedCustomIds.Add(TG_CostumeManager.instance.unlockedCostumes[i].id);
		}
	}

	public void LoadUnlockedCostumeIds()
	{
		// Unlocked costumes are rebuilt from the saved ids only, and each costume found is marked
		// unlocked as it is added.
		TG_CostumeManager.instance.unlockedCostumes.Clear ();

		int count = this.gameData.unlockedCustomIds.Count;
		
		for (int i = 0; i < count; i++) {
			TG_Costume costume = TG_CostumeManager.instance.FindCostumeWithID(this.gameData.unlockedCustomIds[i]);
			costume.isLocked = false;
			TG_CostumeManager.instance.unlockedCostumes.Add(costume);
		}
	}

	public void SaveChallenges()
	{
		this.gameData.challenges.Clear ();

		int count = TG_ChallengeManager.instance.allChallenges.Count;

		for (int i = 0; i < count; i++) 
		{
			TG_Challenge chal = TG_ChallengeManager.instance.allChallenges[i];

			TG_GameData.ChallengeData chalData = new TG_GameData.ChallengeData();
			chalData.id = chal.id; chalData.completed = chal.completed; chalData.counter = chal.currentCounter;

			this.gameData.challenges.Add(chalData);
		}

		// Besides the progress of every challenge, the ids of the active challenge slots are
		// stored in slot order.
		this.gameData.currentChallengesID.Clear ();

		count = TG_ChallengeManager.instance.currentChallenges.Length;
		for (int i = 0; i < count; i++) {
			TG_Challenge chal = TG_ChallengeManager.instance.currentChallenges[i];
			this.gameData.currentChallengesID.Add(chal.id);
		}
	}

	public void LoadChallenges()
	{
		if (this.gameData.challenges != null) {
			
			int count = this.gameData.challenges.Count;
			for (int i = 0; i < count; i++) 
			{
				TG_Challenge chal = TG_ChallengeManager.instance.FindChallengeByID(this.gameData.challenges[i].id);

				if(chal!=null)
				{
					chal.completed = this.gameData.challenges[i].completed;
					chal.currentCounter = this.gameData.challenges[i].counter;

					TG_ChallengeManager.instance.ReassignCounter(chal);
				}
			}
		}

		if (this.gameData.currentChallengesID != null) {
			int count = this.gameData.currentChallengesID.Count;
			System.Collections.Generic.List<int> unknownSlots = new System.Collections.Generic.List<int>();
			for (int i = 0; i < count; i++) 
			{
				TG_Challenge chal = TG_ChallengeManager.instance.FindChallengeByID(this.gameData.currentChallengesID[i]);

				if(chal != null)
				{
				// Position i in the saved id list maps to slot i of currentChallenges, so the slot
				// order written by SaveChallenges comes back.
				TG_ChallengeManager.instance.currentChallenges[i] = chal;
				}
				else {
					// An id that no longer matches a challenge lets the manager fill slot i
					// instead, once the known ones are back in their slots (so none is taken twice).
					unknownSlots.Add(i);
				}



			}
			foreach (int i in unknownSlots)
				TG_ChallengeManager.instance.GetChallenge(i);
		}

	}

	public void SaveAll()
	{
		SaveUnlockedCostumeIds ();
		SaveChallenges ();
	}

	public void LoadAll()
	{
		LoadUnlockedCostumeIds ();
		LoadChallenges ();
	}

	void Start()
	{
		TG_SaveLoad.Load ();
	}
}
