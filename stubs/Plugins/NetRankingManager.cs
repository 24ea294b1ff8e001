// Stand-in for the game's ranking server and its client: it hands out player ids and keeps the
// submitted records in memory, ranked best first; each request is answered at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NetRankingManager
{
	public class RankingResponse
	{
		public enum Result { Success, Failure }
		public Result result;
		/// <summary>The id, or the rank, on Success; an error message on Failure.</summary>
		public string response;
	}

	public delegate void RankingDelegate(RankingResponse res);

	/// <summary>The ranking page; {0} is the difficulty. Set RANKING_URL to point it elsewhere.</summary>
	public static string rankingPageUrl = Environment.GetEnvironmentVariable("RANKING_URL") ?? "http://localhost/ranking?difficulty={0}";

	static readonly Dictionary<int, List<KeyValuePair<string, int>>> _records = new Dictionary<int, List<KeyValuePair<string, int>>>();
	static readonly Dictionary<string, string> _names = new Dictionary<string, string>();
	static int _lastId;
	static string _id = string.Empty;

	/// <summary>Asks the server for a new player id.</summary>
	public static void GetID(RankingDelegate callback)
	{
		_id = (++_lastId).ToString("D8");
		Debug.Log("Ranking: new id " + _id);
		callback(new RankingResponse { result = RankingResponse.Result.Success, response = _id });
	}

	public static void SetID(string id) { _id = id; }

	/// <summary>Keeps the player's best score for the difficulty and answers its rank (1 is best).</summary>
	public static void SendScore(int difficulty, string playerName, int score, RankingDelegate callback)
	{
		if (string.IsNullOrEmpty(_id)) {
			callback(new RankingResponse { result = RankingResponse.Result.Failure, response = "no player id" });
			return;
		}
		List<KeyValuePair<string, int>> list;
		if (!_records.TryGetValue(difficulty, out list)) _records[difficulty] = list = new List<KeyValuePair<string, int>>();
		int old = list.FindIndex(r => r.Key == _id);
		if (old < 0 || list[old].Value < score) {
			if (old >= 0) list.RemoveAt(old);
			list.Add(new KeyValuePair<string, int>(_id, score));
			list.Sort((a, b) => b.Value.CompareTo(a.Value));
		}
		_names[_id] = playerName;
		int rank = list.FindIndex(r => r.Key == _id) + 1;
		Debug.Log("Ranking: " + playerName + " " + score + " on difficulty " + difficulty + ", rank " + rank);
		callback(new RankingResponse { result = RankingResponse.Result.Success, response = rank.ToString() });
	}
}
