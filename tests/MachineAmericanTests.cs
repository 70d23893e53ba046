using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MachineAmericanTests
	{
		static World Open(int coins = 100000, int lines = 1)
		{
			var w = new World(coins: coins, level: 5);
			w.Run("wait 1");
			w.Run("press ThemeManager.OnTheme2");
			w.Run("wait 3");
			for (int i = 1; i < lines; i++) w.Run("press MenuController5.OnLineIncrease");
			return w;
		}

		[Fact]
		public void ASpinStopsOnTheServersComboAndEndsAtItsTotal()
		{
			using (var w = Open())
			{
				Assert.Equal("2,000", World.Text("bottomBetText"));
				w.Run("press SlotMachine5.SpinSlotMachine");
				int[] combo = (int[])GLOBAL.win_combo.Clone();
				double total = GLOBAL.totalCredit;
				Assert.Equal(100000 - 2000 + GLOBAL.CurrentWin, total);
				Assert.Equal("98,000", World.Text("txttotalCredits"));
				w.Run("wait 5");
				for (int r = 0; r < 3; r++)
					for (int row = 0; row < 3; row++)
					{
						GameObject symbol = SlotMachine5.instance.allReel[r].GetComponent<Reel5>().objectList[row];
						Assert.Equal(combo[3 * r + row], symbol.GetComponent<ReelObject5>().objectType);
						Assert.Equal("symbol" + combo[3 * r + row], symbol.GetComponent<SpriteRenderer>().sprite.name);
					}
				Assert.Equal(total.ToString("#,0"), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void WithTooLittleBalanceAutoSpinOpensTheShopChargesNothingAndStops()
		{
			using (var w = Open(coins: 100, lines: 9))
			{
				w.Run("press MenuController5.OnAutoSpin");
				w.Run("wait 3");
				Assert.True(World.Showing("Shop"));
				Assert.Equal(0, GLOBAL.autoSpin);
				Assert.Equal("100", World.Text("txttotalCredits"));
				Assert.True(MenuController5.Instance.mainDoubleButtonsWithCollider.All(b => b.GetComponent<Collider>().enabled));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void AutoSpinRunsUntilPressedAgainAndEscapeReturnsToTheLobby()
		{
			using (var w = Open())
			{
				w.Run("press MenuController5.OnAutoSpin");
				w.Run("wait 8");
				Assert.True(GLOBAL.totalCredit <= 100000 - 2 * 2000 + GLOBAL.CurrentWin);
				w.Run("press MenuController5.OnAutoSpin");
				w.Run("wait 5");
				double total = GLOBAL.totalCredit;
				w.Run("wait 5");
				Assert.Equal(total, GLOBAL.totalCredit);
				Assert.True(MenuController5.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.activeSelf);
				w.Run("key Escape");
				w.Run("wait 2");
				Assert.Equal("MainMenu", Engine.SceneName);
				Assert.Equal(total.ToString("#,0"), World.Text("displayCoins"));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void AFullXpBarShowsTheLevelUpPopupAndHideTextAddsTheBonus()
		{
			using (var w = Open(lines: 9))
			{
				for (int i = 0; i < 3; i++)
				{
					w.Run("press SlotMachine5.SpinSlotMachine");
					w.Run("wait 5");
				}
				Assert.Equal("6", World.Text("txtLevelNumber"));
				Assert.Contains("6,000", World.Text("ProgressText"));
				Assert.Equal("46,000", World.Text("txttotalCredits"));
				w.Run("press ProgressBar5.HideText");
				w.Run("wait 2");
				Assert.False(World.Showing("ProgressText"));
				Assert.Equal("52,000", World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}
	}
}
