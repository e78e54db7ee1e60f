// The host's part, as no loader or game runs on these machines: starts the plug-in as the loader does,
// and builds and wakes the game's world as the game does. The tests build the same world.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BelviNex;
using UnityEngine;
using UnityEngine.Audio;

public class GameHost
{
    public List<GameObject> items = new();
    public List<Recipe> recipes = new();
    public List<GameObject> prefabs = new();

    /// <summary>
    /// The game's prefabs that the plug-in looks up: hammers and the cultivator with their own
    /// piece tables, the stations, the build materials and "Amber", and two recipes.
    /// </summary>
    public GameHost()
    {
        foreach (string name in new[] { "Hammer", "HammerIron", "Cultivator" })
        {
            Item(name).GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces = new PieceTable();
        }
        foreach (string name in new[] { "Wood", "FineWood", "Bronze", "Stone", "Coins", "BronzeNails", "Amber" })
        {
            Item(name);
        }
        GameObject guidePoint = new GameObject("GuidePoint");
        guidePoint.transform.parent = Add<CraftingStation>("piece_workbench").transform;
        guidePoint.AddComponent<GuidePoint>().m_ravenPrefab = new GameObject("Ravens");
        Add<CraftingStation>("piece_stonecutter");
        Add<CraftingStation>("forge");
        recipes.Add(new Recipe { name = "Recipe_Stone", m_item = Prefab("Stone").GetComponent<ItemDrop>() });
        recipes.Add(new Recipe { name = "Recipe_Bronze", m_item = Prefab("Bronze").GetComponent<ItemDrop>() });
    }

    public GameObject Prefab(string name) => prefabs.Find(x => x.name == name);

    private GameObject Item(string name)
    {
        GameObject item = Add<ItemDrop>(name);
        items.Add(item);
        return item;
    }

    private GameObject Add<T>(string name) where T : Component
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<T>();
        prefabs.Add(prefab);
        return prefab;
    }

    // As the loader: the plug-in is added to a GameObject, and its Awake runs.
    public static Launch StartPlugin() => new GameObject("BepInEx_Manager").AddComponent<Launch>();

    // As the game: a loaded bundle of its own, holding shaders of these names.
    public static AssetBundle LoadGameBundle(params string[] shaderNames)
    {
        string text = string.Join("\n", shaderNames.Select(x => $"Assets/Shaders/{x}.shader; Shader; {x}"));
        return AssetBundle.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(text)));
    }

    /// <summary>
    /// A game component on an object that becomes active once it is filled, so that its Awake,
    /// and the plug-in's patches around it, see the content.
    /// </summary>
    public static T Wake<T>(Action<T> fill) where T : Component
    {
        GameObject gameObject = new GameObject(typeof(T).Name);
        gameObject.SetActive(false);
        T component = gameObject.AddComponent<T>();
        fill(component);
        gameObject.SetActive(true);
        return component;
    }

    public ObjectDB WakeObjectDB() => Wake<ObjectDB>(db =>
    {
        db.m_items.AddRange(items);
        db.m_recipes.AddRange(recipes);
    });

    public ZNetScene WakeZNetScene() => Wake<ZNetScene>(scene => scene.m_prefabs.AddRange(prefabs));

    public static AudioMan WakeAudioMan() => Wake<AudioMan>(audioMan =>
        audioMan.m_masterMixer = new AudioMixer { outputAudioMixerGroup = new AudioMixerGroup { name = "Master" } });
}
