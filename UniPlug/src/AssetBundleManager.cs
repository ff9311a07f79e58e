using System.Collections.Generic;
using UnityEngine;

namespace UniPlug.Asset
{
    /// <summary>
    /// Loads assets from the cached content packages. A path is "bundle:asset"; the bundle is the
    /// package that CCache.bundle opens, kept open until Unload.
    /// </summary>
    public class AssetBundleManager
    {
        private Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();

        private AssetBundle GetBundle(string name)
        {
            AssetBundle bundle = null;
            if (!m_bundles.TryGetValue(name, out bundle) || bundle == null)
            {
                bundle = CCache.bundle(name);
                CUniPlug.Assert(bundle != null, "AssetBundleManager::GetBundle(" + name + ") : bundle is not cached");
                m_bundles[name] = bundle;
            }
            return bundle;
        }

        /// <summary>
        /// The asset itself, not a copy in the scene.
        /// </summary>
        public T LoadObject<T>(string path) where T : Object
        {
            int colon = path.IndexOf(':');
            return GetBundle(path.Substring(0, colon)).Load(path.Substring(colon + 1), typeof(T)) as T;
        }

        /// <summary>
        /// A copy of the prefab at path, created in the scene.
        /// </summary>
        public GameObject Load(string path)
        {
            return Object.Instantiate(LoadObject<GameObject>(path)) as GameObject;
        }

        public void Reload(string name)
        {
            Unload(name, false);
            GetBundle(name);
        }

        public void Unload(string name, bool unloadAllLoadedObjects)
        {
            AssetBundle bundle = null;
            if (m_bundles.TryGetValue(name, out bundle))
            {
                if (bundle != null)
                {
                    bundle.Unload(unloadAllLoadedObjects);
                }
                m_bundles.Remove(name);
            }
        }
    }
}
