/*
 * Checks that runMaterialFix gives each material queued through Plugin.Queue the game bundle
 * shader whose name matches once the Brivovel prefix is replaced, and leaves a material unchanged
 * when no bundle shader matches.
 */
using BelviNex;
using UnityEngine;
using Xunit;
using static Plugin;

[Collection("plug-in")]
public class ShaderReplacmentTests
{
    [Fact]
    public void MaterialFixGivesBrivovelMaterialsTheGameShaderOfTheMatchingName()
    {
        Material material = Queue("Brivovel/Standard Surface2");
        ShaderReplacment.runMaterialFix();
        Assert.Equal("Particles/Standard Surface2", material.shader.name);
        Assert.Same(material.shader, ShaderReplacment.findShader("Particles/Standard Surface2"));
        // GetShaderByName finds the same shader even with spaces around the name.
        Assert.Same(material.shader, ShaderReplacment.GetShaderByName(" Particles/Standard Surface2 "));
        ShaderReplacment.debugShaderList(ShaderReplacment.shaders);
        Assert.False(ShaderReplacment.debug);
    }

    [Fact]
    public void NamesMoveToTheGamesPrefixesAndAShaderNotFoundStays()
    {
        // Unlit gains the 2 suffix, Bumped moves to Lux Lit Particles and Piece to Custom, while
        // Unknown has no bundle shader.
        Material unlit = Queue("Brivovel/Standard Unlit");
        Material bumped = Queue("Brivovel/ Bumped");
        Material piece = Queue("Brivovel/Piece");
        Material unknown = Queue("Brivovel/Unknown");
        ShaderReplacment.runMaterialFix();
        Assert.Equal("Particles/Standard Unlit2", unlit.shader.name);
        Assert.Equal("Lux Lit Particles/ Bumped", bumped.shader.name);
        Assert.Equal("Custom/Piece", piece.shader.name);
        Assert.Equal("Brivovel/Unknown", unknown.shader.name);
    }
}
