/*
 * While inside this trigger, moves solid colliders whose layer is in the filter list onto toLayer.
 * It also switches their renderer to the sorting layer with the same name. On exit it restores
 * both values from the two dictionaries keyed by GameObject. Start throws when toLayer is empty
 * and turns the filter names into layer IDs before any entries can match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LayerChangeInArea : MonoBehaviour 
{
    public string toLayer;
    private int toLayerID;

    public List<string> layerFilterList = new List<string>();

    private List<int> layerIDFilterList = new List<int>();

    /// <summary>
    /// Maps each changed object to the physics layer it had on entry; only objects in this map are
    /// restored on exit.
    /// </summary>
    private Dictionary<GameObject, int> collidersInArea = new Dictionary<GameObject, int>();

    /// <summary>
    /// Maps each object with a renderer to the sorting layer it had on entry.
    /// </summary>
    private Dictionary<GameObject, int> sortingLayersInArea = new Dictionary<GameObject, int>();

	// Use this for initialization
	void Start ()
	{
        if (string.IsNullOrEmpty(toLayer))
        {
            throw new UnityException("Informe o layer na propriedade To Layer do component LayerChangeInArea");
        }

        toLayerID = LayerMask.NameToLayer(toLayer);

        foreach (string layer in layerFilterList)
        {
            // Blank names are skipped. An unknown name turns into -1, which no object's layer can
            // equal.
            if (string.IsNullOrEmpty(layer)) continue;

            layerIDFilterList.Add(LayerMask.NameToLayer(layer));
            Debug.Log("Filtrando o layer " + layer);

        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // Trigger colliders are ignored on both entry and exit, so only solid colliders are
        // changed.
        if (other.isTrigger)
        {
            return;
        }

        int otherLayerId = other.gameObject.layer;


        if (layerIDFilterList.Contains(otherLayerId))
        {
            Debug.Log("Entrou na area com ID " + otherLayerId);
            // An object that is already tracked is not recorded again, so its saved original layer
            // is never overwritten.
            if (!collidersInArea.ContainsKey(other.gameObject))
            {
                collidersInArea.Add(other.gameObject, otherLayerId);
                Debug.Log("Adicionou na lista");
                other.gameObject.layer = toLayerID;
                Debug.Log("Mudou o layer do objeto na lista");

                if (other.gameObject.GetComponent<Renderer>() != null)
                {
                    // The sorting layer with the same name as the target layer is used here.
                    sortingLayersInArea[other.gameObject] = other.gameObject.GetComponent<Renderer>().sortingLayerID;
                    other.gameObject.GetComponent<Renderer>().sortingLayerID = SortingLayer.NameToID(toLayer);
                    Debug.Log("Mudou o renderer");
                }
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {

    }


    void OnTriggerExit2D(Collider2D other)
    {
        if (other.isTrigger)
        {
            return;
        }

        if (collidersInArea.ContainsKey(other.gameObject))
        {
            Debug.Log("Saiu da area");
            int oldLayerID = collidersInArea[other.gameObject];
            other.gameObject.layer = oldLayerID;
            if (other.gameObject.GetComponent<Renderer>() != null)
            {
                other.gameObject.GetComponent<Renderer>().sortingLayerID = sortingLayersInArea[other.gameObject];
            }
            collidersInArea.Remove(other.gameObject);
            sortingLayersInArea.Remove(other.gameObject);
        }
    }


}
