using System.Collections.Generic;
using UnityEngine;

public class s_Chapter : MonoBehaviour
{

	/// <summary>
	/// Contains all of the levelTransforms of this chapter.
	/// </summary>
	public List<Transform> chapterLevels;

	/// <summary>
	/// Contains all monobehaviours of the chapterlevels in the same order.
	/// </summary>
	public List<s_MenuLevelPlanet> levelsScripts;

	/// <summary>
	/// Assumes levelsScripts is at least as long as chapterLevels and in the same order, as
	/// FindChildren builds them.
	/// </summary>
	void Start()
	{
		// Update levels at start.
		for (int i = chapterLevels.Count - 1; i > -1; i--)
		{
			levelsScripts[i].SetupPlanet();
		}

		// update level visibility on start
		if (levelsScripts.Count > 0)
		{
			CheckLevelVisibility();
		}
	}

	private void OnEnable()
	{
		// Visibility is recomputed each time the pan camera moves, so off-screen planets are not
		// rendered.
		s_PanCamera.PanCameraMoved += CheckLevelVisibility;
	}
	private void OnDisable()
	{
		s_PanCamera.PanCameraMoved -= CheckLevelVisibility;
	}

	/// <summary>
	/// Check if levels should render around 
	/// This is needed for performance, because we don't want to render too much stuff.
	/// </summary>
	private void CheckLevelVisibility()
	{
		foreach (s_MenuLevelPlanet script in levelsScripts)
		{
			script.CheckVisibility();
		}
	}

	/// <summary>
	/// Get all children and put to chapterLevels list.
	/// Also get their script components to levelScripts list.
	/// </summary>
	/// <returns>List of levels in chapter.</returns>
	public List<Transform> FindChildren()
	{
		// Rebuilds both lists from the direct children in order; a child without s_MenuLevelPlanet
		// adds a null entry.
		chapterLevels = new List<Transform>();
		levelsScripts = new List<s_MenuLevelPlanet>();
		for (int i = 0; i < transform.childCount; i++)
		{
			chapterLevels.Add(transform.GetChild(i));
			levelsScripts.Add(chapterLevels[i].GetComponent<s_MenuLevelPlanet>());
		}
		return chapterLevels;
	}
}
