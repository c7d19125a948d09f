/*
 * Runs the shop shown while the game is in the Online state. A and D scroll a row of items, W buys
 * the selected item if it is unowned and affordable, and S returns to Idle. Items are addressed by
 * indices 0 to 3, matching the first four FurnitureType values, and Player reads the rug and hat
 * flags to change its energy rates. The panel and the row glide to their targets with damped
 * velocities.
 */
using System.Collections.Generic;
using UnityEngine;

public enum FurnitureType
{
    Rug,
    Sofa,
    Bed,
    Hat,
    Laptop,
    Lamp
}

public class StoreManager : MonoBehaviour
{
    public static StoreManager inst;

    Vector3 initpos;

    float yvel = 0.0f;
    float xvel = 0.0f;

	public GameObject row;
	// Indexed according to enum above
	public List<GameObject> sold_out_signs;

    int curr_item = 0;
	public int num_items = 1;
	public float item_width = 600.0f;

	bool has_rug = false;
	bool has_sofa = false;
	bool has_bed = false;
	bool has_hat = false;

	void Start()
    {
		if (inst)
        {
			Destroy(this);
			return;
        }

		inst = this;

		initpos = transform.localPosition;
	}

	/// <summary>
	/// Prices by index: rug 250, sofa 500, bed 1000, hat 250; any other index costs 10000.
	/// </summary>
	int GetPriceForItem(int i)
    {
        switch(i)
        {
            case 0: return 250;
            case 1: return 500;
            case 2: return 1000;
            case 3: return 250;
            default: return 10000;
        }
    }

	/// <summary>
	/// Only indices 0 to 3 can be owned; any other index reports false.
	/// </summary>
	public bool HasItem(int i)
	{
		switch (i)
		{
			default: return false;
			case 0: return has_rug;
			case 1: return has_sofa;
			case 2: return has_bed;
			case 3: return has_hat;
		}
	}

	public int GetIndexForItem(FurnitureType t)
    {
        switch (t)
        {
            case FurnitureType.Rug: return 0;
            case FurnitureType.Sofa: return 1;
            case FurnitureType.Bed: return 2;
            case FurnitureType.Hat: return 3;
            default: return 1;
        }
    }

	void BuyItem(int i)
    {
        switch (i)
        {
            default: return;
            case 0: has_rug = true; break;
            case 1: has_sofa = true; break;
            case 2: has_bed = true; break;
            case 3: has_hat = true; break;
        }

        if (sold_out_signs != null && curr_item < sold_out_signs.Count)
        {
			sold_out_signs[i].SetActive(true);
        }

        // The price is deducted with a floor of zero; the caller has already checked that there
        // are enough points.
        Player.inst.self_care_pts = Mathf.Max(Player.inst.self_care_pts - GetPriceForItem(i), 0);

		// Forcing a fader pass makes it recheck objects that must be bought.
		Player.inst.fader.SkipTransition();

		SfxPlayer.inst.PlayMoneySfx();
	}

    void UpdateInputs()
    {
		if (GameFlow.inst.GetState() != GameState.Online)
        {
            return;
        }

		if (Input.GetKeyDown(KeyCode.S))
        {
            GameFlow.inst.SwitchState(GameState.Idle, null);
        }

        int prev_item = curr_item;

        if (Input.GetKeyDown(KeyCode.A))
        {
            curr_item = Mathf.Max(curr_item - 1, 0);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            // The selection is clamped to 0..num_items-1, and the scroll sound plays only when it
            // actually moves.
            curr_item = Mathf.Min(curr_item + 1, num_items - 1);
        }

        if (curr_item != prev_item)
        {
            SfxPlayer.inst.PlayScrollSfx();
        }

		if (Input.GetKeyDown(KeyCode.W))
        {
            // An owned or unaffordable item shakes the camera and plays the error sound instead.
            if (!HasItem(curr_item) && Player.inst.self_care_pts >= GetPriceForItem(curr_item))
            {
                BuyItem(curr_item);
            }
            else
            {
				CameraControl.DoScreenshake(0.4f, 1.0f);
				SfxPlayer.inst.PlayTypingFuckUpNoise();
			}
        }
	}

    void UpdateRowPosition()
    {
		// The panel sits at local y 0 while online and at its starting y otherwise.
		float target_pos = (GameFlow.inst.GetState() == GameState.Online) ? 0.0f : initpos.y;
		float delta = (target_pos - transform.localPosition.y) / Time.deltaTime;

		// Damps the velocity 20% toward rest, then moves it 6% toward the speed that would close
		// the gap in one frame, which gives an eased slide.
		yvel = Mathf.Lerp(yvel, 0.0f, 0.2f);
        yvel = Mathf.Lerp(yvel, delta, 0.06f);

		transform.localPosition += new Vector3(0.0f, yvel, 0.0f) * Time.deltaTime;

        // Items sit item_width apart, so with a width of 600, selecting item 2 moves the row to x
        // -1200.
        float target_xpos = -curr_item * item_width;
        float dx = (target_xpos - row.transform.localPosition.x) / Time.deltaTime;

		xvel = Mathf.Lerp(xvel, 0.0f, 0.2f);
		xvel = Mathf.Lerp(xvel, dx, 0.06f);

		row.transform.localPosition += new Vector3(xvel, 0.0f, 0.0f) * Time.deltaTime;
	}

	void Update()
	{
        UpdateInputs();
        UpdateRowPosition();

	}
}
