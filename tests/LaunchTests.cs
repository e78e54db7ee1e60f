/*
 * Drives the plug-in through the calls the host makes: its start, the waking of ObjectDB,
 * ZNetScene and AudioMan, CopyOtherDB, stamina use and the plug-in's own destruction. Each test
 * then checks the resulting pieces, recipes, tables, materials and patches. The plug-in is started
 * once for the whole collection and shared, while each test builds a fresh GameHost world. Tests
 * that change shared prefabs or statics undo or reset them, so the order of the tests does not
 * matter.
 */
using System.Collections.Generic;
using System.Linq;
using BelviNex;
using HarmonyLib;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using static Plugin;

[Collection("plug-in")]
public class LaunchTests
{
    private readonly GameHost world = new GameHost();

    private PieceTable Table(string hammer) => world.Prefab(hammer).GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces;

    private static (string, int)[] Cost(Piece piece) => piece.m_resources.Select(x => (x.m_resItem.name, x.m_amount)).ToArray();

    [Fact]
    public void StartLoadsThePiecesQueuesTheirMaterialsAndPatches()
    {
        // Later tests compare whole piece tables against this list, so its order counts.
        Assert.Equal(new[] { "GarraNex_bal", "bigwood_gate1_bal", "bigwood_gate2_bal", "mainwood_gate_bal" }, Launch.modResourceLoader.buildPrefabs.Select(x => x.name));
        // Each loaded prefab's first material is queued for a shader swap once the game's shaders
        // are known.
        Assert.All(Launch.modResourceLoader.buildPrefabs, x => Assert.Contains(x.GetComponent<MeshRenderer>().sharedMaterials[0], ShaderReplacment.materialsInPrefabs));
        Assert.Same(Launch.RootObject.transform, Launch.PrefabContainer.transform.parent);
        // The container is inactive, so prefabs copied into it do not wake.
        Assert.False(Launch.PrefabContainer.activeSelf);
        // Counts the methods whose patch owners include the plug-in's id; adding or dropping a
        // patch changes this five.
        Assert.Equal(5, Harmony.GetAllPatchedMethods().Count(x => Harmony.GetPatchInfo(x).Owners.Contains(Launch.PluginGUID)));
    }

    [Fact]
    public void ObjectDBAwakeAddsThePiecesToTheHammerOnceAndSortsRecipes()
    {
        world.WakeObjectDB();
        // Waking twice checks that the pieces are added once, not once per Awake.
        world.WakeObjectDB();
        Assert.Equal(Launch.modResourceLoader.buildPrefabs, Table("Hammer").m_pieces);
        // Sorted by name: Bronze comes before Stone, though GameHost adds Stone first.
        Assert.Equal(new[] { "Recipe_Bronze", "Recipe_Stone" }, ObjectDB.instance.m_recipes.Select(x => x.name));
    }

    [Fact]
    public void NothingIsRegisteredWhileTheDatabaseLacksAmber()
    {
        // Without Amber the database counts as not ready. No pieces are added, recipes keep the
        // host's order, and the add methods add nothing.
        world.items.RemoveAll(x => x.name == "Amber");
        ObjectDB db = world.WakeObjectDB();
        GameObject bow = new GameObject("Bow");
        bow.AddComponent<ItemDrop>();
        DatabaseAddMethods databaseAddMethods = new DatabaseAddMethods();
        databaseAddMethods.AddItems(new List<GameObject> { bow });
        databaseAddMethods.AddRecipes(new List<Recipe> { new Recipe { name = "Recipe_Bow", m_item = bow.GetComponent<ItemDrop>() } });
        databaseAddMethods.AddStatuseffects(new List<StatusEffect> { new StatusEffect() });
        Assert.Empty(Table("Hammer").m_pieces);
        Assert.Equal(new[] { "Recipe_Stone", "Recipe_Bronze" }, db.m_recipes.Select(x => x.name));
        Assert.DoesNotContain(bow, db.m_items);
        Assert.Empty(db.m_StatusEffects);
    }

    [Fact]
    public void CopyOtherDBRegistersWithoutSorting()
    {
        ObjectDB source = GameHost.Wake<ObjectDB>(db => { });
        source.m_items.AddRange(world.items);
        source.m_recipes.AddRange(world.recipes);
        // The source woke while still empty, so its own Awake saw no Amber and registered nothing.
        // The pieces can only come from the copy.
        GameHost.Wake<ObjectDB>(db => { }).CopyOtherDB(source);
        Assert.Equal(Launch.modResourceLoader.buildPrefabs, Table("Hammer").m_pieces);
        // Stone then Bronze: this path registers the pieces but does not sort the recipes.
        Assert.Equal(new[] { "Recipe_Stone", "Recipe_Bronze" }, ObjectDB.instance.m_recipes.Select(x => x.name));
    }

