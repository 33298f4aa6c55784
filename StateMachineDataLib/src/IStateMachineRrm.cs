/*
 * Returns a Sprite for a crystal index paired with a palette slot index.
 */
using CategoryTheoryLib;
using DataBaseLib;
using UnityEngine;

namespace StateMachineDataLib
{
	public interface IStateMachineRrm
	{
		Sprite GetCrystalSprite(Index1<CrystalSet> cristalIndex, Index1<PaletteSlot> index1);
	}
}
