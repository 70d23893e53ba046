using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void Machine2x3x4x()
		{
			MachineCommon();

			MenuController2 menu = Add<MenuController2>("Menu");
			menu.mainDoubleButtonsWithCollider = new List<GameObject> { Button("spinButton", menu.transform), Button("autoButton", menu.transform) };
			menu.StopBtn = Obj("StopBtn", menu.transform, false);

			GuiManager2 gui = Add<GuiManager2>("Gui");
			gui.winPopUp = Obj("winPopUp", gui.transform, false);
			Text("txtMessage", gui.winPopUp.transform);

			ProgressBar2 progress = Add<ProgressBar2>("ProgressBar");
			progress.ProgressText = Add<TMPro.TextMeshPro>("ProgressText", progress.transform).gameObject;
			progress.transperentBg = Obj("transperentBg", progress.transform, false);

			Transform[] symbols = Symbols<ReelObject2>("symbol", 7, false);
			Transform[] reels = Reels<Reel2>(Obj("Reels").transform, r => r.reelObjects = symbols);

			GameObject machine = Obj("Machine");
			SlotMachine2 slot = machine.AddComponent<SlotMachine2>();
			slot.allReel = reels;
			slot.popups = Enumerable.Range(0, 7).Select(i => Obj("popup" + i, machine.transform, false).transform).ToArray();
			slot.coinParticles = new[] { Add<ParticleSystem>("coinParticles", machine.transform) };
			slot.doSpotlightAnimation = Spotlight(machine.transform);
			slot.bgBlack = Obj("bgBlack", machine.transform, false);
			slot.wheelOfFortune = Add<ShowWheelOfFortune>("wheelOfFortune", machine.transform, false).gameObject;
			slot.PickTheCard = Obj("PickTheCard", machine.transform, false);

			slot.instructionPanel = Obj("instructionPanel", machine.transform, false);
			InstructionManager2 instructions = slot.instructionPanel.AddComponent<InstructionManager2>();
			instructions.instScreens = Enumerable.Range(0, 3).Select(i => Obj("page" + (i + 1), instructions.transform, false)).ToArray();
		}
	}
}
