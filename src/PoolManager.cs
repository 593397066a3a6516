/*
 * Keeps reusable instances for each configured Pool, parented under one transform. Awake
 * instantiates Count inactive copies per pool. Pop takes a pool index, returns the first inactive
 * instance after placing, activating and notifying it, and grows the pool if none is free. PushAll
 * calls OnPush on each active instance. Every pooled prefab needs a PoolObj component, because Pop
 * and PushAll fetch it without a null check.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour {

	public static PoolManager Instance;

	[SerializeField]
	Transform parent;

	[SerializeField]
	Pool[] pools;

	void Awake()
	{
		Instance = this;
		for(int _i = 0; _i < pools.Length; _i++)
		{
			initializePool(pools[_i]);
		}
	}

	void initializePool(Pool pool)
	{
		for(int _i = 0; _i < pool.Count; _i++)	
		{
			addItem(pool);
		}
	}

	/// <summary>
	/// Pop passes deactivate false, so a freshly grown instance is returned already active and
	/// needs no SetActive call.
	/// </summary>
	GameObject addItem(Pool pool, bool deactivate = true)
	{
		GameObject _item = Instantiate(pool.Object) as GameObject;
		if(deactivate)
		{
			_item.SetActive(false);
		}
		_item.transform.SetParent(parent);
		pool.ObjList.Add(_item);

		return _item;
	}

	void SetPosition(Transform obj, Vector3 pos, Quaternion rot)
	{
		obj.position = pos;	
		obj.rotation = rot;
	}	

	/// <summary>
	/// The position is set before SetActive, so a reused object becomes visible at its new spot. An
	/// index outside pools throws.
	/// </summary>
	public GameObject Pop(int poolInt, Vector3 pos, Quaternion rot)
	{
		for(int _i = 0; _i < pools[poolInt].ObjList.Count; _i++)
		{
			if(!pools[poolInt].ObjList[_i].activeInHierarchy)
			{
				SetPosition(pools[poolInt].ObjList[_i].transform, pos, rot);
				pools[poolInt].ObjList[_i].SetActive(true);
				pools[poolInt].ObjList[_i].GetComponent<PoolObj>().OnPop();
				return pools[poolInt].ObjList[_i];
			}
		}

		GameObject item = addItem(pools[poolInt], false);
		SetPosition(item.transform, pos, rot);
		item.GetComponent<PoolObj>().OnPop();
		return item;			
	}

	/// <summary>
	/// This method never deactivates anything itself. Returning an instance is left entirely to its
	/// OnPush handler.
	/// </summary>
	public void PushAll()
	{
		for(int _i = 0; _i < pools.Length; _i++)
		{
			for(int _j = 0; _j < pools[_i].ObjList.Count; _j++)
			{
				if(pools[_i].ObjList[_j].activeInHierarchy)
				{
					pools[_i].ObjList[_j].GetComponent<PoolObj>().OnPush();
				}
			}
		}
	}

}
