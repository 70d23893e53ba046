/*
 * Builds the machine2x3x4x scene: the shared machine objects, seven symbols used by all three
 * reels, the machine's scripts, and a wheel-of-fortune script on the wheel panel that Machine
 * creates.
 */
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void Machine2x3x4x()
		{
			MachineCommon();
			Transform[] symbols = Symbols<ReelObject2>("symbol", 7, false);
			Transform[] reels = Reels<Reel2>(Obj("Reels").transform, r => r.reelObjects = symbols);
			SlotMachine2 slot = Machine<MenuController2, GuiManager2, ProgressBar2, SlotMachine2, InstructionManager2>(reels);
			slot.wheelOfFortune.AddComponent<ShowWheelOfFortune>();
		}
	}
}
