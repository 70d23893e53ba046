/*
 * Builds the machineAmerican scene with sixteen symbols, each in a sharp and a blurred prefab set,
 * and hands both sets to all three reels.
 */
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void MachineAmerican()
		{
			MachineCommon();
			Transform[] sharp = Symbols<ReelObject5>("symbol", 16, false);
			Transform[] blurred = Symbols<ReelObject5>("symbol_blur", 16, true);
			Transform[] reels = Reels<Reel5>(Obj("Reels").transform, r =>
			{
				r.reelObjects = sharp;
				r.reelObjects_withBlur = blurred;
			});
			SlotMachine5 slot = Machine<MenuController5, GuiManager5, ProgressBar5, SlotMachine5, InstructionManager5>(reels);
			// Two liquid-effect objects, wind1 and wind2, are made under the machine and assigned
			// as its wind effect sprites.
			slot.windEffectSprites = Many<GameObject>(2, i => Add<_2dxFX_Liquid>("wind" + (i + 1), slot.transform).gameObject);
		}
	}
}