    [Fact]
    public void ZNetSceneAwakeRegistersTheModsPrefabsAndSetsThemUp()
    {
        // Reset because an earlier test may already have set the pieces up, and setup runs once
        // per run.
        Launch.hasSpawned = false;
        GameObject colosseum = Piece("GarraNex_bal");
        Piece piece = colosseum.GetComponent<Piece>();
        // The place effect points at a look-alike "vfx_Place". After waking it must point at the
        // scene's own prefab of that name.
        piece.m_placeEffect.m_effectPrefabs = new[] { new EffectList.EffectData { m_prefab = new GameObject("vfx_Place") } };
        GameObject guidePoint = new GameObject("GuidePoint");
        guidePoint.transform.parent = colosseum.transform;
        GuidePoint guide = guidePoint.AddComponent<GuidePoint>();
        GameObject placed = new GameObject("vfx_Place");
        GameObject missing = new GameObject("missing");
        // A destroyed object compares equal to null in the stub; it must not be left in the
        // scene's list.
        Object.Destroy(missing);
        world.prefabs.AddRange(new[] { placed, missing, colosseum });
        Material material = Queue("Brivovel/Piece");

        ZNetScene scene = world.WakeZNetScene();
        // The GuidePoint hangs off the shared mod prefab, so it is removed as soon as the scene
        // has woken, leaving that prefab as other tests expect.
        Object.Destroy(guidePoint);

        Assert.Same(placed, piece.m_placeEffect.m_effectPrefabs[0].m_prefab);
        Assert.Equal(Launch.modResourceLoader.buildPrefabs, scene.m_prefabs.Where(x => x.GetComponent<Piece>() != null));
        Assert.DoesNotContain(missing, scene.m_prefabs);
        Assert.Same(Table("Hammer"), Table("HammerIron"));
        Assert.Equal(Launch.modResourceLoader.buildPrefabs, Table("Hammer").m_pieces);
        Assert.Same(world.Prefab("piece_workbench").transform.Find("GuidePoint").GetComponent<GuidePoint>().m_ravenPrefab, guide.m_ravenPrefab);
        Assert.Equal("Ravenwood Colosseum", piece.m_name);
        Assert.Same(world.Prefab("piece_stonecutter").GetComponent<CraftingStation>(), piece.m_craftingStation);
        Assert.Equal(new[] { ("BronzeNails", 500), ("Stone", 1000), ("Coins", 4000) }, Cost(piece));
        // The "Brivovel/Piece" shader was swapped for the game bundle's "Custom/Piece".
        Assert.Equal("Custom/Piece", material.shader.name);
    }

    [Fact]
    public void PiecesAreSetUpOncePerRunAndADedicatedServerKeepsTheMaterials()
    {
        Launch.hasSpawned = false;
        // On a dedicated server the pieces are still named and costed, but their materials keep
        // their own shader.
        ZNet.m_isDedicated = true;
        Material material = Queue("Brivovel/Piece");
        Piece piece = Piece("mainwood_gate_bal").GetComponent<Piece>();
        world.WakeZNetScene();
        Assert.Equal("Main Colosseum Gate", piece.m_name);
        piece.m_name = "renamed";
        ZNet.m_isDedicated = false;
        // A second wake in the same run, even on a new world and not on a server, sets nothing up
        // again. The rename therefore stays, and the shader is still left alone.
        new GameHost().WakeZNetScene();
        Assert.Equal("renamed", piece.m_name);
        Assert.Equal("Brivovel/Piece", material.shader.name);
    }

    [Fact]
    public void WithoutStonecutterOrItsCostItemsTheColosseumCostsNothingAtTheWorkbench()
    {
        // With the stonecutter and all three cost items gone, the builder falls back to the
        // workbench, and each of the three requirements becomes Wood at amount 0.
        world.prefabs.RemoveAll(x => x.name is "piece_stonecutter" or "BronzeNails" or "Stone" or "Coins");
        world.prefabs.Add(Piece("GarraNex_bal"));
        new BuildPieceBuilder().SetupBuildPieces(world.prefabs);
        Piece piece = Piece("GarraNex_bal").GetComponent<Piece>();
        Assert.Same(world.Prefab("piece_workbench").GetComponent<CraftingStation>(), piece.m_craftingStation);
        Assert.Equal(new[] { ("Wood", 0), ("Wood", 0), ("Wood", 0) }, Cost(piece));
    }

    [Fact]
    public void StaminaIsUsedUnlessDebugModeAndCheatsAreBothOn()
    {
        // m_stamina starts at 0. Only with both flags on is the use skipped, giving 0, then -10
        // and -20, since the stub does not clamp.
        Player player = new GameObject("Player").AddComponent<Player>();
        // Woken so that its Awake sets Console.instance.
        Console console = GameHost.Wake<Console>(x => x.m_cheat = true);
        Player.m_debugMode = true;
        player.UseStamina(10);
        Assert.Equal(0, player.m_stamina);
        console.m_cheat = false;
        player.UseStamina(10);
        Assert.Equal(-10, player.m_stamina);
        console.m_cheat = true;
        Player.m_debugMode = false;
        player.UseStamina(10);
        Assert.Equal(-20, player.m_stamina);
    }

