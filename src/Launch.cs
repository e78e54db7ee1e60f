/*
 * Loads the mod's assets when the plugin starts, then uses Harmony patches to push the loaded
 * prefabs, items, status effects and recipes into the game's databases as the game builds them.
 * Awake makes a persistent, inactive prefab root, has the resource loader fill its prefab lists,
 * and only then applies the patches, so every postfix and prefix sees filled lists. Static helper
 * instances carry state between patches, and a static flag limits build-piece setup and the shader
 * fix to the first network-scene load. BuildPieceBuilder rewrites costs, stations and categories
 * of named build pieces, while BuildPieceTargeting sets primary-target flags and material-based
 * damage modifiers.
 */
using BepInEx;
using HarmonyLib;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace BelviNex
{
  [BepInPlugin(PluginGUID, PluginName, PluginVersion)]
  public class Launch : BaseUnityPlugin
  {
    public const string PluginGUID = "brivovel.beldevio.RavenwoodColosseum";
    public const string PluginName = "RavenwoodColosseum";
    public const string PluginVersion = "1.0.0";

    /// <summary>
    /// The Harmony instance is keyed by the plugin GUID so OnDestroy can remove exactly the patches
    /// registered under that id.
    /// </summary>
    private readonly Harmony harmony = new(PluginGUID);

    public static GameObject RootObject;
    public static GameObject PrefabContainer;


    /// <summary>
    /// These static helpers are shared by every patch class below; the loader's prefab lists are
    /// read by the audio, ObjectDB and ZNetScene patches.
    /// </summary>
    public static ModResourceLoader modResourceLoader = new();
    public static FxReplacment fxReplacment = new();
    public static DatabaseAddMethods databaseAddMethods = new();
    public static BuildPieceBuilder buildPieceBuilder = new();

    public static string projectName = PluginName;
    /// <summary>
    /// Process-wide guard: once set by the ZNetScene prefix, later scene loads skip build-piece
    /// setup and the shader fix, which would otherwise be applied again to the same prefabs.
    /// </summary>
    public static bool hasSpawned = false;

    private void Awake()
    {
      // The container exists before assets load and before any patch can fire, so clones always
      // have a parent to go under.
      createPrefabContainer();
      modResourceLoader.loadAssets();
      // Patching last means the patched game methods run only after the loader's lists are filled.
      harmony.PatchAll();
    }

    /// <summary>
    /// The root survives scene changes through DontDestroyOnLoad, so its children persist for the
    /// whole session. Because the Prefabs child is inactive, anything parented under it is inactive
    /// in the hierarchy and, per Unity rules, its Awake and Update do not run until it is moved
    /// out.
    /// </summary>
    public void createPrefabContainer()
    {
      RootObject = new GameObject("_ValheimReforgedRoot");
      DontDestroyOnLoad(RootObject);

      PrefabContainer = new GameObject("Prefabs");
      PrefabContainer.transform.parent = RootObject.transform;
      PrefabContainer.SetActive(false);
    }

    /// <summary>
    /// The clone is parented to the inactive container, so SetActive(true) only sets its own flag;
    /// it stays inactive in the hierarchy while under the container.
    /// </summary>
    public static GameObject cloneMe(GameObject source, string name)
    {
      GameObject clone = Instantiate(source, PrefabContainer.transform);
      clone.name = name;
      // Materials are copied from the source after instantiation; see fixMaterials for how
      // renderers are paired.
      fixMaterials(clone, source);
      clone.SetActive(true);
      return clone;
    }

    /// <summary>
    /// Pairs renderers by GameObject name, and only the first clone renderer with a matching name
    /// takes the source's materials. Clone renderers with no matching name keep whatever they were
    /// instantiated with. The cost is source renderers × clone renderers name comparisons.
    /// Renderers on inactive objects count too, as clones sit under the inactive PrefabContainer.
    /// </summary>
    public static GameObject fixMaterials(GameObject clone, GameObject source)
    {
      foreach (MeshRenderer materialRenderer in source.GetComponentsInChildren<MeshRenderer>(true))
      {
        foreach (MeshRenderer cloneRenderer in clone.GetComponentsInChildren<MeshRenderer>(true))
        {
          if (materialRenderer.name == cloneRenderer.name)
          {
            // Both the instance and shared material arrays are set from the source's shared
            // materials.
            cloneRenderer.materials = materialRenderer.sharedMaterials;
            cloneRenderer.sharedMaterials = materialRenderer.sharedMaterials;
            break;
          }
        }
      }
      return clone;
    }

    /// <summary>
    /// Removes only patches registered under this plugin's GUID when the plugin object is
    /// destroyed.
    /// </summary>
    private void OnDestroy() => this.harmony.UnpatchAll(PluginGUID);

    [HarmonyPatch(typeof(Player), nameof(Player.UseStamina))]
    private class Player_UseStamina
    {
      /// <summary>
      /// Returning false from a Harmony prefix skips the original UseStamina, so no stamina is
      /// spent while debug mode is on and cheats are enabled; otherwise the original runs
      /// unchanged.
      /// </summary>
      private static bool Prefix()
      {
        if (Player.m_debugMode && Console.instance.IsCheatsEnabled())
        {
          return false;
        }
        return true;
      }
    }

    [HarmonyPatch(typeof(AudioMan), "Awake")]
    private static class AudioMan_Awake_Patch
    {
      /// <summary>
      /// Runs after AudioMan.Awake and routes every AudioSource in the five loaded prefab lists,
      /// inactive children included, to the master mixer's output group. Each list is walked
      /// separately with the same body; an empty list simply adds nothing.
      /// </summary>
      private static void Postfix(AudioMan __instance)
      {
        foreach (GameObject prefab in modResourceLoader.itemPrefabs)
        {
          AudioSource[] audioSources = prefab.GetComponentsInChildren<AudioSource>(true);
          for (int j = 0; j < audioSources.Length; j++)
          {
            audioSources[j].outputAudioMixerGroup = __instance.m_masterMixer.outputAudioMixerGroup;
          }
        }
        foreach (GameObject prefab in modResourceLoader.buildPrefabs)
        {
          AudioSource[] audioSources = prefab.GetComponentsInChildren<AudioSource>(true);
          for (int j = 0; j < audioSources.Length; j++)
          {
            audioSources[j].outputAudioMixerGroup = __instance.m_masterMixer.outputAudioMixerGroup;
          }
        }
        foreach (GameObject prefab in modResourceLoader.monsterPrefabs)
        {
          AudioSource[] audioSources = prefab.GetComponentsInChildren<AudioSource>(true);
          for (int j = 0; j < audioSources.Length; j++)
          {
            audioSources[j].outputAudioMixerGroup = __instance.m_masterMixer.outputAudioMixerGroup;
          }
        }
        foreach (GameObject prefab in modResourceLoader.vfxPrefabs)
        {
          AudioSource[] audioSources = prefab.GetComponentsInChildren<AudioSource>(true);
          for (int j = 0; j < audioSources.Length; j++)
          {
            audioSources[j].outputAudioMixerGroup = __instance.m_masterMixer.outputAudioMixerGroup;
          }
        }
        foreach (GameObject prefab in modResourceLoader.vegetationPrefabs)
        {
          AudioSource[] audioSources = prefab.GetComponentsInChildren<AudioSource>(true);
          for (int j = 0; j < audioSources.Length; j++)
          {
            audioSources[j].outputAudioMixerGroup = __instance.m_masterMixer.outputAudioMixerGroup;
          }
        }
      }
    }

    [HarmonyPatch(typeof(ObjectDB), nameof(ObjectDB.CopyOtherDB))]
    public static class Object_CopyOtherDB_Path
    {
      /// <summary>
      /// Runs after CopyOtherDB and registers build-piece lists, items, status effects and recipes,
      /// but only once IsObjectDBValid passes. Unlike the Awake postfix it does not re-sort the
      /// recipe list.
      /// </summary>
      public static void Postfix()
      {
        if (!Launch.IsObjectDBValid())
        {
          return;
        }
        modResourceLoader.setupBuildPiecesListDB();
        databaseAddMethods.AddItems(modResourceLoader.itemPrefabs);
        databaseAddMethods.AddStatuseffects(modResourceLoader.statusEffects);
        databaseAddMethods.AddRecipes(modResourceLoader.recipes);
      }
    }

    // ObjectDB Awake
    [HarmonyPatch(typeof(ObjectDB), "Awake")]
    public static class ObjectDB_Awake_Path
    {
      /// <summary>
      /// Same registration as the CopyOtherDB postfix, followed by sorting the whole recipe list so
      /// it ends up ordered by item name.
      /// </summary>
      public static void Postfix()
      {
        if (!Launch.IsObjectDBValid())
        {
          return;
        }
        modResourceLoader.setupBuildPiecesListDB();
        databaseAddMethods.AddItems(modResourceLoader.itemPrefabs);
        databaseAddMethods.AddStatuseffects(modResourceLoader.statusEffects);
        databaseAddMethods.AddRecipes(modResourceLoader.recipes);
        ObjectDB.instance.m_recipes.Sort(SortByScore);
      }

      /// <summary>
      /// Recipes without an item sort first. Example: p1 with no item against p2 whose item is
      /// named "Axe" returns -1, so p1 goes ahead; two null items compare equal; otherwise ordering
      /// is by ordinal-culture string comparison of item names.
      /// </summary>
      private static int SortByScore(Recipe p1, Recipe p2)
      {
        if (p1.m_item == null)
        {
          return p2.m_item == null ? 0 : -1;
        }
        if (p2.m_item == null)
        {
          return 1;
        }
        return p1.m_item.name.CompareTo(p2.m_item.name);
      }
    }

    // ZNetScene Awake
    [HarmonyPatch(typeof(ZNetScene), "Awake")]
    public static class ZNetScene_Awake_Path
    {
      public static bool hasSpawned;
      /// <summary>
      /// As a prefix it edits m_prefabs before the original Awake body runs. FX replacement and
      /// adding prefabs happen on every call; build-piece setup and the shader fix happen only on
      /// the first call in the process, guarded by Launch.hasSpawned rather than the nested field.
      /// </summary>
      public static void Prefix(ZNetScene __instance)
      {
        if (__instance == null)
        {
          Debug.LogWarning($"{projectName}: No ZnetScene found");
          return;
        }
        // FX lookups are pointed at this scene's prefab list before FixAllFx runs, so the fix
        // resolves against the current prefabs.
        fxReplacment.setInstance(__instance.m_prefabs);
        modResourceLoader.FixAllFx(fxReplacment);
        modResourceLoader.AddPrefabsToZnetScene(__instance);
        if (Launch.hasSpawned)
        {
          return;
        }
        buildPieceBuilder.SetupBuildPieces(__instance.m_prefabs);
        Launch.hasSpawned = true;
        // The material fix is skipped when IsDedicated reports a dedicated server, but hasSpawned
        // is already set, so it is not retried later.
        if (new ZNet().IsDedicated())
        {
          return;
        }
        ShaderReplacment.runMaterialFix();
      }
    }

    /// <summary>
    /// Registration waits until the database has items, recipes and an "Amber" item prefab; any
    /// missing condition makes both ObjectDB postfixes return without changes.
    /// </summary>
    private static bool IsObjectDBValid() => ObjectDB.instance != null && ObjectDB.instance.m_items.Count != 0 && ObjectDB.instance.m_recipes.Count != 0 && ObjectDB.instance.GetItemPrefab("Amber") != null;
  }

  /// <summary>
  /// Rewrites cost, station and category of build pieces named in BuildPieceList.buildPieces. The
  /// prefab list passed to SetupBuildPieces is kept in a field and reused by every lookup, so
  /// SetupBuildPieces must run before the other methods.
  /// </summary>
  public class BuildPieceBuilder
  {
    private List<GameObject> list;
    private CraftingStation workbench;
    private CraftingStation tannery;
    private CraftingStation runeForge;
    private CraftingStation alchemyLab;
    private CraftingStation grill;
    private CraftingStation fletcher;
    private CraftingStation blackforge;
    private CraftingStation forge;
    private CraftingStation cauldron;
    private CraftingStation stonecutter;

    private string[] piecesNames = BuildPieceList.buildPieces;

    /// <summary>
    /// Stations are resolved first, then the list is stored, because AddResources resolves
    /// requirement items through this.list. Names missing from the list are logged and skipped.
    /// </summary>
    public void SetupBuildPieces(List<GameObject> list)
    {
      setupTables(list);
      this.list = list;
      foreach (string name in this.piecesNames)
      {
        GameObject gameObject = list.Find(x => x.name == name);
        if (gameObject == null)
        {
          Debug.LogWarning($"Cant find buildpiece with name: {name}");
        }
        else
        {
          EditBuildPiece(gameObject);
        }
      }
    }

    /// <summary>
    /// Every piece first loses all requirements and gets the workbench as station. A name listed in
    /// BuildPieceList but absent from this switch therefore ends up free to build at the workbench.
    /// Each case sets name, description, station, a fresh requirement list and category.
    /// </summary>
    private void EditBuildPiece(GameObject gameObject)
    {
      Piece piece = gameObject.GetComponent<Piece>();
      piece.m_resources = new Piece.Requirement[0];
      this.SetStation(piece, this.workbench);
      switch (gameObject.name)
      {
        case "GarraNex_bal":
          piece.m_name = "Ravenwood Colosseum";
          piece.m_description = "";
          this.SetStation(piece, this.stonecutter);
          piece.m_resources = new Piece.Requirement[0];
          this.AddResources(piece, "BronzeNails", 500, 0, "", 0, 0);
          this.AddResources(piece, "Stone", 1000, 0, "", 0, 0);
          this.AddResources(piece, "Coins", 4000, 0, "", 0, 0);
          piece.m_category = Piece.PieceCategory.Misc;
          break;
        case "mainwood_gate_bal":
          piece.m_name = "Main Colosseum Gate";
          piece.m_description = "Main gates for the Colosseum";
          this.SetStation(piece, this.workbench);
          piece.m_resources = new Piece.Requirement[0];
          this.AddResources(piece, "FineWood", 5, 0, "", 0, 0);
          this.AddResources(piece, "Bronze", 5, 0, "", 0, 0);
          piece.m_category = Piece.PieceCategory.Misc;
          break;
        case "bigwood_gate1_bal":
          piece.m_name = "Colosseum Gate 2";
          piece.m_description = "Inner gates for the Colosseum ";
          this.SetStation(piece, this.workbench);
          piece.m_resources = new Piece.Requirement[0];
          this.AddResources(piece, "FineWood", 8, 0, "", 0, 0);
          this.AddResources(piece, "Bronze", 8, 0, "", 0, 0);
          piece.m_category = Piece.PieceCategory.Misc;
          break;
        case "bigwood_gate2_bal":
          piece.m_name = "Colosseum Gate 1";
          piece.m_description = "Inner gates for the Colosseum ";
          this.SetStation(piece, this.workbench);
          piece.m_resources = new Piece.Requirement[0];
          this.AddResources(piece, "FineWood", 8, 0, "", 0, 0);
          this.AddResources(piece, "Bronze", 8, 0, "", 0, 0);
          piece.m_category = Piece.PieceCategory.Misc;
          break;
      }
    }

    /// <summary>
    /// A value of -1 means keep the current setting. Example: startFuel -1 and maxFuel 10 leave
    /// m_startFuel as is and set m_maxFuel to 10. A missing fuel item falls back to Wood through
    /// FindItem.
    /// </summary>
    private void setFireplaceFuelItem(Piece piece, string name, int startFuel = -1, int maxFuel = -1, float secPerFuel = -1f)
    {
      Fireplace fireplace = piece.GetComponent<Fireplace>();
      fireplace.m_fuelItem = this.FindItem(this.list, name, false).GetComponent<ItemDrop>();
      fireplace.m_startFuel = startFuel != -1 ? startFuel : fireplace.m_startFuel;
      fireplace.m_maxFuel = maxFuel != -1 ? maxFuel : fireplace.m_maxFuel;
      fireplace.m_secPerFuel = secPerFuel != -1f ? secPerFuel : fireplace.m_secPerFuel;
    }

    private void SetStation(Piece piece, CraftingStation station)
    {
      piece.m_craftingStation = station;
    }

    /// <summary>
    /// With remove set, every requirement whose item name matches is dropped; otherwise every
    /// matching requirement gets the new amount, so duplicate entries all change.
    /// </summary>
    private void EditResource(Piece piece, string itemName, int amount, bool remove = false)
    {
      if (remove)
      {
        List<Piece.Requirement> list = new();
        foreach (Piece.Requirement requirement in piece.m_resources)
        {
          if (requirement.m_resItem.gameObject.name != itemName)
          {
            list.Add(requirement);
          }
        }
        piece.m_resources = list.ToArray();
        return;
      }
      foreach (Piece.Requirement requirement in piece.m_resources)
      {
        if (requirement.m_resItem.gameObject.name == itemName)
        {
          requirement.m_amount = amount;
        }
      }
    }

    /// <summary>
    /// Copies the current array and appends one requirement, keeping order and allowing the same
    /// item to appear twice.
    /// </summary>
    private void AddResources(Piece piece, string itemName, int amount, int amountPerLevel = 0, string altItem = "", int altAmount = 0, int altAmountPerLevel = 0)
    {
      List<Piece.Requirement> list = new();
      list.AddRange(piece.m_resources);
      list.Add(createReq(itemName, amount, amountPerLevel, altItem, altAmount, altAmountPerLevel));
      piece.m_resources = list.ToArray();
    }

    /// <summary>
    /// The primary item is used if found in this.list; otherwise the alternate name and amounts
    /// apply. Example: AddResources(piece, "Stone", 1000) with no "Stone" prefab looks up "" as
    /// alternate, which falls back to Wood with amount 0. m_recover is always true.
    /// </summary>
    private Piece.Requirement createReq(string name, int amount, int amountPerLevel, string altItem = "", int altAmount = 0, int altAmountPerLevel = 0)
    {
      Piece.Requirement requirement = new()
      {
        m_recover = true
      };
      GameObject gameObject = this.list.Find(x => x.name == name);
      if (gameObject != null)
      {
        requirement.m_amount = amount;
        requirement.m_amountPerLevel = amountPerLevel;
        requirement.m_resItem = gameObject.GetComponent<ItemDrop>();
      }
      else
      {
        gameObject = this.FindItem(this.list, altItem, false);
        requirement.m_amount = altAmount;
        requirement.m_amountPerLevel = altAmountPerLevel;
        requirement.m_resItem = gameObject.GetComponent<ItemDrop>();
      }
      return requirement;
    }

    /// <summary>
    /// Stations return null when absent, while items fall back to the "Wood" prefab with a warning,
    /// which may itself be null if Wood is missing.
    /// </summary>
    private GameObject FindItem(List<GameObject> list, string name, bool isStation = false)
    {
      GameObject gameObject = list.Find(x => x.name == name);
      if (gameObject != null)
      {
        return gameObject;
      }
      if (isStation)
      {
        return null;
      }
      Debug.LogWarning(Launch.projectName + ": Item Not Found - " + name + ", Replaced With Wood");
      return list.Find(x => x.name == "Wood");
    }

    private CraftingStation FindStation(List<GameObject> list, string name)
    {
      GameObject stationObject = this.FindItem(list, name, true);
      if (stationObject != null)
      {
        return stationObject.GetComponent<CraftingStation>();
      }
      return null;
    }

    /// <summary>
    /// Copies TextMeshPro font, colour, size, style and material settings from the base "Sign"
    /// prefab to the new sign's text widget; nothing changes if "Sign" is not in this.list.
    /// </summary>
    private void getSignToWork(Piece newSign)
    {
      GameObject gameObject = this.list.Find(x => x.name == "Sign");
      if (gameObject != null)
      {
        Debug.LogWarning("Fixing sign values");
        TextMeshProUGUI signText = gameObject.GetComponent<Sign>().m_textWidget;
        TextMeshProUGUI newSignText = newSign.GetComponent<Sign>().m_textWidget;
        newSignText.font = signText.font;
        newSignText.color = signText.color;
        newSignText.fontSize = signText.fontSize;
        newSignText.fontStyle = signText.fontStyle;
        newSignText.fontSizeMax = signText.fontSizeMax;
        newSignText.fontFeatures = signText.fontFeatures;
        newSignText.fontSharedMaterial = signText.fontSharedMaterial;
        newSignText.fontSharedMaterials = signText.fontSharedMaterials;
        newSignText.fontMaterial = signText.fontMaterial;
        newSignText.fontMaterials = signText.fontMaterials;
      }
    }

    /// <summary>
    /// Missing stations fall back as follows: tannery, fletcher and stonecutter to the workbench,
    /// rune forge to the forge, alchemy lab and grill to the cauldron. A fallback can still be null
    /// if its target was not found either.
    /// </summary>
    private void setupTables(List<GameObject> list)
    {
      this.workbench = this.FindStation(list, "piece_workbench");
            if (this.workbench == null)
            {
                Debug.LogWarning("Did not foundpiece_workbench");
            }
      this.tannery = this.FindStation(list, "piece_tannery");
      if (this.tannery == null)
      {
        this.tannery = this.workbench;
      }
      this.blackforge = this.FindStation(list, "blackforge");
            if (this.blackforge == null)
            {
              Debug.LogWarning("Did not foundblackforge");
            }
      this.forge = this.FindStation(list, "forge");
            if (this.forge == null)
            {
                Debug.LogWarning("Did not foundforge");
            }
      this.cauldron = this.FindStation(list, "piece_cauldron");
            if (this.cauldron == null)
            {
                Debug.LogWarning("Did not foundpiece_cauldron");
            }
      this.runeForge = this.FindStation(list, "piece_runeforge");
      if (this.runeForge == null)
      {
        this.runeForge = this.forge;
      }
      this.alchemyLab = this.FindStation(list, "piece_alchemylab");
      if (this.alchemyLab == null)
      {
        this.alchemyLab = this.cauldron;
      }
      this.grill = this.FindStation(list, "piece_grill");
      if (this.grill == null)
      {
        this.grill = this.cauldron;
      }
      this.fletcher = this.FindStation(list, "piece_fletcher");
      if (this.fletcher == null)
      {
        this.fletcher = this.workbench;
      }
      this.stonecutter = this.FindStation(list, "piece_stonecutter");
            if (this.stonecutter == null)
            {
              Debug.LogWarning("Did not foundpiece_stonecutter");
              this.stonecutter = this.workbench;
            }
        }
  }

  /// <summary>
  /// Marks some build pieces as primary targets and sets chop, pickaxe and fire damage modifiers
  /// from their material. Only objects with a WearNTear component are touched.
  /// </summary>
  public class BuildPieceTargeting
  {
      private static string[] names = new string[0];

      public void changePieceTargeting(List<GameObject> gameObjects)
      {
      // A piece becomes a primary target if its name is in names or shouldBePrimaryTarget agrees;
      // neither check ever clears an existing flag. Resistances are set even when the object has
      // no Piece.
      List<GameObject> list = gameObjects.FindAll(x => x.GetComponent<WearNTear>() != null);
      foreach (GameObject gameObject in list)
      {
        Piece piece = gameObject.GetComponent<Piece>();
        if (piece != null && names.Contains(gameObject.name))
        {
          piece.m_primaryTarget = true;
        }
        if (piece != null && shouldBePrimaryTarget(gameObject))
        {
          piece.m_primaryTarget = true;
        }
        setResistances(gameObject);
      }
    }

    /// <summary>
    /// Doors, crafting stations and station extensions return true; containers and everything else
    /// return false.
    /// </summary>
    private bool shouldBePrimaryTarget(GameObject gameObject)
    {
      if (gameObject.GetComponent<Door>() != null)
      {
        return true;
      }
      if (gameObject.GetComponent<CraftingStation>() != null)
      {
        return true;
      }
      if (gameObject.GetComponent<StationExtension>() != null)
      {
        return true;
      }
      if (gameObject.GetComponent<Container>() != null)
      {
        return false;
      }
      return false;
    }

    /// <summary>
    /// Overwrites the three modifiers regardless of their previous values.
    /// </summary>
    private void setResistances(GameObject gameObject)
    {
      WearNTear wearNTear = gameObject.GetComponent<WearNTear>();
      if (wearNTear != null)
      {
        wearNTear.m_damages.m_chop = setChopDamageResistance(wearNTear);
        wearNTear.m_damages.m_pickaxe = setPickaxeDamageResistance(wearNTear);
        wearNTear.m_damages.m_fire = setFireDamageResistance(wearNTear);
      }
    }

    /// <summary>
    /// Example: Stone gives chop Resistant, pickaxe VeryWeak and fire VeryResistant. Any material
    /// type not listed in these three switches gets Normal for all three.
    /// </summary>
    private HitData.DamageModifier setChopDamageResistance(WearNTear wearNTear)
    {
      switch (wearNTear.m_materialType)
      {
        case WearNTear.MaterialType.Wood:
          return HitData.DamageModifier.VeryWeak;
        case WearNTear.MaterialType.Stone:
          return HitData.DamageModifier.Resistant;
        case WearNTear.MaterialType.Iron:
          return HitData.DamageModifier.VeryResistant;
        case WearNTear.MaterialType.HardWood:
          return HitData.DamageModifier.Weak;
        default:
          return HitData.DamageModifier.Normal;
       }
    }

    private HitData.DamageModifier setPickaxeDamageResistance(WearNTear wearNTear)
    {
      switch (wearNTear.m_materialType)
      {
        case WearNTear.MaterialType.Wood:
          return HitData.DamageModifier.Normal;
        case WearNTear.MaterialType.Stone:
          return HitData.DamageModifier.VeryWeak;
        case WearNTear.MaterialType.Iron:
          return HitData.DamageModifier.Weak;
        case WearNTear.MaterialType.HardWood:
          return HitData.DamageModifier.Resistant;
        default:
          return HitData.DamageModifier.Normal;
      }
    }

    private HitData.DamageModifier setFireDamageResistance(WearNTear wearNTear)
    {
      switch (wearNTear.m_materialType)
      {
        case WearNTear.MaterialType.Wood:
          return HitData.DamageModifier.VeryWeak;
        case WearNTear.MaterialType.Stone:
          return HitData.DamageModifier.VeryResistant;
        case WearNTear.MaterialType.Iron:
          return HitData.DamageModifier.Normal;
        case WearNTear.MaterialType.HardWood:
          return HitData.DamageModifier.Weak;
        default:
          return HitData.DamageModifier.Normal;
      }
    }
  }
}
