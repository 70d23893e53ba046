/*
 * Fits a tk2d layout to the screen: at start, the screen's corners are converted to world points
 * through the UI camera and set as the layout's bounds.
 */
using UnityEngine;

public class UILayoutManager: MonoBehaviour {
	public static UILayoutManager instance;
	public Camera _UICamera;
	public tk2dUILayout background;
	// Use this for initialization
    
	void Awake(){
		instance = this;
	}
	void Start () {
		FixPosition();
		coResizeLayout(background);
	}
	
	void FixPosition()
	{

	}
	public void coResizeLayout(tk2dUILayout screenLay)
	{
		Vector3 _minVector = _UICamera.ScreenToWorldPoint( new Vector3(0, 0, -3));
		Vector3 _maxVector = _UICamera.ScreenToWorldPoint( new Vector3(Screen.width, Screen.height, -3));
		screenLay.SetBounds( _minVector,  _maxVector); 
	}
}
