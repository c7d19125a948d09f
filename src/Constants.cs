/*
 * Shared tuning values read by the other scripts. The two thresholds split the energy level into
 * sad, neutral and happy bands for the energy bar and the music.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
    /// <summary>
    /// Used both as the spawn circle for people and as the wander range for walkers.
    /// </summary>
    public const float SPAWN_RADIUS = 40;
    public const float PLAYER_MOVE_SPEED = 300;
    /// <summary>
    /// Multiplied by fixedDeltaTime in Converser, so at a 0.02 s step this gives a speed of 4 units
    /// per second.
    /// </summary>
    public const float ENEMY_MOVE_SPEED = 200;
    /// <summary>
    /// Seconds a launched converser lingers before being destroyed.
    /// </summary>
    public const float DEATH_TIME = 1;
    public const float DEATH_EXPLOSION_FORCE = 100;
    public const float SHIT_TALKIN_TIME = 1.3f;
    public const float AMBIENT_ENERGY_RESTORE = 0.01f;
    public const float AMBIENT_ENERGY_LOSS = 0.015f;
    public const float MIN_TIME_BETWEEN_RANDOMISES = 0.5f;
    /// <summary>
    /// Energy below 0.33 counts as sad, below 0.66 as neutral, and anything higher as happy.
    /// </summary>
    public const float NEUTRAL_THRESHOLD = 0.66f;
    public const float SADNESS_THRESHOLD = 0.33f;
    public const float TYPE_SCREENSHAKE_DURATION = 0.2f;
    public const float TYPE_SCREENSHAKE_STRENGTH = 2;
    public const float TYPE_ERROR_COLFLASH_DURATION = 0.2f;
    public const float TYPE_ERROR_ENERGY_LOSS = 0.005f;
    public const int POINTS_PER_CONVO = 50;
    public const int TYPE_ERROR_POINT_PENALTY = 5;
    public const float VISIBLE_HOUSE_DISTANCE = 20;
    public const float MUSIC_SWITCH_SPEED = 1;
    public const int MIN_CHARS_BETWEEN_SHUFFLES = 8;
}
