/*
 * Common base for tower-owned objects: towerId separates the sides, and towerObjectType drives hit
 * dispatch.
 */
using UnityEngine;

public class S_TowerObject : MonoBehaviour {
	public int towerId;

	public ControlPanelType controlType;
	public TowerObjectType towerObjectType;

	public C_Tower controllerTower;
}
