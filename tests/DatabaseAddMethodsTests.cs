/*
 * Checks the plug-in's methods that add items, recipes and status effects to the game's database.
 * Each test feeds them duplicates, a prefab without an ItemDrop, an empty recipe or a null, then
 * checks the database and the log text that the Log helper captures. The database is woken in a
 * field initializer, so each test starts with a fresh ObjectDB that holds the host's items and has
 * just set ObjectDB.instance.
 */
using System.Collections.Generic;
using BelviNex;
using UnityEngine;
using Xunit;
using static Plugin;

[Collection("plug-in")]
public class DatabaseAddMethodsTests
{
    private readonly DatabaseAddMethods databaseAddMethods = new DatabaseAddMethods();
    private readonly ObjectDB db = new GameHost().WakeObjectDB();

    [Fact]
    public void AddItemsIndexesNewItemsAndSkipsDuplicatesAndPrefabsWithoutItemDrop()
    {
        GameObject bow = new GameObject("Bow");
        bow.AddComponent<ItemDrop>();
        GameObject rock = new GameObject("Rock");
        // bow is listed twice, so the second copy is logged as already existing. rock has no
        // ItemDrop, so it is skipped with its own message.
        string log = Log(() => databaseAddMethods.AddItems(new List<GameObject> { bow, bow, rock }));
        // Finding Bow by name shows that the hash index behind GetItemPrefab was rebuilt, not only
        // that the list was appended.
        Assert.Same(bow, db.GetItemPrefab("Bow"));
        Assert.Single(db.m_items, x => x == bow);
        Assert.DoesNotContain(rock, db.m_items);
        Assert.Contains("Bow - ItemDrop already exist", log);
        Assert.Contains("Rock - ItemDrop not found on prefab", log);
    }

    [Fact]
    public void AddRecipesAndStatusEffectsSkipDuplicatesAndDropEmptyOnes()
    {
        // m_items[0] is the Hammer, the first item GameHost adds.
        ItemDrop hammer = db.m_items[0].GetComponent<ItemDrop>();
        Recipe empty = new Recipe { name = "Recipe_Empty" };
        // Of the four entries, only the first may be added: the same-named copy, the recipe
        // without an item and the null are each skipped.
        string log = Log(() => databaseAddMethods.AddRecipes(new List<Recipe>
        {
            new Recipe { name = "Recipe_Hammer", m_item = hammer }, new Recipe { name = "Recipe_Hammer", m_item = hammer }, empty, null
        }));
        Assert.Single(db.m_recipes, x => x.name == "Recipe_Hammer");
        Assert.DoesNotContain(empty, db.m_recipes);
        Assert.Contains("Recipe_Hammer - Recipe with this name already in the Game", log);
        Assert.Contains("Recipe not found", log);

        StatusEffect rested = new StatusEffect { name = "Rested", m_nameHash = 1 };
        // Duplicates are matched by m_nameHash, not by name, so Rested2, sharing hash 1 with
        // Rested, is refused.
        log = Log(() => databaseAddMethods.AddStatuseffects(new List<StatusEffect> { rested, new StatusEffect { name = "Rested2", m_nameHash = 1 }, null }));
        Assert.Equal(new[] { rested }, db.m_StatusEffects);
        Assert.Contains("Rested2 - Status already in the game", log);
        Assert.Contains("Status not found", log);
    }
}
