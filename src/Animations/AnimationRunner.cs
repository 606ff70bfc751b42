using System.Collections;
using System.Collections.Generic;
using BRIREVAN.Events;
using UnityEngine;

namespace BRIREVAN.Animations
{
	/// <summary>
	/// Animation runner.
	/// </summary>
	public class AnimationRunner : MonoBehaviour
	{
		private static AnimationRunner instance;
		

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static AnimationRunner Instance
		{
			get
			{
				// look for the existing runner
				if (instance == null)
				{
					// This is found lazily. If no runner is in the scene it stays null, and
					// Parallel throws when starting the coroutine.
					instance = (AnimationRunner)FindObjectOfType(typeof(AnimationRunner));
				}

				return instance;
			}
		}
	}


	/// <summary>
	/// Runner info.
	/// </summary>
	public class RunnerInfo
	{
		/// <summary>
		/// Number of running coroutines in the group.
		/// </summary>
		public int count;

		/// <summary>
		/// The runners.
		/// </summary>
		public static Dictionary<string, RunnerInfo> runners = new Dictionary<string, RunnerInfo>();
	}


	/// <summary>
	/// Animation runner extension.
	/// </summary>
	public static class AnimationRunnerExtension
	{
		/// <summary>
		/// Parallel the specified coroutine and group.
		/// </summary>
		/// <param name="coroutine">Coroutine.</param>
		/// <param name="group">Group.</param>
		public static RunnerInfo Parallel(this IEnumerator coroutine, string group = "default")
		{
			// create group if not exist
			if (RunnerInfo.runners.ContainsKey(group) == false)
			{
				// Groups are created on demand and never removed. The dictionary is static, so
				// counts carry over between scenes.
				RunnerInfo.runners[group] = new RunnerInfo();
			}

			// get the runner info
			RunnerInfo ri = RunnerInfo.runners[group];

			// The count rises before the coroutine starts, so polling callers see the group busy.
			// If the runner stops its coroutines or is disabled, the decrement never runs and the
			// count stays raised.
			ri.count++;
			AnimationRunner.Instance.StartCoroutine(DoParallel(coroutine, ri));

			// All callers of one group share this instance. For example, two Parallel calls on
			// "default" leave count at 2 until both end.
			return ri;
		}


		/// <summary>
		/// Runs the coroutine and decrements the group count when done.
		/// </summary>
		/// <returns>The parallel.</returns>
		/// <param name="coroutine">Coroutine.</param>
		/// <param name="ri">Ri.</param>
		private static IEnumerator DoParallel(IEnumerator coroutine, RunnerInfo ri)
		{
			// execute coroutine first
			yield return AnimationRunner.Instance.StartCoroutine(coroutine);
			ri.count--;
		}
	}
}
