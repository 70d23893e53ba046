using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MachineHot7Tests
	{
		static World Open(int coins = 100000, int level = 1)
		{
			var w = new World(coins: coins, level: level);
			w.Run("wait 1");
			w.Run("press ThemeManager.OnTheme1");
			w.Run("wait 3");
			return w;
		}

		[Fact]
		public void SpinStopsOnTheServersComboAndBalance()
		{
			using (World w = Open())
			{
				Assert.Equal("Total BET:  1000", World.Text("totalBetText"));
				w.Run("press SlotMachine3.SpinSlotMachine");
				Assert.Equal("99,000", World.Text("txttotalCredits"));
				int[] combo = GLOBAL.win_combo.ToArray();
				double total = GLOBAL.totalCredit;
				Assert.Equal(99000 + GLOBAL.CurrentWin, total);
				w.Run("wait 5");
				for (int reel = 0; reel < 3; reel++)
					for (int row = 0; row < 3; row++)
						Assert.Equal(combo[3 * reel + row], GameObject.Find("reel" + (reel + 1)).GetComponent<Reel3>().objectList[row].GetComponent<ReelObject3>().objectType);
				Assert.Equal(total.ToString("#,0"), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void TooLittleBalanceOpensTheShopAndSpinsNothing()
		{
			using (World w = Open(coins: 5))
			{
				w.Run("press SlotMachine3.SpinSlotMachine");
				w.Run("wait 2");
				Assert.True(World.Showing("Shop"));
				Assert.Empty(GLOBAL.win_combo);
				Assert.Equal("5", World.Text("txttotalCredits"));
			}
		}

		// Cards are tapped left to right until the one that ends the game; Escape then closes the
		// panel and the machine stays, showing the balance that the server booked with the bonus.
		[Fact]
		public void PickTheCardBooksTheBonusAndEscapeKeepsTheMachine()
		{
			using (World w = Open(level: 10))
			{
				for (int i = 0; i < 30 && !World.Showing("PickTheCard"); i++)
				{
					w.Run("press SlotMachine3.SpinSlotMachine");
					w.Run("wait 5");
				}
				Assert.True(World.Showing("PickTheCard"));
				double before = GLOBAL.totalCredit;
				int sum = 0, card = 0;
				for (; GLOBAL.win_cards[card] != 1; card++)
				{
					sum += GLOBAL.win_cards[card];
					w.Run("tap " + (100 + 108 * card) + " 576");
					w.Run("wait 1");
					Assert.Contains("bonusText \"" + (sum * 1000).ToString("#,0") + "\"", World.Show("PickTheCard"));
				}
				w.Run("tap " + (100 + 108 * card) + " 576");
				w.Run("wait 3");
				int bonus = (sum == 0 ? 2 : sum) * 1000;
				Assert.Contains("=  " + bonus.ToString("#,0"), World.Text("TextPopupCardGame"));
				Assert.Equal(before + bonus, GLOBAL.totalCredit);
				w.Run("key Escape");
				w.Run("wait 1");
				Assert.Equal("machineHot7", Engine.SceneName);
				Assert.False(World.Showing("PickTheCard"));
				Assert.Equal(GLOBAL.totalCredit.ToString("#,0"), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}
	}
}
