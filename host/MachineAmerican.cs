using System.Collections.Generic;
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

			MenuController5 menu = Add<MenuController5>("Menu");
			menu.mainDoubleButtonsWithCollider = new List<GameObject> { Button("spinButton", menu.transform), Button("autoButton", menu.transform) };
			menu.StopBtn = Obj("StopBtn", menu.transform, false);

			GuiManager5 gui = Add<GuiManager5>("Gui");
			gui.winPopUp = Obj("winPopUp", gui.transform, false);
			Text("txtMessage", gui.winPopUp.transform);

			ProgressBar5 progress = Add<ProgressBar5>("ProgressBar");
			progress.ProgressText = Add<TMPro.TextMeshPro>("ProgressText", progress.transform).gameObject;
			progress.transperentBg = Obj("transperentBg", progress.transform, false);

			Transform[] sharp = Symbols<ReelObject5>("symbol", 16, false);
			Transform[] blurred = Symbols<ReelObject5>("symbol_blur", 16, true);
			Transform[] reels = Reels<Reel5>(Obj("Reels").transform, r =>
			{
				r.reelObjects = sharp;
				r.reelObjects_withBlur = blurred;
			});

			GameObject machine = Obj("Machine");
			SlotMachine5 slot = machine.AddComponent<SlotMachine5>();
			slot.allReel = reels;
			slot.popups = Enumerable.Range(0, 7).Select(i => Obj("popup" + i, machine.transform, false).transform).ToArray();
			slot.coinParticles = new[] { Add<ParticleSystem>("coinParticles", machine.transform) };
			slot.doSpotlightAnimation = Spotlight(machine.transform);
			slot.windEffectSprites = Many<GameObject>("wind", machine.transform, 2, i => Add<_2dxFX_Liquid>("wind" + (i + 1), machine.transform).gameObject);
			slot.freeSpinsGroup = Obj("freeSpinsGroup", machine.transform, false);
			slot.bgBlack = Obj("bgBlack", machine.transform, false);
			slot.wheelOfFortune = Obj("wheelOfFortune", machine.transform, false);
			slot.PickTheCard = Obj("PickTheCard", machine.transform, false);
			slot.txtFreeSpin = Text("txtFreeSpin", slot.freeSpinsGroup.transform);

			slot.instructionPanel = Obj("instructionPanel", machine.transform, false);
			InstructionManager5 instructions = slot.instructionPanel.AddComponent<InstructionManager5>();
			instructions.instScreens = Enumerable.Range(0, 3).Select(i => Obj("page" + (i + 1), instructions.transform, false)).ToArray();
		}
	}
}
