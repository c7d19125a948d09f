/*
 * Switches groups of scene objects on and off as the player moves between home, upstairs and
 * outside. home_alpha ramps toward 1 at home and toward 0 away, at one unit per second, and the
 * lists are only re-evaluated on frames where it changed. SkipTransition snaps it to the end value
 * instead. Home objects stay on while alpha is above 0 and outside objects while it is below 1, so
 * both groups show during a ramp.
 */
using System.Collections.Generic;
using UnityEngine;

public enum EnableCondition
{
    Sitting,
    Sleeping,
    NotElsewhere,
    Hat
}

public class WorldFader : MonoBehaviour
{
    float home_alpha = 1.0f;
    float prev_alpha = 1.0f;

	public List<GameObject> only_at_home;
    public List<GameObject> only_upstairs;
	public List<GameObject> only_outside;

	bool skip_transition = false;

	int fade_param;

    void Start()
    {
		fade_param = Shader.PropertyToID("_FadeAmount");
	}

	public void SkipTransition()
    {
        skip_transition = true;
    }

	private void Update()
    {
        home_alpha = Mathf.Clamp01(prev_alpha + Time.deltaTime * (Player.inst.at_home ? 1 : -1));

        if (skip_transition)
        {
            home_alpha = Player.inst.at_home ? 1.0f : 0.0f;
            // Setting prev_alpha one higher guarantees a mismatch, which forces the lists to be
            // rechecked this frame even when alpha hasn't moved.
            prev_alpha = home_alpha + 1.0f;

            skip_transition = false;
        }

        if (home_alpha != prev_alpha)
        {
            if (only_at_home != null)
            {
                for (int i = 0; i < only_at_home.Count; i++)
                {
                    if (home_alpha > 0.0f && !only_at_home[i].activeSelf)
                    {
                        MustBeBought b = only_at_home[i].GetComponent<MustBeBought>();

                        // Objects with MustBeBought turn on only when CanBeActivated allows it;
                        // others turn on unconditionally.
                        if (b == null || b.CanBeActivated())
                        {
                            only_at_home[i].SetActive(true);
                        }
                    }
                    else if (home_alpha == 0.0f && only_at_home[i].activeSelf)
                    {
                        only_at_home[i].SetActive(false);
                    }
                }
            }

			if (only_upstairs != null)
			{
				// Upstairs objects follow IsUpstairs, which is false whenever the player is away
				// from home.
				bool upstairs = Player.inst.IsUpstairs();

				for (int i = 0; i < only_upstairs.Count; i++)
				{
					if (upstairs && !only_upstairs[i].activeSelf)
					{
						MustBeBought b = only_upstairs[i].GetComponent<MustBeBought>();

						if (b == null || b.CanBeActivated())
						{
                            only_upstairs[i].SetActive(true);
                        }
					}
					else if (!upstairs && only_upstairs[i].activeSelf)
					{
						only_upstairs[i].SetActive(false);
					}
				}
			}

			if (only_outside != null)
            {
                for (int i = 0; i < only_outside.Count; i++)
                {
                    if (home_alpha < 1.0f && !only_outside[i].activeSelf)
                    {
                        only_outside[i].SetActive(true);
                    }
                    else if (home_alpha == 1.0f && only_outside[i].activeSelf)
                    {
                        only_outside[i].SetActive(false);
                    }
				}
            }

            // Recording the value means the lists are skipped until alpha moves or a skip is
            // requested.
            prev_alpha = home_alpha;
        }

    }
}
