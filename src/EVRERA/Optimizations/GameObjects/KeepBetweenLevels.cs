using UnityEngine;


namespace EVRERA.Optimizations.GameObjects
{
    /// <summary>
    /// Has no behaviour yet. Its start and update methods are empty.
    /// </summary>
    public class KeepBetweenLevels : MonoBehaviour
    {


        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
