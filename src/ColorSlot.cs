/*
 * Holds one color, or Empty, for a board cell and draws it through a CatScript. It also keeps the
 * parent BoardScript's color_count in step with the number of non-empty slots. Set caches
 * components; the color setter and SetCatSize call it lazily if Start has not run yet. A click
 * reveals the hinted color, clears a filled slot, or fills an empty one with the selected palette
 * color. ColorButton drops also write color.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;

public class ColorSlot : MonoBehaviour, IPointerClickHandler
{
	private Enums.eColor _color;
	public Enums.eColor color
	{ 
		get { return _color; }
		set
		{
			var oldColor = _color;
			_color = value;
			if(_img == null)
				Set();
			transform.FindChild("CatHolder").gameObject.SetActive(_color != Enums.eColor.Empty);
			// The cell image is opaque only while the slot is empty, when the cat holder is
			// hidden.
			_img.GetComponent<Image>().color = new Color(1,1,1,_color == Enums.eColor.Empty ? 1 : 0);
			_img.color = _color;

			if(_bs != null)
			{
				// The count changes only when the slot crosses between empty and filled. Empty to
				// Red adds 1, Red to Blue adds nothing, and Red to Empty subtracts 1, clamped at
				// 0.
				if((oldColor == Enums.eColor.Empty) != (_color == Enums.eColor.Empty))
				{
					_bs.color_count += (value == Enums.eColor.Empty ? -1 : 1); 
					if(_bs.color_count < 0)
						_bs.color_count = 0;
				}
			}
		}
	}
	

	private CatScript _img;

	GameScript gs;

	private BoardScript _bs;

	private BoxCollider2D _coll;

	public int indice;

	public bool fromHint = false;

	void Start()
	{
		Set();
	}
		
	public void ToMask(bool m)
	{
		_img.ToMask = m;
	}

	public void SetCatSleeping(bool s)
	{
		_img.Sleeping = s;
	}
	/// <summary>
	/// 3 is treated as 4. For 4 to 7 the scale is 107 - 10n, so 5 gives 57, raised by half the
	/// scale. For 8 to 10 the position is left unchanged, and other values keep the current scale.
	/// divide then halves whatever scale results.
	/// </summary>
	public void SetCatSize(int n,bool divide = false)
	{
		if(_img == null)
			Set();
		if(n == 3)
			n = 4;
		var catHolder = _img.transform.FindChild("CatHolder");
		switch(n)
		{
		case 4 : 
		case 5 : 
		case 6:
		case 7:
				float scale = 107-n*10;
				catHolder.localScale = new Vector3(scale, scale, 1);
				catHolder.localPosition = new Vector3(0, scale / 2, 1);
				break;
		case 8 : 
				catHolder.localScale = new Vector3(33, 33, 1);
				break;
		case 9 : 
				catHolder.localScale = new Vector3(30, 30, 1);
				break;
		case 10 : 
				catHolder.localScale = new Vector3(27, 27, 1);
				break;
		}
		if (divide)
			catHolder.localScale = catHolder.localScale / 2;
	}
	public void Set()
	{
		
		_img = GetComponent<CatScript>();
		gs = FindObjectOfType<GameScript>();
		_bs = GetComponentInParent<BoardScript>();

		_coll = GetComponent<BoxCollider2D>();

		fromHint = false;
	}
	/// <summary>
	/// Copies sizeDelta into the collider. If the width is still below 1, it retries at the end of
	/// each frame until it is not.
	/// </summary>
	public void SetCollider()
	{
		RectTransform rctr = GetComponent< RectTransform >();
		_coll.size = new Vector2(rctr.sizeDelta.x, rctr.sizeDelta.y);
		if(_coll.size.x < 1)
		{
			StartCoroutine(WaitFrame());
		}
	}
	IEnumerator WaitFrame()
	{
		yield return new WaitForEndOfFrame();
		SetCollider();
		yield break;
	}


	/// <summary>
	/// Does nothing while the board is not interactable, or in level 1 before tutorial step 4. A
	/// pending hint request is used up by this one click.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if(_bs.interactable == false)
			return;
		if(Globals.I.level.id == 1 && gs.GetTutoStep() < 4)
			return;
		if(gs.hintAsk)
		{
			fromHint = true;
			color = gs.ColorAt(indice);
			gs.hintAsk = false;
		}
		else
		{
		
			if(color != Enums.eColor.Empty)
			{
				color = Enums.eColor.Empty;
				SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_cat_remove);
			}
			else
			{
				// An empty slot stays empty when no palette color is selected.
				if(gs.selectedColor != null)
					color = gs.selectedColor.color;
			}
					
		}
	}

	public bool IsInteractable()
	{
		return _bs.interactable;
	}

	public void ApplyColor(Enums.eColor c)
	{
		color = c;
	}

	/// <summary>
	/// After 1.5 seconds the rotation tween is stopped and the holder is reset to 180 degrees
	/// around Y.
	/// </summary>
	public void Wiggle()
	{
		transform.FindChild("CatHolder").GetComponent<TweenRotation>().PlayForward();
		StartCoroutine(StopWiggle());
	}

	IEnumerator StopWiggle()
	{
		yield return new WaitForSeconds(1.5f );
		transform.FindChild("CatHolder").GetComponent<TweenRotation>().Stop();
		transform.FindChild("CatHolder").localRotation = Quaternion.Euler(new Vector3(0,180,0));
		yield break;
	}
}
