/*
 * Maps the device's system language to an integer language index, and maps an index back to a name
 * string. Both methods fall back to English (index 0) for anything not listed.
 */
using UnityEngine;

public class Country {

	// 0: English
	// 1: Korean
	// 2: Spanish
	// 3: ChineseSimple0
	// 4: ChineseSimple1
	// 5: Japanese
	// 6: Thai
	public enum Language : int {

		English = 0,
		Korean = 1,
		Spanish = 2,
		Chinese0 = 3,
		Chinese1 = 4,
		Japanese = 5,
		Thai = 6,

	}

	/// <summary>
	/// Only English, Japanese, Korean, Chinese and Thai are detected. Spanish and the second
	/// Chinese index (4) are never returned here, so a Spanish device gets 0.
	/// </summary>
	public static int GetSystemLanguage() {

		switch(Application.systemLanguage) {

		case SystemLanguage.English:
			return (int)Language.English;


		case SystemLanguage.Japanese:
			return (int)Language.Japanese;

		case SystemLanguage.Korean:
			return (int)Language.Korean;

		case SystemLanguage.Chinese:
			return (int)Language.Chinese0;

		case SystemLanguage.Thai:
			return (int)Language.Thai;


			
		default:
			return (int)Language.English;
		}
	}
	
	public static string GetLanguage(int languageNum) {

		switch (languageNum) {
			
		case (int)Language.English:
			return "English";
			
		case (int)Language.Korean:
			return "Korean";
			
		case (int)Language.Spanish:
			return "Spanish";
			
		case (int)Language.Chinese0:
			return "Chinese0";
			
		case (int)Language.Chinese1:
			return "Chinese1";
			
		case (int)Language.Japanese:
			return "Japanese";
			
		case (int)Language.Thai:
			return "Thai";

		default:
			return "English";
		}
	}
}
