/*
 * Shows one palette color through a CatScript and lets the player apply it either by clicking,
 * which makes it GameScript's selected color and calls ApplyColor, or by dragging a temporary
 * ColorSlot copy onto board slots. The three drag handlers share _dragged: OnBeginDrag creates it,
 * OnDrag moves it with the pointer, and OnEndDrag destroys it and colors every interactable
 * ColorSlot under the drop point. In level 1, while the tutorial step is below 3, only the sibling
 * at the current step's index responds. Nothing reacts to drags once gs.win is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;

public class ColorButton : MonoBehaviour, IPointerClickHandler , IBeginDragHandler , IDragHandler , IEndDragHandler
{
	private Enums.eColor _color;
	/// <summary>
	/// The setter fetches CatScript itself, so a color can be assigned before Start has run.
	/// </summary>
	public Enums.eColor color
	{ 
		get { return _color; }
		set
		{
			if(_img == null)
				_img = GetComponent<CatScript>();
			_color = value;
			_img.color = _color;
		}
	}
	public CatScript _img;

	public Image highlight;

	GameScript gs;

	GameObject _dragged;

	private bool _selected;
	/// <summary>
	/// Setting this also switches the highlight image on or off when one is assigned.
	/// </summary>
	public bool selected { get{ return _selected; } set{_selected = value; if(highlight != null) highlight.enabled = value; } }

	void Start()
	{
		_img = GetComponent<CatScript>();
		gs = FindObjectOfType<GameScript>();
		selected = false;
	}

	/// <summary>
	/// Scales the "CatHolder" child by f and picks its offset from the whole part of f. For
	/// example, f = 34.7 floors to 34 and gives (0, 18.9, -6). Sizes without a case are centered at
	/// zero.
	/// </summary>
	public void SetSize(float f)
	{
		_img.transform.FindChild("CatHolder").transform.localScale = new Vector3 (f,f,f);
		switch (Mathf.FloorToInt (f)) {
		case 41:
			_img.transform.FindChild("CatHolder").transform.localPosition = new Vector3 (0, 21, -6);
			break;
		case 34:
			_img.transform.FindChild("CatHolder").transform.localPosition = new Vector3 (0, 18.9f, -6);
			break;
		case 32:
			_img.transform.FindChild("CatHolder").transform.localPosition = new Vector3 (0, 16, -6);
			break;
		default:
			_img.transform.FindChild("CatHolder").transform.localPosition = Vector3.zero;
			break;
		}
	}


	/// <summary>
	/// Clears any click selection first, so a drag and a selected color are never active together.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
		if(gs.win)
			return;
		if(Globals.I.level.id == 1 && transform.parent.GetChild(gs.GetTutoStep()) != this.transform && gs.GetTutoStep() < 3)
			return;
		if(gs.selectedColor != null)
			gs.selectedColor.selected = false;
		gs.selectedColor = null;
		_dragged = Instantiate(gs.draggedPref);
		// Set runs before color so the copy's components are cached before its color setter uses
		// them.
		_dragged.GetComponent<ColorSlot>().Set();
		_dragged.GetComponent<ColorSlot>().color = this.color;
		_dragged.transform.SetParent(GameObject.Find("InGameProps").transform);
		_dragged.transform.localScale = Vector3.one;
		_dragged.transform.position = eventData.pressEventCamera.ScreenToWorldPoint( eventData.position );
		// Moves the copy and all its children onto the UI layer.
		SetLayerRecursive(_dragged,"UI" );

	}

	public void SetLayerRecursive(GameObject g, string l)
	{
		if (g == null)
			return;
		g.layer = LayerMask.NameToLayer(l);
		foreach (Transform tr in g.transform) {
			if(tr == null) 
				continue;
			SetLayerRecursive(tr.gameObject, l);
		
		}

	}

	/// <summary>
	/// Repeats OnBeginDrag's guards, because _dragged is not created in those cases.
	/// </summary>
	public void OnDrag(PointerEventData eventData)
	{
		if(gs.win)
			return;
		if(Globals.I.level.id == 1 && transform.parent.GetChild(gs.GetTutoStep()) != this.transform && gs.GetTutoStep() < 3)
			return;
		_dragged.transform.position =  eventData.pressEventCamera.ScreenToWorldPoint( eventData.position );
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if(gs.win)
			return;
		if(Globals.I.level.id == 1 && transform.parent.GetChild(gs.GetTutoStep()) != this.transform && gs.GetTutoStep() < 3)
		{
			DestroyImmediate(_dragged);
			return;
		}

		SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_cat_pose); 

		DestroyImmediate(_dragged);
		// A zero direction makes the raycast return every 2D collider at that point. Each
		// interactable ColorSlot hit takes this color, and CheckTuto runs once per slot.
		RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(eventData.position), Vector2.zero);
		foreach(RaycastHit2D hit in hits)
		{
			GameObject go =  hit.collider.gameObject;
			if(go.Equals(_dragged)==false)
			{
				if(go.GetComponent<ColorSlot>())
				{
					ColorSlot cs = go.GetComponent<ColorSlot>();
					if(cs.IsInteractable())
					{
						go.GetComponent<ColorSlot>().color = this.color;
						gs.CheckTuto();
					}

				}
			}
		}
	}
	/// <summary>
	/// Half a second later, colors interactable hovered ColorSlots in the same way, using the last
	/// pointer data from CustomStandAloneInputModule.
	/// </summary>
	IEnumerator PutColor()
	{
		yield return new WaitForSeconds(0.5f);
		PointerEventData pED = EventSystem.current.GetComponent<CustomStandAloneInputModule>().GetLastEventData();
		foreach(GameObject go in pED.hovered)
		{
			if(go.Equals(_dragged)==false)
			{
				if(go.GetComponent<ColorSlot>())
				{
					ColorSlot cs = go.GetComponent<ColorSlot>();
					if(cs.IsInteractable())
					{
						go.GetComponent<ColorSlot>().color = this.color;
						gs.CheckTuto();
					}

				}
			}



		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if(Globals.I.level.id == 1 && transform.parent.GetChild(gs.GetTutoStep()) != this.transform && gs.GetTutoStep() < 3)
			return;
		// The previous selection is cleared before the win check, so a click after winning still
		// removes its highlight.
		if(gs.selectedColor != null && gs.selectedColor != this)
			gs.selectedColor.selected = false;
		if(gs.win)
			return;
		gs.selectedColor = this;
		selected = true;
		SoundEventManager.I.Play(AudioCollection.I.sfx_ingame_cat_pose); 
		gs.ApplyColor(color);

	}


}
