/*
 * Holds one ten-integer row per level in levelTemplates, filled in Awake. List index n is level
 * n+1, so the 32 rows cover one rank of 32 levels.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelTemplate : MonoBehaviour {
	public MainBoard mainBoard;
	/// <summary>
	/// Every row has exactly ten entries, so code that reads them can index 0 to 9.
	/// </summary>
	public List<int[]> levelTemplates = new List<int[]>();
	
	void Awake () { 
		// Clearing first keeps a repeated Awake from adding the rows twice.
		levelTemplates.Clear();
		//Level 1
		int[] rankLevels = new int[]{0, 0, 4, -1, -1, -1, -1, 0, 0, 1};
		// Each row is a fresh array, so reusing rankLevels doesn't change rows already added.
		levelTemplates.Add(rankLevels);
		
		//Level 2
		rankLevels = new int[]{1, 0, 4, 3, -1, -1, -1, 0, 0, 1};
		levelTemplates.Add(rankLevels);
			
		//Level 3
		rankLevels = new int[]{0, 1, -1, -1, -1, -1, -1, 500, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 4
		rankLevels = new int[]{1, 2, -1, -1, -1, -1, -1, 0, 6, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 5
		rankLevels = new int[]{0, 0, 6, 3, 4, -1, -1, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 6
		rankLevels = new int[]{1, 2, -1, -1, -1, -1, -1, 0, 7, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 7
		rankLevels = new int[]{0, 0, 6, 6, 3, -1, -1, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 8
		rankLevels = new int[]{1, 1, -1, -1, -1, -1, -1, 900, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 9
		rankLevels = new int[]{0, 0, 4, 3, 5, 6, -1, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 10
		rankLevels = new int[]{1, 1, -1, -1, -1, -1, -1, 1300, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 11
		rankLevels = new int[]{0, 0, 6, 3, 5, 5, -1, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 12
		rankLevels = new int[]{1, 0, 10, -1, -1, 4, 6, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 13
		rankLevels = new int[]{0, 2, -1, -1, -1, -1, -1, 0, 8, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 14
		rankLevels = new int[]{1, 1, -1, -1, -1, -1, -1, 1400, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 15
		rankLevels = new int[]{0, 0, -1, 5, 7, 5, -1, 0, 0, 1};
		levelTemplates.Add(rankLevels);

		//Level 16
		rankLevels = new int[]{1, 2, -1, -1, -1, -1, -1, 0, 8, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 17
		rankLevels = new int[]{0, 1, -1, -1, -1, -1, -1, 1500, 0, 1};
		levelTemplates.Add(rankLevels);

		//Level 18
		rankLevels = new int[]{1, 0, 6, 5, 2, 4, 6, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 19
		rankLevels = new int[]{0, 2, -1, -1, -1, -1, -1, 0, 9, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 20
		rankLevels = new int[]{1, 0, 8, 3, 4, 5, 6, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 21
		rankLevels = new int[]{0, 1, -1, -1, -1, -1, -1, 1600, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 22
		rankLevels = new int[]{1, 0, 3, 6, 4, 5, 7, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 23
		rankLevels = new int[]{0, 2, -1, -1, -1, -1, -1, 0, 10, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 24
		rankLevels = new int[]{1, 1, -1, -1, -1, -1, -1, 1800, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 25
		rankLevels = new int[]{0, 0, 6, 6, 6, 5, 6, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 26
		rankLevels = new int[]{1, 0, -1, -1, -1, 10, 8, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 27
		rankLevels = new int[]{0, 1, -1, -1, -1, -1, -1, 2500, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 28
		rankLevels = new int[]{1, 0, 2, 3, 5, 6, 10, 0, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 29
		rankLevels = new int[]{0, 2, -1, -1, -1, -1, -1, 0, 11, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 30
		rankLevels = new int[]{1, 2, -1, -1, -1, -1, -1, 0, 12, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 31
		rankLevels = new int[]{0, 1, -1, -1, -1, -1, -1, 3700, 0, 1};
		levelTemplates.Add(rankLevels);
		
		//Level 32
		rankLevels = new int[]{0, 2, -1, -1, -1, -1, -1, 0, 15, 2};
		levelTemplates.Add(rankLevels);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
