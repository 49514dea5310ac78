/*
 * Sets up one level button and builds its Level. SetLevel writes the button number, colors it by
 * unlock state and copies the paw rotation and label position from the given transforms. The
 * private builders fill the level from Formulas by tier t and the level's slot count, choosing the
 * boss variant or a random limit flag. LoadGame hands the level and mode to Globals.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSetter : MonoBehaviour {

	public Image paw;
	public Text txt_title;

	public Level level;
	public int indice;

	public Enums.eMode mode;

	// Use this for initialization
	public void SetLevel (int i, Transform pawr, Transform textr) {

		indice = i;
		txt_title.text = i.ToString();
		// Numbers up to one past the unlocked count are yellow and the rest grey. With
		// level_unlocked 3, buttons 1–4 are yellow and 5 onward grey.
		txt_title.color = i <= Globals.I.level_unlocked.val+1 ? new Color(255/255f, 241/255f, 28/255f) : new Color(162f/255f, 153/255f, 144/255f);
		// A fresh Level; the builders below read its slotsQT and isBoss.
		level = new Level();

		paw.rectTransform.eulerAngles = pawr.eulerAngles;
		txt_title.transform.localPosition = textr.localPosition;
	}

	void CreateClassicLevel(int t)
	{	
		float time = Formulas.GetTime (t, level.slotsQT);
		int tries = Formulas.GetTries (t, level.slotsQT);
		int turns = Formulas.GetTurns (t, level.slotsQT);
		int goal = Formulas.GetGoal (t, level.slotsQT);

		if(level.isBoss) {
			level.SetClassicBoss(tries, time, goal, turns, 100);
		}else
		{	
			// Random.Range with ints excludes the top, so the roll is 1–6. An even roll sets the
			// first flag and an odd roll the second, so exactly one is true, each half the time; a
			// roll of 4, for example, gives (true, false). Boss levels skip the roll.
			int limitRoll = Random.Range(1, 7);

			level.SetClassic (limitRoll%2 == 0, tries, (limitRoll%2 != 0), time, goal, turns);
		}
	}

	void CreateEnigmaLevel(int t)
	{
		float time = Formulas.GetTime (t, level.slotsQT);
		int tries = Formulas.GetTries (t, level.slotsQT);
		int turns = Formulas.GetTurns (t, level.slotsQT);
		int goal = Formulas.GetGoal (t, level.slotsQT);
		int filledTries = Formulas.FilledTries (t, level.slotsQT);
		int hiddenSlots = Formulas.HideSlots (t, level.slotsQT);

		if(level.isBoss) {
			level.SetEnigmaBoss (tries, time, goal, turns, filledTries, hiddenSlots, 100);
		}else
		{
			int limitRoll = Random.Range(1, 7);

			level.SetEnigma (limitRoll%2 == 0, tries, (limitRoll%2 != 0), time, goal, turns, filledTries, hiddenSlots);
		}
	}

	void CreateMemoryLevel(int t)
	{
		float time = Formulas.GetTime (t, level.slotsQT);
		int tries = Formulas.GetTries (t, level.slotsQT);
		int turns = Formulas.GetTurns (t, level.slotsQT);
		int goal = Formulas.GetGoal (t, level.slotsQT);
		int visibleHistory = Formulas.VisibleHistory (t, level.slotsQT);

		if(level.isBoss) {
			level.SetMemoryBoss (tries, time, goal, turns, visibleHistory, 100);
		}else
		{
			int limitRoll = Random.Range(1, 7);

			level.SetMemory (limitRoll%2 == 0, tries, (limitRoll%2 != 0), time, goal, turns, visibleHistory);
		}
	}

	
	/// <summary>
	/// Returns qt colors from the eight-color palette. When qt is 8, they come in palette order.
	/// Otherwise each pick is random and removed from the palette, so no color repeats, and a qt of
	/// 0 gives an empty list.
	/// </summary>
	System.Collections.Generic.List<Enums.eColor> GetRandomColor(int qt){

		System.Collections.Generic.List<Enums.eColor> res = new System.Collections.Generic.List<Enums.eColor> ();


		System.Collections.Generic.List<Enums.eColor> palette = new System.Collections.Generic.List<Enums.eColor> { 
			Enums.eColor.Yellow,
			Enums.eColor.Orange,
			Enums.eColor.Green,
			Enums.eColor.Blue,
			Enums.eColor.Red,
			Enums.eColor.Pink,
			Enums.eColor.Purple,
			Enums.eColor.Black
		};

		for(int i =0; i<qt; i++) 
			if(qt == palette.Count) {
				res.Add(palette[i]);
			} else {
				int randomColor = Random.Range(0, palette.Count);
				res.Add(palette[randomColor]);
				palette.RemoveAt(randomColor);	
			}
		
		return res;
		
	}

	/// <summary>
	/// Only stores the level and mode in Globals; it does not load a scene.
	/// </summary>
	public void LoadGame()
	{		


		Globals.I.level = level;
		Globals.I.mode = mode;
	}
}
