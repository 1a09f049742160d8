using UnityEngine;

/// <summary>
/// Fica atento aos eventos que ativam e desativam os menus e desabilita o objeto desejado
/// </summary>
public class GeneralMenuDeactivator : MonoBehaviour 
{
	public string Comentario =string.Empty;

	public GeneralMenuDeactivator() 
	{
	
	}

	void Awake() 
	{
        PresentationEvents.OnMenusEnable += OnMenusEnable;
    }

	/// <summary>
	/// Unsubscribing matters because the static event would otherwise keep calling SetActive on
	/// this object after it is destroyed.
	/// </summary>
	void OnDestroy() 
	{
        PresentationEvents.OnMenusEnable -= OnMenusEnable;
    }

    private void OnMenusEnable(bool enable) {
        gameObject.SetActive(enable);
	}
}
