// Stand-in for the BepInEx mod loader's plug-in types (BepInEx), which are not on these machines.
using System;
using UnityEngine;

namespace BepInEx
{
    // The loader reads the plug-in's id, name and version from here; no loader runs on these machines.
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
        }
    }

    // The loader adds the plug-in to a GameObject, so its Awake runs as any component's.
    public class BaseUnityPlugin : MonoBehaviour
    {
    }
}
