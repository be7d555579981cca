/*
 * Runs the moon landing screen: it highlights whichever control is selected and returns to the
 * main menu when back is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HudMoonLanding : HudBase
{
	private Global global;
	private GameObject selected;
	
	// Use this for initialization
	void Start ()
	{
		base.Start();
		
		global = GameObject.Find("/Global").GetComponent<Global>();
		selected = EventSystem.current.currentSelectedGameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update();
		
		// On a selection change, the Animator "Selected" flag moves from the old control to the
		// new one, which is drawn on top and announced with a click.
		if((selected != EventSystem.current.currentSelectedGameObject))
		{
			if((selected != null) && selected.GetComponent<Animator>())
			{
				selected.GetComponent<Animator>().SetBool("Selected", false);
			}
			
			selected = EventSystem.current.currentSelectedGameObject;
			
			if((selected != null) && selected.GetComponent<Animator>())
			{
				selected.GetComponent<Animator>().SetBool("Selected", true);
				selected.GetComponent<RectTransform>().SetAsLastSibling();
				global.AudioMgr.PlaySound("Click");
			}
		}
	}
	public void OnClickBack()
	{
		global.LoadLevel("MainMenu");
	}
}
