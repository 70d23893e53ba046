using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class Machine7Tests
	{
		static World Open(int coins = 100000)
		{
			var w = new World(coins: coins, level: 250000);
			w.Run("wait 1");
			w.Run("press ThemeManager.OnTheme7");
			w.Run("wait 3");
			return w;
		}

		static GameObject Symbol(int reel, int row)
		{
			return GameObject.Find("reel" + (reel + 1)).GetComponent<Reel7>().objectList[row + 1];
		}

		[Fact]
		public void SpinStopsOnTheServersComboAndBalance()
		{
			using (World w = Open())
			{
				Assert.Equal("1,000", World.Text("bottomBetText"));
				w.Run("press SlotMachine7.SpinSlotMachine");
				Assert.Equal("99,000", World.Text("txttotalCredits"));
				int[] combo = GLOBAL.win_combo.ToArray();
				double total = GLOBAL.totalCredit;
				Assert.Equal(99000 + GLOBAL.CurrentWin, total);
				w.Run("wait 3");
				for (int reel = 0; reel < 3; reel++)
					for (int row = 0; row < 3; row++)
						Assert.Equal(combo[3 * reel + row], Symbol(reel, row).GetComponent<ReelObject7>().objectType);
				Assert.Equal(total.ToString("#,0"), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void TooLittleBalanceOpensTheShopAndSpinsNothing()
		{
			using (World w = Open(coins: 5))
			{
				w.Run("press SlotMachine7.SpinSlotMachine");
				w.Run("wait 2");
				Assert.True(World.Showing("Shop"));
				Assert.Empty(GLOBAL.win_combo);
				Assert.Equal("5", World.Text("txttotalCredits"));
			}
		}

		// The free spins that the bonus grants run by themselves; the reels stop on the free-spin
		// sprites until the next paid spin.
		[Fact]
		public void FreeSpinsRunAndShowTheirSprites()
		{
			using (World w = Open())
			{
				for (int i = 0; i < 30 && GLOBAL.freeSpin == 0; i++)
				{
					w.Run("press SlotMachine7.SpinSlotMachine");
					w.Run("wait 3");
				}
				Assert.True(GLOBAL.freeSpin > 0);
				w.Run("wait 20");
				Assert.Equal(0, GLOBAL.freeSpin);
				Assert.Equal("symbol_free" + GLOBAL.win_combo[4], Symbol(1, 1).GetComponent<SpriteRenderer>().sprite.name);
				w.Run("press SlotMachine7.SpinSlotMachine");
				w.Run("wait 3");
				Assert.Equal("symbol" + GLOBAL.win_combo[4], Symbol(1, 1).GetComponent<SpriteRenderer>().sprite.name);
				Assert.Empty(Engine.Errors);
			}
		}
	}
}