    [Fact]
    public void AudioManAwakeRoutesEveryModSoundToTheMasterMixer()
    {
        GameObject child = new GameObject("child");
        child.transform.parent = Piece("GarraNex_bal").transform;
        // An inactive child with an AudioSource: the sources are collected with includeInactive
        // true, so this one is counted and checked too.
        child.SetActive(false);
        child.AddComponent<AudioSource>();
        AudioMixerGroup master = GameHost.WakeAudioMan().m_masterMixer.outputAudioMixerGroup;
        AudioSource[] sources = Launch.modResourceLoader.buildPrefabs.SelectMany(x => x.GetComponentsInChildren<AudioSource>(true)).ToArray();
        // Removed after collecting, so the shared prefab is left as other tests expect.
        Object.Destroy(child);
        Assert.Equal(4, sources.Length);
        Assert.All(sources, x => Assert.Same(master, x.outputAudioMixerGroup));
    }

    [Fact]
    public void DestroyingThePluginRemovesItsPatches()
    {
        // The stub's Destroy runs OnDestroy at once, so the check can follow directly.
        Object.Destroy(launch);
        Assert.False(Harmony.HasAnyPatches(Launch.PluginGUID));
        // The patches are put back, since the other tests in the collection share the started
        // plug-in.
        new Harmony(Launch.PluginGUID).PatchAll(typeof(Launch).Assembly);
    }

    [Fact]
    public void CloneMeMakesANamedCopyUnderTheInactiveContainer()
    {
        GameObject source = Piece("bigwood_gate1_bal");
        GameObject clone = Launch.cloneMe(source, "bigwood_gate3_bal");
        Assert.Equal("bigwood_gate3_bal", clone.name);
        Assert.Same(Launch.PrefabContainer.transform, clone.transform.parent);
        // Under the inactive container the clone's components do not wake.
        Assert.False(clone.activeInHierarchy);
        Assert.NotSame(source.GetComponent<Piece>(), clone.GetComponent<Piece>());
        // The stub clones components member by member, so the clone's renderer holds the same
        // materials as the source's.
        Assert.Equal(source.GetComponent<MeshRenderer>().sharedMaterials, clone.GetComponent<MeshRenderer>().sharedMaterials);
        // A template named like the source under the container; fixMaterials has to give its
        // renderer the source's materials.
        GameObject template = new GameObject("bigwood_gate1_bal");
        template.transform.parent = Launch.PrefabContainer.transform;
        MeshRenderer renderer = template.AddComponent<MeshRenderer>();
        Launch.fixMaterials(template, source);
        Assert.Equal(source.GetComponent<MeshRenderer>().sharedMaterials, renderer.sharedMaterials);
    }

    [Fact]
    public void DoorsStationsAndExtensionsBecomePrimaryTargetsAndMaterialsSetTheModifiers()
    {
        List<GameObject> pieces = new()
        {
            Target<Door>(WearNTear.MaterialType.Wood),
            Target<CraftingStation>(WearNTear.MaterialType.Stone),
            Target<StationExtension>(WearNTear.MaterialType.Iron),
            Target<Container>(WearNTear.MaterialType.HardWood)
        };
        GameObject door = new GameObject("door");
        door.AddComponent<Door>();
        door.AddComponent<Piece>();
        // The extra door has no WearNTear and stays a non-target, so only pieces with a WearNTear
        // are changed.
        new BuildPieceTargeting().changePieceTargeting(new List<GameObject>(pieces) { door });
        // Doors, stations and extensions become targets; a container does not.
        Assert.Equal(new[] { true, true, true, false }, pieces.Select(x => x.GetComponent<Piece>().m_primaryTarget));
        Assert.False(door.GetComponent<Piece>().m_primaryTarget);
        HitData.DamageModifiers[] damages = pieces.Select(x => x.GetComponent<WearNTear>().m_damages).ToArray();
        // Per material, as chop, pickaxe and fire: Wood is VeryWeak, Normal, VeryWeak; Stone is
        // Resistant, VeryWeak, VeryResistant; Iron is VeryResistant, Weak, Normal; HardWood is
        // Weak, Resistant, Weak.
        Assert.Equal(new[] { HitData.DamageModifier.VeryWeak, HitData.DamageModifier.Resistant, HitData.DamageModifier.VeryResistant, HitData.DamageModifier.Weak }, damages.Select(x => x.m_chop));
        Assert.Equal(new[] { HitData.DamageModifier.Normal, HitData.DamageModifier.VeryWeak, HitData.DamageModifier.Weak, HitData.DamageModifier.Resistant }, damages.Select(x => x.m_pickaxe));
        Assert.Equal(new[] { HitData.DamageModifier.VeryWeak, HitData.DamageModifier.VeryResistant, HitData.DamageModifier.Normal, HitData.DamageModifier.Weak }, damages.Select(x => x.m_fire));
    }

    /// <summary>
    /// A piece carrying one T, a Piece and a WearNTear of the given material.
    /// </summary>
    private static GameObject Target<T>(WearNTear.MaterialType material) where T : Component
    {
        GameObject gameObject = new GameObject(typeof(T).Name);
        gameObject.AddComponent<T>();
        gameObject.AddComponent<Piece>();
        gameObject.AddComponent<WearNTear>().m_materialType = material;
        return gameObject;
    }
}
