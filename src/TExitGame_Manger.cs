using UnityEngine;

public class TExitGame_Manger : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
		THelper.Exit ();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
