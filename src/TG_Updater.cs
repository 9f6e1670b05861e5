using UnityEngine;
using System.Collections.Generic;

public class TG_Updater : MonoBehaviour {
    //its a singleton class.

    public static TG_Updater instance;
    public List<GameObject> grounds;
    void Awake()
    {
        if (instance != null )
        {
            Destroy(instance);
        }

        instance = this;

        // The list is built in Awake, so any list set in the Inspector is replaced with an empty
        // one.
        grounds = new List<GameObject>();
    }

	// Use this for initialization
	void Start () {
	
       
	}
       
	// Update is called once per frame
	void Update () {
               
	}
}
