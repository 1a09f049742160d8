/*
 * Stores a title and free-text notes on a GameObject, with no behavior.
 */
using UnityEngine;

namespace AlnoRo
{
    namespace Notas
    {

        public class Comentario : MonoBehaviour
        {
            public string titulo = string.Empty;

            public string observacoes = string.Empty;
        }
    }
}
