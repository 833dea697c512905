/*
 * Only holds scene and level names set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class s_ReadAllScenes : MonoBehaviour {
	public List<string> sceneList;
	public string nextLevel;
	public string menuLevel;
	string[] scenes;
}
