using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

using Newtonsoft.Json;

using BRIREVAN.Themes;

namespace BRIREVAN.Localization
{
    /// <summary>
    /// Keys that map to localized text.
    ///
    /// This list is dynamic. As new items are added to game, add strings here.
    ///
    /// Watch for consistency in organizing localization keys. Here, they
    /// are group in logical hundreds.
    ///
    /// In LocalizationManager, keys are converted to strings so that external
    /// language files can be used that are human readable.
    /// </summary>
    public enum LocalizationKey
    {
        // Unknown
        None = 000,

        // Reusable across scenes
        CheckboxSocialPlatformLoginGameCenter = 500,
		/// <summary>
		/// Every key has an explicit value, so member order does not matter. A new key needs an
		/// unused number in its group's range.
		/// </summary>
		CheckboxSocialPlatformLoginGooglePlayGames = 501,

		// Players by number
		Player1 = 502,
		/// <summary>
		/// The player keys continue the 500 block.
		/// </summary>
		Player2 = 503,

		// Help press by game controller
		HelpGuide = 504,

        // Level kind descriptions
        LevelKindDescriptionTutorial = 600,
        /// <summary>
        /// These keys run in a different order from the LevelKind values.
        /// </summary>
        LevelKindDescriptionCampaign = 601,
        LevelKindDescriptionDaily = 602,
        LevelKindDescriptionWorkshop = 603,
        /// <summary>
        /// Custom has no matching LevelKind member.
        /// </summary>
        LevelKindDescriptionCustom = 604,

		// Tips
		TipDefault = 3000,

		// Games
		SwipeToContinue = 4000,
        GameOver = 4001,
        LevelUp = 4002,
		LevelUpTargetScore = 4003,
		LevelUpPerfectGame = 4004,
		PleaseWaitXSeconds = 4005,
		CommandRecorderPlaybackMode = 4006,
		AchievementHiddenTitle = 4007,
		AchievementHiddenDescription = 4008,

		// By game
		LevelUpJugo = 5000,
		LevelUpHuman = 5001,

		// Poems
		PoemNotDiscoveredYet = 6000,

		// Hands
		NoHand = 10000,
		/// <summary>
		/// Hand keys are consecutive from 10000.
		/// </summary>
		Pair = 10001,
		TwoPair = 10002,
		ThreeOfAKind = 10003,
		Straight = 10004,
		Flush = 10005,
		FullHouse = 10006,
		FourOfAKind = 10007,
		StraightFlush = 10008,
		FiveOfAKind = 10009,
		RoyalFlush = 10010
	}
}
