/*
 * Represents one grid cell's tile: its grid coordinates, its type, and the optional movable,
 * colored and clearable components on the same object. Mouse input is forwarded to the grid, which
 * decides presses, entries and releases, while the tile adds its own glow and hint animations. A
 * color-clear tile, once it runs its lightning, collects the other tiles of its color whose
 * clearable is not a color clearer and chains lightning starting from the nearest one. A static
 * list tracks unbreakable tiles so that makeUnbreakableBreakable can retype them all at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class S_Tile : MonoBehaviour
{
	private int x;
	private int y;

	//for Unbreakable Tiles
	private TileType type;
	/// <summary>
	/// Shared by all tiles; it is filled in Start and replaced with an empty list by
	/// makeUnbreakableBreakable.
	/// </summary>
	public static List<S_Tile> unbreakableTiles = new List<S_Tile>();
	//for Unbreakable Tiles

	[HideInInspector] public bool playerInv;
	[HideInInspector] public bool lightninged;

	public bool matchable = true;
	public bool pressable = true;

	public int value;

	public GameObject glowSprite;
	public GameObject tileSprite;

	public S_Tile_Clearable clearable;
	public C_Grid controllerGrid;

	private S_Tile_Movable movable;
	private S_Tile_Colored colored;

	//GenericTile information
	public GenericTileType genericType;
	//GenericTile information

	public event EventHandler OnTileCleared;

	public Action<S_Tile> OnTileDropEnd;

	#region struct
	/// <summary>
	/// The setters store a value only when a movable component exists, so fixed tiles keep the
	/// coordinates given to Init.
	/// </summary>
	public int XInfo
	{
		set
		{
			if(Movable())
				x = value;
		}
		get { return x; }
	}
	public int YInfo
	{
		set
		{
			if(Movable())
				y = value;
		}
		get { return y; }
	}
	public TileType TypeInfo
	{
		get { return type; }
	}
	public S_Tile_Movable MovableInfo
	{
		get { return movable; }
	}
	public S_Tile_Colored ColoredInfo
	{
		get { return colored; }
	}
	public S_Tile_Clearable ClearableInfo
	{
		get { return clearable; }
	}
	#endregion
		
	/// <summary>
	/// Components are cached in Awake, so they must already be on the prefab; Movable, Colored and
	/// Clearable report these cached references.
	/// </summary>
	private void Awake()
	{
		movable = GetComponent<S_Tile_Movable>();
		colored = GetComponent<S_Tile_Colored>();
		clearable = GetComponent<S_Tile_Clearable>();
	}

	private void Start()
	{
		// The type is read in Start rather than Awake, so a call to Init made right after
		// instantiation is already visible here.
		if(type == TileType.OBSTACLE_UNBREAKABLE)
			unbreakableTiles.Add(this);
	}

	/// <summary>
	/// Disables this tile's collider so it takes no more input, then scans every S_Tile in the
	/// scene for candidates. The tile's own cell is skipped by coordinate, and other color-clear
	/// tiles are excluded. The color is stored on the grid before the lightning starts.
	/// </summary>
	public void RunRabbit()
	{
		ColorType clearColor = GetComponent<S_Tile_Clearable_Color> ().Color;
		GameObject glow = Resources.Load<GameObject>("glow");
		glow = Instantiate (glow);

		GetComponent<BoxCollider2D> ().enabled = false;

		glow.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y, -1f);
		S_Tile[] tiles = GameObject.FindObjectsOfType<S_Tile> ();
		List<S_Tile> Tiles = new List<S_Tile> ();
		List<GameObject> Lines = new List<GameObject> ();
		for(int i = 0; i < tiles.Length; i++)
		{
			if (tiles [i].x == this.x && tiles [i].y == this.y) 
			{
				continue;
			}
			if (tiles [i].colored != null &&
				tiles [i].colored.color == clearColor && tiles[i].clearable.GetType() != typeof(S_Tile_Clearable_Color)) 
			{
				Tiles.Add (tiles [i]);
			}
		}
		controllerGrid.ColorClear = clearColor;
		FindClosestToGo (this.transform.position, Tiles);
	}

	/// <summary>
	/// Picks the candidate closest to CurrentPos; because of the &lt;= comparison, a later tile in
	/// the list wins a tie. With an empty list, the target stays this tile. The chosen tile is
	/// shaken, marked lightninged and removed from the list, and the remaining list goes to
	/// LightningController for the next hops.
	/// </summary>
	public void FindClosestToGo(Vector3 CurrentPos, List<S_Tile> allTile)
	{
		S_Tile FinalTile = this;
		Debug.Log ("ini = " + FinalTile.gameObject.name);

		if (allTile.Count > 0) 
		{
			FinalTile = allTile [0];
			for (int i = 0; i < allTile.Count; i++) {
				if (Vector3.Distance (allTile [i].transform.position, CurrentPos) <= 
					Vector3.Distance (FinalTile.transform.position, CurrentPos)) {
					FinalTile = allTile [i];
				}
			}
		}

		GameObject lightning = Instantiate (Resources.Load<GameObject> ("LightingGod"));
		lightning.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y, -2f);

		LeanTween.rotateAroundLocal (FinalTile.gameObject, Vector3.forward, 20, 0.2f).setEase (LeanTweenType.easeShake).setLoopClamp ().setRepeat (5);
		allTile.Remove (FinalTile.GetComponent<S_Tile> ());

		FinalTile.GetComponent<S_Tile> ().lightninged = true;
		lightning.GetComponent<LightningController> ().Initialize (new Vector3 (this.transform.position.x, this.transform.position.y, -1f), new Vector3 (FinalTile.transform.position.x, FinalTile.transform.position.y, -1f), allTile,null, controllerGrid);

		Vector3 pos2 = new Vector3 (FinalTile.transform.position.x, FinalTile.transform.position.y, -1f);

	}

	/// <summary>
	/// Ignored while the game is paused (timeScale 0). Only presses the grid accepts go further. A
	/// color-clear tile then clears itself unless the grid is filling. Other tiles show their glow,
	/// and normal tiles swap the root animator for the sprite animator.
	/// </summary>
	public void OnPlayerPressed()
	{
		if (Time.timeScale == 0) {
			return;
		}
		if (controllerGrid.PressedTile(this))
		{
			if (TypeInfo == TileType.CLEAR_COLOR)
			{
				if (!controllerGrid.IsFilling)
				{
					GetComponent<S_Tile_Clearable_Color>().Initialize(ColoredInfo.color);
					ClearableInfo.Clear();
				}	
			}
			else
			{
				//CHECK FOR GO
				if (glowSprite.GetComponent<SpriteRenderer> ().sprite != null) 
				{
					glowSprite.GetComponent<SpriteRenderer> ().enabled = true;
					GetComponentInChildren<SpriteRenderer> ().enabled = true;
					glowSprite.GetComponent<Animator> ().enabled = true;
				
				if (type == TileType.NORMAL) 
					{
						GetComponent<Animator> ().enabled = false;
						tileSprite.GetComponent<Animator> ().enabled = true;
					}
				}
				
			}
		}

	}

	/// <summary>
	/// Reverses the glow from OnPlayerPressed and resets the sprite's rotation, because its
	/// animator may have left it turned.
	/// </summary>
	public void OnPlayerStopPressing()
	{
		if (glowSprite.GetComponent<SpriteRenderer> ().sprite != null) 
		{
			glowSprite.GetComponent<SpriteRenderer> ().enabled = false;
			glowSprite.GetComponent<Animator> ().enabled = false;

			if (type == TileType.NORMAL) 
			{
				GetComponent<Animator> ().enabled = true;
				tileSprite.GetComponent<Animator> ().enabled = false;
				tileSprite.GetComponent<Transform>().transform.rotation = Quaternion.identity;
			}
		}
	}

	#region unity_standard_void OnMouse()
	private void OnMouseEnter()
	{
		controllerGrid.EnteredTile(this);
	}

	private void OnMouseDown()
	{
		OnPlayerPressed();
	}

	private void OnMouseUp()
	{
		OnPlayerStopPressing();
	}

	/// <summary>
	/// Unity calls this every frame while the mouse stays held after a press on this tile.
	/// </summary>
	private void OnMouseDrag()
	{
		controllerGrid.ReleasedTile();
	}
	#endregion

	public void Init(int _x, int _y, TileType _type, C_Grid controllerGrid)
	{
		x = _x;
		y = _y;
		type = _type;
		setGenericType (type);
		this.controllerGrid = controllerGrid;
	}

	/// <summary>
	/// Tiles hit by lightning request the effect with ColorType.ANY instead of their own color.
	/// </summary>
	public void OnTileClear()
	{
		if (OnTileCleared != null)
			OnTileCleared(this, null);

		if (!lightninged) 
		{
			controllerGrid.CreateTileClearEffect (this.transform.position, ColoredInfo.color);
		} else 
		{
			controllerGrid.CreateTileClearEffect (this.transform.position, ColorType.ANY);
		}
	}

	public void ShowTips()
	{
		// Enables the child tile's animator so it plays its hint motion; HideTips disables it and
		// resets the rotation.
		Animator tileAnimator = transform.FindChild ("tile").GetComponent<Animator> ();
		if (tileAnimator != null) 
		{
			tileAnimator.enabled = true;
		}
	}

	public void HideTips()
	{
		Animator tileAnimator = transform.FindChild ("tile").GetComponent<Animator> ();
		if (tileAnimator != null) 
		{
			tileAnimator.enabled = false;
			tileAnimator.transform.rotation = Quaternion.identity;
		}
	}

	#region struct check
	public bool Movable()
	{
		return movable != null;
	}

	public bool Colored()
	{
		return colored != null;
	}

	public bool Clearable()
	{
		return clearable != null;
	}
	#endregion

	#region unity_event OnDestroy()
	/// <summary>
	/// Removal depends on the tile having no clearable component. Removing a tile that is not in
	/// the list leaves the list unchanged.
	/// </summary>
	private void OnDestroy()
	{
		if(clearable == null)
			unbreakableTiles.Remove(this);
	}
	#endregion


	#region unbreakableTiles
	private void setType(TileType newType){
		type = newType;
		setGenericType (type);
	}

	/// <summary>
	/// Types other than those listed leave genericType unchanged, so obstacle types keep whatever
	/// value the field already held.
	/// </summary>
	private void setGenericType(TileType type){

		if (type == TileType.NORMAL) {
			genericType = GenericTileType.NORMAL_TILE;
		} else if (type == TileType.CLEAR_COLOR) {
			genericType = GenericTileType.RAINBOW_TILE;
		} else if (type == TileType.CLEAR_LINE_CROSS || type == TileType.CLEAR_LINE_VERTICAL || type == TileType.CLEAR_LINE_HORIZONTAL) {
			genericType = GenericTileType.POWER_TILE;
		}
	}
	/// <summary>
	/// Each listed tile is retyped as breakable, and the list is then replaced, so those tiles are
	/// no longer tracked.
	/// </summary>
	public static void makeUnbreakableBreakable(){
		for (int count = 0; count < unbreakableTiles.Count; count++) {
			unbreakableTiles [count].setType (TileType.OBSTACLE_BREAKABLE);
		}
		unbreakableTiles = new List<S_Tile> ();
		print ("ROARRRRR " + unbreakableTiles.Count);
	}
	#endregion
}
