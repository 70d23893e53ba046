using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void Machine7()
		{
			MachineCommon();

			MenuController7 menu = Add<MenuController7>("Menu");
			menu.mainDoubleButtonsWithCollider = new List<GameObject> { Button("spinButton", menu.transform), Button("autoButton", menu.transform) };
			menu.StopBtn = Obj("StopBtn", menu.transform, false);

			GuiManager7 gui = Add<GuiManager7>("Gui");
			gui.winPopUp = Obj("winPopUp", gui.transform, false);
			Text("txtMessage", gui.winPopUp.transform);

			ProgressBar7 progress = Add<ProgressBar7>("ProgressBar");
			progress.ProgressText = Add<TMPro.TextMeshPro>("ProgressText", progress.transform).gameObject;
			progress.transperentBg = Obj("transperentBg", progress.transform, false);

			Transform[] symbols = Symbols<ReelObject7>("symbol", 7, false);
			Sprite[] golden = Enumerable.Range(0, 7).Select(i => new Sprite("symbol_free" + i)).ToArray();
			Transform[] reels = Reels<Reel7>(Obj("Reels").transform, r =>
			{
				r.reelObjects = symbols;
				r.freeSpinSprites = golden;
			});

			GameObject machine = Obj("Machine");
			SlotMachine7 slot = machine.AddComponent<SlotMachine7>();
			slot.allReel = reels;
			slot.popups = Enumerable.Range(0, 7).Select(i => Obj("popup" + i, machine.transform, false).transform).ToArray();
			slot.coinParticles = new[] { Add<ParticleSystem>("coinParticles", machine.transform) };
			slot.doSpotlightAnimation = Spotlight(machine.transform);
			slot.freeSpinsGroup = Obj("freeSpinsGroup", machine.transform, false);
			slot.bgBlack = Obj("bgBlack", machine.transform, false);
			slot.txtFreeSpin = Text("txtFreeSpin", slot.freeSpinsGroup.transform);

			slot.instructionPanel = Obj("instructionPanel", machine.transform, false);
			InstructionManager7 instructions = slot.instructionPanel.AddComponent<InstructionManager7>();
			instructions.instScreens = Enumerable.Range(0, 3).Select(i => Obj("page" + (i + 1), instructions.transform, false)).ToArray();
		}
	}
}
