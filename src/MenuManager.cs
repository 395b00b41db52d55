/*
 * Keeps a menu selection index in 0..2, moved by the MenuUp and MenuDown buttons. Each frame it
 * tells the MenuScript on the Play, Options and Exit objects, which Start finds by name, which one
 * is selected.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour 
{
	/// <summary>
	/// These attributes cointain menu elements.
	/// </summary>
	private GameObject PlayButton;
	private GameObject OptionsButton;
	private GameObject ExitButton;

	/// <summary>
	/// This attribute shows the index of the current menu item.
	/// </summary>
	private int nCurrentMenuItem;

	private void Start()
	{
		PlayButton = GameObject.Find("Play");
		OptionsButton = GameObject.Find("Options");
		ExitButton = GameObject.Find("Exit");
	}
	
	private void Update()
	{
		if (Input.GetButtonDown("MenuUp"))
		{
			--nCurrentMenuItem;
			// Wraps around: pressing MenuUp at 0 gives -1, which becomes 2, so the last item is
			// selected.
			if (nCurrentMenuItem < 0) nCurrentMenuItem = 2;
		}
		if (Input.GetButtonDown("MenuDown"))
		{
			++nCurrentMenuItem;
			if (nCurrentMenuItem > 2) nCurrentMenuItem = 0;
		}
		// OnSelected is sent to all three items on every frame, not only when the index changes.
		if (nCurrentMenuItem == 0)
		{
			PlayButton.GetComponent<MenuScript>().OnSelected(true);
			OptionsButton.GetComponent<MenuScript>().OnSelected(false);
			ExitButton.GetComponent<MenuScript>().OnSelected(false);
		}
		else if (nCurrentMenuItem == 1)
		{
			OptionsButton.GetComponent<MenuScript>().OnSelected(true);
			PlayButton.GetComponent<MenuScript>().OnSelected(false);
			ExitButton.GetComponent<MenuScript>().OnSelected(false);
		}
		else if (nCurrentMenuItem == 2)
		{
			ExitButton.GetComponent<MenuScript>().OnSelected(true);
			PlayButton.GetComponent<MenuScript>().OnSelected(false);
			OptionsButton.GetComponent<MenuScript>().OnSelected(false);
		}
	}
}
