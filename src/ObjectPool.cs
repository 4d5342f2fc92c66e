/*
 * Keeps inactive copies of one prefab so callers can reuse them instead of instantiating each
 * time. CreatePool must run first: it stores the prefab, makes the list and a holder object under
 * parentObject, then fills the pool; every other method reads that shared state. An object counts
 * as free while it is inactive in the hierarchy, so a caller gives one back by deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
	
	private List<GameObject> _objects;
	private GameObject objectPool;
	private GameObject pooledObject;

	public Transform parentObject;
	
	void Start () {
		if (parentObject == null) {		// destroying this object pool will destroy all pools created by this pool
			parentObject = new GameObject("Pools").transform;
		}
	}

	public void CreatePool (GameObject poolObject, int numberOfObjects){
		_objects = new List<GameObject> ();
		pooledObject = poolObject;
		objectPool = new GameObject ();
		objectPool.transform.parent = parentObject;
		objectPool.name = poolObject.name + "Pool";
		for (int i = 0; i < numberOfObjects; i++) {
			AddObjectToPool();
		}
	}


	public List<T> GetObjectComponents<T>(){
		List<T> ret = new List<T> ();
		foreach (GameObject go in _objects) {	
			ret.Add(go.GetComponent<T>());
		}
		return ret;
	}
	
	public GameObject AddObjectToPool(){
		if (_objects == null){
			Debug.LogError("Pool not created yet");
			return null;
		}
		if (pooledObject == null){
			Debug.LogError("set the object to pool first");
			return null;
		}
		GameObject newObject = Instantiate (pooledObject);
		// The suffix is the list count before the add, so a prefab named Ball yields Ball_0,
		// Ball_1 and so on in creation order.
		newObject.name = pooledObject.name + "_" + _objects.Count;
		newObject.SetActive (false);
		_objects.Add(newObject);
		newObject.transform.parent = objectPool.transform;
		return newObject;
	}
	
	public GameObject GetObjectFromPool(){
		// Returns the first inactive object in list order; when every object is active the pool
		// grows by one rather than returning nothing.
		for (int i = 0; i < _objects.ToArray().Length; i++) {
			if (!_objects[i].activeInHierarchy){
				return _objects[i];
			}
		}
		return AddObjectToPool();
	}
	
	public T GetObjectComponentFromPool<T>(){
		GameObject go = GetObjectFromPool ();
		return go.GetComponent<T> ();
	}
	
	public void ResetPool(){
		foreach (GameObject go in _objects) {
			go.SetActive(false);
		}
	}
	
	public void DestroyPool(){
		foreach (GameObject go in _objects) {
			Destroy(go);
		}
		Destroy (objectPool);
	}
}
