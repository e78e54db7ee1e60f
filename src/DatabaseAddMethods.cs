/*
 * Registers custom items, recipes and status effects into the game's ObjectDB at run time. The
 * public list methods loop over their inputs and hand each element to a private add method. That
 * method first checks that ObjectDB is loaded, then skips anything already present and logs why.
 * Calls made before the database holds items, recipes and the Amber prefab add nothing and log
 * nothing, so they must come after it has loaded.
 */
using System.Collections.Generic;
using System.Reflection;
using BepInEx;
using HarmonyLib;
using UnityEngine;

namespace BelviNex
{
    public class DatabaseAddMethods
    {
        public void AddItems(List<GameObject> items)
        {
            foreach (GameObject item in items)
            {
                this.AddItem( item);
            }
        }

        public void AddRecipes(List<Recipe> recipes)
        {
            foreach (Recipe recipe in recipes)
            {
                this.AddRecipe(recipe);
            }
        }

        public void AddStatuseffects(List<StatusEffect> statusEffects)
        {
            foreach (StatusEffect statusEffect in statusEffects)
            {
                this.AddStatus(statusEffect);
            }
        }

        /// <summary>
        /// True only once ObjectDB exists, its item and recipe lists are both non-empty, and an
        /// item prefab named Amber resolves, which the Unity object-to-bool conversion tests.
        /// </summary>
        private bool IsObjectDBValid()
        {
            return ObjectDB.instance != null && ObjectDB.instance.m_items.Count != 0 &&
                   ObjectDB.instance.m_recipes.Count != 0 &&
                   ObjectDB.instance.GetItemPrefab("Amber") ;
        }

        private void AddStatus(StatusEffect status)
        {
            if (!IsObjectDBValid())
            {
                return;
            }

            if (status != null)
            {
                // Duplicates are detected by name hash, so a different effect that shares the name
                // is also skipped.
                if (ObjectDB.instance.GetStatusEffect(status.m_nameHash) == null)
                {
                    ObjectDB.instance.m_StatusEffects.Add(status);
                }
                else
                {
                    
                    Debug.Log(Launch.projectName+":  "+status.name + " - Status already in the game" );
                }
            }
            else
            {
                Debug.LogError(Launch.projectName+":  Status not found");
            }
        }
        
        private void AddRecipe(Recipe recipe)
        {

            if (!IsObjectDBValid())
            {
                return;
            }

            if (recipe != null)
            {
                // Recipes are matched by name; a new recipe whose m_item is null is dropped
                // without any log.
                if (ObjectDB.instance.m_recipes.Find(x => x.name == recipe.name) == null)
                {
                    if (recipe.m_item != null)

                    {
                        ObjectDB.instance.m_recipes.Add(recipe);
                    }
                }
                else
                {
                    Debug.Log(Launch.projectName+":  "+recipe.name + " - Recipe with this name already in the Game");
                }
            }
            else
            {
                Debug.LogError(Launch.projectName+":  Recipe not found");
            }
        }

        private void AddItem(GameObject newPrefab)
        {
            if (!IsObjectDBValid())
            {
                return;
            }
            ItemDrop itemDrop = newPrefab.GetComponent<ItemDrop>();
            if (itemDrop != null)
            {
                // Only prefabs carrying an ItemDrop reach here; an existing item of the same name
                // means a warning and no change.
                if (ObjectDB.instance.GetItemPrefab(newPrefab.name) == null)
                {
                    ObjectDB.instance.m_items.Add(newPrefab);
                    // Besides the public list, the private hash-keyed map is filled through
                    // reflection, keyed by the prefab name's stable hash, so both stores hold the
                    // new item.
                    Dictionary<int, GameObject> m_itemByHash =
                        (Dictionary<int, GameObject>)typeof(ObjectDB)
                            .GetField("m_itemByHash", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(
                                ObjectDB.instance);
                    m_itemByHash[newPrefab.name.GetStableHashCode()] = newPrefab;
                }
                else
                {
                    Debug.LogWarning(Launch.projectName +": "+newPrefab.name + " - ItemDrop already exist");
                }
            }
            else
            {
                Debug.LogError(Launch.projectName +": "+newPrefab.name + " - ItemDrop not found on prefab");
            }
        }
    }
}
