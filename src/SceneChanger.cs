/*
 * Loads a scene at once, or after the interval delay through a coroutine. Because coroutine is
 * never reset to null, the first delayed change blocks every later ChangeScene call on this
 * component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public float interval;

    Coroutine coroutine;

    public void ChangeScene(string sceneName)
    {
        if (coroutine != null)
        {
            return;
        }

        coroutine = StartCoroutine(_ChangeScene(sceneName, interval));
    }

    public void ImmidiateChangeScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    IEnumerator _ChangeScene(string sceneName, float interval)
    {
        // WaitForSeconds counts scaled time, so a timeScale of 0 holds the scene change.
        yield return new WaitForSeconds(interval);

        SceneManager.LoadScene(sceneName);
    }
}
