/*
 * Keeps a static handle to the last-awakened instance, reloads the "main" scene on restart, and
 * shows a titled preloader message that hides itself three seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class OptionsManager : MonoBehaviour {

	public static OptionsManager instance;

	// Use this for initialization
	void Awake () {
		instance = this;
	}
		
	public void Restart()
	{
		SceneManager.LoadScene("main");
	}

	public void Save()
	{
	}

	public void Share()
	{
	}

	public void PopUp(string title, string message)
	{
		MNP.ShowPreloader(title,message);
		// Invoke finds the method by its name string, so renaming OnPreloaderTimeOut stops the
		// hide.
		Invoke("OnPreloaderTimeOut",3);
	}

	void OnPreloaderTimeOut()
	{
		MNP.HidePreloader();
	}
		
}
