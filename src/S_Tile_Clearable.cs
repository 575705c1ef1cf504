/*
 * Base clear behavior for tiles. Clear raises OnTileCleared with the tile, marks the tile as
 * clearing, and starts a coroutine that plays the clear sound and animation and then destroys the
 * tile object. Subclasses override Clear to add effects or to delay clearing, and they call this
 * base version to finish.
 */
using UnityEngine;
using System.Collections;
using System;

public class S_Tile_Clearable : MonoBehaviour
{
	private bool isClearing;
	protected S_Tile tile;

	public AnimationClip clearAnimation;
	public AudioSource audioSource;

	public event EventHandler<TileInfo> OnTileCleared;

	protected virtual void Awake()
	{
		tile = GetComponent<S_Tile>();
		audioSource = GetComponent<AudioSource>();
	}

	public bool IsClearing
	{
		get { return isClearing; }
	}
		
	public virtual void Clear()
	{
		if (OnTileCleared != null)
			OnTileCleared(this, new TileInfo(tile));

		// Set after the event fires, so handlers still see IsClearing as false.
		isClearing = true;
		StartCoroutine(ClearCoroutine());
	}

	private IEnumerator ClearCoroutine()
	{
		Animator animator = GetComponent<Animator>();
		// animator is optional; a tile without an Animator is destroyed in the else branch below.
		if (animator)
			animator.enabled = true;
		if (Locator.AudioManager != null)
		{
			Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Tile_Move);
		}
		SpriteRenderer sr = tile.GetComponentInChildren<SpriteRenderer> ();
		// Raises the sprite one sorting step so the clearing tile draws above its neighbors during
		// the animation.
		sr.sortingOrder = sr.sortingOrder + 1;

		if (animator)
		{
			GetComponentInChildren<SpriteRenderer>().enabled = true;
			animator.Play(clearAnimation.name);
			// The object is destroyed only after the clip's full length has passed.
			yield return new WaitForSeconds(clearAnimation.length);

			Destroy(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	private void AudioOffset()
	{
		audioSource.pitch *= UnityEngine.Random.Range(0.7f, 1.3f);
		audioSource.Play();
	}
}
