/*
 * Singleton lookup from a language index to a font name, and to a Font loaded from Font/<name>.
 * Initialize builds the table, so it must run before either getter.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

public class FontManager : TMonoSingleton<FontManager> {

	private Dictionary<int, string> m_languageFontPack;


	public override void Initialize () {

		m_languageFontPack = new Dictionary <int, string>();

		m_languageFontPack.Add((int)Country.Language.English,	"NotoSans-Bold");
		m_languageFontPack.Add((int)Country.Language.Korean,	"08SeoulNamsanB");
		m_languageFontPack.Add((int)Country.Language.Spanish,	"NotoSans-Bold");
		// Both Chinese indices and Japanese share one font.
		m_languageFontPack.Add((int)Country.Language.Chinese0, "LondrinaSolid-Regular");
		m_languageFontPack.Add((int)Country.Language.Chinese1, "LondrinaSolid-Regular");
		m_languageFontPack.Add((int)Country.Language.Japanese,	"LondrinaSolid-Regular");			
		m_languageFontPack.Add((int)Country.Language.Thai, "NotoSansThai-Regular");
	}

	/// <summary>
	/// The indexer throws KeyNotFoundException for any index outside the seven Country.Language
	/// values.
	/// </summary>
	public string GetFontName(int language) {

		return m_languageFontPack[language];
	}

	public Font GetFont(int language) {
		string fontPath = "Font/" + GetFontName(language);
		return ResourceManager.Instance.Load<Font>(fontPath);
	}
	

}
