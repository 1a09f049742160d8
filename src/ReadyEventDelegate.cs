/*
 * Callback signature for announcing that a game object is ready, passing that object.
 */
using UnityEngine;

public delegate void ReadyEventDelegate(GameObject readyObject);
