using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static void Machine7()
		{
			MachineCommon();
		}
	}
}
