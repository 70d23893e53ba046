/*
 * Builds the MachineFruit scene: seven sharp and seven blurred prefabs named fruit0 to fruit6 and
 * fruit_blur0 to fruit_blur6, both sets given to every reel.
 */
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void MachineFruit()
		{
			MachineCommon();
			Transform[] sharp = Symbols<ReelObjectFruit>("fruit", 7, false);
			Transform[] blurred = Symbols<ReelObjectFruit>("fruit_blur", 7, true);
			Transform[] reels = Reels<ReelFruit>(Obj("Reels").transform, r =>
			{
				r.reelObjects = sharp;
				r.reelObjects_withBlur = blurred;
			});
			Machine<MenuControllerFruit, GuiManagerFruit, ProgressBarFruit, SlotMachineFruit, InstructionManagerFruit>(reels);
		}
	}
}
