using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MachineFruitTests
	{
		static World Open(int coins = 100000)
		{
			var w = new World(coins: coins, level: 25);
			w.Run("wait 1");
			w.Run("press ThemeManager.OnTheme6");
			w.Run("wait 3");
			return w;
		}

		static ReelFruit Reel(int i) { return SlotMachineFruit.instance.allReel[i].GetComponent<ReelFruit>(); }

		static string Coins(double n) { return string.Format("{0:#,0}", n); }

		[Fact]
		public void SpinsStopOnTheServersSymbolsAndEndAtItsBalance()
		{
			using (var w = Open())
			{
				for (int i = 0; i < 8; i++) w.Run("press MenuControllerFruit.OnLineIncrease");
				w.Run("press MenuControllerFruit.OnBetIncrease");
				Assert.Equal("540", World.Text("bottomBetText"));
				int spins = 0;
				do
				{
					double before = GLOBAL.totalCredit;
					w.Run("press SlotMachineFruit.SpinSlotMachine");
					Assert.Equal(Coins(before - 540), World.Text("txttotalCredits"));
					for (int i = 0; i < 20 && !GLOBAL.machineSpinsStopped; i++) w.Run("wait 0.5");
					w.Run("wait 1");
					Assert.Equal(GLOBAL.win_combo, Enumerable.Range(0, 3).SelectMany(r => Reel(r).objectList.Take(3).Select(o => o.GetComponent<ReelObjectFruit>().objectType)));
					Assert.Equal(before - 540 + GLOBAL.CurrentWin, GLOBAL.totalCredit);
					Assert.Equal(Coins(GLOBAL.totalCredit), World.Text("txttotalCredits"));
				} while (GLOBAL.CurrentWin == 0 && ++spins < 20);
				Assert.True(GLOBAL.CurrentWin > 0);
				Assert.Equal(Coins(GLOBAL.CurrentWin), World.Text("txtTotalWin"));
				Assert.Equal(Coins(GLOBAL.CurrentWin), World.Text("bigWinText"));
				int[] rows = LinePattern.LinePatternFruit[GLOBAL.win_l[0]];
				Assert.All(Enumerable.Range(0, 3), r => Assert.True(Reel(r).objectList[rows[r]].transform.localScale.x > 1));
				w.Run("key Escape");
				w.Run("wait 3");
				Assert.True(World.Showing("Lobby"));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void WithTooLittleBalanceASpinOpensTheShopAndChargesNothing()
		{
			using (var w = Open(coins: 1000))
			{
				for (int i = 0; i < 8; i++) w.Run("press MenuControllerFruit.OnLineIncrease");
				w.Run("press MenuControllerFruit.OnBetIncrease");
				Assert.Equal("1,080", World.Text("bottomBetText"));
				w.Run("press SlotMachineFruit.SpinSlotMachine");
				w.Run("wait 3");
				Assert.True(InAppManager.Instance.gameObject.activeSelf);
				Assert.Equal("1,000", World.Text("txttotalCredits"));
				Assert.Equal(1000, GLOBAL.totalCredit);
				Assert.True(GameObject.Find("spinButton").GetComponent<Collider>().enabled);
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void AutoSpinRunsUntilPressedAgain()
		{
			using (var w = Open())
			{
				w.Run("press MenuControllerFruit.OnAutoSpin");
				w.Run("wait 10");
				Assert.True(GLOBAL.totalCredit <= 100000 - 2 * 6000);
				w.Run("press MenuControllerFruit.OnAutoSpin");
				w.Run("wait 8");
				double stopped = GLOBAL.totalCredit;
				w.Run("wait 10");
				Assert.Equal(stopped, GLOBAL.totalCredit);
				Assert.True(GameObject.Find("spinButton").GetComponent<Collider>().enabled);
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void ALevelUpStopsAutoSpinAndHideTextAddsTheBonus()
		{
			using (var w = Open(coins: 1000000))
			{
				for (int i = 0; i < 8; i++) w.Run("press MenuControllerFruit.OnLineIncrease");
				w.Run("press MenuControllerFruit.OnAutoSpin");
				w.Run("wait 40");
				Assert.Equal(0, GLOBAL.autoSpin);
				Assert.Equal("26", World.Text("txtLevelNumber"));
				double server = GLOBAL.totalCredit + GLOBAL.bonusCoins;
				Assert.Equal("<size=2> </size>\n" + Coins(GLOBAL.bonusCoins), World.Text("ProgressText"));
				w.Run("press ProgressBarFruit.HideText");
				w.Run("wait 2");
				Assert.False(World.Showing("ProgressText"));
				Assert.Equal(Coins(server), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}
	}
}
