using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void MachineDiamond()
		{
			MachineCommon();

			MenuController1 menu = Add<MenuController1>("Menu");
			menu.mainDoubleButtonsWithCollider = new List<GameObject> { Button("spinButton", menu.transform), Button("autoButton", menu.transform) };
			menu.StopBtn = Obj("StopBtn", menu.transform, false);

			GuiManager1 gui = Add<GuiManager1>("Gui");
			gui.winPopUp = Obj("winPopUp", gui.transform, false);
			Text("txtMessage", gui.winPopUp.transform);

			ProgressBar1 progress = Add<ProgressBar1>("ProgressBar");
			progress.ProgressText = Add<TMPro.TextMeshPro>("ProgressText", progress.transform).gameObject;
			progress.transperentBg = Obj("transperentBg", progress.transform, false);

			Transform[] sharp = Symbols<ReelObject1>("symbol", 7, false);
			Transform[] blurred = Symbols<ReelObject1>("symbol_blur", 7, true);
			Transform[] reels = Reels<Reel1>(Obj("Reels").transform, r =>
			{
				r.reelObjects = sharp;
				r.reelObjects_withBlur = blurred;
			});

			GameObject machine = Obj("Machine");
			SlotMachine1 slot = machine.AddComponent<SlotMachine1>();
			slot.allReel = reels;
			slot.popups = Enumerable.Range(0, 7).Select(i => Obj("popup" + i, machine.transform, false).transform).ToArray();
			slot.coinParticles = new[] { Add<ParticleSystem>("coinParticles", machine.transform) };
			slot.doSpotlightAnimation = Spotlight(machine.transform);
			slot.freeSpinsGroup = Obj("freeSpinsGroup", machine.transform, false);
			slot.bgBlack = Obj("bgBlack", machine.transform, false);
			slot.wheelOfFortune = Obj("wheelOfFortune", machine.transform, false);
			slot.PickTheCard = Obj("PickTheCard", machine.transform, false);
			slot.txtFreeSpin = Text("txtFreeSpin", slot.freeSpinsGroup.transform);

			slot.instructionPanel = Obj("instructionPanel", machine.transform, false);
			InstructionManager1 instructions = slot.instructionPanel.AddComponent<InstructionManager1>();
			instructions.instScreens = Enumerable.Range(0, 3).Select(i => Obj("page" + (i + 1), instructions.transform, false)).ToArray();
		}
	}
}
