using UnityEngine;

namespace Evvezo.Utils
{
    public static class Utils
    {
        /// <summary>
        /// Every T on the object and under it, inactive ones too.
        /// </summary>
        public static T[] GetAllWithType<T>(GameObject go)
        {
            return go.GetComponentsInChildren<T>(true);
        }

        /// <summary>
        /// Moves every renderer to the layer, except those on an object with a Rigidbody2D.
        /// </summary>
        public static void SetOrderLayerWithoutRigid2D(GameObject go, string layerName)
        {
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
            {
                if (r.GetComponent<Rigidbody2D>() == null)
                {
                    r.sortingLayerName = layerName;
                }
            }
        }
    }
}
