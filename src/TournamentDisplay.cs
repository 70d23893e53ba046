using UnityEngine;

/// <summary>
/// The tournament standings panel: texts holds 4 rows of 3 texts, row by row, one for each value
/// of GLOBAL.tournament.
/// </summary>
public class TournamentDisplay : MonoBehaviour {

	private static TournamentDisplay instance;
	public tk2dTextMesh[] texts;

	public static TournamentDisplay Instance{
		get{return instance;}
	}

	void Awake(){
		instance = this;
	}

	public void Start(){
		PlaceUsers(GLOBAL.tournament);
	}

	public void PlaceUsers(long[,] standings){
		for(int i=0; i<4; i++){
			for(int j=0; j<3; j++){
				texts[i*3+j].text = "" + standings[i,j];
			}
		}
	}
}
