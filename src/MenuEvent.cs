using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MenuEvent {
	int ID;

	bool isCompleted;

	public MenuEvent(int eventID){
		this.ID = eventID;
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="MenuEvent"/>.
	/// </summary>
	/// <returns>A <see cref="System.String"/> that represents the current <see cref="MenuEvent"/>.</returns>
	public override string ToString ()
	{
		return "Event ID: " + ID + "\nIsCompleted: " + isCompleted;
	}

	public int ReturnEventID()
	{
		return ID;
	}

	/// <summary>
	/// Completion is one-way: nothing here clears it. A new event starts incomplete because bool
	/// defaults to false.
	/// </summary>
	public void SetAsCompleted()
	{
		isCompleted = true;
	}

	public bool IsCompleted()
	{
		return isCompleted;
	}
}
