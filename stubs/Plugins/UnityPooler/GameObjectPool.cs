// Stand-in for UnityPooler's GameObjectPool: a pool per prefab of inactive copies kept under a hidden object; Get hands one out (making one when the pool is empty; copies destroyed with their parent meanwhile are dropped), Release takes it back.
using System.Collections.Generic;
using UnityEngine;

namespace UnityPooler
{
	public static class GameObjectPool
	{
		static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
		static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
		static Transform root;

		static Stack<GameObject> PoolOf(GameObject prefab)
		{
			Stack<GameObject> pool;
			if (!pools.TryGetValue(prefab, out pool))
			{
				pool = new Stack<GameObject>();
				pools[prefab] = pool;
			}
			return pool;
		}

		static GameObject Make(GameObject prefab)
		{
			GameObject obj = Object.Instantiate(prefab);
			prefabOf[obj] = prefab;
			return obj;
		}

		static void Store(GameObject obj)
		{
			if (root == null)
			{
				GameObject go = new GameObject("[GameObjectPool]");
				Object.DontDestroyOnLoad(go);
				root = go.transform;
			}
			obj.SetActive(false);
			obj.transform.SetParent(root, false);
			PoolOf(prefabOf.TryGetValue(obj, out GameObject prefab) ? prefab : obj).Push(obj);
		}

		public static void PopulatePool(GameObject prefab, int count)
		{
			for (int i = 0; i < count; i++)
				Store(Make(prefab));
		}

		public static GameObject Get(GameObject prefab)
		{
			Stack<GameObject> pool = PoolOf(prefab);
			while (pool.Count > 0 && !pool.Peek()) pool.Pop();
			GameObject obj = pool.Count > 0 ? pool.Pop() : Make(prefab);
			obj.transform.SetParent(null, false);
			obj.SetActive(true);
			return obj;
		}

		public static void Release(GameObject obj)
		{
			Store(obj);
		}
	}
}
