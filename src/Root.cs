/*
 * Gives a scene-wide object whose public DestroyObject method passes a GameObject to Unity's
 * Destroy; Instance finds and caches it on first use.
 */
using UnityEngine;

namespace LanneRen
{
    public class Root : MonoBehaviour
    {
        static Root instance;

        public void DestroyObject(GameObject thing)
        {
            Destroy(thing);
        }

        public static Root Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<Root>();
                }

                return instance;
            }
        }
    }
}
