/*
 * Groups event-name string constants into nested classes by area; each value is the nested class
 * name, a dot and the constant name, so names stay unique across groups.
 */
using UnityEngine;
using Framework.Common.Event;

namespace Framework.Common.Event
{
	/// <summary>
	/// Events has no members of its own; it only scopes the groups, so a name reads as
	/// Events.PhoneEvent.Vibrate.
	/// </summary>
	public class Events
	{
		/// <summary>
		/// Being const, these strings are copied into calling code at compile time, so changing a
		/// value needs every caller rebuilt.
		/// </summary>
		public class PanelEvent
		{
			public const string OnOpenPopUpPanel = "PanelEvent.OnOpenPopUpPanel";
			public const string OnOpenShopPanelWithScrollValue = "PanelEvent.OnOpenShopPanelWithScrollValue";
			public const string OnHorizontalScrollSnapGoToScreen = "PanelEvent.OnHorizontalScrollSnapGoToScreen";
			public const string OnSelectedToggleOffOtherToggles = "PanelEvent.OnSelectedToggleOffOtherToggles";
			public const string ResetShopPanelScrollPosition = "PanelEvent.ResetShopPanelScrollPosition";
			public const string CoreFlyingAnimationEnd = "PanelEvent.CoreFlyingAnimationEnd";
		}

		public class DeckPanelEvent
		{
			public const string DisableCollectionAndCurrentCardsButtons = "DeckPanelEvent.DisableCollectionAndCurrentCardsButtons";
			public const string OnSelectedPanel = "DeckPanelEvent.OnSelectedPanel";
			public const string MoveCardToCurrent = "DeckPanelEvent.MoveCardToCurrent";
			public const string CancelMoveCard = "DeckPanelEvent.CancelMoveCard";
		}

		public class PhoneEvent
		{
			public const string Vibrate = "PhoneEvent.Vibrate";
			public const string SetVibrationFlag = "PhoneEvent.SetVibrationFlag";
		}

		/// <summary>
		/// New constants in any group should keep the same Class.Member value pattern so they
		/// cannot collide with another group's names.
		/// </summary>
		public class TowerControllerPlayerEvent
		{
			public const string OnBattleCardPressed = "TowerControllerPlayerEvent.OnBattleCardPressed";
		}

		public class TutorialEvent
		{
			public const string OnNextStep = "TutorialEvent.OnNextStep";
			public const string OnUpdateDescription = "TutorialEvent.OnUpdateDescription";
			public const string OnIsDisplayOggly = "TutorialEvent.OnIsDisplayOggly";
			public const string OnChangeHandPosition = "TutorialEvent.OnChangeHandPosition";
			public const string OnSetAsLastSibling = "TutorialEvent.OnSetAsLastSibling";
			public const string OnBlockGlobalTouch = "TutorialEvent.OnBlockGlobalTouch";
			public const string OnClickButton = "TutorialEvent.OnClickButton";
			public const string OnRefreshS_ChestSlotData = "TutorialEvent.OnRefreshS_ChestSlotData";
			public const string OnRestoreUiState = "TutorialEvent.OnRestoreUiState";

			/// <summary>
			/// Set apart by a blank line but named by the same pattern as the other tutorial
			/// events.
			/// </summary>
			public const string OnCustomConfiguration = "TutorialEvent.OnCustomConfiguration";
		}
	}
}
