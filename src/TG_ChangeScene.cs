/*
 * Loads a scene by name through Application.LoadLevel, either from Start when loadOnStart is set
 * or when a caller passes a new name to LoadSceneWithName.
 */
using UnityEngine;

public class TG_ChangeScene : MonoBehaviour
{

    public string sceneName;

    public bool loadOnStart;

    public void LoadSceneWithName(string sceneName)
    {
        this.sceneName = sceneName;
        LoadScene();
    }

	public void LoadScene()
	{
		Application.LoadLevel(this.sceneName);
	}

	void Start()
	{
		if(loadOnStart)
		{
			LoadScene();
		}
	}

    void Update()
    {

    }
}
