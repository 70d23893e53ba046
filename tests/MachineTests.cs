using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The jobs that every machine shares, as one theory over the machines, then each machine's own.
	public class MachineTests
	{
		// A machine as the tests reach it: its scene, the lobby's ThemeManager.OnThemeN, the level that
		// its card needs, the suffix of its scripts (SlotMachine1, Reel1...), its top bet on one line at
		// 100,000 coins, whether it shows the bet in totalBetText, how txtTotalWin shows a win, the
		// symbols' sprite prefix, the first shown row of objectList, and whether winning symbols pulse.
		sealed record Machine(string Scene, int Theme, int Level, string Scripts, int Bet, bool TotalBetText = false,
			string WinFormat = "{0:#,0}", string Sprite = "symbol", int FirstRow = 0, bool Pulse = false)
		{
			public string BetText { get { return TotalBetText ? "totalBetText" : "bottomBetText"; } }

			public string BetShown(int bet) { return TotalBetText ? "Total BET:  " + bet : Coins(bet); }

			// "SlotMachine.SpinSlotMachine" presses SlotMachine1.SpinSlotMachine on machine 1.
			public void Press(World w, string button) { w.Run("press " + button.Replace(".", Scripts + ".")); }

			System.Type Script(string prefix) { return typeof(GLOBAL).Assembly.GetType(prefix + Scripts); }

			public GameObject Symbol(int reel, int row)
			{
				return ((dynamic)GameObject.Find("reel" + (reel + 1)).GetComponent(Script("Reel"))).objectList[FirstRow + row];
			}

			public int SymbolType(int reel, int row) { return ((dynamic)Symbol(reel, row).GetComponent(Script("ReelObject"))).objectType; }
		}

		static readonly Dictionary<string, Machine> Machines = new Dictionary<string, Machine>
		{
			["Hot7"] = new Machine("machineHot7", 1, 1, "3", 1000, TotalBetText: true, WinFormat: "WIN:  {0}"),
			["American"] = new Machine("machineAmerican", 2, 5, "5", 2000),
			["Diamond"] = new Machine("machineDiamond", 3, 10, "1", 3000),
			["WoF"] = new Machine("machineWoF", 4, 15, "4", 4000, TotalBetText: true, WinFormat: "WIN:  {0}"),
			["2x3x4x"] = new Machine("machine2x3x4x", 5, 20, "2", 4000, TotalBetText: true),
			["Fruit"] = new Machine("MachineFruit", 6, 25, "Fruit", 6000, Sprite: "fruit", Pulse: true),
			["7"] = new Machine("machine7", 7, 250000, "7", 1000, FirstRow: 1),
		};

		public static readonly TheoryData<string> All = new TheoryData<string>(Machines.Keys);

		static string Coins(double n) { return string.Format("{0:#,0}", n); }

		static World Open(Machine m, int coins = 100000, int level = 0, int seed = 7)
		{
			var w = new World(coins: coins, level: level > 0 ? level : m.Level, seed: seed);
			w.Run("wait 1");
			w.Run("press ThemeManager.OnTheme" + m.Theme);
			w.Run("wait 3");
			return w;
		}

		// Escape leaves for the lobby, whose login shows the server's balance: the one the machine showed.
		static void EscapeReturnsToTheLobby(World w)
		{
			double total = GLOBAL.totalCredit;
			w.Run("key Escape");
			w.Run("wait 3");
			Assert.Equal("MainMenu", Engine.SceneName);
			Assert.True(World.Showing("Lobby"));
			Assert.Equal(Coins(total), World.Text("displayCoins"));
		}

		// Spins on nine lines at the lowest bet until one wins.
		[Theory, MemberData(nameof(All))]
		public void SpinsStopOnTheServersSymbolsEndAtItsBalanceAndShowTheWin(string machine)
		{
			Machine m = Machines[machine];
			using (var w = Open(m))
			{
				Assert.Equal(m.Scene, Engine.SceneName);
				Assert.Equal(m.BetShown(m.Bet), World.Text(m.BetText));
				for (int i = 0; i < 8; i++) m.Press(w, "MenuController.OnLineIncrease");
				m.Press(w, "MenuController.OnBetIncrease");
				// From the top bet the bet button wraps to the lowest, a hundredth of it.
				int bet = 9 * m.Bet / 100;
				Assert.Equal(m.BetShown(bet), World.Text(m.BetText));
				int spins = 0;
				do
				{
					double before = GLOBAL.totalCredit;
					m.Press(w, "SlotMachine.SpinSlotMachine");
					Assert.Equal(Coins(before - bet), World.Text("txttotalCredits"));
					int[] combo = GLOBAL.win_combo.ToArray();
					double total = GLOBAL.totalCredit;
					Assert.Equal(before - bet + GLOBAL.CurrentWin, total);
					for (int i = 0; i < 20 && !GLOBAL.machineSpinsStopped; i++) w.Run("wait 0.5");
					w.Run("wait 1");
					for (int r = 0; r < 3; r++)
						for (int row = 0; row < 3; row++)
						{
							Assert.Equal(combo[3 * r + row], m.SymbolType(r, row));
							Assert.Equal(m.Sprite + combo[3 * r + row], m.Symbol(r, row).GetComponent<SpriteRenderer>().sprite.name);
						}
					Assert.Equal(total, GLOBAL.totalCredit);
					Assert.Equal(Coins(total), World.Text("txttotalCredits"));
				} while (GLOBAL.CurrentWin == 0 && ++spins < 40);
				Assert.True(GLOBAL.CurrentWin > 0);
				Assert.Equal(string.Format(m.WinFormat, GLOBAL.CurrentWin), World.Text("txtTotalWin"));
				Assert.Equal(Coins(GLOBAL.CurrentWin), World.Text("bigWinText"));
				int[] rows = LinePattern.LinePatternFruit[GLOBAL.win_l[0]];
				if (m.Pulse) Assert.All(Enumerable.Range(0, 3), r => Assert.True(m.Symbol(r, rows[r]).transform.localScale.x > 1));
				// The spin hid the lines; those shown again blink, the others stay hidden.
				m.Press(w, "MenuController.OnLineDecrease");
				var alphas = new HashSet<float>();
				for (int i = 0; i < 10; i++)
				{
					w.Run("wait 0.1");
					alphas.Add(GameObject.Find("line8").GetComponent<SpriteRenderer>().color.a);
				}
				Assert.Equal(2, alphas.Count);
				Assert.False(GameObject.Find("line9").GetComponent<SpriteRenderer>().enabled);
				EscapeReturnsToTheLobby(w);
				Assert.Empty(Engine.Errors);
			}
		}

		[Theory, MemberData(nameof(All))]
		public void WithTooLittleBalanceAutoSpinOpensTheShopChargesNothingAndStops(string machine)
		{
			Machine m = Machines[machine];
			using (var w = Open(m, coins: 5))
			{
				// At 5 coins the machine picks its lowest bet, which is still too much.
				Assert.Equal(m.BetShown(m.Bet / 100), World.Text(m.BetText));
				m.Press(w, "MenuController.OnAutoSpin");
				w.Run("wait 3");
				Assert.True(World.Showing("Shop"));
				Assert.Equal(0, GLOBAL.autoSpin);
				Assert.Empty(GLOBAL.win_combo);
				Assert.Equal(5, GLOBAL.totalCredit);
				Assert.Equal("5", World.Text("txttotalCredits"));
				Assert.True(GameObject.Find("spinButton").GetComponent<Collider>().enabled);
				Assert.True(GameObject.Find("autoButton").GetComponent<Collider>().enabled);
				Assert.Empty(Engine.Errors);
			}
		}

		[Theory, MemberData(nameof(All))]
		public void AutoSpinRunsUntilPressedAgain(string machine)
		{
			Machine m = Machines[machine];
			using (var w = Open(m))
			{
				m.Press(w, "MenuController.OnAutoSpin");
				w.Run("wait 10");
				Assert.True(GLOBAL.totalCredit <= 100000 - 2 * m.Bet);
				m.Press(w, "MenuController.OnAutoSpin");
				w.Run("wait 8");
				double stopped = GLOBAL.totalCredit;
				w.Run("wait 10");
				Assert.Equal(stopped, GLOBAL.totalCredit);
				GameObject spin = GameObject.Find("spinButton");
				Assert.True(spin.GetComponent<Collider>().enabled);
				Assert.True(spin.GetComponent<tk2dUIUpDownButton>().upStateGO.activeSelf);
				EscapeReturnsToTheLobby(w);
				Assert.Empty(Engine.Errors);
			}
		}

		// The server books the bonus, 1,000 coins times the new level up to 5, at once; the client
		// adds it at HideText.
		[Theory, MemberData(nameof(All))]
		public void ALevelUpStopsAutoSpinShowsThePopupAndHideTextAddsTheBonus(string machine)
		{
			Machine m = Machines[machine];
			using (var w = Open(m, coins: 1000000))
			{
				for (int i = 0; i < 8; i++) m.Press(w, "MenuController.OnLineIncrease");
				m.Press(w, "MenuController.OnAutoSpin");
				w.Run("wait 40");
				Assert.Equal(0, GLOBAL.autoSpin);
				Assert.Equal((m.Level + 1).ToString(), World.Text("txtLevelNumber"));
				int bonus = 1000 * System.Math.Min(m.Level + 1, 5);
				Assert.Equal("<size=2> </size>\n" + Coins(bonus), World.Text("ProgressText"));
				double total = GLOBAL.totalCredit;
				Assert.Equal(Coins(total), World.Text("txttotalCredits"));
				m.Press(w, "ProgressBar.HideText");
				w.Run("wait 2");
				Assert.False(World.Showing("ProgressText"));
				Assert.Equal(Coins(total + bonus), World.Text("txttotalCredits"));
				EscapeReturnsToTheLobby(w);
				Assert.Empty(Engine.Errors);
			}
		}
		// Each machine's own jobs.

		// Cards are tapped left to right until the one that ends the game; Escape then closes the
		// panel and the machine stays, showing the balance that the server booked with the bonus.
		[Fact]
		public void Hot7PickTheCardBooksTheBonusAndEscapeKeepsTheMachine()
		{
			using (World w = Open(Machines["Hot7"], level: 10))
			{
				w.Run("press MenuController3.OnLineIncrease");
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
					Assert.Contains("bonusText \"" + (sum * 2000).ToString("#,0") + "\"", World.Show("PickTheCard"));
				}
				w.Run("tap " + (100 + 108 * card) + " 576");
				w.Run("wait 3");
				int bonus = (sum == 0 ? 2 : sum) * 2000;
				Assert.Contains("x  2,000  =  " + bonus.ToString("#,0"), World.Text("TextPopupCardGame"));
				Assert.Equal(before + bonus, GLOBAL.totalCredit);
				w.Run("key Escape");
				w.Run("wait 1");
				Assert.Equal("machineHot7", Engine.SceneName);
				Assert.False(World.Showing("PickTheCard"));
				Assert.Equal(GLOBAL.totalCredit.ToString("#,0"), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}

		// The world's seed grants free spins on the 17th spin, and they pay nothing; WoF's run once
		// its free-spin popup is closed, with the spin button off, the others' by themselves.
		[Theory, InlineData("WoF"), InlineData("Diamond"), InlineData("7"), InlineData("Fruit")]
		public void AutoSpinGoesOnAfterFreeSpinsThatPayNothingUntilPressedAgain(string machine)
		{
			Machine m = Machines[machine];
			using (var w = Open(m))
			{
				for (int i = 0; i < 8; i++) m.Press(w, "MenuController.OnLineIncrease");
				m.Press(w, "MenuController.OnBetIncrease");
				m.Press(w, "MenuController.OnAutoSpin");
				for (int i = 0; i < 120 && GLOBAL.freeSpin == 0; i++) w.Run("wait 1");
				if (machine == "WoF")
				{
					for (int i = 0; i < 10 && !World.Showing("popup6"); i++) w.Run("wait 1");
					w.Run("wait 1");
					Assert.Equal("5 Free Spins", World.Text("txtFreeSpin"));
					Assert.False(GameObject.Find("spinButton").GetComponent<Collider>().enabled);
					w.Run("press SlotMachine4.continueGameAfterFreeSpin");
				}
				for (int i = 0; i < 60 && (GLOBAL.freeSpin > 0 || GLOBAL.isFreeSpinRunning); i++) w.Run("wait 1");
				Assert.Equal(0, GLOBAL.chipsInFreeSpin);
				double afterFreeSpins = GLOBAL.totalCredit;
				w.Run("wait 6");
				Assert.NotEqual(afterFreeSpins, GLOBAL.totalCredit);
				m.Press(w, "MenuController.OnAutoSpin");
				w.Run("wait 6");
				double stopped = GLOBAL.totalCredit;
				w.Run("wait 6");
				Assert.Equal(stopped, GLOBAL.totalCredit);
				Assert.Empty(Engine.Errors);
			}
		}

		// With the level bar empty the free-spin popup opens late; the free spins wait for it to
		// close and run with the spin button off.
		[Fact]
		public void WoFFreeSpinsWaitForTheirLatePopupToClose()
		{
			Machine m = Machines["WoF"];
			using (var w = Open(m, seed: 45))
			{
				for (int i = 0; i < 8; i++) m.Press(w, "MenuController.OnLineIncrease");
				m.Press(w, "MenuController.OnBetIncrease");
				m.Press(w, "SlotMachine.SpinSlotMachine");
				Collider spin = GameObject.Find("spinButton").GetComponent<Collider>();
				for (int i = 0; i < 20 && !World.Showing("popup6"); i++) w.Run("wait 0.5");
				w.Run("wait 3");
				Assert.Equal(5, GLOBAL.freeSpin);
				Assert.False(spin.enabled);
				w.Run("press SlotMachine4.continueGameAfterFreeSpin");
				for (int i = 0; i < 60 && GLOBAL.freeSpin > 0; i++)
				{
					w.Run("wait 0.5");
					Assert.False(spin.enabled);
				}
				w.Run("wait 8");
				Assert.True(spin.enabled);
				Assert.Equal(Coins(GLOBAL.totalCredit), World.Text("txttotalCredits"));
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void WoFEscapeClosesTheInstructionsFirstThenLeavesForTheLobby()
		{
			using (var w = Open(Machines["WoF"]))
			{
				w.Run("press SlotMachine4.OnInstruction");
				w.Run("press InstructionManager4.OnNext");
				w.Run("key Escape");
				w.Run("key Escape");
				Assert.False(World.Showing("instructionPanel"));
				Assert.Equal("machineWoF", Engine.SceneName);
				EscapeReturnsToTheLobby(w);
			}
		}

		[Fact]
		public void The2x3x4xBonusStopsAutoSpinShowsTheWheelAndTheFreeSpinsChargeNothing()
		{
			using (var w = Open(Machines["2x3x4x"]))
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

		// The free spins that the bonus grants run by themselves; the reels stop on the free-spin
		// sprites until the next paid spin.
		[Fact]
		public void Machine7FreeSpinsRunAndShowTheirSprites()
		{
			Machine m = Machines["7"];
			using (World w = Open(m))
			{
				for (int i = 0; i < 30 && GLOBAL.freeSpin == 0; i++)
				{
					w.Run("press SlotMachine7.SpinSlotMachine");
					w.Run("wait 3");
				}
				Assert.True(GLOBAL.freeSpin > 0);
				w.Run("wait 20");
				Assert.Equal(0, GLOBAL.freeSpin);
				Assert.Equal("symbol_free" + GLOBAL.win_combo[4], m.Symbol(1, 1).GetComponent<SpriteRenderer>().sprite.name);
				w.Run("press SlotMachine7.SpinSlotMachine");
				w.Run("wait 3");
				Assert.Equal("symbol" + GLOBAL.win_combo[4], m.Symbol(1, 1).GetComponent<SpriteRenderer>().sprite.name);
				Assert.Empty(Engine.Errors);
			}
		}
	}
}
