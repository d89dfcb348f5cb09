/*
 * One row of a ranking list: it keeps rank, name and score, shows them as text, and turns on a
 * highlight background when the row is the player's. The serialized defaults show on Awake until
 * SetItem replaces them.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class RankingItem : MonoBehaviour
{
	[SerializeField]
	private Text rankText;

	[SerializeField]
	private Text nameText;

	[SerializeField]
	private Text scoreText;

	[SerializeField]
	private Image playerBg;

	[SerializeField]
	private int rank = 1;

	[SerializeField]
	private string planeName = "";

	[SerializeField]
	private int score = 100;

	private void Awake()
	{
		ApplyText();
	}

	public void SetItem(bool isPlayer, int rank, string name, int score)
	{
		this.rank = rank;
		this.planeName = name;
		this.score = score;
		playerBg.enabled = isPlayer;
		ApplyText();
	}

	private void ApplyText()
	{
		// Ranks 1 to 3 get st, nd or rd and every other rank gets a dot: 1st, 2nd, 3rd, 4., 11.
		rankText.text = rank + GetSuffix(rank);
		nameText.text = planeName.KeepShort(7);
		scoreText.text = score.ToString();
	}

	private static string GetSuffix(int rank)
	{
		if (rank == 1)
		{
			return "st";
		}
		if (rank == 2)
		{
			return "nd";
		}
		if (rank == 3)
		{
			return "rd";
		}
		return ".";
	}
}
