using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds room rows stacked down a UIGrid; rows are hidden and reused rather than destroyed.
/// </summary>
public class RoomPoolManager : MonoBehaviour {

	public GameObject pooledObject;

	public int pooledAmount = 20;
	public bool willGrow = true;
	private int gridPosY;
	
	public GameObject parent;
	List<GameObject> pooledObjects;

	// Use this for initialization
	void Start () 
	{
		pooledObjects = new List<GameObject>();
		for (int i = 0; i < pooledAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(pooledObject);
			obj.SetActive(false);

			// add our new pooled object to our list
			pooledObjects.Add(obj);

			obj.transform.parent = parent.transform;
			obj.transform.localPosition = new Vector3(0, gridPosY, 0);
			// Each row sits one rounded cellHeight lower, so a cellHeight of 27.6 steps by 28.
			gridPosY -= (int)Mathf.Round(parent.GetComponent<UIGrid>().cellHeight);
			obj.transform.localScale = new Vector3(1,1,1);
		}
	}

	public GameObject GetPooledObjects() 
	{
		// loop through our pooled objects
		for(int i=0; i < pooledObjects.Count; i++) {
			
			// find one that's NOT active
			if(!pooledObjects[i].activeInHierarchy) {
				
				// return it to the calling method
				return pooledObjects[i];
			}
		}
		
		// if we haven't returned anything yet, all our pooled objects are active
		
		// if set to 'willGrow' then we instantiate a copy of the pooledObject
		if(willGrow)
		{
			GameObject obj = (GameObject)Instantiate(pooledObject);
			pooledObjects.Add(obj);
			// Returned without a parent or grid position; the caller must place it.
			return obj;
		}

		// if all else fails, that means all our objects are active and willGrow was false
		return null;
	}

	public GameObject GetPooledObject(int index)
	{
		// Unity treats a destroyed object as false here, so a destroyed slot leads to a new row
		// appended at the end, not one placed at index.
		if(index < pooledObjects.Count && pooledObjects[index])
		{
			// return it to the calling method
			return pooledObjects[index];
		}
		
		// if set to 'willGrow' then we instantiate a copy of the pooledObject
		if(willGrow)
		{
			GameObject obj = (GameObject)Instantiate(pooledObject);
			obj.SetActive(false);
			
			// add our new pooled object to our list
			pooledObjects.Add(obj);
			
			obj.transform.parent = parent.transform;
			obj.transform.localPosition = new Vector3(0, gridPosY, 0);
			// A fixed step of 28, not cellHeight as in Start.
			gridPosY -= 28;
			obj.transform.localScale = new Vector3(1,1,1);
			return obj;
		}
		
		return null;
	}

	public void DisablePool()
	{
		foreach(GameObject obj in pooledObjects)
		{
			obj.SetActive(false);
		}
	}

	/// <summary>
	/// Hides rows from index onward; index 5 leaves rows 0 to 4 as they are.
	/// </summary>
	public void DisablePoolAfer(int index)
	{
		for(int i = index; i < pooledObjects.Count; i++)
			pooledObjects[i].SetActive(false);
	}
}
