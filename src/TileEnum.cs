/*
 * Collects what one tile-clearing pass removed: a count per color, whether anything was cleared,
 * and one position per color. Init resets everything before reuse, and the Add methods count
 * tiles. AddTilePosition and GetTilePosition store and fetch the first position seen for a color.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileClearInfo
{
    public ColorType color;
    public Vector2 pos;


    public TileClearInfo(ColorType color, Vector2 pos)
    {
        this.color = color;
        this.pos = pos;
    }
}

public class ClearedTiles : System.EventArgs
{
    public List<TileClearInfo> clearedPositions = new List<TileClearInfo>();
    /// <summary>
    /// False on a new instance until Init sets it; each color Add method sets it false again.
    /// </summary>
    public bool clean;
    public int blue;
    public int red;
    public int yellow;
    public int purple;
    public int green;

    public int TotalTileCount
    {
        get { return blue + red + yellow + purple + green; }
    }

    /// <summary>
    /// True when no color reached 3 tiles; blue 2 and red 2 give true, while blue 3 gives false.
    /// </summary>
    public bool EmptyCleared
    {
        get
        {
            if (blue < 3 && red < 3 && yellow < 3 && purple < 3 && green < 3)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public void Init()
    {
        blue = 0;
        red = 0;
        yellow = 0;
        purple = 0;
        green = 0;
        clearedPositions.Clear();
        clean = true;
    }

    public void AddBlue()
    {
        blue++;
        clean = false;
    }

    public void AddRed()
    {
        red++;
        clean = false;
    }

    public void AddYellow()
    {
        yellow++;
        clean = false;
    }

    public void AddPurple()
    {
        purple++;
        clean = false;
    }

    public void AddGreen()
    {
        green++;
        clean = false;
    }

    /// <summary>
    /// Keeps only the first position recorded for each color; later ones are ignored.
    /// </summary>
    public void AddTilePosition(TileClearInfo clearedTileInfo)
    {        
        foreach(TileClearInfo clearedTilesPos in clearedPositions)
        {
            if (clearedTilesPos.color == clearedTileInfo.color)
                return;
        }
        clearedPositions.Add(clearedTileInfo);
    }

    public Vector2 GetTilePosition(ColorType color)
    {

        foreach (TileClearInfo clearedTilesPos in clearedPositions)
        {            
            if (clearedTilesPos.color == color)
            {
                return clearedTilesPos.pos;
            }
        }
        // Vector2.zero is returned when the color has no entry.
        return Vector2.zero;

    }
}
