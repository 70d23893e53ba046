using UnityEngine;

/// <summary>
/// Shows the sprites of the selected pay lines: lines[i] is the sprite of line i of LinePattern.
/// </summary>
public class LineManager : MonoBehaviour {

	public static LineManager instance;
	public GameObject[] lines;

	void Awake(){
		instance = this;
	}

	public void DisplayLines(int count){
		for(int i=0; i<lines.Length; i++){
			lines[i].GetComponent<SpriteRenderer>().enabled = i < count;
		}
	}

	public void DisableAllLines(){
		DisplayLines(0);
	}
}
