/*
 * Checks two ModResourceLoader passes against a scene built from test prefabs: setIronHook fills
 * the conversion lists of both cooking stations, and setupPickableDrops gives the two meadow meat
 * piles RawMeat as their item plus a fixed table of extra drops. Each test first creates its named
 * prefabs, then wakes the scene and runs one pass.
 */
using System.Linq;
using BelviNex;
using UnityEngine;
using Xunit;

/// <summary>
/// Joins the collection whose Plugin fixture starts the plug-in once for every test in it.
/// </summary>
[Collection("plug-in")]
public class ModResourceLoaderTests
{
    private readonly GameHost world = new GameHost();

    /// <summary>
    /// Creates a GameObject of that name and records it in world.prefabs; every Add comes before
    /// WakeZNetScene.
    /// </summary>
    private GameObject Add(string name)
    {
        GameObject prefab = new GameObject(name);
        world.prefabs.Add(prefab);
        return prefab;
    }

    [Fact]
    public void SetIronHookCooksPotatoAndBearMeatOnBothStations()
    {
        foreach (string name in new[] { "BearMeat", "BearMeatCooked", "Potato", "PotatoFried" })
        {
            Add(name).AddComponent<ItemDrop>();
        }
        CookingStation iron = Add("piece_cookingstation_iron").AddComponent<CookingStation>();
        CookingStation station = Add("piece_cookingstation").AddComponent<CookingStation>();
        new ModResourceLoader().setIronHook(world.WakeZNetScene());
        foreach (CookingStation cooking in new[] { iron, station })
        {
            // Sequence equality is ordered, so Potato at 30 seconds must come before BearMeat at
            // 40 on each station.
            Assert.Equal(new[] { ("Potato", "PotatoFried", 30f), ("BearMeat", "BearMeatCooked", 40f) }, cooking.m_conversion.Select(x => (x.m_from.name, x.m_to.name, x.m_cookTime)));
        }
    }

    [Fact]
    public void SetupPickableDropsGivesBothMeatPilesRawMeatAndTheirExtraDrops()
    {
        GameObject rawMeat = Add("RawMeat");
        foreach (string name in new[] { "DeerMeat", "NeckTail", "Honey", "BoneFragments" })
        {
            Add(name);
        }
        Pickable pile1 = Add("Pickable_MeadowsMeatPile01").AddComponent<Pickable>();
        Pickable pile2 = Add("Pickable_MeadowsMeatPile02").AddComponent<Pickable>();
        new ModResourceLoader().setupPickableDrops(world.WakeZNetScene());
        Assert.Same(rawMeat, pile1.m_itemPrefab);
        Assert.Same(rawMeat, pile2.m_itemPrefab);
        // Each tuple is the item name, the minimum and maximum stack, and the weight.
        Assert.Equal(new[] { ("RawMeat", 1, 1, 0.4f), ("DeerMeat", 1, 1, 0.2f), ("NeckTail", 1, 2, 0.3f), ("Honey", 1, 2, 0.1f) },
            pile1.m_extraDrops.m_drops.Select(x => (x.m_item.name, x.m_stackMin, x.m_stackMax, x.m_weight)));
        Assert.Equal(new[] { ("RawMeat", 1, 1, 0.4f), ("Coins", 5, 15, 0.2f), ("BoneFragments", 1, 3, 0.2f), ("NeckTail", 1, 2, 0.3f) },
            pile2.m_extraDrops.m_drops.Select(x => (x.m_item.name, x.m_stackMin, x.m_stackMax, x.m_weight)));
    }
}
