/*
 * Base tower controller. InitializeTowerControl binds it to a tower, copies the tower's id and
 * loads the shared settings from Resources. StartTowerControl is an empty hook for subclasses to
 * override.
 */
using UnityEngine;

public class C_TowerControl : MonoBehaviour {
	#region Initialize
		public void InitializeTowerControl(C_Tower controllerTower) {
			this.controllerTower = controllerTower;
			towerId = controllerTower.towerId;

			// Resources.Load returns null when no asset of this type exists at the path.
			towerControlSettings = Resources.Load<SO_TowerControlSettings>("21_ScriptableObjects/00_Global/TowerControlSettings");
		}

		public virtual void StartTowerControl() {

		}
    #endregion

    #region Parameters
        /// <summary>
        /// Maps each deck card to its hero id, in deck order.
        /// </summary>
        public HeroId[] GetHeroIdsFromDeck() {
			HeroId[] result = new HeroId[deck.cards.Length];
			int idx = 0;
			foreach(CardInfo card in deck.cards) {
				result[idx] = card.heroId;
				idx ++;
			}
			return result;
		}
    #endregion

    public bool overtime;

	public int towerId;

	public DeckInfo deck;

	public ConsumablesInfo consumableInfo;

	public C_Tower controllerTower;

	protected SO_TowerControlSettings towerControlSettings;
}
