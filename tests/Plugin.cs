using System;
using System.IO;
using BelviNex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the plug-in once for the whole run, as the loader does, beside a game bundle of shaders:
/// Launch's loaders and Harmony's patches are process-wide.
/// </summary>
public class Plugin
{
    public static Launch launch;

    public Plugin()
    {
        launch = GameHost.StartPlugin();
        GameHost.LoadGameBundle("Custom/Piece", "Particles/Standard Surface2", "Particles/Standard Unlit2", "Lux Lit Particles/ Bumped");
    }

    public static GameObject Piece(string name) => Launch.modResourceLoader.buildPrefabs.Find(x => x.name == name);

    // A prefab whose material is on a shader of this name, queued for the shader fix.
    public static Material Queue(string shaderName)
    {
        GameObject prefab = new GameObject("prefab");
        Material material = new Material(new Shader { name = shaderName });
        prefab.AddComponent<MeshRenderer>().sharedMaterials = new[] { material };
        ShaderReplacment.Replace(prefab);
        return material;
    }

    public static string Log(Action action)
    {
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return log.ToString();
    }
}

[CollectionDefinition("plug-in")]
public class PluginCollection : ICollectionFixture<Plugin>
{
}
