// The example: does the loader's and the game's part, as neither runs on these machines, and prints
// what the plug-in's own code made of the game's world.
using System.Linq;
using BelviNex;
using HarmonyLib;
using UnityEngine;

// The plug-in starts before the game's world exists, as under the loader, so its patches are
// already in place when the components below wake.
Launch plugin = GameHost.StartPlugin();
// A bundle of the game's own holding "Custom/Piece": the tests show the queued materials taking
// this shader once ZNetScene wakes.
GameHost.LoadGameBundle("Custom/Piece");
GameHost world = new GameHost();

ObjectDB objectDB = world.WakeObjectDB();
// A second database filled through CopyOtherDB instead of its Awake. The tests show that this path
// registers the pieces too, but does not sort the recipes.
GameHost.Wake<ObjectDB>(db => { }).CopyOtherDB(objectDB);
world.WakeZNetScene();
GameHost.WakeAudioMan();

Print("The Hammer's pieces:");
PieceTable table = world.Prefab("Hammer").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces;
foreach (Piece piece in table.m_pieces.Select(x => x.GetComponent<Piece>()))
{
    string cost = string.Join(", ", piece.m_resources.Select(x => $"{x.m_amount} {x.m_resItem.name}"));
    Print($"  {piece.name}: \"{piece.m_name}\", {cost} at {piece.m_craftingStation.name}, {piece.m_category}");
}
// This prints True once ZNetScene has woken, because that wake hands HammerIron the Hammer's
// table.
Print("HammerIron shares the Hammer's table: " + (world.Prefab("HammerIron").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces == table));
foreach (GameObject prefab in Launch.modResourceLoader.buildPrefabs)
{
    Print($"{prefab.name}: shader {prefab.GetComponent<MeshRenderer>().sharedMaterials[0].shader.name}, audio to {prefab.GetComponent<AudioSource>()?.outputAudioMixerGroup.name ?? "-"}");
}

Player player = new GameObject("Player").AddComponent<Player>();
player.m_stamina = 100;
// Woken so that its Awake sets Console.instance, which is used below to turn cheats off.
GameHost.Wake<Console>(console => console.m_cheat = true);
Player.m_debugMode = true;
// With both flags on, stamina stays at 100. With them off, the stub subtracts, and 90 is printed.
player.UseStamina(10);
Print("Stamina after using 10 with debug mode and cheats on: " + player.m_stamina);
Player.m_debugMode = false;
Console.instance.m_cheat = false;
player.UseStamina(10);
Print("Stamina after using 10 with them off: " + player.m_stamina);

// The stub's Destroy runs OnDestroy at once, so the next line already sees the patches gone and
// prints False, as the tests expect.
Object.Destroy(plugin);
Print("Patches left after the plug-in is destroyed: " + Harmony.HasAnyPatches(Launch.PluginGUID));

static void Print(string line) => System.Console.WriteLine(line);
