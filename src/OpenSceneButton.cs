/*
 * A filtered touch plays the object's AudioSource when it has one, then loads sceneName either
 * through the loader scene or directly, depending on useLoaderScene.
 */
using UnityEngine;

public class OpenSceneButton : TouchablePhaseFiltered
{
    public bool useLoaderScene;
	public string sceneName = string.Empty;

	override public void TouchingFiltered(TouchInfo touch)
	{
        if (null != this.GetComponent<AudioSource>())
        {
            this.GetComponent<AudioSource>().Play();
        }

        if (this.useLoaderScene)
        {
            SceneManager.LoadSceneUsingLoader(this.sceneName);
        }
        else
        {
            SceneManager.LoadScene(this.sceneName);
        }
	}
}
