// Stand-ins for the engine's plug-ins: TextMesh Pro, 2D Toolkit, 2dxFX and Analytics; they keep their state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text = "";
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}

public class tk2dUIUpDownButton : MonoBehaviour
{
	public GameObject upStateGO;
	public GameObject downStateGO;
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength;
}

public class tk2dUILayout : MonoBehaviour
{
	public Vector3 min, max;

	public void SetBounds(Vector3 pMin, Vector3 pMax)
	{
		min = pMin;
		max = pMax;
	}
}

public class _2dxFX_Blur : MonoBehaviour
{
	public float _Alpha = 1f;
}

public class _2dxFX_Liquid : MonoBehaviour
{
}

public class _2dxFX_EnergyBar : MonoBehaviour
{
	public float BarProgress;
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		/// <summary>
		/// Nothing is sent to the Analytics service here: the event is only kept in Events and
		/// logged, and Ok comes back every time.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.UI
{
	// The scripts name this namespace and use none of its types.
	internal static class Namespace { }
}
