/*
 * Plays sound effects through three audio sources. Footsteps and voice each have their own source,
 * and every other effect shares sfx_src, so starting one cuts off whatever is playing there.
 * List-based effects pick a random clip, and a null or empty list plays nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxPlayer : MonoBehaviour
{
	public static SfxPlayer inst;

	public AudioSource sfx_src;
	public AudioSource vo_src;
	public AudioSource footstep_src;
	public AudioClip money_sfx;
	public AudioClip scroll_sfx;

	public List<AudioClip> typing_sfx;
	public List<AudioClip> typing_bad_sfx;
	public List<AudioClip> convo_done_sfx;
	public List<AudioClip> talk_sfx;
	public List<AudioClip> foot_sfx;
	public List<AudioClip> shuffle_sfx;

	// Start is called before the first frame update
	void Start()
    {
		// inst is set in Start, which runs after every Awake, so Awake code elsewhere can't reach
		// it yet.
		if (inst)
        {
			Destroy(this);
			return;
        }

		inst = this;
    }

	public void PlayMoneySfx()
    {
		sfx_src.clip = money_sfx;
		sfx_src.Play();
    }

	public void PlayScrollSfx()
	{
		sfx_src.clip = scroll_sfx;
		sfx_src.Play();
	}

	public void PlayTypingNoise()
	{
		if (typing_sfx == null || typing_sfx.Count == 0)
		{
			return;
		}

		// Integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
		// chosen.
		sfx_src.clip = typing_sfx[Random.Range(0, typing_sfx.Count)];
		sfx_src.Play();
	}

	public void PlayTypingFuckUpNoise()
	{
		if (typing_bad_sfx == null || typing_bad_sfx.Count == 0)
		{
			return;
		}

		sfx_src.clip = typing_bad_sfx[Random.Range(0, typing_bad_sfx.Count)];
		sfx_src.Play();
	}

	public void PlayConvoDoneSfx()
	{
		if (convo_done_sfx == null || convo_done_sfx.Count == 0)
		{
			return;
		}

		sfx_src.clip = convo_done_sfx[Random.Range(0, convo_done_sfx.Count)];
		sfx_src.Play();
	}

	public void PlayShuffleSfx()
	{
		if (shuffle_sfx == null || shuffle_sfx.Count == 0)
		{
			return;
		}

		sfx_src.clip = shuffle_sfx[Random.Range(0, shuffle_sfx.Count)];
		sfx_src.Play();
	}

	public void PlayTalkSfx()
	{
		if (talk_sfx ==  null || talk_sfx.Count == 0)
        {
			return;
        }

		// Voice clips have their own source, so they don't interrupt other effects.
		vo_src.clip = talk_sfx[Random.Range(0, talk_sfx.Count)];
		vo_src.Play();
	}

	public void PlayFootstep()
	{
		if (foot_sfx == null || foot_sfx.Count == 0)
		{
			return;
		}

		// Footsteps likewise use their own source.
		footstep_src.clip = foot_sfx[Random.Range(0, foot_sfx.Count)];
		footstep_src.Play();
	}
}
