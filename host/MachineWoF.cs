/*
 * Builds the machineWoF scene: the shared machine objects, a wheel-of-fortune script on the wheel
 * panel, and an animated lights object under the machine.
 */
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void MachineWoF()
		{
			MachineCommon();
			Transform[] symbols = Symbols<ReelObject4>("symbol", 7, false);
			Transform[] reels = Reels<Reel4>(Obj("Reels").transform, r => r.reelObjects = symbols);
			SlotMachine4 slot = Machine<MenuController4, GuiManager4, ProgressBar4, SlotMachine4, InstructionManager4>(reels);
			// The free-spin win text goes into popups[6], the last of the seven popups that
			// Machine makes.
			slot.freeSpinMoneyWon = Text("freeSpinMoneyWon", slot.popups[6]);
			slot.wheelOfFortune.AddComponent<ShowWheelOfFortune>();
			GameObject lights = Obj("lights", slot.transform);
			lights.AddComponent<Animator>();
			lights.AddComponent<LightsAnimationController>();
		}
	}
}
