/*
 * Moves its object with iTween.MoveTo, using one of two argument tables that differ only in target
 * z: 0.5 when selected and 0 otherwise, both over one second with no delay. OnSelected picks the
 * table.
 */
using UnityEngine;
using System.Collections;

public class MenuScript : MonoBehaviour 
{
	/// <summary>
	/// These attributes show different tween paramether collections.
	/// </summary>
	private Hashtable Selected = new Hashtable();
	private Hashtable UnSelected = new Hashtable();

	private void Start()
	{
		Selected.Add("z", 0.5);
		Selected.Add("time", 1);
		Selected.Add("delay", 0);
		UnSelected.Add("z", 0);
		UnSelected.Add("time", 1);
		UnSelected.Add("delay", 0);
	}
	
	private void Update()
	{
		
	}

	public void OnSelected(bool bSelected)
	{
		if (bSelected)
		{
			iTween.MoveTo(this.gameObject, Selected);
		}
		else
		{
			iTween.MoveTo(this.gameObject, UnSelected);
		}
	}

	public void OnEnter(bool bEnter)
	{
		// Uses the selected table whatever bEnter is.
		iTween.MoveTo(this.gameObject, Selected);
	}
}
