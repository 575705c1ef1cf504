/*
 * Holds the purchasable product list as an asset, which IAPManager reads when Initialize runs.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "IAPInfo")]
public class IAPInfo : ScriptableObject 
{
    [SerializeField]
    private IAPData[] iapDatas = default;

    public IAPData[] IAPDatas{
        get{
            return iapDatas;
        }
    }
}
