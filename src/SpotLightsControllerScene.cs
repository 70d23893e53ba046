/*
 * Start enables a flag and caches the Animator; StartSpotlightAnimation copies the flag into its
 * DoSpotlightAnim parameter.
 */
using UnityEngine;

public class SpotLightsControllerScene : MonoBehaviour {

	Animator _anim;
	bool _doSpotlightAnimation;

	public bool DoSpotlightAnimation {
		get {
			return _doSpotlightAnimation;
		}
		set {
			_doSpotlightAnimation = value;
		}
	}

	void Start () {
		_doSpotlightAnimation = true;
		_anim = GetComponent<Animator> ();
	}

	/// <summary>
	/// Needs Start to have run, since _anim is assigned there.
	/// </summary>
	internal void StartSpotlightAnimation () {
		_anim.SetBool ("DoSpotlightAnim", _doSpotlightAnimation);
	}
}
