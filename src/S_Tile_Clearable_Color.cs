/*
 * Color-clear tile that clears in two stages. The first Clear is allowed only when the grid is not
 * filling; it sets the grid's filling flag, starts the lightning chain and records this tile as
 * the active crystal. The next Clear performs the normal base clear. Initialize stores the color
 * and plays the matching animation state.
 */
using UnityEngine;

public class S_Tile_Clearable_Color : S_Tile_Clearable
{
	private bool activated;

	private ColorType color;

	public ColorType Color
	{
		get { return color; }
	}

	public void Initialize(ColorType color)
	{
		
		this.color = color;
		// Colors without a case, such as ANY, keep the stored color but play no animation state.
		switch (this.color) {
		case ColorType.RED:
			transform.FindChild ("tile").GetComponent<Animator>().Play("Red");
			break;
		case ColorType.GREEN:
			transform.FindChild ("tile").GetComponent<Animator>().Play("Green");
			break;
		case ColorType.BLUE:
			transform.FindChild ("tile").GetComponent<Animator>().Play("Blue");
			break;
		case ColorType.PURPLE:
			transform.FindChild ("tile").GetComponent<Animator>().Play("Purple");
			break;
		case ColorType.YELLOW:
			transform.FindChild ("tile").GetComponent<Animator>().Play("Yellow");
			break;
		}
	}

	public override void Clear()
	{
		if (!activated) 
		{
			if (tile.controllerGrid.IsFilling) 
			{
				return;
			}
			tile.controllerGrid.IsFilling = true;
			GetComponent<S_Tile> ().RunRabbit ();
			tile.controllerGrid.ActivedCrystal = tile;
			activated = true;

		} else 
		{
			base.Clear();
		}
	}
}
