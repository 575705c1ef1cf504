// Stand-in for I2 Localization's Localize component: writes its term's translation into the Text
// on its GameObject when enabled, when the term is set and when the language changes.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string mTerm = string.Empty;
		public string mTermSecondary = string.Empty;

		void OnEnable()
		{
			OnLocalize();
		}

		public void SetTerm(string primary)
		{
			if (!string.IsNullOrEmpty(primary))
				mTerm = primary;
			OnLocalize();
		}

		/// <summary>The secondary term names a font in I2; it is kept but changes no text.</summary>
		public void SetTerm(string primary, string secondary)
		{
			if (!string.IsNullOrEmpty(secondary))
				mTermSecondary = secondary;
			SetTerm(primary);
		}

		/// <summary>An unknown term leaves the text as it is.</summary>
		public void OnLocalize()
		{
			if (string.IsNullOrEmpty(mTerm))
				return;
			string translation = LocalizationManager.GetTranslation(mTerm);
			var text = GetComponent<Text>();
			if (translation != null && text != null)
				text.text = translation;
		}
	}
}
