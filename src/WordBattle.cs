/*
 * Runs the typing prompt. PickANewThingToSay sets a conversation line and ShowObjectInteractPrompt
 * sets a furniture prompt; after that, Update checks letter keys against the current character
 * each frame and redraws the line as rich text. Conversations are harder: wrong keys cost held
 * points and energy, below the neutral energy level some letters need two presses, and below the
 * sadness level the line may scramble. Reaching the end sets finished, and FinishTheChat pays the
 * points and clears the line.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public enum EPromptMode
{
    Conversation,
    Interaction
}

public class WordBattle : MonoBehaviour
{
	/// <summary>
	/// Rich-text colors: one for typed letters, one for letters that need two presses.
	/// </summary>
	public string colstring;
	public string doublestring;

	public TextMeshProUGUI playertext;
	public Image kb_img;
    public GameObject kb_timestwo;

	public static WordBattle inst;

    string playerstring;

    int curr_char = 0;

    bool active = false;
    bool finished = false;

    /// <summary>
    /// Seconds left of the red flash on typed letters after a wrong key.
    /// </summary>
    public float errorcol_duration = 0.0f;
    /// <summary>
    /// One flag per character of the line, filled only for conversation lines.
    /// </summary>
    bool[] needs_double;

    EPromptMode mode;

    /// <summary>
    /// Letters accepted since the last scramble; a new scramble needs more than the minimum.
    /// </summary>
    int chars_since_shuffle = 0;
    /// <summary>
    /// Presses counted on a letter that needs two; reset on each accepted letter.
    /// </summary>
    int numpress = 0;

	void Awake()
    {
		if (inst)
        {
			Destroy(this);
			return;
        }

		inst = this;

        ShuffleThingsToSay();
	}

    /// <summary>
    /// Fisher-Yates shuffle of the shared list in place; the last slot has nothing left to swap
    /// with, so the loop stops one short.
    /// </summary>
    void ShuffleThingsToSay()
    {
        for (int i = 0; i < ThingsToSay.lines.Count - 1; i++)
        {
            int swap_idx = Random.Range(i, ThingsToSay.lines.Count);

            if (swap_idx != i)
            {
                var temp = ThingsToSay.lines[swap_idx];

                ThingsToSay.lines[swap_idx] = ThingsToSay.lines[i];
                ThingsToSay.lines[i] = temp;
            }
        }
    }

    public void PickANewThingToSay(string thing_to_say)
    {
        playerstring = thing_to_say;

        curr_char = 0;

        active = true;
        finished = false;

		last_randomise_time = Time.time;
        // Starting high means only the time gap limits the first scramble, and that gap is counted
        // from now.
        chars_since_shuffle = 1000;
        mode = EPromptMode.Conversation;

        needs_double = new bool[playerstring.Length];
        for (int i = 0; i < playerstring.Length; i++)
        {
            // Each character has a 10% chance of needing two presses.
            needs_double[i] = (Random.value < 0.1f);
        }
    }

    public void ShowObjectInteractPrompt(string prompt)
    {
        playerstring = prompt;

		curr_char = 0;

		active = true;
		finished = false;

        // needs_double keeps its old contents; it is only read in conversation mode.
        mode = EPromptMode.Interaction;
	}

	public void ClearObjectInteractPrompt()
	{
		// Putting curr_char at the end makes the input and difficulty updates return early. A
		// finished chat leaves no string to clear.
		curr_char = playerstring == null ? 0 : playerstring.Length;

		active = false;
		finished = true;
	}

	public bool PlayerHasFinishedChattinShit()
    {
        return finished;
    }

    public bool PlayerStillChatLocked()
    {
        return active;
    }

    public void FinishTheChat()
    {
        active = false;

        // Every finished chat adds 50 held points; a blackout ends the chat before it zeroes them.
        Player.inst.self_care_pts_held += Constants.POINTS_PER_CONVO;

        curr_char = 0;
		// With no line left, UpdateKeyboardIcon hides the icon.
		playerstring = null;
    }

    void UpdateDifficulty()
    {
        if (curr_char == playerstring.Length)
        {
            return;
        }

        if (mode != EPromptMode.Conversation)
        {
            return;
        }

		// Below the sadness level, once enough time has passed and enough letters have been
		// accepted, each frame has a 1% chance to scramble the line.
		if (Player.inst.GetEnergyLevel() < Constants.SADNESS_THRESHOLD)
        {
            if (Time.time - last_randomise_time > Constants.MIN_TIME_BETWEEN_RANDOMISES && chars_since_shuffle > Constants.MIN_CHARS_BETWEEN_SHUFFLES)
            {
                if ( Random.value < 0.01f)
                {
                    char[] chars = playerstring.ToCharArray();

                    // One pass of adjacent swaps, each taken with a 70% chance; a letter can
                    // travel several places because it is carried forward, e.g. ABC can become
                    // BCA.
                    for (int i = 0; i < chars.Length - 1; i++)
                    {
                        if (Random.value > 0.3f)
                        {
                            var temp = chars[i];

                            chars[i] = chars[i + 1];
                            chars[i + 1] = temp;
                        }
                    }

                    playerstring = chars.ArrayToString();

                    last_randomise_time = Time.time;
                    chars_since_shuffle = 0;

                    SfxPlayer.inst.PlayShuffleSfx();

                    // if our char is now invalid, skip to the nearest one
                    bool valid = false;

                    // Searching backward first means the cursor lands on an earlier letter if one
                    // exists, and that letter has to be typed again.
                    for (int i = curr_char; i >= 0; i--)
                    {
                        if (chars[i] >= 'A' && chars[i] <= 'Z')
                        {
                            curr_char = i;
                            valid = true;
                            break;
                        }
                    }

                    if (!valid)
                    {
                        for (int i = curr_char; i < chars.Length; i++)
                        {
                            if (chars[i] >= 'A' && chars[i] <= 'Z')
                            {
                                curr_char = i;
                                valid = true;
                                break;
                            }
                        }
                    }

                    if (!valid)
                    {
                        curr_char = 0;
                    }
                }
            }
        }
    }

    void UpdateInput()
    {
        if (curr_char == playerstring.Length)
        {
            return;
        }

        // The current letter's offset from A maps onto KeyCode.A to KeyCode.Z, which are
        // consecutive.
        int key = (playerstring[curr_char] - 'A');

        if (mode == EPromptMode.Conversation)
        {
            // shake screen if we hit the wrong letter
            // unless the correct one would cause shaking too
            for (int i = (int)KeyCode.A; i <= (int)KeyCode.Z; i++)
            {
                // Each wrong letter key pressed this frame is penalised separately: screenshake,
                // red flash, held points reduced but not below zero, energy loss and the error
                // sound.
                if ((int)KeyCode.A + key != i && Input.GetKeyDown((KeyCode)i))
                {
                    CameraControl.DoScreenshake(Constants.TYPE_SCREENSHAKE_DURATION, Constants.TYPE_SCREENSHAKE_STRENGTH);
                    errorcol_duration = Constants.TYPE_ERROR_COLFLASH_DURATION;

                    Player.inst.self_care_pts_held = Mathf.Max(Player.inst.self_care_pts_held - Constants.TYPE_ERROR_POINT_PENALTY, 0);

                    Player.inst.ChangeEnergy(-Constants.TYPE_ERROR_ENERGY_LOSS);
                    SfxPlayer.inst.PlayTypingFuckUpNoise();
                }
            }
        }

		// Interaction prompts reach this point with no penalties and never need double presses.
		bool curr_hit = Input.GetKeyDown((KeyCode)((int)KeyCode.A + key));

        if (curr_hit)
        {
            SfxPlayer.inst.PlayTypingNoise();
        }

        if (curr_hit && mode == EPromptMode.Conversation)
        {
            if (Player.inst.GetEnergyLevel() < Constants.NEUTRAL_THRESHOLD)
            {
                // On a double letter the first press only raises numpress to 1; the second press
                // makes it 2 and is accepted.
                if (needs_double != null && needs_double[curr_char])
                {
                    numpress += 1;
                    curr_hit &= (numpress == 2);
                }
            }
        }

		if (curr_hit)
        {
            numpress = 0;
            chars_since_shuffle += 1;

			curr_char += 1;

            // Skips spaces and other non-letters, so in HOW ARE an accepted W moves the cursor
            // past the space to A.
            while (curr_char < playerstring.Length && (playerstring[curr_char] < 'A' || playerstring[curr_char] > 'Z'))
            {
				curr_char += 1;
            }
        }

        if (curr_char == playerstring.Length)
        {
            finished = true;
        }
    }

    Vector3 GetCurrCharPosition()
    {
        var info = playertext.textInfo.characterInfo[curr_char];

        // The centre of the character's box, scaled by the text's x scale and offset by its local
        // position.
        return ((info.bottomLeft + info.topRight) * 0.5f * playertext.transform.localScale.x) + playertext.transform.localPosition;
    }

    void UpdateKeyboardIcon()
    {

        // With no line, or a cursor at its end, the icon is hidden.
        if (playerstring != null && curr_char < playerstring.Length)
        {
            Vector3 centerpos = GetCurrCharPosition();

            // The icon floats 0.7 of its own height above the current letter.
            kb_img.transform.localPosition = centerpos + new Vector3(0.0f, kb_img.rectTransform.rect.height * 0.7f, 0.0f);

            if (PlayerStillChatLocked())
            {
                kb_img.gameObject.SetActive(true);

                // only show two key requirements if we need to
                if (mode == EPromptMode.Conversation && needs_double != null && needs_double[curr_char] && Player.inst.GetEnergyLevel() < Constants.NEUTRAL_THRESHOLD)
                {
                    kb_timestwo.SetActive(true);
                }
                else
                {
                    kb_timestwo.SetActive(false);
                }
            }
        }
        else
        {
            kb_img.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Time of the last scramble; PickANewThingToSay resets it for each conversation line.
    /// </summary>
    float last_randomise_time = -0.5f;

    public void Update()
    {
        // if we're not in convo, just hide any UI
        if (!active)
        {
            // Hidden text is cleared once and the flash reset; the icon is still updated so that
            // it can hide.
            if (playertext.gameObject.activeSelf)
            {
                playertext.text = "";
                playertext.gameObject.SetActive(false);

                errorcol_duration = 0.0f;
            }

            UpdateKeyboardIcon();
            return;
        }

        UpdateDifficulty();
        UpdateInput();

        // The flash counts down after input is read, so a wrong key this frame shows red at once.
        errorcol_duration = Mathf.Max(errorcol_duration - Time.deltaTime, 0.0f);
        
        if (!playertext.gameObject.activeSelf)
        {
            playertext.gameObject.SetActive(true);
        }

        // The typed prefix uses colstring, or red during the flash; untyped letters keep the
        // default color unless they need two presses at low energy.
        string txtstr = (errorcol_duration > 0.0f) ? "#ff0000" : colstring;
        string textstr = "";
        
        if (curr_char > 0)
        {
            textstr += "<color=" + txtstr + ">" + playerstring.Substring(0, curr_char) + "</color>";
        }

        for (int i = curr_char; i < playerstring.Length; i++)
        {
            if (mode == EPromptMode.Conversation)
            {
                if (Player.inst.GetEnergyLevel() < Constants.NEUTRAL_THRESHOLD)
                {
                    if (needs_double[i])
                    {
						textstr += "<color=" + doublestring + ">" + playerstring[i] + "</color>";
						continue;
                    }
                }
            }

	        textstr += playerstring[i];
        }

        playertext.text = textstr;

		UpdateKeyboardIcon();
    }
}
