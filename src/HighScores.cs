/*
 * Builds a scoreboard object from list items holding string "name", "time" and "platform" values.
 * It places up to ten rank entries beneath it, each 0.3 units lower than the last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HighScores : MonoBehaviour
{
	public static GameObject CreateList(int rank, IList times, long from)
	{
		GameObject go = new GameObject("HighScores");
		
		long tiedRank = from;
		float lastTime = -2989;
		
		for(int i = 0; i < times.Count && i < 10; i++)
		{
			IDictionary item = (IDictionary) times[i];
			
			string name = (string.IsNullOrEmpty((string) item["name"])) ? "Anonymous" : (string) item["name"];
			// Invariant culture makes "12.5" parse the same way in every locale; a malformed
			// string throws.
			float time = float.Parse((string) item["time"], System.Globalization.CultureInfo.InvariantCulture);
			int platform = int.Parse((string) item["platform"]);
			// Equal consecutive times share one rank: with from 1 and times 10, 12, 12, 15 the
			// ranks come out as 1, 2, 2, 4.
			GameObject child = CreateHighScoreEntry(((time != lastTime) ? (from + i) : tiedRank), name, time, platform);
			child.transform.parent = go.transform;
			child.transform.localPosition = new Vector3(0, -i * 0.3f, 0);
			
			if(time != lastTime)
			{
				tiedRank = from + i;
			}
			lastTime = time;
		}
		
		return go;
	}
	
	public static GameObject CreateHighScoreEntry(long rank, string name, float time, int platform)
	{
		GameObject entry = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/RankEntry"));
		
		entry.transform.FindChild("No").GetComponent<tk2dTextMesh>().text = string.Format("{0}.", rank);
		entry.transform.FindChild("Name").GetComponent<tk2dTextMesh>().text = name;
		entry.transform.FindChild("Time").GetComponent<tk2dTextMesh>().text = Utils.TimeToString(time);
		// Platform 2 selects the IconApple sprite, and any other value selects IconAndroid.
		entry.transform.FindChild("Icon").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Textures/Icon" + ((platform == 2) ? "Apple" : "Android"));
		
		return entry;
	}
}
