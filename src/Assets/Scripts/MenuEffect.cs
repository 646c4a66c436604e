/*
 * Hides its Image, then after a random delay under one second shows it and plays Menu_Effect at a
 * random slow speed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<Image>().enabled = false;
		Invoke ("start",UnityEngine.Random.Range (0, 1f));
	}

	void start(){
		GetComponent<Image>().enabled = true;
		GetComponent<Animator>().speed = UnityEngine.Random.Range (0.1f, 0.3f);
		GetComponent<Animator>().Play ("Menu_Effect");
	}
}
