/*
 * Keeps two goal counts indexed by player 0 and 1 and redraws both labels every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchScore : MonoBehaviour
{
	public int[] Score { get; private set; }

	public Text FirstPlayerCount;
	public Text SecondPlayerCount;

	private void Awake()
	{
		Score = new int[2];
	}

	public void AddScore(int player)
	{
		Score[player]++;
	}

	private void Update()
	{
		FirstPlayerCount.text = Score[0].ToString();
		SecondPlayerCount.text = Score[1].ToString();
	}
}
