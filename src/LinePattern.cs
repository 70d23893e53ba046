using UnityEngine;

/// <summary>
/// For each of the 9 lines, the row on each of the three reels, indexed by the line number that
/// the server's win_line carries. A row is the index into the reel's objectList, which the reels
/// lay out from the bottom up: 0 is the bottom row, 1 the middle, 2 the top, and 3 is the object
/// just above the window. A nudged reel is read one row off (SlotMachine4, 5 and 7), so a line
/// can only win on a row that the nudge left filled.
/// </summary>
public class LinePattern {

	public static int[][] allLinePattern = new int[][]{
		new int[]{1,1,1},
		new int[]{0,0,0},
		new int[]{2,2,2},
		new int[]{0,1,2},
		new int[]{2,1,0},
		new int[]{1,0,1},
		new int[]{1,2,1},
		new int[]{0,1,0},
		new int[]{2,1,2}
	};

	public static int[][] LinePatternFruit = allLinePattern;
}
