/*
 * Static list of build piece prefab names kept as strings.
 */
using UnityEngine;

namespace BelviNex;

internal class BuildPieceList 
{
	public static string[] buildPieces = {
		"GarraNex_bal","bigwood_gate1_bal","bigwood_gate2_bal","mainwood_gate_bal"
	};
}
