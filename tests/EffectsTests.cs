using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class EffectsTests
	{
		[Fact]
		public void AMachineSceneDownloadsItsBundleAndWinAnimationsOrDropsItsLoadingOverlay()
		{
			using (var w = new World(level: 5))
			{
				w.Run("press ThemeManager.OnTheme2");
				w.Run("wait 3");
				Assert.Equal("machineAmerican", Engine.SceneName);
				Assert.True(World.Showing("machine2(Clone)"));
				Assert.True(World.Showing("GroupWinAnimations(Clone)"));
				Assert.False(World.Showing("LoadScene"));

				Environment.SetEnvironmentVariable("SLOTS_WWW_MAP", null);
				Application.LoadLevel("MainMenu");
				w.Run("wait 1");
				w.Run("press ThemeManager.OnTheme2");
				w.Run("wait 3");
				Assert.False(World.Showing("machine2(Clone)"));
				Assert.False(World.Showing("GroupWinAnimations(Clone)"));
				Assert.False(World.Showing("LoadScene"));
			}
		}

		[Fact]
		public void TheLoadingBarFillsUntilTheSceneLoads()
		{
			using (var w = new World(level: 10))
			{
				w.Run("press ThemeManager.OnTheme3");
				w.Run("wait 0.5");
				float bar = GameObject.Find("loadGroup").GetComponent<_2dxFX_EnergyBar>().BarProgress;
				Assert.InRange(bar, 0.01f, 1f);
				Assert.Equal("MainMenu", Engine.SceneName);
				w.Run("wait 1");
				Assert.Equal("machineDiamond", Engine.SceneName);

				w.Run("press GuiManager1.OnBack");
				w.Run("wait 0.5");
				// Loading the machine scene that is already loaded still sets isSceneLoading at
				// once, and 0.1 s later the scene name is unchanged.
				Loader.instance.LoadLevel("machineDiamond");
				Assert.True(GLOBAL.isSceneLoading);
				w.Run("wait 0.1");
				Assert.Equal("machineDiamond", Engine.SceneName);
			}
		}

		[Fact]
		public void TheHelpersAnswerAsTheirTablesSay()
		{
			Assert.Equal(1000, PointManager.getPointsForObjets(3, CONSTANT.OBJECT_TYPE.OBJECT5));
			Assert.Equal(25, PointManager.getPointsForObjets(3, CONSTANT.OBJECT_TYPE.OBJECT1));
			var reel = new VirtualReel();
			Assert.Equal(0, reel.getNextArrayNumber(21, new int[22]));
			Assert.Equal(5, reel.getNextArrayNumber(4, new int[22]));
		}
	}
}
