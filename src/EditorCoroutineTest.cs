/*
 * Drives UniversalCoroutine from an on-screen GUI: Start launches CoroTest on this behaviour, and
 * Stop, shown only while a handle is held, halts it and drops the handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using MIVEFEN.GoogleDriveAccess;

public class EditorCoroutineTest : MonoBehaviour {
    UniversalCoroutine coro;

    void OnGUI() {
        if(GUILayout.Button("Start")) {
            coro = UniversalCoroutine.Start(this, CoroTest());
        }
        if(coro != null && GUILayout.Button("Stop")) {
            coro.Stop();
            coro = null;
        }
    }

	public static IEnumerator CoroTest() {
        Debug.Log("Starting  coro");
        for(int i = 0; i < 10; i++) {
            float start = Time.realtimeSinceStartup;
            while(Time.realtimeSinceStartup < start + 1f) yield return null;
            yield return Yielders.Get(1f);
            Debug.Log("Waited second: " + i);

        }
        Debug.Log("Finished coro");
    }
}
