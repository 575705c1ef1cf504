/*
 * Line-clear tile that, after the base clear, spawns beams and asks the grid to clear its row, its
 * column, or both. Init must set the grid before Clear runs. Each enabled direction spawns two
 * S_PowerClear beams that travel opposite ways. They start at the tile's position unless
 * targetTransform was changed from its Awake value.
 */
using UnityEngine;

public class S_Tile_Clearable_Line : S_Tile_Clearable
{
	private C_Grid _controllerGrid;

	public bool clearHorizontal;
	public Vector3 targetTransform;
    public bool clearVertical;

	public GameObject powerClearPrefab;

    protected override void Awake()
    {
        base.Awake();

		// Marker value compared in Clear; while targetTransform still holds it, the beams start at
		// this tile's position.
		targetTransform = new Vector3 (-328, -328, 328);
    }

    public void Init(C_Grid controllerGrid)
    {
        _controllerGrid = controllerGrid;
    }

    public override void Clear()
    {
        // Destroy in the base coroutine takes effect in a later frame, so tile.YInfo and
        // tile.XInfo are still readable below.
        base.Clear();

		if (clearHorizontal)
		{
			S_PowerClear temp;
			if (targetTransform == new Vector3 (-328, -328, 328))
			{
				temp = Instantiate (powerClearPrefab, transform.position, Quaternion.identity).GetComponent<S_PowerClear> ();
			} else 
			{
				temp = Instantiate (powerClearPrefab, targetTransform, Quaternion.identity).GetComponent<S_PowerClear> ();
			}
			temp.StartTravel (S_PowerClear.ClearDirection.Right);
			if (targetTransform == new Vector3 (-328, -328, 328))
			{
				temp = Instantiate (powerClearPrefab, transform.position, Quaternion.identity).GetComponent<S_PowerClear> ();
			} else 
			{
				temp = Instantiate (powerClearPrefab, targetTransform, Quaternion.identity).GetComponent<S_PowerClear> ();
			}
			temp.StartTravel (S_PowerClear.ClearDirection.Left);
            // The row clear uses the tile's y coordinate. A tile with both flags set clears the
            // row first and then the column.
            _controllerGrid.ClearHorizontal(tile.YInfo);
		}

        if (clearVertical)
		{
			S_PowerClear temp;
			if (targetTransform == new Vector3 (-328, -328, 328))
			{
				temp = Instantiate (powerClearPrefab, transform.position, Quaternion.identity).GetComponent<S_PowerClear> ();
			} else 
			{
				temp = Instantiate (powerClearPrefab, targetTransform, Quaternion.identity).GetComponent<S_PowerClear> ();
			}
			temp.StartTravel (S_PowerClear.ClearDirection.Up);
			if (targetTransform == new Vector3 (-328, -328, 328))
			{
				temp = Instantiate (powerClearPrefab, transform.position, Quaternion.identity).GetComponent<S_PowerClear> ();
			} else 
			{
				temp = Instantiate (powerClearPrefab, targetTransform, Quaternion.identity).GetComponent<S_PowerClear> ();
			}
			temp.StartTravel (S_PowerClear.ClearDirection.Down);
            // The column clear uses the tile's x coordinate.
            _controllerGrid.ClearVertical(tile.XInfo);
		}
    }
}
