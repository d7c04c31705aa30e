/*
 * Runs a routine as a coroutine on an anchor MonoBehaviour and returns a handle to stop or finish
 * it. A proxy coroutine starts the routine, waits for it and then calls Finish. Finish runs the
 * optional finish action before stopping, while Stop alone never runs that action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UniversalCoroutine {
    readonly IEnumerator routine;
    MonoBehaviour anchorBehaviour;
    Coroutine coro;
    Action finishAction;

    UniversalCoroutine(MonoBehaviour anchorBehaviour, IEnumerator _routine, Action finishAction) {
        this.routine = _routine;
        this.anchorBehaviour = anchorBehaviour;
        this.finishAction = finishAction;
    }

    public static UniversalCoroutine Start(MonoBehaviour anchorBehaviour, IEnumerator _routine, Action finishAction = null) {
        UniversalCoroutine coro = new UniversalCoroutine(anchorBehaviour, _routine, finishAction);
        coro.Start();
        return coro;
    }

	void Start () {
        coro = anchorBehaviour.StartCoroutine(GetProxyRoutine());
	}

    private IEnumerator GetProxyRoutine() {
        // Waiting on the nested coroutine means Finish runs only after the routine's last step.
        yield return anchorBehaviour.StartCoroutine(routine);
        Finish();
    }

    public void Stop() {
        // The check skips stopping once the anchor has been destroyed. The routine runs as its own
        // coroutine, so it is stopped along with the proxy.
        if(coro != null && anchorBehaviour) {
            anchorBehaviour.StopCoroutine(coro);
            anchorBehaviour.StopCoroutine(routine);
        }
     }

    public void Finish() {
        if(finishAction != null) finishAction();
        Stop();
    }

    void EditorUpdate() {
        if(!routine.MoveNext()) {
            Finish();
        }
    }

    /// <summary>
    /// Polls unscaled real time each frame, so the wait still ends when timeScale is zero.
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float time) {
        float start = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup < start + time) {
            yield return null;
        }
    }
}
