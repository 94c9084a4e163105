/*
 * Keeps a growing array of prefab instances, each parented under one container and holding a T
 * component. Callers size it with checkPoolResize, activate entries by index with getFromPool, and
 * deactivate the unused tail with backToPool.
 */
using UnityEngine;


public class PoolManager<T> where T : MonoBehaviour {

	T[] pool;

	int curPoolSize;

	Transform container;
	GameObject prefab;

	public PoolManager (Transform container, GameObject prefab) {
		// Length one with a count of zero: the first resize copies this empty slot and fills from
		// index 0.
		pool = new T[1];

		this.container = container;

		this.prefab = prefab;

		curPoolSize = 0;
	}

	public int CurPoolSize {
		get { return curPoolSize; }
	}

	public void checkPoolResize(int newSize) {
		if(newSize > curPoolSize) {
			resizePool(newSize);
		}
	}

	/// <summary>
	/// Only grows: a pool of 3 resized to 5 keeps entries 0 to 2 and instantiates 3 and 4, inactive
	/// and at unit scale.
	/// </summary>
	private void resizePool(int newSize) {
		T[] newPool = new T[newSize];

		if(pool != null) { // copy "old" pool into new one
			for(int i = 0; i < pool.Length; i++) {
				if(pool[i] != null) {
					newPool[i] = pool[i];
				}
			}
		}

		pool = newPool;
		
		for(int i = curPoolSize; i < newSize; i++) { // instantiate new gameobjects, and create new entries in array
			GameObject go = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
			
			go.transform.SetParent(container);
            go.transform.localScale = Vector3.one;

			go.SetActive(false);
			pool[i] = go.GetComponent<T>();
		}

		curPoolSize = newSize;
	}

	/// <summary>
	/// The index must be below CurPoolSize.
	/// </summary>
	public T getFromPool(int i) {
		if(!pool[i].gameObject.activeSelf) {
			pool[i].gameObject.SetActive(true);
		}

		return pool[i];
	}

	public void backToPool(int startFrom) {
		for(int i = startFrom; i < curPoolSize; i++) {
			if(pool[i].gameObject.activeSelf) {
				pool[i].gameObject.SetActive(false);
			}
		}
	}
}
