/*
 * Editor tool that runs once when enabled: it scans the scene's GameObjects for names starting
 * with nameStartsWith in its given, lower-case or upper-case form, and moves any with z between 0
 * and nearTerrainMinZ to exactly nearTerrainMinZ. Counts and status go into the string fields for
 * the inspector.
 */
using UnityEngine;
using System;

using System.Xml.Serialization;

[ExecuteInEditMode]
public class TreeAdjuster : MonoBehaviour
{
    public string nameStartsWith;
    public string Instrucao = "Habilite para executar";
    public float nearTerrainMinZ = 0.2f;

    public string qtyFound = string.Empty;
    public string qtyAdjusted = string.Empty;
    public string debugMsg = string.Empty;

    void OnEnable()
    {
        Execute();
    }

    void Execute()
    {
        // Turning itself off first lets a further tick of the checkbox rerun the scan.
        enabled = false;

        qtyFound = "0";
        qtyAdjusted = "0";
        debugMsg = "Starting execution...";

        // An empty or null prefix stops the run before any search, leaving both counts at "0".
        if (string.IsNullOrEmpty(nameStartsWith))
        {
            debugMsg = "Fill the [nameStartsWith] parameter!";
            return;
        }
         
         if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
         {
            debugMsg = "listando árvores";
            GameObject[] gameObjects = UnityEngine.Object.FindObjectsOfType<GameObject>() as GameObject[];

            int octFound = 0;
            int octAdjusted = 0;

            if (gameObjects != null)
            {
                foreach (var go in gameObjects)
                {
                    try
                    {
                        // Mixed case is not folded: with prefix "Tree", names starting "Tree",
                        // "tree" or "TREE" match, but "tREE" does not.
                        if (go.name.StartsWith(nameStartsWith) ||
                            go.name.StartsWith(nameStartsWith.ToLower()) ||
                            go.name.StartsWith(nameStartsWith.ToUpper())
                            )
                        {
                            octFound++;
                            // Both bounds are strict: with nearTerrainMinZ 0.2, z 0.1 moves to
                            // 0.2, while z of 0 or below, or 0.2 and above, stays put but still
                            // counts as found.
                            if (go.transform.position.z > 0 && go.transform.position.z < nearTerrainMinZ)
                            {
                                octAdjusted++;
                                var gPos = go.transform.position;
                                gPos.z = nearTerrainMinZ;
                                go.transform.position = gPos;
                            }                            
                        }
                    }
                    catch (Exception exception)
                    {
                        throw exception;
                    }
                }
            }
            else
            {
            }
            
            qtyFound = octFound.ToString() + " objects found";
            qtyAdjusted = octAdjusted.ToString() + " objects adjusted";
            debugMsg = "Concluido: " + DateTime.Now.ToString();
        }
    }

    void Update()
    {

    }
}
