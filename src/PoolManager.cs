/*
 * Pre-creates twelve active saved-player card objects under SaveLoadCards' player grid and
 * registers them in its dataObjects list, so SaveLoadCards.instance must be set before this Start
 * runs.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour {


    public static PoolManager instance;

    public GameObject Saved_Player_Prefab;



	// Use this for initialization
	void Start () {
        instance = this;
         CreateGameObjects(12); 
	
	}

    private void CreateGameObjects(int size)
    {
        for (int i = 0; i < size; i++)
        {
            var instanceObj = NGUITools.AddChild(SaveLoadCards.instance.playerGrid.gameObject, Saved_Player_Prefab);


            SaveLoadCards.instance.dataObjects.Add(instanceObj);
            NGUITools.SetActive(instanceObj, true);
        }
    }
}
