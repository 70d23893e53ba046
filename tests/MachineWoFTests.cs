using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MachineWoFTests
	{
		static World Open(int coins = 100000)
		{
			var w = new World(coins: coins, level: 15);
			w.Run("wait 1");
			w.Run("press ThemeManager.OnTheme4");
			w.Run("wait 3");
			return w;
		}

		[Fact]
		public void SpinShowsTheServersReelsAndBalance()
		{
			using (var w = Open())
			{
				Assert.Equal("Total BET:  4000", World.Text("totalBetText"));
				w.Run("press SlotMachine4.SpinSlotMachine");
				w.Run("wait 0.1");
				Assert.Equal("96,000", World.Text("txttotalCredits"));
				int[] combo = GLOBAL.win_combo.ToArray();
				double total = GLOBAL.totalCredit;
				w.Run("wait 6");
				for (int reel = 0; reel < 3; reel++)
					for (int row = 0; row < 3; row++)
						Assert.Equal(combo[3 * reel + row], GameObject.Find("reel" + (reel + 1)).GetComponent<Reel4>().objectList[row].GetComponent<ReelObject4>().objectType);
				Assert.Equal(string.Format("{0:#,0}", total), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void TooLittleBalanceOpensTheShopAndChargesNothing()
		{
			using (var w = Open(coins: 1000))
			{
				w.Run("press MenuController4.OnBetDecrease");
				w.Run("press SlotMachine4.SpinSlotMachine");
				w.Run("wait 3");
				Assert.True(World.Showing("Shop"));
				Assert.Equal("1,000", World.Text("txttotalCredits"));
				Assert.Equal(1000, GLOBAL.totalCredit);
			}
		}

		// The world's seed grants free spins on the 17th spin, and they pay nothing.
		[Fact]
		public void AutoSpinGoesOnAfterFreeSpinsUntilPressedAgain()
		{
			using (var w = Open())
			{
				for (int i = 0; i < 8; i++) w.Run("press MenuController4.OnLineIncrease");
				w.Run("press MenuController4.OnBetIncrease");
				w.Run("press MenuController4.OnAutoSpin");
				for (int i = 0; i < 120 && !World.Showing("popup6"); i++) w.Run("wait 1");
				w.Run("wait 1");
				Assert.Equal("5 Free Spins", World.Text("txtFreeSpin"));
				w.Run("press SlotMachine4.continueGameAfterFreeSpin");
				for (int i = 0; i < 60 && (GLOBAL.freeSpin > 0 || GLOBAL.isFreeSpinRunning); i++) w.Run("wait 1");
				double afterFreeSpins = GLOBAL.totalCredit;
				w.Run("wait 6");
				Assert.NotEqual(afterFreeSpins, GLOBAL.totalCredit);
				w.Run("press MenuController4.OnAutoSpin");
				w.Run("wait 6");
				double stopped = GLOBAL.totalCredit;
				w.Run("wait 6");
				Assert.Equal(stopped, GLOBAL.totalCredit);
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void EscapeClosesTheInstructionsFirstThenLeavesForTheLobby()
		{
			using (var w = Open())
			{
				w.Run("press SlotMachine4.OnInstruction");
				w.Run("press InstructionManager4.OnNext");
				w.Run("key Escape");
				w.Run("key Escape");
				Assert.False(World.Showing("instructionPanel"));
				Assert.Equal("machineWoF", Engine.SceneName);
				w.Run("key Escape");
				w.Run("wait 3");
				Assert.Equal("MainMenu", Engine.SceneName);
			}
		}
	}
}
