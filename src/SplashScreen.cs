/*
 * Waits timer seconds of scaled time after Start, then begins loading the levelToLoad scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour
{
    public float timer = 2.0f;
    public string levelToLoad = "LM_Menu";
 
	void Start ()
    {
        StartCoroutine("DisplayScene");
    }

    IEnumerator DisplayScene()
    {
        yield return new WaitForSeconds(timer);
        Application.LoadLevelAsync(levelToLoad);
    }
}
