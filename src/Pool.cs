/*
 * A pool entry set in the Inspector: a prefab, how many copies to prewarm, and the instances
 * spawned from it.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class Pool {

	public GameObject Object;
	public int Count;

	[HideInInspector]
	public List<GameObject> ObjList = new List<GameObject>();
}
