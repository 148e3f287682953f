/*
 * Holds a fixed array of inactive copies of one prefab; CreatePool must run first, then GetObject
 * activates and returns the first inactive copy.
 */
using UnityEngine;

public class Pool : MonoBehaviour {
	//an object that could be pooled
	private GameObject[] ObjectPool;
	private GameObject ObjectToPool;


	public void CreatePool(GameObject ObjectToPool, int numberOfObjects)
	{
		ObjectPool = new GameObject[numberOfObjects];

		this.ObjectToPool = ObjectToPool;
		//instantiates objects and set them false
		for (int i = 0; i < ObjectPool.Length; i++)
		{
			ObjectPool[i] = Instantiate(ObjectToPool);
			ObjectPool[i].SetActive(false);
		}
	}

	public GameObject GetObject()
	{
		for (int i = 0; i < ObjectPool.Length; i++)
		{
			if (ObjectPool[i]){
				if (!ObjectPool[i].activeSelf)
				{
					ObjectPool[i].SetActive(true);
					return ObjectPool[i];
				}
			}else {
				// A destroyed or empty slot is refilled inactive here but is not returned on this
				// pass.
				ObjectPool[i] = Instantiate(ObjectToPool);
				ObjectPool[i].SetActive(false);
			}

		}

		return null;
	}

}
