/*
 * Shows the saved or held point total as text, counting the shown number toward the real one each
 * frame instead of jumping.
 */
using UnityEngine;
using TMPro;

public enum ScoreType
{
	Saved,
	Held
}

public class ScoreCounter : MonoBehaviour
{
	public ScoreType type;

	int displayed_score = 0;

	TextMeshProUGUI text;

	void Awake()
	{
		text = GetComponent<TextMeshProUGUI>();

		displayed_score = GetScore();
	}

	void OnEnable()
	{
		displayed_score = GetScore();
	}

	int GetScore()
	{
		switch (type)
		{
			default:
				return 0;
			case ScoreType.Saved:
				return Player.inst.self_care_pts;
			case ScoreType.Held:
				return Player.inst.self_care_pts_held;
		}
	}

	/// <summary>
	/// Rounds toward b, so the number moves at least 1 per frame when t is above zero: going from 0
	/// to 5 with t 0.16 gives 0.8, which rounds up to 1.
	/// </summary>
	int IntLerp(int a, int b, float t)
	{
		t = Mathf.Min(t, 1.0f);

		float deltaValue = (b - a) * t;

		if (b >= a)
		{
			return Mathf.CeilToInt(a + deltaValue);
		}

		return Mathf.FloorToInt(a + deltaValue);
	}

	void Update()
	{
		int score = GetScore();

		displayed_score = IntLerp(displayed_score, score, Time.deltaTime * 10.0f);

		text.text = "" + displayed_score;
	}
}
