using UnityEngine;

/// <summary>
/// Plays the assigned animation once when the object starts.
/// </summary>
public class SpinAnim : MonoBehaviour {

	public Animation a_spin;
	public float a_spinSpeed;
	bool z;

	// Use this for initialization
	void Start () {
		a_spin.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
