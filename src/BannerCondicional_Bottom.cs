/*
 * Marked obsolete as a warning only; its OnEnable has no body, so adding the component has no
 * effect.
 */
using UnityEngine;

[System.Obsolete("Remover do projeto")]
public class BannerCondicional_Bottom : MonoBehaviour
{
    public string comentario;

    private void OnEnable()
    {
    }
}
