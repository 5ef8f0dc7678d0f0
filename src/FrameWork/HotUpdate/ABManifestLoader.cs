using System.Collections.Generic;
using System.IO;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// Reads the bundle manifest that the build writes beside the platform bundle
    /// (DataPath/android.manifest, text) and answers which bundles a bundle depends on.
    /// </summary>
    public class ABManifestLoader
    {
        private static ABManifestLoader _instance;

        private Dictionary<string, List<string>> _dependencies = new Dictionary<string, List<string>>();

        public static ABManifestLoader GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ABManifestLoader();
            }
            return _instance;
        }

        /// <summary>
        /// Loads the manifest's "Name:" entries with their "Dependency_N:" lines; with no manifest
        /// on disk every bundle has no dependencies.
        /// </summary>
        public void Init()
        {
            _dependencies.Clear();
            string path = HUtils.DataPath + HUtils.GetPlatform() + ".manifest";
            if (!File.Exists(path))
            {
                return;
            }
            List<string> current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("Name:"))
                {
                    current = new List<string>();
                    _dependencies[line.Substring(5).Trim()] = current;
                }
                else if (line.StartsWith("Dependency_") && current != null)
                {
                    current.Add(line.Substring(line.IndexOf(':') + 1).Trim());
                }
            }
        }

        /// <summary>
        /// Every bundle the named bundle needs, directly or through another, each once.
        /// </summary>
        public string[] RetrivaAllAssetName(string bundleName)
        {
            List<string> result = new List<string>();
            Collect(bundleName, result);
            return result.ToArray();
        }

        private void Collect(string bundleName, List<string> result)
        {
            List<string> deps;
            if (!_dependencies.TryGetValue(bundleName, out deps))
            {
                return;
            }
            foreach (string dep in deps)
            {
                if (!result.Contains(dep))
                {
                    result.Add(dep);
                    Collect(dep, result);
                }
            }
        }
    }
}
