// Stand-in for the Google Analytics v4 plug-in (GoogleAnalyticsV4, EventHitBuilder): each hit prints an `analytics:` line.
using UnityEngine;

public class EventHitBuilder
{
	private string category = "";
	private string action = "";

	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction)
	{
		action = eventAction;
		return this;
	}

	public string GetEventCategory()
	{
		return category;
	}

	public string GetEventAction()
	{
		return action;
	}
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void StartSession()
	{
		Engine.Output("analytics: session start");
	}

	public void LogScreen(string title)
	{
		Engine.Output("analytics: screen " + title);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Engine.Output("analytics: event " + builder.GetEventCategory() + ": " + builder.GetEventAction());
	}
}
