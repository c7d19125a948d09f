/*
 * Turns a move direction into body facing and a swinging walk. The owner calls SetVelocity, then
 * UpdateBody and UpdateLegs each frame, as Converser does. walk_time is the phase of a sine swing,
 * and it drives footstep sounds for the player.
 */
using UnityEngine;

public class MovementAnimator : MonoBehaviour
{
    Vector3 current_vel_dir = Vector3.forward;

    public Transform body;
    public Transform legl;
    public Transform legr;

    public bool is_player = false;

    Quaternion legl_initang;
    Quaternion legr_initang;

    float walk_time = 0;
    float prev_walk_ang;
    bool stepped = false;

    void Start()
    {
        if (legl) {
            legl_initang = legl.localRotation;
        }
        if (legr) {
            legr_initang = legr.localRotation;
        }
    }

    public void SetVelocity(Vector3 direction, bool is_walking) {
        if (is_walking)
            walk_time += Time.deltaTime * 12;
        else
            walk_time = 0;
            
        // A zero direction keeps the last facing.
        if (direction.magnitude > 0) {
            current_vel_dir = direction;
        }
    }

    public void UpdateBody() {
        if (body == null)
            return;

        Quaternion targetrot = Quaternion.FromToRotation(Vector3.forward, current_vel_dir);
        // A direction exactly opposite forward gets an explicit 180 degree yaw, so the body turns
        // about the vertical axis.
        if (Vector3.Dot(Vector3.forward, current_vel_dir) == -1) {
            targetrot = Quaternion.Euler(0, 180, 0);
        }

        body.localRotation = Quaternion.Slerp(body.localRotation, targetrot, Time.deltaTime * 10);
    }

    public void UpdateLegs() {
        // The legs swing up to 40 degrees each way, in opposite directions.
        float ang = Mathf.Sin(walk_time) * 40;

        if (walk_time == 0) {
            legl.localRotation = Quaternion.Lerp(legl.localRotation, legl_initang, Mathf.Min(Time.deltaTime * 15, 1));
            legr.localRotation = Quaternion.Lerp(legr.localRotation, legr_initang, Mathf.Min(Time.deltaTime * 15, 1));
        } else {
            legl.localRotation = legl_initang * Quaternion.Euler(ang, 0, 0);
            legr.localRotation = legr_initang * Quaternion.Euler(-ang, 0, 0);

            if (is_player) {
                // A footstep sounds each time the sine changes sign, which happens twice per
                // cycle, once per leg.
                if (ang > 0 != prev_walk_ang > 0) {
                    SfxPlayer.inst.PlayFootstep();
                }
            }
        }

        prev_walk_ang = ang;
    }
}
