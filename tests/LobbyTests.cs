/*
 * End-to-end lobby tests: each one builds a World with chosen coins, level, shop, ad or server
 * settings, drives it with "press", "swipe" and "wait" commands and reads shown objects, texts and
 * component state back by name. Some tests first change server data through Ask, then reload
 * MainMenu or call Restart so the lobby reads it again. Restart is also how a test checks what a
 * saved choice keeps. Environment variables switch stub behaviour mid-test and are cleared before
 * the next check.
 */
using System;
using System.Net.Http;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LobbyTests
	{
		/// <summary>
		/// One HttpClient serves every Ask, and Ask blocks on Result, so the server has the change
		/// before the next step runs.
		/// </summary>
		static readonly HttpClient http = new HttpClient();

		static string Ask(string url) { return http.GetStringAsync(url).Result; }

		/// <summary>
		/// A button counts as pressable when its Collider is enabled, so the named object must
		/// exist and carry a Collider.
		/// </summary>
		static bool Enabled(string name) { return GameObject.Find(name).GetComponent<Collider>().enabled; }

		[Fact]
		public void LoginShowsBalanceLevelAndXp()
		{
			using (var w = new World(coins: 123456, level: 3))
			{
				w.Run("wait 1");
				Assert.Equal("123,456", World.Text("displayCoins"));
				Assert.Equal("3", World.Text("displayLvl"));
				Assert.False(World.Showing("panel"));
				Assert.True(World.Showing("FirstLoginDailyBonusPurchase"));
				Assert.False(World.Showing("PromoShopSalePopup"));

				// Nine lines of 1000 on machine 3 give 9000 of level 3's 30000 XP; back in the
				// lobby the bar shows 30% and, the offer seen once, the promo shows instead.
				Ask(GLOBAL.url_srv + "?p=2&userID=" + SystemInfo.deviceUniqueIdentifier + "&selectLine=9&selectBet=1000&machine=3&auto=0");
				Application.LoadLevel("MainMenu");
				w.Run("wait 1");
				Assert.InRange(GameObject.Find("ProgressBg").transform.localScale.x, 0.29f, 0.32f);
				Assert.True(World.Showing("PromoShopSalePopup"));
				Assert.False(World.Showing("FirstLoginDailyBonusPurchase"));
			}
		}

		[Fact]
		public void WithTheServerDownTheNoConnectionMessageShows()
		{
			using (var w = new World(serverUp: false))
			{
				w.Run("wait 1");
				// The message breaks its line after "Server not ", and the newline is turned into
				// a backslash and n so that the expected string can show it.
				Assert.Equal("Server not \\navailable", World.Text("messageText").Replace("\n", "\\n"));
				Assert.True(World.Showing("Lobby"));
			}
		}

		[Fact]
		public void TheTournamentStandingsFromTheServerShow()
		{
			using (var w = new World())
			{
				Ask(GLOBAL.url_tournament + "?user_id=rival&bet=100&win=700&facebookId=42");
				// The standings are read when the lobby starts, which is why the restart comes
				// after the rival's result is posted.
				w.Restart();
				w.Run("wait 1");
				Assert.Equal("42", World.Text("place2_1"));
				Assert.Equal("1", World.Text("place2_2"));
				Assert.Equal("700", World.Text("place2_3"));
			}
		}

		[Fact]
		public void ThemeCardsOpenByLevelPageBySwipeAndLoadTheirMachine()
		{
			using (var w = new World(level: 12))
			{
				w.Run("wait 1");
				Assert.False(GameObject.Find("theme3").transform.GetChild(0).gameObject.activeSelf);
				Assert.True(GameObject.Find("theme4").transform.GetChild(0).gameObject.activeSelf);
				float x = GameObject.Find("theme4").transform.position.x;
				w.Run("swipe left");
				w.Run("wait 1");
				// One swipe left shifts the cards by 28.72 units, compared to two decimal places.
				// On that page only the previous-page button shows, and a swipe right puts theme4
				// back at x.
				Assert.Equal(x - 28.72f, GameObject.Find("theme4").transform.position.x, 2);
				Assert.True(World.Showing("bPrevTheme"));
				Assert.False(World.Showing("bNextTheme"));
				w.Run("swipe right");
				w.Run("wait 1");
				Assert.Equal(x, GameObject.Find("theme4").transform.position.x, 2);
				Assert.True(World.Showing("bNextTheme"));

				w.Run("press ThemeManager.OnTheme4");
				// Right after OnTheme4 no LoaderWithProgress shows, while OnTheme3 brings it up at
				// once. Half a second later GLOBAL.bets holds the asserted list and the bar has
				// started.
				Assert.False(World.Showing("LoaderWithProgress"));
				w.Run("press ThemeManager.OnTheme3");
				Assert.True(World.Showing("LoaderWithProgress"));
				w.Run("wait 0.5");
				Assert.Equal(new[] { 30, 60, 150, 300, 600, 1500, 3000 }, GLOBAL.bets);
				Assert.True(GameObject.Find("loadGroup").GetComponent<_2dxFX_EnergyBar>().BarProgress > 0);
				w.Run("wait 1");
				Assert.Equal("machineDiamond", Application.loadedLevelName);
			}
		}

		[Fact]
		public void SettingsShowFacebookStateAndTheSoundChoiceSurvivesARestart()
		{
			Func<bool> music = () => GameObject.Find("selectThemeBG").GetComponent<AudioSource>().isPlaying;
			using (var w = new World())
			{
				w.Run("press ThemeManager.SettingsOn");
				Assert.True(World.Showing("FacebookLogin"));
				Assert.False(World.Showing("FacebookLogged"));
				w.Run("press SettingsPopup.FBLoigIn");
				Assert.True(World.Showing("FBName"));
				Assert.False(World.Showing("FacebookLogin"));
				w.Run("press SettingsPopup.FBLogout");
				Assert.True(World.Showing("FacebookLogin"));
				w.Run("press ThemeManager.SettingsOff");
				Assert.False(World.Showing("settingsPanel"));

				Assert.True(music());
				w.Run("press SoundManager.SetSound false");
				w.Run("wait 2");
				Assert.False(music());
				// The music is still off after the restart, so the false choice outlives it, and
				// pressing SetSound true starts the music again at once.
				w.Restart();
				w.Run("wait 1");
				Assert.False(music());
				w.Run("press SoundManager.SetSound true");
				Assert.True(music());
			}
		}

		[Fact]
		public void TheFourHourBonusPaysThenCountsDownAcrossARestart()
		{
			using (var w = new World())
			{
				Assert.Equal("COLLECT\nBONUS", World.Text("txtBonusTimerMsg"));
				Assert.False(Enabled("bButton"));
				w.Run("wait 1.1");
				Assert.True(Enabled("bButton"));
				w.Run("press ThemeManager.BonusButtonClick");
				w.Run("wait 0.5");
				// The 500 bonus is counted up rather than added at once: half a second after the
				// press the balance lies between 100,001 and 100,499, and two seconds after the
				// press it reads 100,500.
				Assert.InRange(int.Parse(World.Text("displayCoins").Replace(",", "")), 100001, 100499);
				w.Run("wait 1.5");
				Assert.Equal("100,500", World.Text("displayCoins"));
				Assert.StartsWith("BONUS\n3:59:5", World.Text("txtBonusTimerMsg"));
				Assert.False(Enabled("bButton"));

				// An hour later, as the saved time has it.
				PlayerPrefs.SetString("sysString1", DateTime.Now.AddHours(-1).ToBinary().ToString());
				w.Restart();
				// With the saved time moved an hour back, four hours less one hour and a few
				// seconds leaves 2:59:5x on the timer.
				Assert.StartsWith("BONUS\n2:59:5", World.Text("txtBonusTimerMsg"));
			}
		}

		[Fact]
		public void TheShopShowsTheServersSaleAndAnUnpaidPurchaseIsToldSo()
		{
			using (var w = new World(shop: 2))
			{
				w.Run("wait 1");
				Assert.False(World.Showing("Shop"));
				w.Run("press MenuManager.OnInApp");
				// Shop 2 sells the fourth pack at $13.99 instead of $19.99, about 70% of the old
				// price, which matches the 30% off shown.
				Assert.Equal("$13.99", World.Text("PriceText4"));
				Assert.Equal("SALE: <s>$19.99</s>", World.Text("PrevPriceText4"));
				Assert.Equal("350000", World.Text("CoinText4"));
				Assert.Equal("30% off every pack", World.Text("DiscShopInfo"));

				w.Run("press ThemeManager.BonusClick");
				// The purchase started by BonusClick is not paid, so the message says so and the
				// balance stays at 100,000.
				Assert.StartsWith("Purchase not completed", World.Text("message"));
				Assert.Equal("100,000", World.Text("displayCoins"));
				w.Run("press PurchasePopUp.ClosePurchasePopUp");
				Assert.False(World.Showing("PurchasePopUpObject"));
			}
		}

		[Fact]
		public void AVideoAdPaysTheServersRewardAndTheCountersFollow()
		{
			using (var w = new World(ads: 1, machineAds: 1))
			{
				w.Run("wait 1");
				Assert.True(World.Showing("LobbyVideoADButton"));
				Assert.True(World.Showing("AdVideoBtn"));
				w.Run("press AdvertisingExtention.ShowVideoAdPopup");
				w.Run("press AdvertisingExtention.ShowVideoAd");
				w.Run("wait 2");
				// The popup shows the 250 reward, and the balance is 100,000 + 250 = 100,250.
				Assert.Equal("250", World.Text("coins"));
				Assert.Equal("100,250", World.Text("displayCoins"));
				Assert.False(World.Showing("LobbyVideoADButton"));
				Assert.True(World.Showing("BuyBtn"));
				w.Run("press AdvertisingExtention.ClosePopUp");

				// With SLOTS_AD_NOFILL set, the Appodeal stub reports no ad loaded, so show fails
				// and calls onNonSkippableVideoFailedToLoad a frame later. The variable is cleared
				// before the checks so that later steps get ads again.
				Environment.SetEnvironmentVariable("SLOTS_AD_NOFILL", "1");
				w.Run("press AdvertisingExtention.ShowVideoAd");
				w.Run("wait 0.5");
				Environment.SetEnvironmentVariable("SLOTS_AD_NOFILL", null);
				Assert.Equal("Failed to load video.\n Try again later.", World.Text("videoADText"));
				Assert.False(Enabled("btn"));
				w.Run("press AdvertisingExtention.ClosePopUp");
				w.Run("press AdvertisingExtention.ShowVideoAdPopup");
				Assert.True(Enabled("btn"));
				Assert.Equal("Watch now", World.Text("btnADText"));
				w.Run("press AdvertisingExtention.ClosePopUp");

				w.Run("press ThemeManager.OnTheme1");
				w.Run("wait 0.5");
				Assert.Equal(0, GLOBAL.machineLoadVideoAdCounter);
				Assert.Equal("MainMenu", Application.loadedLevelName);
				w.Run("wait 1");
				Assert.Equal("machineHot7", Application.loadedLevelName);
			}
		}

		[Fact]
		public void TheFirstLoginOfferCountsDownAndClosesAtItsEnd()
		{
			using (var w = new World())
			{
				w.Run("wait 2.5");
				// The offer counts down from an hour, so 2.5 seconds in it reads 59 : 58.
				Assert.Equal("59 : 58", World.Text("timer"));
				// The hour the server gave is nearly over.
				GLOBAL.firstLoginDailyBonusPurchaseTimer = 2;
				w.Run("wait 2");
				Assert.Equal("00 : 01", World.Text("timer"));
				w.Run("wait 2");
				Assert.False(World.Showing("FirstLoginDailyBonusPurchase"));
			}
		}
	}
}
