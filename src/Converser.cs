/*
 * Drives one wandering person. Start picks one of three behaviours at random, Update turns that
 * behaviour into a move direction and feeds it to the animator, and FixedUpdate applies the
 * direction as rigidbody velocity. Coming within 2 units of the player starts a conversation
 * through GameFlow. While that state lasts every converser freezes, and NukeTheFucker later
 * launches this one away and destroys it after DEATH_TIME.
 */
using UnityEngine;

public class Converser : MonoBehaviour
{
    public Emoter emoter = null;

    Vector3 current_move_vel = Vector3.forward;

    Rigidbody rb = null;
    MovementAnimator move_anim = null;

    float xmove = 0;
    float zmove = 0;
    EPersonType type;

    bool at_destination = true;
    bool is_walking = false;
    float wait_time = 0;
    Vector3 curr_destination = Vector3.zero;

    Vector3 prev_posvel = Vector3.zero;
    Vector3 prev_angvel = Vector3.zero;

    bool dead = false;
    float dead_time = 0;

    void Start()
    {
        move_anim = GetComponent<MovementAnimator>();

        rb = GetComponent<Rigidbody>();
        // Gives about 25% OverEager, 35% Nervous and 40% Walker; for example, a roll of 0.5 gives
        // Nervous.
        float rand = Random.value;
        if (rand < 0.25f) {
            type = EPersonType.OverEager;
        } else if (rand < 0.6f) {
            type = EPersonType.Nervous;
        } else {
            type = EPersonType.Walker;
        }
    }

    void UpdateInput() {
        if (type == EPersonType.Walker || type == EPersonType.Nervous) {
            if (!at_destination) {
                // Arriving within 1 unit starts a random pause, which is shorter for Nervous (0.5
                // to 3 s) than for Walker (1.5 to 4 s).
                if ((transform.position - curr_destination).magnitude < 1) {
                    wait_time = type == EPersonType.Nervous ? Random.Range(0.5f, 3) : Random.Range(1.5f, 4);
                    at_destination = true;
                    is_walking = false;
                }
            }

            if (at_destination) {
                wait_time = Mathf.Max(wait_time - Time.deltaTime, 0);

                if (wait_time == 0) {
                    // Nervous people pick a spot within 3 units of where they stand. Walkers pick
                    // anywhere inside the spawn radius around the world origin.
                    Vector2 rand = type == EPersonType.Nervous ? new Vector2(transform.position.x, transform.position.z) + Random.insideUnitCircle * 3 : Random.insideUnitCircle * Constants.SPAWN_RADIUS;
                    curr_destination = new Vector3(rand.x, 0, rand.y);
                    at_destination = false;
                }
            }

            if (wait_time == 0) {
                // The raw offset is stored here; FixedUpdate normalizes it, so distance does not
                // change speed.
                xmove = curr_destination.x - transform.position.x;
                zmove = curr_destination.z - transform.position.z;
                is_walking = true;
            } else {
                xmove = 0;
                zmove = 0;
                is_walking = false;
            }
        }
        else if (type == EPersonType.OverEager) {
            // OverEager people always head straight for the player and never pause.
            xmove = Player.inst.transform.position.x - transform.position.x;
            zmove = Player.inst.transform.position.z - transform.position.z;
            is_walking = true;
        }
    }

    void Update()
    {
        // During a conversation every converser skips its update, including the death countdown.
        if (GameFlow.inst.GetState() == GameState.Conversing) { return; }

        if (dead) {
            dead_time += Time.deltaTime;
            if (dead_time > Constants.DEATH_TIME) {
                Destroy(gameObject);
            }
            return;
        }

        UpdateInput();

        if (move_anim) {
            move_anim.SetVelocity(current_move_vel, is_walking);
            move_anim.UpdateBody();
            move_anim.UpdateLegs();
        }

        // Any converser this close switches the game into Conversing, with itself as the client.
        if ((transform.position - Player.inst.transform.position).magnitude < 2) {
            GameFlow.inst.SwitchState(GameState.Conversing, gameObject);
        }
    }

    void FixedUpdate() {
        if (GameFlow.inst.GetState() == GameState.Conversing) {
            // Velocity and gravity are cut on every physics step, so conversers hang still while a
            // chat is running.
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            rb.useGravity = false;
            return;
        }

        if (dead) { return; }
        rb.useGravity = true;

        Vector3 movevec = new Vector3(xmove, 0, zmove);

        if (movevec.magnitude > 0) {
            movevec = movevec.normalized;
            Vector3 moveamt = movevec * Time.fixedDeltaTime * Constants.ENEMY_MOVE_SPEED;
            // The vertical velocity is kept so gravity still acts while walking.
            moveamt.y = rb.velocity.y;
            rb.velocity = moveamt;

            // Only a nonzero direction is stored, so the body keeps its last facing when the
            // person stops.
            current_move_vel = movevec;
        } else {
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
        }
    }

    public void NukeTheFucker() {
        dead = true;
        dead_time = 0;
        Vector3 dir = Vector3.up;
        // The launch points up and away from the player, then is scaled to length 0.2, giving a
        // speed of 20. If the person stands exactly on the player, the away part is zero and the
        // launch goes straight up.
        dir += (transform.position - Player.inst.transform.position).normalized;
        dir = dir.normalized * 0.2f;
        rb.velocity = dir * Constants.DEATH_EXPLOSION_FORCE;
        rb.angularVelocity = Random.onUnitSphere * Constants.DEATH_EXPLOSION_FORCE * 4;
        // Lifting the constraints lets the random spin of up to 400 actually tumble the body.
        rb.constraints = RigidbodyConstraints.None;
        
    }
}
