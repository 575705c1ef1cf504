/*
 * Event arguments carrying the tile being cleared, as raised by S_Tile_Clearable.Clear.
 */
using System;

public class TileInfo : EventArgs
{
	public S_Tile tile;

	public TileInfo(S_Tile tile)
	{
		this.tile = tile;
	}
}
