/*
 * LaunchLevel logs LevelName and passes it to LevelManager.LoadCurrentPlayableLevel to load that
 * level.
 */
using Valvalin;
using UnityEngine;
using System.Collections.Generic;

public class LevelStarterController : MonoBehaviour
{
	public LevelInfoController LevelInfoWidet;
	public string LevelName;
	public List<LevelItem> Levels = new List<LevelItem>();

	public void LaunchLevel()
	{
		Debug.Log(LevelName);
	   LevelManager.LoadCurrentPlayableLevel(LevelName);
	}
}
