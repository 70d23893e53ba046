/*
 * Registers one build step per scene name with the engine and defines the object trees those steps
 * create. Each registered step runs its scene's builder and then Fill, so any field the builder
 * left empty still gets an object. MainMenu builds Common, the tournament board and the lobby.
 * Each machine builder calls MachineCommon, makes its reels, and calls Machine to build the five
 * scripts that every machine names alike, linking their fields by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	// One setup per scene name that the scripts load, made in code as a scene file would be.
	public static partial class Scenes
	{
		public static void Register()
		{
			Add("MainMenu", MainMenu);
			Add("machineDiamond", MachineDiamond);
			Add("machineAmerican", MachineAmerican);
			Add("machineHot7", MachineHot7);
			Add("machineWoF", MachineWoF);
			Add("machine2x3x4x", Machine2x3x4x);
			Add("MachineFruit", MachineFruit);
			Add("machine7", Machine7);
		}

		static void Add(string name, Action setup)
		{
			Engine.RegisterScene(name, () =>
			{
				setup();
				// Fill runs after the builder, so it reaches only the fields the builder left
				// empty.
				Fill();
			});
		}

		// What every scene holds: the camera, the sound, the popups kept across scenes and the shop.
		static void Common()
		{
			GameObject camera = Obj("UICamera");
			// The MainCamera tag lets Camera.main find this camera, which MainMenu hands to
			// UILayout.
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			// Build.Obj puts objects at z 0, so the camera sits 10 units in front of them.
			camera.transform.position = new Vector3(0, 0, -10);

			SoundManager sound = Add<SoundManager>("SoundManager");
			// Fixed counts per array: two bonus tracks, four popup sounds, four win sounds and
			// three rolling sounds.
			sound.bonusSceneBG = Many<AudioSource>(2, i => Add<AudioSource>("bonusSceneBG" + i, sound.transform));
			sound.popupSound = Many<AudioSource>(4, i => Add<AudioSource>("popupSound" + i, sound.transform));
			sound.winSound = Many<AudioSource>(4, i => Add<AudioSource>("winSound" + i, sound.transform));
			sound.rolling = Many<AudioSource>(3, i => Add<AudioSource>("rolling" + i, sound.transform));
			// Three groups, each holding three roll sources, nine sources in all.
			sound.RollingArr = Many<GameObject>(3, i =>
			{
				GameObject group = Obj("RollingGroup" + i, sound.transform);
				for (int j = 0; j < 3; j++) Add<AudioSource>("roll" + j, group.transform);
				return group;
			});

			NoConnect noConnect = Add<NoConnect>("NoConnect");
			noConnect.panel = Obj("panel", noConnect.transform);
			noConnect.messageText = Text("messageText", noConnect.panel.transform);

			PurchasePopUp purchase = Add<PurchasePopUp>("PurchasePopUp");
			purchase.PurchasePopUpObject = Obj("PurchasePopUpObject", purchase.transform);
			Text("message", purchase.PurchasePopUpObject.transform);

			GameObject shop = Obj("Shop");
			shop.AddComponent<InAppManager>();
			shop.AddComponent<CreateShops>();
		}

		// What every machine scene holds beside Common: the tournament and its timer, the line
		// sprites and the win effects.
		static void MachineCommon()
		{
			Common();
			Tournament();
			TournametTimeCounter timer = Add<TournametTimeCounter>("TournamentTimer");
			timer.timerText = Text("timerText", timer.transform);

			LineManager lines = Add<LineManager>("Lines");
			// Nine pay lines, line1 to line9, each with its sprite disabled at the start.
			lines.lines = Many<GameObject>(9, i =>
			{
				GameObject line = Obj("line" + (i + 1), lines.transform);
				Sprite(line, "line" + (i + 1)).enabled = false;
				line.AddComponent<BlinkLineEffect>();
				return line;
			});

			WinAnimation win = Add<WinAnimation>("WinAnimation");
			// The win effects and the big-win popup all start inactive.
			win.midWinEffect = Obj("midWinEffect", win.transform, false);
			win.maxWinEffect = Obj("maxWinEffect", win.transform, false);
			win.thirdReelWinEffect = Obj("thirdReelWinEffect", win.transform, false);
			win.bigWinPopup = Obj("bigWinPopup", win.transform, false);
			win.bigWinText = Text("bigWinText", win.bigWinPopup.transform);
			MachineEffects();
		}

		// What every machine's scripts name alike: the spin and auto buttons, the win popup, the
		// level-up text, the machine's popups, hidden panels and spotlight, and its instructions.
		static TSlot Machine<TMenu, TGui, TProgress, TSlot, TInstructions>(Transform[] reels)
			where TMenu : MonoBehaviour where TGui : MonoBehaviour where TProgress : MonoBehaviour where TSlot : MonoBehaviour where TInstructions : MonoBehaviour
		{
			// Fields are linked through Set by name because these types are known here only as
			// MonoBehaviour; a field that a given machine's script lacks is skipped.
			TMenu menu = Add<TMenu>("Menu");
			// The spin and auto buttons, in that order, form the list the menu receives.
			Set(menu, "mainDoubleButtonsWithCollider", new List<GameObject> { Button("spinButton", menu.transform), Button("autoButton", menu.transform) });
			Set(menu, "StopBtn", Obj("StopBtn", menu.transform, false));

			TGui gui = Add<TGui>("Gui");
			GameObject winPopUp = Obj("winPopUp", gui.transform, false);
			Text("txtMessage", winPopUp.transform);
			Set(gui, "winPopUp", winPopUp);

			TProgress progress = Add<TProgress>("ProgressBar");
			Set(progress, "ProgressText", Add<TMPro.TextMeshPro>("ProgressText", progress.transform).gameObject);
			Set(progress, "transperentBg", Obj("transperentBg", progress.transform, false));

			TSlot slot = Add<TSlot>("Machine");
			Transform machine = slot.transform;
			Set(slot, "allReel", reels);
			// Seven hidden popups, popup0 to popup6, as direct children of the machine.
			Set(slot, "popups", Many<Transform>(7, i => Obj("popup" + i, machine, false).transform));
			Set(slot, "coinParticles", new[] { Add<ParticleSystem>("coinParticles", machine) });
			Set(slot, "doSpotlightAnimation", Spotlight(machine));
			// Each panel starts hidden and is made as a direct child named after its field.
			foreach (string panel in new[] { "freeSpinsGroup", "bgBlack", "wheelOfFortune", "PickTheCard", "instructionPanel" })
				Set(slot, panel, Obj(panel, machine, false));
			// Find looks up the direct child made in the loop above, so this line must come after
			// it.
			Set(slot, "txtFreeSpin", Text("txtFreeSpin", machine.Find("freeSpinsGroup")));
			// The panel is inactive, so the script's OnEnable waits until the panel is shown; by
			// then instScreens below is set, and InstructionManager2's OnEnable reads
			// instScreens[0].
			TInstructions instructions = machine.Find("instructionPanel").gameObject.AddComponent<TInstructions>();
			// Three hidden pages, page1 to page3.
			Set(instructions, "instScreens", Many<GameObject>(3, i => Obj("page" + (i + 1), instructions.transform, false)));
			return slot;
		}

		static void Tournament()
		{
			TournamentDisplay tournament = Add<TournamentDisplay>("Tournament");
			// Twelve texts in four places of three: i / 3 gives the place from 1 to 4 and i % 3
			// the column from 1 to 3, so i = 7 becomes place3_2.
			tournament.texts = Many<tk2dTextMesh>(12, i => Text("place" + (i / 3 + 1) + "_" + (i % 3 + 1), tournament.transform));
		}

		static void MainMenu()
		{
			Common();
			Tournament();

			GameObject lobby = Obj("Lobby");
			ThemeManager theme = lobby.AddComponent<ThemeManager>();
			theme.Themes = Many<GameObject>(6, i =>
			{
				// Cards sit at x = 10i - 10, plus 8.72 once for the second group of three: i 0 to
				// 2 at -10, 0 and 10, then i 3 to 5 at 28.72, 38.72 and 48.72.
				GameObject card = Obj("theme" + (i + 1), lobby.transform, true, i * 10 - 10 + (i / 3) * 8.72f, 0);
				Sprite(card, "theme" + (i + 1));
				Collider(card, 8, 8);
				return card;
			});
			// Each lock is a child of its own theme card, and all six share the name lock.
			theme.LockTheme = Many<GameObject>(6, i => Obj("lock", theme.Themes[i].transform));
			theme.bButton = Obj("bButton", lobby.transform);
			// The bonus button's collider starts disabled.
			Collider(theme.bButton).enabled = false;
			theme.txtBonusTimerMsg = Text("txtBonusTimerMsg", theme.bButton.transform);
			theme.displayCoins = Text("displayCoins", lobby.transform);
			theme.displayLvl = Text("displayLvl", lobby.transform);
			theme.ProgressBg = Obj("ProgressBg", lobby.transform);
			theme.bNextTheme = Obj("bNextTheme", lobby.transform);
			theme.bPrevTheme = Obj("bPrevTheme", lobby.transform, false);
			theme.PurchasePopUp = Obj("PurchasePopUp", lobby.transform, false);
			Text("message", theme.PurchasePopUp.transform);
			theme.PurchaseSucses = Obj("PurchaseSucses", lobby.transform, false);
			Text("message", theme.PurchaseSucses.transform);
			theme.PromoShopSalePopup = Obj("PromoShopSalePopup", lobby.transform, false);
			theme.FirstLoginDailyBonusPurchase = Obj("FirstLoginDailyBonusPurchase", lobby.transform, false);
			// The timer text and its DailyBonusTimer sit inside the hidden first-login popup.
			Add<TMPro.TextMeshPro>("timer", theme.FirstLoginDailyBonusPurchase.transform).gameObject.AddComponent<DailyBonusTimer>();
			theme.LobbyVideoADButton = Obj("LobbyVideoADButton", lobby.transform, false);
			theme.BonusManagerObjectPopup = Obj("BonusManagerObjectPopup", lobby.transform, false);

			theme.settingsPanel = Obj("settingsPanel", lobby.transform, false);
			SettingsPopup settings = theme.settingsPanel.AddComponent<SettingsPopup>();
			settings.FacebookLogged = Obj("FacebookLogged", settings.transform);
			settings.FBName = Text("FBName", settings.FacebookLogged.transform);

			theme.LoaderWithProgress = Obj("LoaderWithProgress", lobby.transform, false);
			LoaderWithProgressBar loader = theme.LoaderWithProgress.AddComponent<LoaderWithProgressBar>();
			loader.loadGroup = Obj("loadGroup", loader.transform);
			loader.loadGroup.AddComponent<_2dxFX_EnergyBar>();

			BonusManager bonus = Add<BonusManager>("BonusManager");
			// BonusManager and ThemeManager both point at the same popup object.
			bonus.popupObject = theme.BonusManagerObjectPopup;

			AdvertisingExtention ads = Add<AdvertisingExtention>("VideoADController");
			ads.popUp = Obj("popUp", ads.transform);
			ads.videoADText = Add<TMPro.TextMeshPro>("videoADText", ads.popUp.transform).gameObject;
			ads.btn = Obj("btn", ads.popUp.transform);
			Collider(ads.btn);
			ads.btnADText = Add<TMPro.TextMeshPro>("btnADText", ads.btn.transform).gameObject;
			ads.rewardPopup = Obj("rewardPopup", ads.transform);
			Add<TMPro.TextMeshPro>("coins", ads.rewardPopup.transform);

			Add<BuyOrShowAdController>("BuyOrShowAd");
			GameObject menu = Obj("MenuManager");
			menu.AddComponent<MenuManager>();
			menu.AddComponent<IAPComboUI>();

			UILayoutManager layout = Add<UILayoutManager>("UILayout");
			// Camera.main finds the UICamera made in Common through its MainCamera tag.
			layout._UICamera = Camera.main;
			LobbyEffects();
		}
	}
}
