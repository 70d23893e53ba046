using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MachineDiamondTests
	{
		static World Open(int coins = 100000)
		{
			var w = new World(coins: coins, level: 10);
			w.Run("wait 1");
			w.Run("press ThemeManager.OnTheme3");
			w.Run("wait 3");
			return w;
		}

		static Reel1 Reel(int i) { return SlotMachine1.instance.allReel[i].GetComponent<Reel1>(); }

		static string Coins(double n) { return string.Format("{0:#,0}", n); }

		[Fact]
		public void SpinsStopOnTheServersSymbolsAndEndAtItsBalance()
		{
			using (var w = Open())
			{
				for (int i = 0; i < 8; i++) w.Run("press MenuController1.OnLineIncrease");
				w.Run("press MenuController1.OnBetIncrease");
				Assert.Equal("270", World.Text("bottomBetText"));
				int spins = 0;
				do
				{
					double before = GLOBAL.totalCredit;
					w.Run("press SlotMachine1.SpinSlotMachine");
					Assert.Equal(Coins(before - 270), World.Text("txttotalCredits"));
					for (int i = 0; i < 20 && !GLOBAL.machineSpinsStopped; i++) w.Run("wait 0.5");
					w.Run("wait 1");
					Assert.Equal(GLOBAL.win_combo, Enumerable.Range(0, 3).SelectMany(r => Reel(r).objectList.Take(3).Select(o => o.GetComponent<ReelObject1>().objectType)));
					Assert.Equal(before - 270 + GLOBAL.CurrentWin, GLOBAL.totalCredit);
					Assert.Equal(Coins(GLOBAL.totalCredit), World.Text("txttotalCredits"));
				} while (GLOBAL.CurrentWin == 0 && ++spins < 20);
				Assert.True(GLOBAL.CurrentWin > 0);
				Assert.Equal(Coins(GLOBAL.CurrentWin), World.Text("txtTotalWin"));
				Assert.Equal(Coins(GLOBAL.CurrentWin), World.Text("bigWinText"));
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
				for (int i = 0; i < 8; i++) w.Run("press MenuController1.OnLineIncrease");
				w.Run("press MenuController1.OnBetIncrease");
				Assert.Equal("1,350", World.Text("bottomBetText"));
				w.Run("press SlotMachine1.SpinSlotMachine");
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
				w.Run("press MenuController1.OnAutoSpin");
				w.Run("wait 10");
				Assert.True(GLOBAL.totalCredit <= 100000 - 2 * 3000);
				w.Run("press MenuController1.OnAutoSpin");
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
				for (int i = 0; i < 8; i++) w.Run("press MenuController1.OnLineIncrease");
				w.Run("press MenuController1.OnAutoSpin");
				w.Run("wait 40");
				Assert.Equal(0, GLOBAL.autoSpin);
				Assert.Equal("11", World.Text("txtLevelNumber"));
				double server = GLOBAL.totalCredit + GLOBAL.bonusCoins;
				Assert.Equal("<size=2> </size>\n" + Coins(GLOBAL.bonusCoins), World.Text("ProgressText"));
				w.Run("press ProgressBar1.HideText");
				w.Run("wait 2");
				Assert.False(World.Showing("ProgressText"));
				Assert.Equal(Coins(server), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}
	}
}
