/*
 * Holds a counter and a string list on an object kept across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TrialManager : MonoBehaviour {

	public int heroesFinishedTrial = 0;

	public List<String> tempHeroes = new List<String>();

	void Start () {
		DontDestroyOnLoad(gameObject);
	}
}
