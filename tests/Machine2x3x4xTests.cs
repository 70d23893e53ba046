using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class Machine2x3x4xTests
	{
		static World Open(int coins = 100000, int lines = 1)
		{
			var w = new World(coins: coins, level: 20);
			w.Run("wait 1");
			w.Run("press ThemeManager.OnTheme5");
			w.Run("wait 3");
			for (int i = 1; i < lines; i++) w.Run("press MenuController2.OnLineIncrease");
			return w;
		}

		[Fact]
		public void ASpinStopsOnTheServersComboAndEndsAtItsTotal()
		{
			using (var w = Open())
			{
				Assert.Equal("Total BET:  4000", World.Text("totalBetText"));
				w.Run("press SlotMachine2.SpinSlotMachine");
				int[] combo = (int[])GLOBAL.win_combo.Clone();
				double total = GLOBAL.totalCredit;
				Assert.Equal(100000 - 4000 + GLOBAL.CurrentWin, total);
				Assert.Equal("96,000", World.Text("txttotalCredits"));
				w.Run("wait 5");
				for (int r = 0; r < 3; r++)
					for (int row = 0; row < 3; row++)
					{
						GameObject symbol = SlotMachine2.instance.allReel[r].GetComponent<Reel2>().objectList[row];
						Assert.Equal(combo[3 * r + row], symbol.GetComponent<ReelObject2>().objectType);
						Assert.Equal("symbol" + combo[3 * r + row], symbol.GetComponent<SpriteRenderer>().sprite.name);
					}
				Assert.Equal(total.ToString("#,0"), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void WithTooLittleBalanceAutoSpinOpensTheShopChargesNothingAndStops()
		{
			using (var w = Open(coins: 100, lines: 3))
			{
				w.Run("press MenuController2.OnAutoSpin");
				w.Run("wait 3");
				Assert.True(World.Showing("Shop"));
				Assert.Equal(0, GLOBAL.autoSpin);
				Assert.Equal("100", World.Text("txttotalCredits"));
				Assert.True(MenuController2.Instance.mainDoubleButtonsWithCollider.All(b => b.GetComponent<Collider>().enabled));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void AutoSpinRunsUntilPressedAgainAndEscapeReturnsToTheLobby()
		{
			using (var w = Open())
			{
				w.Run("press MenuController2.OnAutoSpin");
				w.Run("wait 8");
				Assert.True(GLOBAL.totalCredit <= 100000 - 2 * 4000 + GLOBAL.CurrentWin);
				w.Run("press MenuController2.OnAutoSpin");
				w.Run("wait 5");
				double total = GLOBAL.totalCredit;
				w.Run("wait 5");
				Assert.Equal(total, GLOBAL.totalCredit);
				Assert.True(MenuController2.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.activeSelf);
				w.Run("key Escape");
				w.Run("wait 2");
				Assert.Equal("MainMenu", Engine.SceneName);
				Assert.Equal(total.ToString("#,0"), World.Text("displayCoins"));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void AFullXpBarStopsAutoSpinShowsTheLevelUpPopupAndHideTextAddsTheBonus()
		{
			using (var w = Open(coins: 300000, lines: 9))
			{
				w.Run("press MenuController2.OnAutoSpin");
				w.Run("wait 40");
				Assert.Equal(0, GLOBAL.autoSpin);
				Assert.Equal("21", World.Text("txtLevelNumber"));
				Assert.Contains("21,000", World.Text("ProgressText"));
				Assert.Equal("84,000", World.Text("txttotalCredits"));
				w.Run("press ProgressBar2.HideText");
				w.Run("wait 2");
				Assert.False(World.Showing("ProgressText"));
				Assert.Equal("105,000", World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void TheBonusStopsAutoSpinShowsTheWheelAndTheFreeSpinsChargeNothing()
		{
			using (var w = Open())
			{
				w.Run("press MenuController2.OnBetDecrease");
				w.Run("press MenuController2.OnAutoSpin");
				for (int i = 0; i < 120 && !SlotMachine2.instance.wheelOfFortune.activeSelf; i++) w.Run("wait 1");
				Assert.True(SlotMachine2.instance.wheelOfFortune.activeSelf);
				Assert.Equal(0, GLOBAL.autoSpin);
				Assert.Equal(5, GLOBAL.freeSpin);
				w.Run("wait 3");
				double total = GLOBAL.totalCredit;
				w.Run("press SlotMachine2.SpinSlotMachine");
				Assert.Equal(4, GLOBAL.freeSpin);
				Assert.Equal(total + GLOBAL.CurrentWin, GLOBAL.totalCredit);
				w.Run("wait 5");
				Assert.Equal(GLOBAL.totalCredit.ToString("#,0"), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}
	}
}
