/*
 * Calls an action on the next frame or after some seconds, on a coroutine of the behaviour.
 */
using System;
using System.Collections;
using UnityEngine;

static class MonoBehaviourExtensions
{
    public static void CallWaitForOneFrame(this MonoBehaviour behaviour, Action action)
    {
        behaviour.StartCoroutine(WaitForOneFrame(action));
    }

    public static void CallWaitForSeconds(this MonoBehaviour behaviour, float seconds, Action action)
    {
        behaviour.StartCoroutine(WaitForSeconds(seconds, action));
    }

    static IEnumerator WaitForOneFrame(Action action)
    {
        yield return null;
        action();
    }

    static IEnumerator WaitForSeconds(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
