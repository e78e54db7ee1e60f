using System.Collections.Generic;
using UnityEngine;

namespace BelviNex;

/// <summary>
/// Swaps effect prefab references for prefabs of the same name from the list given to setInstance.
/// setInstance must be called first: without a list, the first lookup throws a
/// NullReferenceException.
/// </summary>
public class FxReplacment
{
    private List<GameObject> allPrefabs;

    private string projectName = "[BelviNex]";

    /// <summary>
    /// Keeps the caller's list itself, not a copy, so later changes to that list affect lookups.
    /// </summary>
    public void setInstance(List<GameObject> gameObjects)
    {
        
        allPrefabs = gameObjects;
    }

    /// <summary>
    /// Components are checked independently, so an object carrying several of them gets all their
    /// effects replaced. A null object is ignored.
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
        
            EffectList effectList = spawnArea.m_spawnEffects;
            if (effectList != null)
            {
                findEffectsAndChange(effectList.m_effectPrefabs);
            }
        }
        Destructible destructible = gameObject.GetComponent<Destructible>();
        if (destructible != null)
        {
            EffectList effectList = destructible.m_hitEffect;
            if (effectList != null)
            {
                findEffectsAndChange(effectList.m_effectPrefabs);
            }
            EffectList effectListd = destructible.m_destroyedEffect;
            if (effectListd != null)
            {
                findEffectsAndChange(effectListd.m_effectPrefabs);
            }
            
            
        }
        Projectile projectile = gameObject.GetComponent<Projectile>();
        if (projectile != null)
        {
            EffectList  effectList  = projectile.m_hitEffects;
            if (effectList != null)
            {
                findEffectsAndChange(effectList.m_effectPrefabs);
            }
            EffectList effectListw = projectile.m_hitWaterEffects;
            if (effectListw != null)
            {
                findEffectsAndChange(effectListw.m_effectPrefabs);
            }
            EffectList effectListo = projectile.m_spawnOnHitEffects;
            
            if (effectListo != null)
            {
                findEffectsAndChange(effectListo.m_effectPrefabs);
            }
            
    
        }
        
        
    }

   /// <summary>
   /// Each of the four component kinds is handled on its own if present, so one object may go
   /// through several of them.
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
            fixPDestructable(destructible);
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
    
    private void fixPlant(Pickable pickable)
    {
       
        EffectList? effectList = pickable.m_pickEffector;
        if (effectList != null)
        {
            findEffectsAndChange(effectList.m_effectPrefabs);
        }
    }
    private void fixPDestructable(Destructible minerock5)
    {
        EffectList? effectList = minerock5.m_hitEffect;
        if (effectList != null)
        {
            findEffectsAndChange(effectList.m_effectPrefabs);
        }
        EffectList? effectListd = minerock5.m_destroyedEffect;
        if (effectListd != null)
        {
            findEffectsAndChange(effectListd.m_effectPrefabs);
        }
         
        
    }
    
    private void fixMineRock5(MineRock5 minerock5)
    {
        EffectList? effectList = minerock5.m_hitEffect;
        if (effectList != null)
        {
            findEffectsAndChange(effectList.m_effectPrefabs);
        }
        EffectList? effectListd = minerock5.m_destroyedEffect;
        if (effectListd != null)
        {
            findEffectsAndChange(effectListd.m_effectPrefabs);
        }
         
        
    }
    private void fixMineRock(MineRock minerock5)
    {
        EffectList? effectList = minerock5.m_hitEffect;
        if (effectList != null)
        {
            findEffectsAndChange(effectList.m_effectPrefabs);
        }
        EffectList? effectListd = minerock5.m_destroyedEffect;
        if (effectListd != null)
        {
            findEffectsAndChange(effectListd.m_effectPrefabs);
        }
         
        
    }
    
    /// <summary>
    /// Only objects with a Humanoid component are handled. Without one, nothing is replaced,
    /// footstep effects included, and only a warning is logged.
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

      

        EffectList? effectList = character.m_dropEffects;
        if (effectList != null)
        {
             findEffectsAndChange(effectList.m_effectPrefabs);
        }
        EffectList? effectListb = character.m_backstabHitEffects;
        if (effectListb != null)
        {
             findEffectsAndChange(effectListb.m_effectPrefabs);
        }
        EffectList? effectListc = character.m_consumeItemEffects;
        if (effectListc != null)
        {
             findEffectsAndChange(effectListc.m_effectPrefabs);
        }
        EffectList?  effectListd = character.m_critHitEffects;
        if (effectListd != null)
        {
             findEffectsAndChange(effectListd.m_effectPrefabs);
        }
        EffectList?  effectListe = character.m_deathEffects;
        if (effectListe != null)
        {
             findEffectsAndChange(effectListe.m_effectPrefabs);
        }
        EffectList?  effectListf = character.m_hitEffects;
        if (effectListf != null)
        {
             findEffectsAndChange(effectListf.m_effectPrefabs);
        }
        EffectList?  effectListg = character.m_jumpEffects;
        if (effectListg != null)
        {
             findEffectsAndChange(effectListg.m_effectPrefabs);
        }
        EffectList?  effectListh = character.m_perfectBlockEffect;
        if (effectListh != null)
        {
             findEffectsAndChange(effectListh.m_effectPrefabs);
        }
        EffectList?  effectListi = character.m_pickupEffects;
        if (effectListi != null)
        {
             findEffectsAndChange(effectListi.m_effectPrefabs);
        }
        EffectList?  effectListj = character.m_slideEffects;
        if (effectListj != null)
        {
             findEffectsAndChange(effectListj.m_effectPrefabs);
        }
        EffectList?  effectListk = character.m_tarEffects;
        if (effectListk != null)
        {
             findEffectsAndChange(effectListk.m_effectPrefabs);
        }
        EffectList?  effectListl = character.m_waterEffects;
        if (effectListl != null)
        {
             findEffectsAndChange(effectListl.m_effectPrefabs);
        }

        // Footstep effects are plain GameObject arrays rather than EffectLists, so they are
        // rebuilt here and a new array is assigned back. Length and order are kept, and null or
        // unmatched slots keep their old value.
        FootStep footStep = gameObject.GetComponent<FootStep>();
        if (footStep != null)
        {
            List<FootStep.StepEffect> effects = footStep.m_effects;
            foreach (FootStep.StepEffect item in effects)
            {
              
                GameObject[]? effectPrefabs = item.m_effectPrefabs;
                List<GameObject?> effectList2 = new List<GameObject>();
                effectList2.AddRange(effectPrefabs);
                for (int i = 0; i < effectList2.Count; i++)
                {
                    if (effectList2[i] != null)
                    {
                        string name = effectList2[i].name;
                        GameObject? gameObject2 = allPrefabs.Find((GameObject x) => x.name == name);
                        if (gameObject2 != null)
                        {
                            effectList2[i] = gameObject2;
                        }
                    }
                }
                item.m_effectPrefabs = effectList2.ToArray();

            }
        }
     
    }


    public void ReplaceOnItem(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }

       
        
        // Items without an ItemDrop are skipped. Effects are read from the item's shared data.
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

        EffectList? effectListb = itemDrop.m_itemData.m_shared.m_hitTerrainEffect;
        if (effectListb != null)
        {
            findEffectsAndChange(effectListb.m_effectPrefabs);
        }
        EffectList? effectListc = itemDrop.m_itemData.m_shared.m_holdStartEffect;
        if (effectListc != null)
        {
            findEffectsAndChange(effectListc.m_effectPrefabs);
        }
        EffectList? effectListd = itemDrop.m_itemData.m_shared.m_trailStartEffect;
        if (effectListd != null)
        {
            findEffectsAndChange(effectListd.m_effectPrefabs);
        }
        EffectList? effectListe = itemDrop.m_itemData.m_shared.m_blockEffect;
        if (effectListe != null)
        {
            findEffectsAndChange(effectListe.m_effectPrefabs);
        }
        
    }
    /// <summary>
    /// Covers the place effect from Piece and the hit effect from WearNTear; either component may
    /// be missing.
    /// </summary>
    public void ReplaceFxOnPiece(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }
        
        Piece? piece = gameObject.GetComponent<Piece?>();
       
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
    /// Changes the array in place. Assigning to a field of the loop variable compiles only because
    /// EffectData is a reference type, so the edits reach the caller's EffectList. Names must match
    /// exactly and the first match in the list wins. Unmatched or null entries stay as they were.
    /// Each lookup scans the whole list.
    /// </summary>
    private void findEffectsAndChange(EffectList.EffectData[] effects)
    {
        if (effects == null || effects.Length == 0)
        {
            return;
        }

        foreach (EffectList.EffectData effectData in effects)
        {
       
            if (effectData.m_prefab != null)
            {
                string name = effectData.m_prefab.name;
                GameObject? gameObject = allPrefabs.Find(x => x.name == name);
                if (gameObject == null)
                {
                    continue;
                }

                effectData.m_prefab = gameObject;
                       
                       
            }
                   
        }
    }
}
