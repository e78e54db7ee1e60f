/*
 * Checks that the plug-in's effect replacement swaps the effect prefabs on objects, vegetation,
 * monsters, items and pieces for the same-named prefabs of a list it was given. The constructor
 * hands it a list holding "sfx_other" and the test's own "vfx_hit". Each test builds objects whose
 * effects point at other objects of those names, then checks what they point at afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviNex;
using UnityEngine;
using Xunit;

[Collection("plug-in")]
public class FxReplacmentTests
{
    private readonly FxReplacment fxReplacment = new FxReplacment();
    private readonly GameObject hit = new GameObject("vfx_hit");

    public FxReplacmentTests()
    {
        // setInstance has to run before any Replace call. The match sits second in the list, so
        // finding it depends on the name and not on the position.
        fxReplacment.setInstance(new List<GameObject> { new GameObject("sfx_other"), hit });
    }

    [Fact]
    public void EachReplaceSwapsItsEffectsForThoseOfTheListByName()
    {
        // Each replace method gets one effect field of its own component type. Same passes only if
        // the exact list object was put in.
        Assert.Same(hit, Swapped(fxReplacment.ReplaceOnObject, x => x.AddComponent<Projectile>().m_hitEffects));
        Assert.Same(hit, Swapped(fxReplacment.ReplaceOnVegetation, x => x.AddComponent<MineRock5>().m_destroyedEffect));
        Assert.Same(hit, Swapped(fxReplacment.ReplaceOnMonster, x => x.AddComponent<Humanoid>().m_waterEffects));
        Assert.Same(hit, Swapped(fxReplacment.ReplaceOnItem, x => x.AddComponent<ItemDrop>().m_itemData.m_shared.m_blockEffect));
        Assert.Same(hit, Swapped(fxReplacment.ReplaceFxOnPiece, x => x.AddComponent<WearNTear>().m_hitEffect));
    }

    // An object whose effect refers to another "vfx_hit": what it refers to after the replace.
    private GameObject Swapped(Action<GameObject> replace, Func<GameObject, EffectList> effectList)
    {
        GameObject gameObject = new GameObject("owner");
        EffectList effects = effectList(gameObject);
        // A fresh "vfx_hit", distinct from the list's, so the result differs from the input only
        // if the reference was swapped.
        effects.m_effectPrefabs = new[] { new EffectList.EffectData { m_prefab = new GameObject("vfx_hit") } };
        replace(gameObject);
        return effects.m_effectPrefabs[0].m_prefab;
    }

    [Fact]
    public void UnmatchedAndEmptyEffectsStayAndFootstepsKeepTheirOrder()
    {
        GameObject monster = new GameObject("monster");
        GameObject unknown = new GameObject("sfx_unknown");
        Humanoid humanoid = monster.AddComponent<Humanoid>();
        // An unmatched prefab, a null and a match, in that order: only the match may change, and
        // the null must stay in place.
        humanoid.m_deathEffects.m_effectPrefabs = new[] { unknown, null, new GameObject("vfx_hit") }.Select(x => new EffectList.EffectData { m_prefab = x }).ToArray();
        // FootStep keeps plain prefab arrays rather than EffectLists, so the same three cases are
        // checked on that path too.
        FootStep.StepEffect step = new FootStep.StepEffect { m_effectPrefabs = new[] { unknown, null, new GameObject("vfx_hit") } };
        monster.AddComponent<FootStep>().m_effects.Add(step);
        fxReplacment.ReplaceOnMonster(monster);
        Assert.Equal(new[] { unknown, null, hit }, humanoid.m_deathEffects.m_effectPrefabs.Select(x => x.m_prefab));
        Assert.Equal(new[] { unknown, null, hit }, step.m_effectPrefabs);
    }
}
