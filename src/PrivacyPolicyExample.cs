/*
 * Waits in a Start coroutine until PrivacyPolicy raises onClosed, logging once per frame, then
 * logs once more and finishes. The handler unsubscribes itself, and OnDestroy unsubscribes as well
 * in case the event never fired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrivacyPolicyExample : MonoBehaviour {

	bool policyClosed;

	private void Awake()
    {
		// Removing before adding leaves exactly one subscription even if Awake runs again.
		MIVEFEN.Other.Info.PrivacyPolicy.onClosed -= OnClose;
		MIVEFEN.Other.Info.PrivacyPolicy.onClosed += OnClose;
    }
	// Use this for initialization
	IEnumerator Start () {
		
		while(!policyClosed)
		{
			yield return null;
			Debug.Log("wating for policy");
		}
			Debug.Log("Policy privacy closed and continue");

	}

	private void OnDestroy()
    {
		MIVEFEN.Other.Info.PrivacyPolicy.onClosed -= OnClose;
    }

	private void OnClose(bool b)
    {
		MIVEFEN.Other.Info.PrivacyPolicy.onClosed -= OnClose;
		policyClosed = true;
    }
}
