// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here): the host's scene builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>Keeps a builder per scene name; loading a scene runs its builder inside Host.Build.</summary>
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();

        public static void Register(string name, Action build) { Builders[name] = build; }
    }
}
