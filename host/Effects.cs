using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		// The lobby's helpers: the scene loader, the test button and the old sound player.
		static void LobbyEffects()
		{
			Add<Loader>("Loader");
			Add<TestButton>("TestButton");
			Add<AudioSource>("SoundManagerOld").gameObject.AddComponent<SoundManagerOld>();
		}

		// A machine's effects: its asset bundle and win animations, the light round the frame and the
		// spin animation.
		static void MachineEffects()
		{
			LoadAssetBundle bundle = Add<LoadAssetBundle>("AssetBundle");
			bundle.LoadScene = Obj("LoadScene", bundle.transform, false);
			bundle.point1 = Obj("point1", bundle.LoadScene.transform, false);
			bundle.point2 = Obj("point2", bundle.LoadScene.transform, false);
			bundle.point3 = Obj("point3", bundle.LoadScene.transform, false);
			Add<LoadWinAnimation>("WinAnimations");
			Obj("CirclingLight", null, true, -7, -3).AddComponent<CirclingLight>();
			Add<SpinAnim>("SpinAnim");
		}
	}
}
