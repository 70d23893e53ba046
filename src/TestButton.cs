using UnityEngine;

public class TestButton : MonoBehaviour {
	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update() {
	}

	/// <summary>
	/// Public and parameterless so a Button's OnClick list can select it.
	/// </summary>
	public void TestButtonMethod() {
		Debug.Log("Pressed");
	}
}
