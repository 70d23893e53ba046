using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void MachineHot7()
		{
			MachineCommon();

			MenuController3 menu = Add<MenuController3>("Menu");
			menu.mainDoubleButtonsWithCollider = new List<GameObject> { Button("spinButton", menu.transform), Button("autoButton", menu.transform) };
			menu.StopBtn = Obj("StopBtn", menu.transform, false);

			GuiManager3 gui = Add<GuiManager3>("Gui");
			gui.winPopUp = Obj("winPopUp", gui.transform, false);
			Text("txtMessage", gui.winPopUp.transform);

			ProgressBar3 progress = Add<ProgressBar3>("ProgressBar");
			progress.ProgressText = Add<TMPro.TextMeshPro>("ProgressText", progress.transform).gameObject;
			progress.transperentBg = Obj("transperentBg", progress.transform, false);

			Transform[] symbols = Symbols<ReelObject3>("symbol", 7, false);
			Transform[] reels = Reels<Reel3>(Obj("Reels").transform, r => r.reelObjects = symbols);

			GameObject machine = Obj("Machine");
			SlotMachine3 slot = machine.AddComponent<SlotMachine3>();
			slot.allReel = reels;
			slot.popups = Enumerable.Range(0, 7).Select(i => Obj("popup" + i, machine.transform, false).transform).ToArray();
			slot.coinParticles = new[] { Add<ParticleSystem>("coinParticles", machine.transform) };
			slot.freeSpinsGroup = Obj("freeSpinsGroup", machine.transform, false);
			slot.bgBlack = Obj("bgBlack", machine.transform, false);
			slot.wheelOfFortune = Obj("wheelOfFortune", machine.transform, false);
			slot.txtFreeSpin = Text("txtFreeSpin", slot.freeSpinsGroup.transform);

			slot.instructionPanel = Obj("instructionPanel", machine.transform, false);
			InstructionManager3 instructions = slot.instructionPanel.AddComponent<InstructionManager3>();
			instructions.instScreens = Enumerable.Range(0, 3).Select(i => Obj("page" + (i + 1), instructions.transform, false)).ToArray();

			slot.PickTheCard = Obj("PickTheCard", machine.transform, false);
			CardTouchListener pick = slot.PickTheCard.AddComponent<CardTouchListener>();
			pick.CardSprite = new Sprite("cardBack");
			pick.allCards = Enumerable.Range(1, 11).Select(i => new Sprite("card" + i)).ToArray();
			pick.Cards = Many<GameObject>("back", pick.transform, 11, i =>
			{
				GameObject card = Obj("back" + (i + 1), pick.transform, true, i * 1.5f - 7.5f, 3);
				card.tag = "Card";
				Sprite(card, "cardBack");
				Collider(card, 1.4f, 2);
				return card;
			});
			pick.PopupCardGame = Obj("PopupCardGame", pick.transform, false);
			pick.TextPopupCardGame = Text("TextPopupCardGame", pick.PopupCardGame.transform);
		}
	}
}
