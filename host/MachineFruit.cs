using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void MachineFruit()
		{
			MachineCommon();

			MenuControllerFruit menu = Add<MenuControllerFruit>("Menu");
			menu.mainDoubleButtonsWithCollider = new List<GameObject> { Button("spinButton", menu.transform), Button("autoButton", menu.transform) };
			menu.StopBtn = Obj("StopBtn", menu.transform, false);

			GuiManagerFruit gui = Add<GuiManagerFruit>("Gui");
			gui.winPopUp = Obj("winPopUp", gui.transform, false);
			Text("txtMessage", gui.winPopUp.transform);

			ProgressBarFruit progress = Add<ProgressBarFruit>("ProgressBar");
			progress.ProgressText = Add<TMPro.TextMeshPro>("ProgressText", progress.transform).gameObject;
			progress.transperentBg = Obj("transperentBg", progress.transform, false);

			Transform[] sharp = Symbols<ReelObjectFruit>("fruit", 7, false);
			Transform[] blurred = Symbols<ReelObjectFruit>("fruit_blur", 7, true);
			Transform[] reels = Reels<ReelFruit>(Obj("Reels").transform, r =>
			{
				r.reelObjects = sharp;
				r.reelObjects_withBlur = blurred;
			});

			GameObject machine = Obj("Machine");
			SlotMachineFruit slot = machine.AddComponent<SlotMachineFruit>();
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
			InstructionManagerFruit instructions = slot.instructionPanel.AddComponent<InstructionManagerFruit>();
			instructions.instScreens = Enumerable.Range(0, 3).Select(i => Obj("page" + (i + 1), instructions.transform, false)).ToArray();
		}
	}
}
