/*
 * Shows one badge per registered achievement handler. Enabling the screen rebuilds the badges
 * under badgePanel from the achievement manager, and disabling destroys them. Resetting
 * achievements rebuilds the badges so they show the cleared state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BRIREVAN.UI;
using BRIREVAN.Achievements;

namespace BRIREVAN.Screens
{
	public class AchievementsScreen : BRIREVAN.UI.Screen
	{
		/// <summary>
		/// The prefab used to display an achievement.
		/// </summary>
		public GameObject badgePrefab;

		/// <summary>
		/// The badge panel in which Achievement badges are displayed.
		/// </summary>
		public GameObject badgePanel;

		protected override void OnEnable()
		{
			base.OnEnable ();
			AssignBadges ();
		}

		protected override void OnDisable()
		{
			base.OnDisable ();
			RemoveBadges ();
		}

		public void OnReset()
		{
			Achievements.ResetAchievements ();
			AssignBadges ();
		}

		private void RemoveBadges()
		{
			var children = transform.GetComponentsInChildren<AchievementBadge>(true);
			foreach (var child in children) 
			{
				// DestroyImmediate removes the old badges within the same frame, so a rebuild
				// straight afterwards never shows old and new badges together.
				DestroyImmediate (child.gameObject);
			}
		}

		private void AssignBadges()
		{
			RemoveBadges ();
			var list = new List<AchievementHandler>();
			foreach (var handler in Achievements.achievementHandlers.Values) {
				list.Add (handler);
			}

			foreach (var achievement in list) {
				var child = Instantiate(badgePrefab);
				var script = child.GetComponent<AchievementBadge>();
				script.transform.SetParent(badgePanel.transform);
				// Resets the scale after reparenting, because SetParent keeps the world scale and
				// a scaled panel would otherwise resize the badge.
				script.transform.localScale = Vector3.one;
				script.AchievementHandler = achievement;
			}
		}
	}
}
