/*
 * Editor tool that runs once each time it is enabled: it finds every Ferr2DT_PathTerrain in the
 * scene, optionally sets each terrain's fillZ to minFillZOffset, and rebuilds it. Progress and
 * results are written into the string fields for reading in the inspector.
 */
using UnityEngine;
using System;

using System.Xml.Serialization;

[ExecuteInEditMode]
public class RecreatePathFerr2D : MonoBehaviour
{

    public string Instrucao = "Habilite para executar";
    public bool checkFillZOffset = true;
    public float minFillZOffset = 0.05f;

    public string qtyFound = string.Empty;
    public string debugMsg = string.Empty;
    public bool ignoreErrors = true;

    void OnEnable()
    {
        Execute();
    }

    void Execute()
    {
        // Turning itself off first means the next tick of the checkbox raises OnEnable again and
        // reruns the tool.
        enabled = false;

        qtyFound = string.Empty;
        debugMsg = "Starting execution...";

        //Nao atualizar no jogo, operacao de editor
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Reached only in the Windows or macOS editor; in a player the fields keep only the
            // starting message.
            debugMsg = "listando terrenos";
            Ferr2DT_PathTerrain[] terrains = UnityEngine.Object.FindObjectsOfType<Ferr2DT_PathTerrain>() as Ferr2DT_PathTerrain[];

            if (terrains != null)
            {
                this.qtyFound = string.Format("{0} terrenos encontrados", terrains.Length);
                debugMsg = "refreshing paths...";
                
                foreach (var terrain in terrains)
                {
                    try
                    {

                        if (checkFillZOffset)
                            terrain.fillZ = minFillZOffset;

                        terrain.Build(true);
                    }
                    catch (Exception exception)
                    {

                        // With ignoreErrors set, a failing terrain is logged and the loop goes on;
                        // otherwise the first failure stops the run, leaving later terrains
                        // unbuilt.
                        if (ignoreErrors)
                        {
                            Debug.LogError("Editor Tool RecreatePathFerr2D: não foi possivel atualizar o Terreno: [" + terrain.transform.gameObject.name + "]. Erro: " + exception.Message);
                        }
                        else
                        {
                            throw exception;
                        }
                    }
                }
            }
            else
            {
                qtyFound = "Nenum terreno encontrado";
            }
            debugMsg = "Concluido " + DateTime.Now.ToString();
        }

    }

    void Update()
    {

    }
}
