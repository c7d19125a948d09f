/*
 * Crossfades the inside and outside music by whether the player is home. Outside, it muffles the
 * music with a low-pass filter as energy drops below the sad threshold. Another script can silence
 * both targets for one frame through the static flag.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public AudioSource inside_music;
    public AudioSource outside_music;
    public AudioLowPassFilter lowpass;

    float start_cutoff_freq = 0;
    public static bool suppress_this_frame = false;

    void Start()
    {
        start_cutoff_freq = lowpass.cutoffFrequency;
    }

    void Update()
    {
        float inside_target = Player.inst.at_home ? 1 : -1;
        // The targets are 1 and 0 at home, or -1 and 2 outside. AudioSource clamps volume to 0..1,
        // so the overshooting targets make each lerp reach its limit sooner.
        float outside_target = 1 - inside_target;

        if (suppress_this_frame) {
            inside_target = 0;
            outside_target = 0;
            // The flag is cleared once read, so the silence lasts a single frame.
            suppress_this_frame = false;
        }

        if (!Player.inst.at_home && Player.inst.GetEnergyLevel() < Constants.SADNESS_THRESHOLD) {
            // Energy times 3 maps the sad band 0..0.33 onto 0..1, and squaring it deepens the
            // muffle; for example, energy 0.2 gives 0.36 of the normal cutoff.
            lowpass.cutoffFrequency = start_cutoff_freq * Mathf.Pow(Player.inst.GetEnergyLevel() * 3, 2);
        } else {
            lowpass.cutoffFrequency = start_cutoff_freq;
        }

        inside_music.volume = Mathf.Lerp(inside_music.volume, inside_target, Time.deltaTime * Constants.MUSIC_SWITCH_SPEED);
        outside_music.volume = Mathf.Lerp(outside_music.volume, outside_target, Time.deltaTime * Constants.MUSIC_SWITCH_SPEED);
    }

    public void SuppressThisFrame() { suppress_this_frame = true; }

}
