// Stand-in for the game's own types, which are not on these machines: the types and fields that the
// plug-in reads and writes, with the little behaviour that its jobs need from their host.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;

public class ObjectDB : MonoBehaviour
{
    public static ObjectDB instance;

    public List<GameObject> m_items = new();
    public List<Recipe> m_recipes = new();
    public List<StatusEffect> m_StatusEffects = new();

    // Items by the stable hash of their prefab name.
    private Dictionary<int, GameObject> m_itemByHash = new();

    private void Awake()
    {
        instance = this;
        UpdateItemHashes();
    }

    public void CopyOtherDB(ObjectDB other)
    {
        m_items = new List<GameObject>(other.m_items);
        m_recipes = new List<Recipe>(other.m_recipes);
        m_StatusEffects = new List<StatusEffect>(other.m_StatusEffects);
        UpdateItemHashes();
    }

    private void UpdateItemHashes()
    {
        m_itemByHash.Clear();
        foreach (GameObject item in m_items)
        {
            m_itemByHash[item.name.GetStableHashCode()] = item;
        }
    }

    public GameObject GetItemPrefab(string name) => m_itemByHash.GetValueOrDefault(name.GetStableHashCode());

    public StatusEffect GetStatusEffect(int nameHash) => m_StatusEffects.Find(x => x.m_nameHash == nameHash);
}

public static class StringExtensionMethods
{
    // The game's hash of a name: the same in every run, unlike string.GetHashCode, which .NET seeds anew each run.
    public static int GetStableHashCode(this string str)
    {
        int hash = 17;
        foreach (char c in str)
        {
            hash = unchecked(hash * 31 + c);
        }
        return hash;
    }
}

public class ZNetScene : MonoBehaviour
{
    public List<GameObject> m_prefabs = new();

    // The game registers its prefabs here; the stand-in has only the method for the plug-in to patch.
    private void Awake()
    {
    }
}

public class ZNet : MonoBehaviour
{
    // Set by the host: whether this process is a dedicated server.
    public static bool m_isDedicated;

    public bool IsDedicated() => m_isDedicated;
}

public class AudioMan : MonoBehaviour
{
    public AudioMixer m_masterMixer;

    // The game sets up its sound here; the stand-in has only the method for the plug-in to patch.
    private void Awake()
    {
    }
}

public class Console : MonoBehaviour
{
    public static Console instance;

    public bool m_cheat;

    private void Awake()
    {
        instance = this;
    }

    public bool IsCheatsEnabled() => m_cheat;
}

public class Recipe : ScriptableObject
{
    public ItemDrop m_item;
}

public class StatusEffect : ScriptableObject
{
    public int m_nameHash;
}

public class EffectList
{
    public EffectData[] m_effectPrefabs = new EffectData[0];

    public class EffectData
    {
        public GameObject m_prefab;
    }
}

public class PieceTable
{
    public List<GameObject> m_pieces = new();
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new();

    public class ItemData
    {
        public SharedData m_shared = new();
    }

    public class SharedData
    {
        public PieceTable m_buildPieces;
        public StatusEffect m_consumeStatusEffect;
        public StatusEffect m_setStatusEffect;
        public StatusEffect m_equipStatusEffect;
        public StatusEffect m_attackStatusEffect;
        public EffectList m_hitEffect = new();
        public EffectList m_hitTerrainEffect = new();
        public EffectList m_holdStartEffect = new();
        public EffectList m_trailStartEffect = new();
        public EffectList m_blockEffect = new();
    }
}

public class Piece : MonoBehaviour
{
    public string m_name = "";
    public string m_description = "";
    public Requirement[] m_resources = new Requirement[0];
    public CraftingStation m_craftingStation;
    public PieceCategory m_category;
    public EffectList m_placeEffect = new();
    public bool m_primaryTarget;

    public enum PieceCategory
    {
        Misc
    }

    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount;
        public int m_amountPerLevel;
        public bool m_recover;
    }
}

public class CraftingStation : MonoBehaviour
{
}

public class StationExtension : MonoBehaviour
{
}

public class Door : MonoBehaviour
{
}

public class Container : MonoBehaviour
{
}

public class HitData
{
    public enum DamageModifier
    {
        Normal,
        Resistant,
        Weak,
        VeryResistant,
        VeryWeak
    }

    public struct DamageModifiers
    {
        public DamageModifier m_chop;
        public DamageModifier m_pickaxe;
        public DamageModifier m_fire;
    }
}

public class WearNTear : MonoBehaviour
{
    public MaterialType m_materialType;
    public HitData.DamageModifiers m_damages;
    public EffectList m_hitEffect = new();

    public enum MaterialType
    {
        Wood,
        Stone,
        Iron,
        HardWood
    }
}

public class Fireplace : MonoBehaviour
{
    public ItemDrop m_fuelItem;
    public int m_startFuel;
    public int m_maxFuel;
    public float m_secPerFuel;
}

public class Sign : MonoBehaviour
{
    public TextMeshProUGUI m_textWidget;
}

public class GuidePoint : MonoBehaviour
{
    public GameObject m_ravenPrefab;
}

public class SpawnArea : MonoBehaviour
{
    public EffectList m_spawnEffects = new();
}

public class Destructible : MonoBehaviour
{
    public EffectList m_hitEffect = new();
    public EffectList m_destroyedEffect = new();
}

public class MineRock : MonoBehaviour
{
    public EffectList m_hitEffect = new();
    public EffectList m_destroyedEffect = new();
}

public class MineRock5 : MonoBehaviour
{
    public EffectList m_hitEffect = new();
    public EffectList m_destroyedEffect = new();
}

public class Projectile : MonoBehaviour
{
    public EffectList m_hitEffects = new();
    public EffectList m_hitWaterEffects = new();
    public EffectList m_spawnOnHitEffects = new();
}

public class DropTable
{
    public List<DropData> m_drops = new();

    public class DropData
    {
        public GameObject m_item;
        public int m_stackMin;
        public int m_stackMax;
        public float m_weight;
    }
}

public class Pickable : MonoBehaviour
{
    public GameObject m_itemPrefab;
    public EffectList m_pickEffector = new();
    public DropTable m_extraDrops = new();
}

public class CookingStation : MonoBehaviour
{
    public List<ItemConversion> m_conversion = new();

    public class ItemConversion
    {
        public ItemDrop m_from;
        public ItemDrop m_to;
        public float m_cookTime;
    }
}

public class FootStep : MonoBehaviour
{
    public List<StepEffect> m_effects = new();

    public class StepEffect
    {
        public GameObject[] m_effectPrefabs = new GameObject[0];
    }
}

public class Humanoid : MonoBehaviour
{
    public EffectList m_hitEffects = new();
    public EffectList m_critHitEffects = new();
    public EffectList m_backstabHitEffects = new();
    public EffectList m_deathEffects = new();
    public EffectList m_waterEffects = new();
    public EffectList m_tarEffects = new();
    public EffectList m_slideEffects = new();
    public EffectList m_jumpEffects = new();
    public EffectList m_pickupEffects = new();
    public EffectList m_dropEffects = new();
    public EffectList m_consumeItemEffects = new();
    public EffectList m_perfectBlockEffect = new();
}

public class Player : Humanoid
{
    public static bool m_debugMode;

    public float m_stamina;

    /// <summary>
    /// This stub only subtracts, so stamina can go below zero. The game's player also clamps
    /// stamina at zero and restarts its regeneration delay.
    /// </summary>
    public void UseStamina(float v)
    {
        m_stamina -= v;
    }
}
