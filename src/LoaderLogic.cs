/// <summary>
/// não conseguindo acessar o Application.Load, quando a cena está sendo carregada pela primeira vez pela Unity
/// é criado esse Loader que carrega depois de um breve intervalo.
/// </summary>


using UnityEngine;

/// <summary>
/// Waits 0.2 s of real time after Start, then loads the scene stored by
/// SceneManager.LoadSceneUsingLoader. The load runs once, because isLoading is set first and the
/// component disables itself.
/// </summary>
public class LoaderLogic : MonoBehaviour
{
    private float starttime;
    private bool isLoading;
    private float waitToLoading = 0.2f;

    void Start()
    {
        GameData.Tracer.Write("LoaderLogic.Start()");
        starttime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (!isLoading)
        {
            if (Time.realtimeSinceStartup - starttime > waitToLoading)
            {
                isLoading = true;
                GameData.Tracer.Write("LoaderLogic.Update(ini)");

                GameData.Tracer.Write("LoaderLogic (carregando a proxima cena)");
                SceneManager.LoadScenePosLoader();
                this.enabled = false;

                GameData.Tracer.Write("LoaderLogic.Update(end)");
            }
        }
    }
}
