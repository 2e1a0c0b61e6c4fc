/*
 * Translates achievement identifiers used on iOS into the matching Android identifiers and
 * forwards each achievement submission to the native bridge for whichever platform is running.
 * InitAchievementList fills a static table, and SubmitAchievement reads from it. The table
 * therefore has to be built before any submission is made on Android. On iOS the identifier is
 * passed through unchanged and the table is never read. On every other platform, including the
 * editor, the call does nothing. Callers such as Debris pass the iOS-style identifier and a
 * progress string, and this class decides what is sent.
 */
using UnityEngine;
using System.Collections;

public class AchievementsiOSToAndroidMap : MonoBehaviour {

	/// <summary>
	/// Static, so a single table is shared by every instance and scene. It stays null until
	/// InitAchievementList runs. Keys are iOS identifiers and values are Android identifier names.
	/// </summary>
	static Hashtable achievementToAndroidMap;

	public static void InitAchievementList()
	{
		// A new table is created on every call, so calling this again replaces the old mapping.
		// Reusing the old table would make Hashtable.Add throw on the repeated keys below.
		achievementToAndroidMap = new Hashtable ();

		// Each entry pairs one iOS identifier with its Android counterpart. A new achievement
		// needs its pair added here with a key not already present, because Add throws
		// ArgumentException on a duplicate key.
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_enteredcapsule", "ACHIEVEMENT_ID_ENTEREDCAPSULE");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_dodged5meteorite", "ACHIEVEMENT_ID_DODGED5METEORITE");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metspacepixelalien", "ACHIEVEMENT_ID_METSPACEPIXELALIEN");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metdeadbountyhunter", "ACHIEVEMENT_ID_METDEADBOUNTYHUNTER");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metmetroidalien", "ACHIEVEMENT_ID_METMETROIDALIEN");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metskeletalalien", "ACHIEVEMENT_ID_METSKELETALALIEN");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metbrokenspaceracer", "ACHIEVEMENT_ID_METBROKENSPACERACER");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metderelictminingship", "ACHIEVEMENT_ID_METDERELICTMININGSHIP");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metmysterioushand", "ACHIEVEMENT_ID_METMYSTERIOUSHAND");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_mettelephonebooth", "ACHIEVEMENT_ID_METTELEPHONEBOOTH");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metdestroyedbattlerobot", "ACHIEVEMENT_ID_METDESTROYEDBATTLEROBOT");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metmangledspacerobot", "ACHIEVEMENT_ID_METMANGLEDSPACEROBOT");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metmassivehuntingrobot", "ACHIEVEMENT_ID_METMASSIVEHUNTINGROBOT");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metsilentdatacore", "ACHIEVEMENT_ID_METSILENTDATACORE");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metdestroyedwarship", "ACHIEVEMENT_ID_METDESTROYEDWARSHIP");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metmutilatedalien", "ACHIEVEMENT_ID_METMUTILATEDALIEN");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metdamagedspacefighter", "ACHIEVEMENT_ID_METDAMAGEDSPACEFIGHTER");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metinsectalien", "ACHIEVEMENT_ID_METINSECTALIEN");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metidemolishedcruiser", "ACHIEVEMENT_ID_METIDEMOLISHEDCRUISER");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metsmugglingvessel", "ACHIEVEMENT_ID_METSMUGGLINGVESSEL");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_metdivaastronaut", "ACHIEVEMENT_ID_METDIVAASTRONAUT");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_hellmode100secs", "ACHIEVEMENT_ID_HELLMODE100SECS");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_survived100secsnormalmode", "ACHIEVEMENT_ID_SURVIVED100SECSNORMALMODE");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_hellmode500secs", "ACHIEVEMENT_ID_HELLMODE500SECS");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_survived500secsnormalmode", "ACHIEVEMENT_ID_SURVIVED500SECSNORMALMODE");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_hellmode1000secs", "ACHIEVEMENT_ID_HELLMODE1000SECS");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_survived1000secsnormalmode", "ACHIEVEMENT_ID_SURVIVED1000SECSNORMALMODE");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_hellmode5000secs", "ACHIEVEMENT_ID_HELLMODE5000SECS");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_survived5000secsnormalmode", "ACHIEVEMENT_ID_SURVIVED5000SECSNORMALMODE");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_survived10000secsnormalmode", "ACHIEVEMENT_ID_SURVIVED10000SECSNORMALMODE");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_unlockedhellmode", "ACHIEVEMENT_ID_UNLOCKEDHELLMODE");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_bought20moonrox", "ACHIEVEMENT_ID_BOUGHT20MOONROX");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_bought100moonrox", "ACHIEVEMENT_ID_BOUGHT100MOONROX");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_bought999moonrox", "ACHIEVEMENT_ID_BOUGHT999MOONROX");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_bought10000moonrox", "");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_felltoearth", "ACHIEVEMENT_ID_FELLTOEARTH");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_died50times", "ACHIEVEMENT_ID_DIED50TIMES");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_usedextinguisher150times", "ACHIEVEMENT_ID_USEDEXTINGUISHER150TIMES");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_grabbedmoonrox", "ACHIEVEMENT_ID_GRABBEDMOONROX");
		achievementToAndroidMap.Add ("com.lanverel.ohmygravity.omg_collected50moonrox", "ACHIEVEMENT_ID_COLLECTED50MOONROX");
	}
	/// <summary>
	/// iosAID must be the iOS identifier even on Android, since it is the lookup key. complete is
	/// passed through untouched on both platforms, and every call in Debris sends "100".
	/// </summary>
	public static void SubmitAchievement(string iosAID, string complete)
	{
		// The platform is checked at run time, so the same call sites work in both mobile builds.
		// Any other runtime falls through both branches and submits nothing.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
		
				NativeCodeBridge.SubmitAchievement(iosAID, complete);
		}
		else if(Application.platform == RuntimePlatform.Android) {

			// Hashtable's indexer returns object, hence the cast. An identifier absent from the
			// table comes back as null and is passed on as null.
			NativeCodeBridge.SubmitAchievement((string)achievementToAndroidMap[iosAID], complete);
		}
	}
}
