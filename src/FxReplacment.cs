/*
 * Swaps effect prefabs referenced by game objects for same-named prefabs from a list supplied
 * through setInstance. Each public Replace method reads the EffectList fields of the components it
 * knows on a creature, item, build piece, vegetation or general object. It passes their entries to
 * findEffectsAndChange, which looks up each entry's prefab name in that list and repoints the
 * entry in place. Names with no match are left untouched. setInstance has to run before any
 * Replace call, because every lookup goes through the stored list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelviNex;

public class FxReplacment
{
    /// <summary>
    /// Lookup pool for replacements, matched by GameObject name; the first match wins when names
    /// repeat.
    /// </summary>
    private List<GameObject> allPrefabs;

    /// <summary>
    /// Prefix written before the warnings logged by ReplaceOnMonster.
    /// </summary>
    private string projectName = "[BelviNex]";

    /// <summary>
    /// Stores the list reference itself rather than a copy, so later changes to that list affect
    /// lookups.
    /// </summary>
    public void setInstance(List<GameObject> gameObjects)
    {
        
        allPrefabs = gameObjects;
    }

    /// <summary>
    /// Handles spawners, destructibles and projectiles; a single object may carry several of these
    /// components, and each one found is processed. A null object returns quietly.
    /// </summary>
    public void ReplaceOnObject(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }

        SpawnArea? spawnArea = gameObject.GetComponent<SpawnArea>();

        if (spawnArea != null)
        {
        
            // A spawn area's spawn effects are the only list touched for it.
            EffectList effectList = spawnArea.m_spawnEffects;
            if (effectList != null)
            {
                findEffectsAndChange(effectList.m_effectPrefabs);
            }
        }
        // Destructible hit and destroyed lists get the same treatment as in fixDestructible.
        Destructible destructible = gameObject.GetComponent<Destructible>();
        if (destructible != null)
        {
            EffectList effectList = destructible.m_hitEffect;
            if (effectList != null)
            {
                findEffectsAndChange(effectList.m_effectPrefabs);
            }
            EffectList destroyedEffect = destructible.m_destroyedEffect;
            if (destroyedEffect != null)
            {
                findEffectsAndChange(destroyedEffect.m_effectPrefabs);
            }
            
            
        }
        // For projectiles, the hit, water-hit and spawn-on-hit lists are all rewritten.
        Projectile projectile = gameObject.GetComponent<Projectile>();
        if (projectile != null)
        {
            EffectList  effectList  = projectile.m_hitEffects;
            if (effectList != null)
            {
                findEffectsAndChange(effectList.m_effectPrefabs);
            }
            EffectList hitWaterEffects = projectile.m_hitWaterEffects;
            if (hitWaterEffects != null)
            {
                findEffectsAndChange(hitWaterEffects.m_effectPrefabs);
            }
            EffectList spawnOnHitEffects = projectile.m_spawnOnHitEffects;
            
            if (spawnOnHitEffects != null)
            {
                findEffectsAndChange(spawnOnHitEffects.m_effectPrefabs);
            }
            
    
        }
        
        
    }

   /// <summary>
   /// Covers pickables, destructibles and both mine rock kinds, delegating each component found to
   /// its own fix helper.
   /// </summary>
   public void ReplaceOnVegetation(GameObject gameObject)
    {
        Pickable? pickable = gameObject.GetComponent<Pickable>();
        if (pickable != null)
        {
            fixPlant(pickable);
        }
        Destructible? destructible = gameObject.GetComponent<Destructible>();
        if (destructible != null)
        {
            fixDestructible(destructible);
        }
        MineRock5 minerock5 = gameObject.GetComponent<MineRock5>();
        if (minerock5 != null)
        {
            fixMineRock5(minerock5);
        }
        MineRock  minerock = gameObject.GetComponent<MineRock>();
        if (minerock != null)
        {
            fixMineRock(minerock);
        }

    }
    
    /// <summary>
    /// Only the pick effect list of a pickable is rewritten.
    /// </summary>
    private void fixPlant(Pickable pickable)
    {
       
        EffectList? effectList = pickable.m_pickEffector;
        if (effectList != null)
        {
            findEffectsAndChange(effectList.m_effectPrefabs);
        }
    }
    private void fixDestructible(Destructible destructible)
    {
        EffectList? effectList = destructible.m_hitEffect;
        if (effectList != null)
        {
            findEffectsAndChange(effectList.m_effectPrefabs);
        }
        EffectList? destroyedEffect = destructible.m_destroyedEffect;
        if (destroyedEffect != null)
        {
            findEffectsAndChange(destroyedEffect.m_effectPrefabs);
        }
         
        
    }
    
    /// <summary>
    /// MineRock5 and MineRock below are handled alike: their hit and destroyed effects.
    /// </summary>
    private void fixMineRock5(MineRock5 minerock5)
    {
        EffectList? effectList = minerock5.m_hitEffect;
        if (effectList != null)
        {
            findEffectsAndChange(effectList.m_effectPrefabs);
        }
        EffectList? destroyedEffect = minerock5.m_destroyedEffect;
        if (destroyedEffect != null)
        {
            findEffectsAndChange(destroyedEffect.m_effectPrefabs);
        }
         
        
    }
    private void fixMineRock(MineRock minerock)
    {
        EffectList? effectList = minerock.m_hitEffect;
        if (effectList != null)
        {
            findEffectsAndChange(effectList.m_effectPrefabs);
        }
        EffectList? destroyedEffect = minerock.m_destroyedEffect;
        if (destroyedEffect != null)
        {
            findEffectsAndChange(destroyedEffect.m_effectPrefabs);
        }
         
        
    }
    
    /// <summary>
    /// Requires a Humanoid component; without one, or with a null object, it logs a warning and
    /// returns before touching anything, so footstep effects are also skipped.
    /// </summary>
    public void ReplaceOnMonster(GameObject gameObject)
    {
        if (gameObject == null)
        {
            Debug.LogWarning(projectName + ":: GameObject not found");
            return;
        }

        Humanoid? character = gameObject.GetComponent<Humanoid>();
        if (character == null)
        {
            Debug.LogWarning(projectName + ":: GameObject not found");
            return;
        } 

      

        // Twelve effect lists of the humanoid are each checked for null and rewritten in turn.
        EffectList? effectList = character.m_dropEffects;
        if (effectList != null)
        {
             findEffectsAndChange(effectList.m_effectPrefabs);
        }
        EffectList? backstabHitEffects = character.m_backstabHitEffects;
        if (backstabHitEffects != null)
        {
             findEffectsAndChange(backstabHitEffects.m_effectPrefabs);
        }
        EffectList? consumeItemEffects = character.m_consumeItemEffects;
        if (consumeItemEffects != null)
        {
             findEffectsAndChange(consumeItemEffects.m_effectPrefabs);
        }
        EffectList?  critHitEffects = character.m_critHitEffects;
        if (critHitEffects != null)
        {
             findEffectsAndChange(critHitEffects.m_effectPrefabs);
        }
        EffectList?  deathEffects = character.m_deathEffects;
        if (deathEffects != null)
        {
             findEffectsAndChange(deathEffects.m_effectPrefabs);
        }
        EffectList?  hitEffects = character.m_hitEffects;
        if (hitEffects != null)
        {
             findEffectsAndChange(hitEffects.m_effectPrefabs);
        }
        EffectList?  jumpEffects = character.m_jumpEffects;
        if (jumpEffects != null)
        {
             findEffectsAndChange(jumpEffects.m_effectPrefabs);
        }
        EffectList?  perfectBlockEffect = character.m_perfectBlockEffect;
        if (perfectBlockEffect != null)
        {
             findEffectsAndChange(perfectBlockEffect.m_effectPrefabs);
        }
        EffectList?  pickupEffects = character.m_pickupEffects;
        if (pickupEffects != null)
        {
             findEffectsAndChange(pickupEffects.m_effectPrefabs);
        }
        EffectList?  slideEffects = character.m_slideEffects;
        if (slideEffects != null)
        {
             findEffectsAndChange(slideEffects.m_effectPrefabs);
        }
        EffectList?  tarEffects = character.m_tarEffects;
        if (tarEffects != null)
        {
             findEffectsAndChange(tarEffects.m_effectPrefabs);
        }
        EffectList?  waterEffects = character.m_waterEffects;
        if (waterEffects != null)
        {
             findEffectsAndChange(waterEffects.m_effectPrefabs);
        }

        // Footstep effects hold plain GameObject arrays instead of EffectLists, so they get their
        // own replacement loop rather than findEffectsAndChange.
        FootStep footStep = gameObject.GetComponent<FootStep>();
        if (footStep != null)
        {
            List<FootStep.StepEffect> effects = footStep.m_effects;
            foreach (FootStep.StepEffect item in effects)
            {
              
                GameObject[]? effectPrefabs = item.m_effectPrefabs;
                // The array is copied into a list, entries are swapped by name, and the result is
                // written back as a new array; null entries stay where they are.
                List<GameObject?> prefabs = new List<GameObject>();
                prefabs.AddRange(effectPrefabs);
                for (int i = 0; i < prefabs.Count; i++)
                {
                    // Null slots are skipped so the name lookup is never made on them.
                    if (prefabs[i] != null)
                    {
                        string name = prefabs[i].name;
                        // The first same-named pooled prefab replaces the slot; unmatched slots
                        // are kept.
                        GameObject? replacement = allPrefabs.Find(x => x.name == name);
                        if (replacement != null)
                        {
                            prefabs[i] = replacement;
                        }
                    }
                }
                // Assigning the new array is what makes the swaps visible on the step effect.
                item.m_effectPrefabs = prefabs.ToArray();

            }
        }
     
    }


    /// <summary>
    /// Rewrites the hit, terrain-hit, hold-start, trail-start and block effects of the item's
    /// shared data; objects without ItemDrop are ignored.
    /// </summary>
    public void ReplaceOnItem(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }

       
        
        ItemDrop itemDrop = gameObject.GetComponent<ItemDrop>();
        if (itemDrop == null)
        {
            return;
        }
        EffectList? effectList = itemDrop.m_itemData.m_shared.m_hitEffect;
        if (effectList != null)
        {
            findEffectsAndChange(effectList.m_effectPrefabs);
        }

        EffectList? hitTerrainEffect = itemDrop.m_itemData.m_shared.m_hitTerrainEffect;
        if (hitTerrainEffect != null)
        {
            findEffectsAndChange(hitTerrainEffect.m_effectPrefabs);
        }
        EffectList? holdStartEffect = itemDrop.m_itemData.m_shared.m_holdStartEffect;
        if (holdStartEffect != null)
        {
            findEffectsAndChange(holdStartEffect.m_effectPrefabs);
        }
        EffectList? trailStartEffect = itemDrop.m_itemData.m_shared.m_trailStartEffect;
        if (trailStartEffect != null)
        {
            findEffectsAndChange(trailStartEffect.m_effectPrefabs);
        }
        EffectList? blockEffect = itemDrop.m_itemData.m_shared.m_blockEffect;
        if (blockEffect != null)
        {
            findEffectsAndChange(blockEffect.m_effectPrefabs);
        }
        
    }
    /// <summary>
    /// Build pieces: the place effect of Piece and the hit effect of WearNTear, each only if that
    /// component is present.
    /// </summary>
    public void ReplaceFxOnPiece(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }
        
        Piece? piece = gameObject.GetComponent<Piece>();
       
        if (piece != null)
        {
            EffectList? effectList = piece.m_placeEffect;
            if (effectList != null)
            {
                findEffectsAndChange(effectList.m_effectPrefabs);
            }
        }
        WearNTear? wearNTear = gameObject.GetComponent<WearNTear>();
        if (wearNTear != null)
        {
       
            EffectList? effectList = wearNTear.m_hitEffect;
            if (effectList != null)
            {
                findEffectsAndChange(effectList.m_effectPrefabs);
            }
        }


    }
    /// <summary>
    /// Shared core of every EffectList path: for each entry with a prefab, finds the first pooled
    /// prefab of the same name and stores it in the entry. For example, an entry whose prefab is
    /// named A is pointed at the pooled A when one exists, and is otherwise kept.
    /// </summary>
    private void findEffectsAndChange(EffectList.EffectData[] effects)
    {
        // Null or empty arrays leave nothing to do.
        if (effects == null || effects.Length == 0)
        {
            return;
        }

        foreach (EffectList.EffectData effectData in effects)
        {
       
            if (effectData.m_prefab != null)
            {
                string name = effectData.m_prefab.name;
                // Entries whose name has no pooled match keep their current prefab.
                GameObject? gameObject = allPrefabs.Find(x => x.name == name);
                if (gameObject == null)
                {
                    continue;
                }

                // The change lands in the array's element itself, since assigning a field through
                // a foreach variable compiles only when EffectData is a reference type.
                effectData.m_prefab = gameObject;
                       
                       
            }
                   
        }
    }
}
