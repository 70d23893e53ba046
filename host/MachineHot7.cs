/*
 * Builds the machineHot7 scene: seven symbols shared by the reels, the machine scripts, and a
 * card-picking game placed on the machine's PickTheCard panel.
 */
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
			Transform[] symbols = Symbols<ReelObject3>("symbol", 7, false);
			Transform[] reels = Reels<Reel3>(Obj("Reels").transform, r => r.reelObjects = symbols);
			SlotMachine3 slot = Machine<MenuController3, GuiManager3, ProgressBar3, SlotMachine3, InstructionManager3>(reels);

			CardTouchListener pick = slot.PickTheCard.AddComponent<CardTouchListener>();
			pick.CardSprite = new Sprite("cardBack");
			// Eleven face sprites, card1 to card11, one for each card made below.
			pick.allCards = Enumerable.Range(1, 11).Select(i => new Sprite("card" + i)).ToArray();
			pick.Cards = Many<GameObject>(11, i =>
			{
				// Cards sit 1.5 units apart at y 3: card 0 is at x -7.5 and card 10 at 7.5. Each
				// is tagged Card and gets a collider so taps can hit it.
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
