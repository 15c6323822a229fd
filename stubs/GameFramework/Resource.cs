// Replaces the GameFramework / UnityGameFramework (UGF) framework's Resource component: resources are the files
// shipped beside the program, so InitResources has nothing to prepare, and text assets are read from there.
// Written from the callers in src/, not from the framework's source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameFramework.Resource;

namespace GameFramework.Resource
{
    public delegate void InitResourcesCompleteCallback();
}

namespace UnityGameFramework.Runtime
{
    public sealed class ResourceComponent : GameFrameworkComponent
    {
        public void InitResources(InitResourcesCompleteCallback initResourcesCompleteCallback)
        {
            initResourcesCompleteCallback();
        }

        /// <summary>
        /// The lines of a text asset at its asset path under the program's folder, without empty lines and
        /// '#' comment lines.
        /// </summary>
        internal static IEnumerable<string> ReadDataLines(string assetName)
        {
            return File.ReadLines(Path.Combine(AppContext.BaseDirectory, assetName))
                .Where(line => !string.IsNullOrWhiteSpace(line) && !line.StartsWith("#"));
        }
    }
}
