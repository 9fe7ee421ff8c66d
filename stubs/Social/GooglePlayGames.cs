// Stand-in for Google Play Games services (GooglePlayGames), a sign-in service: plain. Sign-in succeeds as a local
// player; scores, achievements and events are kept in memory and written to the log; the "show" calls log what is kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		readonly Dictionary<string, long> m_scores = new Dictionary<string, long>();
		readonly Dictionary<string, double> m_achievements = new Dictionary<string, double>();
		readonly Dictionary<string, int> m_steps = new Dictionary<string, int>();
		readonly Dictionary<string, uint> m_events = new Dictionary<string, uint>();
		bool m_authenticated;

		public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate()
		{
			// Replaces Instance with a fresh platform, dropping kept scores and sign-in; the
			// plugin's Activate keeps its single instance and makes it Social.Active.
			Instance = new PlayGamesPlatform();
			return Instance;
		}

		public bool IsAuthenticated() => m_authenticated;

		public void Authenticate(Action<bool> p_callback)
		{
			m_authenticated = true;
			Debug.Log("GooglePlayGames: signed in as the local player");
			p_callback?.Invoke(true);
		}

		public void ReportScore(long p_score, string p_board, Action<bool> p_callback)
		{
			// Overwrites with the latest score even when it is lower; a Play Games leaderboard
			// keeps the player's best.
			m_scores[p_board] = p_score;
			Debug.Log("GooglePlayGames: score " + p_score + " to " + p_board);
			p_callback?.Invoke(m_authenticated);
		}

		// 100 unlocks the achievement, 0 reveals it
		public void ReportProgress(string p_achievement, double p_progress, Action<bool> p_callback)
		{
			m_achievements[p_achievement] = Math.Max(p_progress, m_achievements.GetValueOrDefault(p_achievement));
			Debug.Log("GooglePlayGames: achievement " + p_achievement + " at " + p_progress + "%");
			p_callback?.Invoke(m_authenticated);
		}

		public void IncrementAchievement(string p_achievement, int p_steps, Action<bool> p_callback)
		{
			m_steps[p_achievement] = m_steps.GetValueOrDefault(p_achievement) + p_steps;
			Debug.Log("GooglePlayGames: achievement " + p_achievement + " +" + p_steps + " = " + m_steps[p_achievement]);
			p_callback?.Invoke(m_authenticated);
		}

		public void IncrementEvent(string p_event, uint p_count)
		{
			m_events[p_event] = m_events.GetValueOrDefault(p_event) + p_count;
			Debug.Log("GooglePlayGames: event " + p_event + " = " + m_events[p_event]);
		}

		public void ShowLeaderboardUI() =>
			Debug.Log("GooglePlayGames leaderboard: " + string.Join(", ", m_scores.Select(s => s.Key + " " + s.Value)));

		public void ShowAchievementsUI() =>
			Debug.Log("GooglePlayGames achievements: " + string.Join(", ", m_achievements.Select(a => a.Key + " " + a.Value + "%")
				.Concat(m_steps.Select(s => s.Key + " " + s.Value + " steps"))));
	}
}
