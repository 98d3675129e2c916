/*
 * Keeps prefabs by name and reuses their copies: Get takes a returned copy with that name from the
 * free list, or instantiates the prefab when none is free, and Add deactivates a copy and frees
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evvezo.Utils
{
    /// <summary>
    /// Copies of the added prefabs, found by the prefab's name and kept for reuse once returned.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        private Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private List<GameObject> _freeList = new List<GameObject>();

        public void AddPrefab(GameObject prefab)
        {
            _prefabs[prefab.name] = prefab;
        }

        public GameObject Get(string name, bool active, Transform parent, bool worldPositionStays)
        {
            GameObject obj = _freeList.Find(o => o.name == name);
            if (obj != null)
            {
                _freeList.Remove(obj);
                obj.transform.SetParent(parent, worldPositionStays);
            }
            else
            {
                // An unknown name with no free copy throws KeyNotFoundException here.
                obj = Instantiate(_prefabs[name], parent);
                // Instantiate appends "(Clone)" to the name; resetting the name lets Get find the
                // copy once it is returned.
                obj.name = name;
            }
            obj.SetActive(active);
            return obj;
        }

        public void Add(GameObject obj)
        {
            obj.SetActive(false);
            _freeList.Add(obj);
        }
    }
}
