/*
 * Loads a newline-separated word list from a text asset at startup and reports whether a string
 * contains any entry; Start must run before filter or the static accessor is used.
 */
using UnityEngine;
using System.Collections.Generic;
using Zaldara.Model;
using System;
using System.Linq;

public class Filter : MonoBehaviour
{
	public TextAsset txt;

	List<string> filters;
	
	static Filter _Instance;
	public static Filter Instacen()
	{
		return _Instance;
	}
	// Use this for initialization
	void Start () {
		_Instance = this;
		string str = txt.text;
		string[] temp = str.Split('\n');
		for(int i =0;i<temp.Length;i++)
		{
			temp[i] =  temp[i].Trim();
		}
		filters = new List<string> (temp);
	}
	
	public bool filter(string str)
	{
	
		Log.Cly(filters.Any(str.Contains));

		foreach(string temp in filters)
		{
			// Blank lines, such as one left by a trailing newline, trim to empty and would match
			// every string, so they are skipped.
			if(string.IsNullOrEmpty(temp))
				continue;
			if(str.Contains(temp))
			{
				Debug.Log(temp);
				return true;
				
			}
		}
		return false;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
