/*
 * Starts Umeng analytics with logging on, then draws two OnGUI buttons that report a level's start
 * and finish through GA.
 */
using Umeng;
using UnityEngine;


public class Example : MonoBehaviour
{
	private void Start()
	{


//**** please input your app key here ****
Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
Analytics.SetLogEnabled(true);
	}

	private void OnGUI()
	{
		if (GUI.Button(new Rect(150, 100, 500, 100), "StartLevel")) 
		{
			GA.StartLevel("your level name");
		}

		if (GUI.Button(new Rect(150, 300, 500, 100), "FinishLevel"))
		{
			GA.FinishLevel("your level name");
		}

	}




}
