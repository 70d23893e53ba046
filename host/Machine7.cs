/*
 * Builds the machine7 scene from the shared machine objects, with seven symbol prefabs that all
 * three reels use.
 */
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void Machine7()
		{
			MachineCommon();
			Transform[] symbols = Symbols<ReelObject7>("symbol", 7, false);
			// Every reel also receives the same seven free-spin sprites, symbol_free0 to
			// symbol_free6.
			Sprite[] golden = Enumerable.Range(0, 7).Select(i => new Sprite("symbol_free" + i)).ToArray();
			Transform[] reels = Reels<Reel7>(Obj("Reels").transform, r =>
			{
				r.reelObjects = symbols;
				r.freeSpinSprites = golden;
			});
			Machine<MenuController7, GuiManager7, ProgressBar7, SlotMachine7, InstructionManager7>(reels);
		}
	}
}
