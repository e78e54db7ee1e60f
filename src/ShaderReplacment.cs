/*
 * Records the materials of loaded prefabs and later points those whose shader name contains
 * Brivovel at a shader of a derived name found in the loaded asset bundles. Replace runs once per
 * prefab at load time and adds the prefab and the shared materials of all its renderers to static
 * lists. runMaterialFix later gathers shaders from every loaded AssetBundle into shaders, then
 * renames and swaps each queued material. All lists are static, so every instance and caller
 * shares them, and runMaterialFix has to come after the last Replace call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BelviNex
{
    /// <summary>
    /// Materials in the bundle use shaders named with a "Brivovel" prefix; these are swapped for
    /// the game's own shaders of the matching name once all bundles are loaded.
    /// </summary>
    public class ShaderReplacment
    {
        public string[] shaderlist = new[]
        {
            "Custom/AlphaParticle",
            "Custom/Blob",
            "Custom/Bonemass",
            "Custom/Clouds",
            "Custom/Creature",
            "Custom/Decal",
            "Custom/Distortion",
            "Custom/Flow",
            "Custom/FlowOpaque",
            "Custom/Grass",
            "Custom/GuiScroll",
            "Custom/Heightmap",
            "Custom/icon",
            "Custom/InteriorSide",
            "Custom/LitGui",
            "Custom/LitParticles",
            "Custom/mapshader",
            "Custom/ParticleDecal",
            "Custom/Piece",
            "Custom/Player",
            "Custom/Rug",
            "Custom/ShadowBlob",
            "Custom/SkyboxProcedural",
            "Custom/SkyObject",
            "Custom/StaticRock",
            "Custom/Tar",
            "Custom/Trilinearmap",
            "Custom/UI/BGBlur",
            "Custom/Vegetation",
            "Custom/Water",
            "Custom/WaterBottom",
            "Custom/WaterMask",
            "Custom/Yggdrasil",
            "Custom/Yggdrasil/root",
            "Hidden/BlitCopyHDRTonemap",
            "Hidden/Dof/DepthOfFieldHdr",
            "Hidden/Dof/DX11Dof",
            "Hidden/Internal-Loading",
            "Hidden/Internal-UIRDefaultWorld",
            "Hidden/SimpleClear",
            "Hidden/SunShaftsComposite",
            "Lux Lit Particles/ Bumped",
            "Lux Lit Particles/ Tess Bumped",
            "Particles/Standard Surface2",
            "Particles/Standard Unlit2",
            "Standard TwoSided",
            "ToonDeferredShading2017",
            "Unlit/DepthWrite",
            "Unlit/Lighting"
        };
        public static List<GameObject> prefabsToReplaceShader = new();
        /// <summary>
        /// May hold a material more than once when renderers share it; after a successful swap the
        /// shader name no longer contains Brivovel, so later copies are skipped.
        /// </summary>
        public static List<Material> materialsInPrefabs = new();
        /// <summary>
        /// Filled by runMaterialFix, which appends the cached set on each call; lookups return the
        /// first match.
        /// </summary>
        public static List<Shader> shaders = new();
        /// <summary>
        /// A set, so a shader object found through several bundles is kept once.
        /// </summary>
        private static readonly HashSet<Shader> CachedShaders = new HashSet<Shader>();
        public static bool debug = true;

        /// <summary>
        /// The scan of all loaded shaders only decides whether to warn and return null; the lookup
        /// itself uses the shaders list, which is empty until runMaterialFix has run.
        /// </summary>
        public static Shader findShader(string name)
        {
            var shaderReses = Resources.FindObjectsOfTypeAll<Shader>();
            if (shaderReses.Length == 0)
            {
                Debug.LogWarning("SHADER LIST IS EMPTY!");
                return null;
            }

            return shaders.Find(x => x.name == name);
        }

        public static Shader GetShaderByName(string name)
        {
            // Surrounding whitespace is trimmed from the requested name; the match is otherwise
            // exact and case-sensitive.
            return shaders.Find(x => x.name == name.Trim());
        }

        public static void debugShaderList(List<Shader> shadersRes)
        {
            foreach (var gm in shadersRes)
            {
                Debug.LogWarning("SHADER NAME IS: " + gm.name);
            }

            debug = false;
        }

        public static void Replace(GameObject gameObject)
        {
            prefabsToReplaceShader.Add(gameObject);
            GetMaterialsInPrefab(gameObject);
        }

        public static void GetMaterialsInPrefab(GameObject gameObject)
        {
            // The true argument includes inactive children. sharedMaterials are the material
            // assets themselves, so swapping their shader changes every object that uses them.
            var renderers = gameObject.GetComponentsInChildren<Renderer>(true);
            foreach (var renderer in renderers)
            {
                var materials = renderer.sharedMaterials;
                if (materials == null || materials.Length == 0)
                {
                    continue;
                }

                foreach (var mat in materials)
                {
                    if (mat != null)
                        materialsInPrefabs.Add(mat);
                }
            }
        }

        public static void getMeShaders()
        {
            var assetBundles = Resources.FindObjectsOfTypeAll<AssetBundle>();
            foreach (var assetBundle in assetBundles)
            {
                IEnumerable<Shader> shaders;
                try
                {
                    // Streamed-scene bundles use LoadAllAssets; other bundles load each asset name
                    // as a Shader and keep the non-null results. A bundle whose load throws inside
                    // the try is skipped.
                    shaders = assetBundle.isStreamedSceneAssetBundle || !assetBundle
                        ? assetBundle.LoadAllAssets<Shader>()
                        : assetBundle.GetAllAssetNames().Select(assetBundle.LoadAsset<Shader>)
                            .Where(shader => shader != null);
                }
                catch (Exception)
                {
                    continue;
                }

                if (shaders == null) continue;
                foreach (var shader in shaders) CachedShaders.Add(shader);
            }
        }
        public static void runMaterialFix()
        {
            getMeShaders();
            // Run after every bundle is loaded so that the shader pool includes the game's
            // shaders; materials with no shader, or with the plain Standard shader, are left as
            // they are.
            shaders.AddRange(CachedShaders);
            foreach (var material in materialsInPrefabs)
            {
                var shader = material.shader;
                if (shader == null)
                {
                    continue;
                }
                var shaderName = shader.name;
                if (shaderName == "Standard")
                {
                    continue;
                }

                if (shaderName.Contains("Brivovel"))
                {
                   setProperValue(material, shaderName);
                }
            }
        }
        private static void setProperValue(Material material, string shaderName)
        {
            // "Brivovel/Piece" becomes "Custom/Piece", and so on; checkNaming then moves the names
            // that live under other prefixes.
            var newName = shaderName.Replace("Brivovel", "Custom");
            newName = checkNaming(newName);

                var shad = GetShaderByName(newName);
            // A name with no loaded shader is logged, and the material keeps its current shader.
            if (shad == null)
            {
                Debug.LogWarning("Shader not found " + newName);
            }
            else
            {
                material.shader = shad;
            }
        }
        /// <summary>
        /// Each branch starts again from the input, so a later matching branch overwrites an
        /// earlier one. Traces: Custom/Standard Unlit becomes Particles/Standard Unlit2; Custom/
        /// Tess Bumped also contains Bumped and becomes Lux Lit Particles/ Tess Bumped; a name
        /// matching no branch is returned unchanged.
        /// </summary>
        private static string checkNaming(string name)
        {
            var newName = name;
            if (name.Contains("Bumped"))
            {
                newName = name.Replace("Custom", "Lux Lit Particles");
            }
            if (name.Contains("Tess Bumped"))
            {
                newName = name.Replace("Custom", "Lux Lit Particles");
            }
            if (name.Contains("Standard Surface"))
            {
                newName = name.Replace("Custom", "Particles");
                newName = newName.Replace("Standard Surface","Standard Surface2");
                // As for Standard Unlit below: "Standard Surface" and "Standard Surface2" both end
                // up as "Standard Surface2".
                newName = newName.Replace("Standard Surface22","Standard Surface2");
            }
            if (name.Contains("Standard Unlit"))
            {
                newName = name.Replace("Custom", "Particles");
                newName = newName.Replace("Standard Unlit","Standard Unlit2");
                newName = newName.Replace("Standard Unlit22","Standard Unlit2");
            }

            return newName;
        }
    }
}
