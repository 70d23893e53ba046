/*
 * Builds the machineDiamond scene: seven sharp and seven blurred symbol prefabs, both sets given
 * to each of the three reels, followed by the shared machine scripts.
 */
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void MachineDiamond()
		{
			MachineCommon();
			Transform[] sharp = Symbols<ReelObject1>("symbol", 7, false);
			Transform[] blurred = Symbols<ReelObject1>("symbol_blur", 7, true);
			Transform[] reels = Reels<Reel1>(Obj("Reels").transform, r =>
			{
				r.reelObjects = sharp;
				r.reelObjects_withBlur = blurred;
			});
			Machine<MenuController1, GuiManager1, ProgressBar1, SlotMachine1, InstructionManager1>(reels);
		}
	}
}
