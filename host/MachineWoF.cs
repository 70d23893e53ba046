using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void MachineWoF()
		{
			MachineCommon();

			MenuController4 menu = Add<MenuController4>("Menu");
			menu.mainDoubleButtonsWithCollider = new List<GameObject> { Button("spinButton", menu.transform), Button("autoButton", menu.transform) };
			menu.StopBtn = Obj("StopBtn", menu.transform, false);

			GuiManager4 gui = Add<GuiManager4>("Gui");
			gui.winPopUp = Obj("winPopUp", gui.transform, false);
			Text("txtMessage", gui.winPopUp.transform);

			ProgressBar4 progress = Add<ProgressBar4>("ProgressBar");
			progress.ProgressText = Add<TMPro.TextMeshPro>("ProgressText", progress.transform).gameObject;
			progress.transperentBg = Obj("transperentBg", progress.transform, false);

			Transform[] symbols = Symbols<ReelObject4>("symbol", 7, false);
			Transform[] reels = Reels<Reel4>(Obj("Reels").transform, r => r.reelObjects = symbols);

			GameObject machine = Obj("Machine");
			SlotMachine4 slot = machine.AddComponent<SlotMachine4>();
			slot.allReel = reels;
			slot.popups = Many<Transform>("popup", machine.transform, 7, i => Obj("popup" + i, machine.transform, false).transform);
			slot.freeSpinMoneyWon = Text("freeSpinMoneyWon", slot.popups[6]);
			slot.coinParticles = new[] { Add<ParticleSystem>("coinParticles", machine.transform) };
			slot.freeSpinsGroup = Obj("freeSpinsGroup", machine.transform, false);
			slot.txtFreeSpin = Text("txtFreeSpin", slot.freeSpinsGroup.transform);
			slot.bgBlack = Obj("bgBlack", machine.transform, false);
			slot.PickTheCard = Obj("PickTheCard", machine.transform, false);
			slot.wheelOfFortune = Obj("wheelOfFortune", machine.transform, false);
			slot.wheelOfFortune.AddComponent<ShowWheelOfFortune>();
			GameObject lights = Obj("lights", machine.transform);
			lights.AddComponent<Animator>();
			lights.AddComponent<LightsAnimationController>();
			Spotlight(machine.transform);

			slot.instructionPanel = Obj("instructionPanel", machine.transform, false);
			InstructionManager4 instructions = slot.instructionPanel.AddComponent<InstructionManager4>();
			instructions.instScreens = Many<GameObject>("page", instructions.transform, 3, i => Obj("page" + (i + 1), instructions.transform, false));
		}
	}
}
