/*
 * Eases the camera toward a target chosen from the player's state. Indoors it uses one of two
 * fixed spots, one for upstairs and one for downstairs; outdoors it follows the player at the
 * offset captured on start. Screenshake is layered on top each frame by first removing last
 * frame's shake offset and then adding a new one, so shake never builds up in the eased position.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    Vector3 homepos;
    Quaternion homeang;
    Vector3 upstairspos;
    Vector3 offset;
    Vector3 targetpos;
    Quaternion targetang;

    Vector3 last_ss_offset = Vector3.zero;

    public static float screenshake_duration = 0;
    public static float screenshake_strength = 0;

    void Start()
    {
        homepos = transform.position;
        homeang = transform.rotation;

        // Captured once, so Player.inst must already exist when Start runs. Outdoors the camera
        // keeps this same vector from the player.
        offset = Player.inst.transform.position - homepos;
        upstairspos = homepos + Vector3.up * 2 - Vector3.right * 4;
    }

    void Update()
    {
        if (Player.inst.at_home) {
            if (Player.inst.IsUpstairs()) {
                targetpos = upstairspos;
                targetang = homeang;
            } else {
                targetpos = homepos;
                targetang = homeang;
            }
        } else {
            targetpos = Player.inst.transform.position - offset;
            targetang = homeang;
        }

        Vector2 rand = Random.insideUnitCircle;
        // A random horizontal jolt that shrinks linearly as the remaining duration runs out,
        // scaled by the requested strength.
        Vector3 screenshake_offset = screenshake_duration > 0 ? new Vector3(rand.x, 0, rand.y) * screenshake_strength * screenshake_duration : Vector3.zero;

        transform.rotation = Quaternion.Lerp(transform.rotation, targetang, Time.deltaTime * 3);
        transform.position = Vector3.Lerp(transform.position, targetpos, Time.deltaTime * 3);

        screenshake_offset = transform.rotation * screenshake_offset;
        // Undoing the previous frame's jolt before adding the new one keeps the lerp working on
        // the unshaken position.
        transform.position -= last_ss_offset;
        transform.position += screenshake_offset;

        screenshake_duration = Mathf.Max(screenshake_duration - Time.deltaTime, 0);

        last_ss_offset = screenshake_offset;
    }

    public static void DoScreenshake(float duration, float strength) {
        // Overlapping requests keep the larger duration and strength. Strength only ever grows, so
        // later weak shakes use the strongest value seen so far.
        screenshake_duration = Mathf.Max(screenshake_duration, duration);
        screenshake_strength = Mathf.Max(screenshake_strength, strength);
    }

}
