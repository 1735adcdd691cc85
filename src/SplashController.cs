using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the home scene after a fixed 2-second splash.
/// </summary>
public class SplashController : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
		Invoke("OnSplashComplete",2);
    }
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OnSplashComplete()
	{
		SceneManager.LoadSceneAsync("Home");
	}
}
