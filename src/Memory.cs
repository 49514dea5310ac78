/*
 * Runs a guessing mode in which only a limited number of past tries stays on screen. SetGame reads
 * that count from the seventh setup entry and sizes a curtain and a stencil from it. AddNewTries
 * records each try and trims or scrolls the list. It then clears the board for the next guess,
 * keeping hint slots and, in easy or tutorial play, correctly placed slots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Memory : AbstractMode
{
	public GameObject curtain;
	public Transform Stencil; 
	private int visible;

	public override void SetGame(object[] arr)
	{ 
		base.SetGame(arr);
		visible = (int)arr[6]; 
		// Curtain height is 270 for a boss or 370 otherwise, minus 100 per visible row; for
		// example, 2 visible rows outside boss mode give 170.
		if (visible < 4 || isBoss && visible < 3)
		{
			RectTransform rt = curtain.GetComponent<RectTransform>();
			rt.sizeDelta = new Vector2(rt.sizeDelta.x, (isBoss ? 270f : 370f) -  visible * 100);
			rt.anchoredPosition = new Vector3(0f, 16.66f); 
			if (isBoss)
			{
				switch (visible)
				{
					case 1:
						Stencil.localScale = new Vector3(Stencil.localScale.x, 131.98f, 1f);
						Stencil.localPosition = new Vector3(-11.7f, 178.4f, 1f);
						break;
					case 2:
						Stencil.localScale = new Vector3(Stencil.localScale.x, 230.161f, 1f);
						Stencil.localPosition = new Vector3(-11.7f, 227.5f, 1f);
						break;
					default:
						Stencil.localScale = new Vector3(Stencil.localScale.x, 310.87f, 1f);
						Stencil.localPosition = new Vector3(-11.7f, 270.1f, 1f);
						break;
				}
			}
			else
			{
				switch (visible)
				{
					case 1:
						Stencil.localScale = new Vector3(Stencil.localScale.x, 147f, 1f);
						Stencil.localPosition = new Vector3(Stencil.localPosition.x, 186.3f, 1f);
						break;
					case 2:
						Stencil.localScale = new Vector3(Stencil.localScale.x, 239f, 1f);
						Stencil.localPosition = new Vector3(Stencil.localPosition.x, 232, 1);
						break;
					case 3:
						Stencil.localScale = new Vector3(Stencil.localScale.x, 352.88f, 1f);
						Stencil.localPosition = new Vector3(Stencil.localPosition.x, 288.9f, 1f);
						break;
					default:
						Stencil.localScale = new Vector3(Stencil.localScale.x, 417.87f, 1f);
						Stencil.localPosition = new Vector3(Stencil.localPosition.x, 319f, 1f);
						break;
				} 
			} 
		} 

		// The curtain is active only below the row threshold (3 for a boss, 4 otherwise), and
		// WaitToActivateCurtain switches on its first child 0.1 s later.
		curtain.SetActive(isBoss ? visible < 3 : visible < 4);
		StartCoroutine(WaitToActivateCurtain());
	}

	private IEnumerator WaitToActivateCurtain()
	{
		yield return new WaitForSeconds(0.1f);
		curtain.transform.GetChild(0).gameObject.SetActive(true);
	}

	public override void InitBoard(GameObject boardPanel, Enums.eColor[] solution)
	{
		base.InitBoard(boardPanel, solution);
	}

	protected override void AddNewTries(Enums.eColor[] solution)
	{
		if (previousTry == null)
		{
			previousTry = new Enums.eColor[toGuess];
		}

		for (var i = 0; i < toGuess; i++)
		{
			previousTry[i] = _board.slots[i].color;
		}

		// At the fifth try (fourth for a boss) with enough visible rows, top padding is removed
		// and scrolling enabled; otherwise, once the list holds more rows than the threshold, the
		// oldest child is destroyed.
		if (coup == (isBoss ? 4 : 5) && visible >= (isBoss ? 3 : 4))
		{
			VerticalLayoutGroup layout = ScrollBehavior.Content().GetComponent<VerticalLayoutGroup>();
			layout.padding.top = 0;
			ScrollBehavior.Enable();
		} 
		else if (ScrollBehavior.Content().childCount > (isBoss ? 3 : 4))
		{
			Destroy(ScrollBehavior.Content().GetChild(0).gameObject);
		}

		ScrollBehavior.Anim(0f, coup);

		bool tuto = Globals.I.level.id <= 10 && !Globals.I.Custom && Globals.I.level.mode != Enums.eMode.Versus;
		// In easy or tutorial play, a slot matching the solution is marked fromHint and the others
		// are emptied; for example, guess A,B,C against A,C,C keeps slots 0 and 2 for the next
		// row.
		if (Globals.I.EasyMode || tuto)
		{
			for (var i = 0; i < solution.Length; i++)
			{
				if (_board.slots[i].color != solution[i])
				{
					_board.slots[i].color = Enums.eColor.Empty;
				}
				else {
				_board.slots[i].fromHint = true;
			}
		}
			for (var i = 0; i < solution.Length; i++)
			{
				if (_board.slots[i].fromHint)
				{
					_board.slots[i].color = solution[i];
				}
			}
		}
		else
		{
			// Outside those modes, only slots already marked fromHint are refilled from the
			// solution, and the rest go Empty.
			for (var i = 0; i < solution.Length; i++)
			{
				_board.slots[i].color = _board.slots[i].fromHint ? solution[i] : Enums.eColor.Empty;
			}
		}

	}

	public override Enums.eGameState GameLoop()
	{
		return base.GameLoop();
	}
}
