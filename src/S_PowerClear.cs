/*
 * Moves a line-clear beam across the board in one of four directions by setting its rigidbody
 * velocity, rotates it to face that way, and watches for a fixed board edge. StartTravel must be
 * called once after spawning; it sets the direction that PowerClearTravel reads each frame. When
 * the edge is reached, the end animation plays and the velocity is scaled down by
 * endPointSpeedFactor.
 */
using UnityEngine;
using System.Collections;

public class S_PowerClear : MonoBehaviour
{
	private ClearDirection clearDir;

	public enum ClearDirection
	{
		Up,
		Down,
		Left,
		Right
	}

	/// <summary>
	/// Multiplier applied to the velocity on arrival; for example, 0.1 turns 32.8 units per second
	/// into 3.28.
	/// </summary>
	public float endPointSpeedFactor = 0.1f;
	public float travelSpeed = 32.8f;

	public void StartTravel(ClearDirection dir)
	{
		clearDir = dir;
		int angle;
		switch (clearDir) 
		{
		case ClearDirection.Right:
			GetComponent<Rigidbody2D>().velocity = new Vector2 (1 * travelSpeed, 0);
			angle = 0;
			break;
		case ClearDirection.Up:
			GetComponent<Rigidbody2D>().velocity = new Vector2 (0, 1 * travelSpeed);
			angle = 90;
			break;
		case ClearDirection.Left:
			GetComponent<Rigidbody2D>().velocity = new Vector2 (-1 * travelSpeed, 0);
			angle = 180;
			break;
		case ClearDirection.Down:
			GetComponent<Rigidbody2D>().velocity = new Vector2 (0, -1 * travelSpeed);
			angle = 270;
			break;
		default:
			Debug.Log ("Rotate angle does not exist");
			angle = -328;
			break;
		}
		// The rotation is added to the current rotation, so a beam spawned with identity rotation
		// ends up facing its travel direction.
		transform.Rotate (new Vector3 (0, 0, angle));
			
		StartCoroutine(PowerClearTravel (clearDir));
	}

	private IEnumerator PowerClearTravel(ClearDirection dir)
	{
		Vector3 endpoint = Vector3.zero;
		switch (clearDir) 
		{
		case ClearDirection.Right:
			endpoint = new Vector2 (4.5f, transform.position.y);
			break;
		case ClearDirection.Up:
			endpoint = new Vector2 (transform.position.x, 2.5f);
			break;
		case ClearDirection.Left:
			endpoint = new Vector2 (-5f, transform.position.y);
			break;
		case ClearDirection.Down:
			endpoint = new Vector2 (transform.position.x, -2.5f);
			break;
		default:
			Debug.Log ("Rotate angle does not exist");
			break;
		}
			
		bool travelDone = false;
		// Checks the edge once per frame: Right stops at x >= 4.5, Left at x <= -5, Up at y >= 2.5
		// and Down at y <= -2.5. A beam that is spawned already past its edge finishes on the
		// first check.
		while (true) 
		{
			switch (clearDir) 
			{
			case ClearDirection.Right:
				if (transform.position.x >= 4.5f) 
				{
					travelDone = true;
				}
				break;
			case ClearDirection.Up:
				if (transform.position.y >= 2.5f) 
				{
					travelDone = true;
				}
				break;
			case ClearDirection.Left:
				if (transform.position.x <= -5f) 
				{
					travelDone = true;
				}
				break;
			case ClearDirection.Down:
				if (transform.position.y <= -2.5f) 
				{
					travelDone = true;
				}
				break;
			default:
				Debug.Log ("Rotate angle does not exist");
				break;
			}
			if (!travelDone) 
			{
				yield return null;
			} else 
			{
				break;
			}
		}
			
		// The beam is not destroyed here; it keeps drifting at the reduced speed while the end
		// animation plays.
		GetComponent<Animator>().Play("ACl_Tile_PowerClearEnd");
		GetComponent<Rigidbody2D> ().velocity = GetComponent<Rigidbody2D> ().velocity * endPointSpeedFactor;
	}
}
