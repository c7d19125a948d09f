/*
 * Drives the single player character. Each frame it reads WASD into stored input, points an arrow
 * home when the player is far away, and drains or restores energy; FixedUpdate then turns the
 * stored input into rigidbody velocity. Energy refills at home and falls outdoors, and at zero the
 * player blacks out for a second, loses held points and is put back at the start position, at
 * home. Held points earned outdoors are banked into saved points on arriving home and cleared on
 * leaving.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	/// <summary>
	/// The last nonzero movement direction, passed to the animator every frame even after stopping.
	/// </summary>
	private Vector3 current_vel_dir = Vector3.forward;

	private Rigidbody rb;

	public bool at_home = true;

	private float xinput;
	private float yinput;
	/// <summary>
	/// Kept between 0 and 1 by UpdateEnergy and ChangeEnergy.
	/// </summary>
	private float energy_level = 1.0f;
	private bool is_walking;
	private MovementAnimator move_anim;
	private Vector3 initialpos;
	/// <summary>
	/// Seconds of forced blackout left; while above zero, movement input is ignored.
	/// </summary>
	private float force_blackout;

	public static Player inst;

	public WorldFader fader;

	public bool upstairs;

	public GameObject home_pointer;

	Quaternion home_pointer_initang;

	/// <summary>
	/// Saved points are spent in the store; held points only join them on reaching home.
	/// </summary>
	public int self_care_pts = 0;
	public int self_care_pts_held = 0;

	private void Awake()
	{
		// A second instance removes only this component and keeps the first one as inst.
		if (inst)
		{
			Destroy(this);
			return;
		}

		inst = this;

		rb = GetComponent<Rigidbody>();
		move_anim = GetComponent<MovementAnimator>();

		if (home_pointer)
		{
			home_pointer_initang = home_pointer.transform.localRotation;
		}

		initialpos = transform.position;

		// Passing true for instant_transition skips the no-change early return, so startup runs
		// the full arriving-home path even though at_home is already true.
		SetAtHome(true, true);

        move_anim.is_player = true;
	}

	private void UpdateMovementInput()
	{
		// Key 9 adds 100 saved points and key 8 removes 0.1 energy.
		if (Input.GetKeyDown(KeyCode.Alpha9))
		{
			self_care_pts += 100;
		}

		if (Input.GetKeyDown(KeyCode.Alpha8))
		{
			energy_level -= 0.1f;
		}

		xinput = 0.0f;
		yinput = 0.0f;

		// Outside Idle, or during a blackout, the player can't walk; a movement key only moves
		// Sitting or Sleeping back to Idle.
		if (GameFlow.inst.GetState() != GameState.Idle || force_blackout > 0.0f)
		{
			is_walking = false;

			if (Input.GetKeyDown(KeyCode.W) ||
				Input.GetKeyDown(KeyCode.S) ||
				Input.GetKeyDown(KeyCode.A) ||
				Input.GetKeyDown(KeyCode.D))
			{
				if (GameFlow.inst.GetState() == GameState.Sitting ||
					GameFlow.inst.GetState() == GameState.Sleeping)
				{
					GameFlow.inst.SwitchState(GameState.Idle, null);
				}
			}

			return;
		}

		// D and A push x toward -1 and +1, and W and S push z toward -1 and +1; opposite keys
		// cancel out.
		xinput -= Input.GetKey(KeyCode.D) ? 1 : 0;
		xinput += Input.GetKey(KeyCode.A) ? 1 : 0;

		yinput -= Input.GetKey(KeyCode.W) ? 1 : 0;
		yinput += Input.GetKey(KeyCode.S) ? 1 : 0;

		is_walking = (xinput != 0 || yinput != 0);
	}

	private void UpdateHomePointer()
	{
		if (!home_pointer)
		{
			return;
		}

		// Shown only outdoors, once the distance from the world origin exceeds the visible-house
		// distance.
		var curr_show = !at_home && (transform.position.magnitude > Constants.VISIBLE_HOUSE_DISTANCE);

		if (curr_show && !home_pointer.activeSelf)
		{
			home_pointer.SetActive(true);
		}
		else if (!curr_show && home_pointer.activeSelf)
		{
			home_pointer.SetActive(false);
		}

		if (curr_show)
		{
			// Rotates the pointer from its initial angle so it follows the direction from the
			// origin to the player.
			var rotator = Quaternion.FromToRotation(Vector3.forward, transform.position.normalized);

			home_pointer.transform.localRotation = rotator * home_pointer_initang;
		}
	}

	private void UpdateEnergy()
	{
		if (at_home)
		{
			// Restore multiplier: 1, plus 0.3 with the rug, plus 1 when sitting or 4 when
			// sleeping; sleeping with the rug gives 5.3.
			var mult = 1.0f;

			if (at_home && StoreManager.inst.HasItem(StoreManager.inst.GetIndexForItem(FurnitureType.Rug)))
			{
				mult += 0.3f;
			}

			if (GameFlow.inst.GetState() == GameState.Sitting)
			{
				mult += 1.0f;
			}
			else if (GameFlow.inst.GetState() == GameState.Sleeping)
			{
				mult += 4.0f;
			}

			energy_level = Mathf.Min(energy_level + (Time.deltaTime * Constants.AMBIENT_ENERGY_RESTORE * mult), 1.0f);
			return;
		}

		// Outdoors, energy drains 20% slower with the hat and stops at zero.
		var drain_mult = 1.0f;

		if (StoreManager.inst.HasItem(StoreManager.inst.GetIndexForItem(FurnitureType.Hat)))
		{
			drain_mult *= 0.8f;
		}

		energy_level = Mathf.Max(energy_level - (Time.deltaTime * Constants.AMBIENT_ENERGY_LOSS * drain_mult), 0.0f);

		if (energy_level < Constants.SADNESS_THRESHOLD)
		{
			// Darkness grows as energy falls: at energy 0.2 the amount is the square root of 0.4,
			// about 0.63.
			BlackOut.SetAmount(Mathf.Pow(1.0f - GetEnergyLevel() * 3.0f, 0.5f));
		}

		if (energy_level == 0.0f)
		{
			BlackOut.SetAmount(1.0f);
			BlackOut.black_out = true;

			// Ending the chat adds 50 held points, so it comes before they are zeroed and those 50
			// are lost with the rest.
			WordBattle.inst.FinishTheChat();

			self_care_pts_held = 0;

			transform.position = initialpos;
			SetAtHome(true, true);

			// UpdateDeath counts this one second down, keeping the screen black and movement
			// blocked.
			force_blackout = 1.0f;
		}
	}

	private void UpdateDeath()
	{
		force_blackout = Mathf.Max(force_blackout - Time.deltaTime, 0.0f);

		if (force_blackout > 0.0f)
		{
			MusicPlayer.suppress_this_frame = true;
			BlackOut.black_out = true;
		}
		else
		{
			BlackOut.black_out = false;
		}
	}

	private void Update()
	{
		// UpdateDeath runs first, so a blackout that UpdateEnergy starts this frame begins its
		// countdown on the next frame.
		UpdateDeath();

		UpdateMovementInput();
		UpdateHomePointer();
		UpdateEnergy();

		if (move_anim)
		{
			move_anim.SetVelocity(current_vel_dir, is_walking);

			move_anim.UpdateBody();
			move_anim.UpdateLegs();
		}
	}

	// Physics go here
	private void FixedUpdate()
	{
		Vector3 movement = new Vector3(xinput, 0.0f, yinput);

		if (movement.magnitude > 0.0f)
		{
			// Normalizing makes diagonal moves as fast as straight ones.
			movement = movement.normalized;

			Vector3 velocity = movement * Time.fixedDeltaTime * Constants.PLAYER_MOVE_SPEED;
			// Vertical velocity is kept, so gravity still acts while walking.
			velocity.y = rb.velocity.y;

			rb.velocity = velocity;

			current_vel_dir = movement;
		}
		else
		{
			rb.velocity = new Vector3(0.0f, rb.velocity.y, 0.0f);
		}
	}

	public void SetAtHome(bool b, bool instant_transition)
	{
		// A repeated call with the same value does nothing unless instant_transition forces the
		// full path.
		if (at_home == b && !instant_transition)
		{
			return;
		}

		at_home = b;

		// Each change makes the world fader snap to the new state instead of ramping.
		fader.SkipTransition();

		if (!at_home)
		{
			PersonSpawner.inst.BringOnTheHorde();

			self_care_pts_held = 0;
		}
		else
		{
			PersonSpawner.inst.WipeEmAllOut();

			// Banks held points, e.g. 300 saved and 150 held become 450 saved and 0 held.
			self_care_pts += self_care_pts_held;
			self_care_pts_held = 0;
		}
	}

	public bool IsUpstairs()
	{
		return at_home && upstairs;
	}

	public void SetUpstairs(bool b)
	{
		// Upstairs can only be set while at home; IsUpstairs also rechecks at_home.
		upstairs = b && at_home;

		fader.SkipTransition();
	}

	public float GetEnergyLevel()
	{
		return energy_level;
	}

	public void ChangeEnergy(float amt)
	{
		// Clamped to 0..1, so large gains or penalties stay in range.
		energy_level = Mathf.Clamp01(energy_level + amt);
	}
}
