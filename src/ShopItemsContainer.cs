/*
 * Sets up a shop section. Initialize applies the localized header term and, when given an extra
 * info object, reparents it under extraInfoPos at its local origin; GetSpawnItemPos exposes the
 * item spawn transform.
 */
using UnityEngine;
using I2.Loc;

public class ShopItemsContainer : MonoBehaviour
{
	[SerializeField]
	private Transform spawnItemPos;

	[SerializeField]
	private Localize headerLoc;

	[SerializeField]
	private Transform extraInfoPos;

	public void Initialize(string locHeadTerm, GameObject extraInfo = null){
		if(extraInfo != null){
			extraInfo.transform.SetParent (extraInfoPos);
			extraInfo.transform.localPosition = Vector3.zero;
		}

		headerLoc.SetTerm (locHeadTerm, null);
	}

	public Transform GetSpawnItemPos(){
		return spawnItemPos;
	}
}
