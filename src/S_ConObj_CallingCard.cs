/*
 * Places a called unit on the battlefield. Initialization loads the unit prefab for the card's
 * unit type and keeps it hidden under this object. It replaces the tower's previous consumable
 * instance, moves to the platform nearest this object and starts a hero beam. When the beam ends,
 * the unit moves onto that platform and is initialized, shown and set to decay, and this object
 * destroys itself.
 */
using UnityEngine;

public class S_ConObj_CallingCard : S_Consumable {

    S_HeroBeam _heroBeam;
    S_CallingUnit _unitInstance;
    CallingCardInitInfo _initInfo;

    S_BattlePlatform _targetPlatform;

    public override void InitializeConsumableObject(params object[] args) {
        // With no arguments nothing is created, and the beam callback is never hooked.
        if (args.Length > 0) {
            _initInfo = (CallingCardInitInfo) args[0];

            if (Locator.AudioManager != null) {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Teleport1);
            }

            _unitInstance = Instantiate(Resources.Load<GameObject>(
                D_AllStaticDatas.GetCallingUnitPrefabLoadPath(_initInfo.unitType))).GetComponent<S_CallingUnit>();

            _unitInstance.gameObject.SetActive(false);

            _unitInstance.transform.SetParent(transform, false);

            // The x component of the tower direction mirrors the beam's local offset so it faces
            // the correct side.
            Vector3 scaleVector = new Vector3(controllerTower.direction.x, 1, 1);

            // A tower holds one consumable instance at a time; any previous one is destroyed
            // before the new unit takes its place.
            if (controllerTower.consumableInstance != null) {
                Destroy(controllerTower.consumableInstance.gameObject);
            }

            controllerTower.consumableInstance = _unitInstance.gameObject;

            _targetPlatform = controllerTower.GetClosestPlatform(transform.position);

            transform.position = _targetPlatform.transform.position;

            _heroBeam = Instantiate(controllerTower.heroBeamPrefab, transform, false).GetComponent<S_HeroBeam>();
            _heroBeam.transform.position = _unitInstance.transform.position;
            _heroBeam.transform.localPosition = Vector3.Scale(_heroBeam.transform.localPosition, scaleVector);

            _heroBeam.Initialize(_unitInstance, new Vector3(0, 0, 0));

            _heroBeam.OnBeamEnd += OnCallingBeamEnd;
        }
    }

    public void OnCallingBeamEnd(S_TowerObject instance) {
        // The beam is detached first because destroying this object would also destroy its
        // children.
        _heroBeam.transform.SetParent(null);

        _unitInstance.transform.SetParent(_targetPlatform.transform, false);

        _unitInstance.InitializeCallingUnit(this.controllerTower, _initInfo.unitType);
        _unitInstance.gameObject.SetActive(true);
        _unitInstance.StartCoroutine(_unitInstance.Decay(_unitInstance.unitLifeTime));
        Destroy(this.gameObject);
    }
}
