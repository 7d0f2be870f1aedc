// Stand-in for I2 Localization (2.x API): one language source whose terms the host may fill; no language data is shipped, so a term without text reads as itself.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static List<LanguageSource> Sources;
		public static string CurrentLanguage { get; set; }

		static LocalizationManager()
		{
			Reset();
		}

		// Back to one empty source and English.
		public static void Reset()
		{
			Sources = new List<LanguageSource> { new LanguageSource() };
			CurrentLanguage = "English";
		}
	}

	public class LanguageSource : MonoBehaviour
	{
		public Dictionary<string, string> terms = new Dictionary<string, string>();

		public string GetTermTranslation(string term)
		{
			string text;
			return term != null && terms.TryGetValue(term, out text) ? text : term;
		}
	}

	public class Localize : MonoBehaviour
	{
		// Writes the term's text into the UILabel on this object; the secondary (font) term is not used.
		public void SetTerm(string primary, string secondary)
		{
			UILabel label = GetComponent<UILabel>();
			if (label != null) label.text = LocalizationManager.Sources[0].GetTermTranslation(primary);
		}
	}
}
