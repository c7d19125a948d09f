/*
 * Draws the player's energy as a three-piece bar: the middle stretches, the top cap slides with
 * it, and all three pieces are tinted by energy band. A mood icon follows the same bands, and the
 * whole bar springs off to the left while Online. Start records the starting layout, and each
 * Update rebuilds sizing, colour, mood and position from those values.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyBar : MonoBehaviour
{
    public RectTransform bar_top;
    public RectTransform bar_mid;
    public RectTransform bar_low;

    public Image bar_top_img;
    public Image bar_mid_img;
    public Image bar_low_img;

    public Image mood_img;

    public Sprite green_top;
    public Sprite green_mid;
    public Sprite green_low;

    public Sprite yellow_top;
    public Sprite yellow_mid;
    public Sprite yellow_low;

    public Sprite red_top;
    public Sprite red_mid;
    public Sprite red_low;

    public Sprite happy;
    public Sprite neutral;
    public Sprite sad;

    float top_starty;
    float low_starty;
    float mid_starty;
    float mid_startheight;

    Vector3 initialpos;
    Vector3 initialscale;

    Vector3 vel = Vector3.zero;

    void Start()
    {
        top_starty = bar_top.transform.localPosition.y;
        mid_starty = bar_mid.transform.localPosition.y;
        low_starty = bar_low.transform.localPosition.y;
        // These start values are the full-energy layout that every later frame scales from.
        mid_startheight = bar_mid.sizeDelta.y;

        initialpos = transform.localPosition;
        initialscale = transform.localScale;

        vel = Vector3.zero;
    }

    void UpdateColour() {
        float l = Player.inst.GetEnergyLevel();
        // A running error flash from WordBattle forces red even at high energy.
        if (l < Constants.SADNESS_THRESHOLD || WordBattle.inst.errorcol_duration > 0) {
            bar_top_img.sprite = red_top;
            bar_mid_img.sprite = red_mid;
            bar_low_img.sprite = red_low;
        } else if (l < Constants.NEUTRAL_THRESHOLD) {
            bar_top_img.sprite = yellow_top;
            bar_mid_img.sprite = yellow_mid;
            bar_low_img.sprite = yellow_low;
        } else {
            bar_top_img.sprite = green_top;
            bar_mid_img.sprite = green_mid;
            bar_low_img.sprite = green_low;
        }
    }

    void UpdateSizing() {
        // The bar swells by half the remaining flash time; for example, 0.2 s left gives 1.1 times
        // the size.
        transform.localScale = initialscale * (1 + WordBattle.inst.errorcol_duration * 0.5f);

        Vector2 vec = bar_mid.sizeDelta;
        // Height scales with energy, so an energy of 0.5 halves the middle piece.
        vec.y = mid_startheight * Player.inst.GetEnergyLevel();
        bar_mid.sizeDelta = vec;

        Vector3 pos = bar_mid.transform.localPosition;
        pos.y = mid_starty;
        // With a start height of 100 and energy 0.5, the middle drops 25 while shrinking to 50,
        // and the top cap drops 50. With centred pivots, this keeps the bottom fixed and the cap
        // on the middle's upper edge.
        pos.y -= mid_startheight * 0.5f * (1 - Player.inst.GetEnergyLevel());
        bar_mid.transform.localPosition = pos;

        pos = bar_top.transform.localPosition;
        pos.y = top_starty;
        pos.y -= mid_startheight * (1 - Player.inst.GetEnergyLevel());
        bar_top.transform.localPosition = pos;
    }

    void UpdateMood() {
        if (Player.inst.GetEnergyLevel() < Constants.SADNESS_THRESHOLD) {
            mood_img.sprite = sad;
        } else if (Player.inst.GetEnergyLevel() < Constants.NEUTRAL_THRESHOLD) {
            mood_img.sprite = neutral;
        } else {
            mood_img.sprite = happy;
        }
    }

    void UpdatePosition() {
        // Uses the same damped spring as Emoter's pop, aimed 100 units left of the start while
        // Online and back to the start otherwise.
        Vector3 target = ((GameFlow.inst.GetState() != GameState.Online ? initialpos : initialpos - Vector3.right * 100) - transform.localPosition) / Time.deltaTime;
        vel = Vector3.Lerp(vel, Vector3.zero, 0.2f);
        vel = Vector3.Lerp(vel, target, 0.06f);
        transform.localPosition = transform.localPosition + vel * Time.deltaTime;
    }

    void Update()
    {
        // The Minus and Equals keys drain or restore energy at 0.5 per second.
        if (Input.GetKey(KeyCode.Minus)) {
            Player.inst.ChangeEnergy(-Time.deltaTime * 0.5f);
        }
        if (Input.GetKey(KeyCode.Equals)) {
            Player.inst.ChangeEnergy(Time.deltaTime * 0.5f);
        }

        UpdateSizing();

        UpdateColour();

        UpdateMood();

        UpdatePosition();
    }
}
