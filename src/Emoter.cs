/*
 * Pops a random sprite up over a person. The sprite springs in toward its initial scale for
 * SHIT_TALKIN_TIME seconds, then shrinks back to zero. GameFlow starts it and polls
 * IsDoneTalkinShit to decide when the conversation may move on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Emoter : MonoBehaviour
{
    public Image image;
    public List<Sprite> sprites;

    RectTransform image_tf;
    float time_spent_talking_shit;
    bool talking_shit = false;
    Vector3 initscale;
    float scale_vel = 0;

    void Start()
    {
        image_tf = image.GetComponent<RectTransform>();
        initscale = image_tf.localScale;
    }

    public void TalkShitAtThePlayer() {
        image.sprite = sprites[Random.Range(0, sprites.Count)];
        talking_shit = true;
        image.gameObject.SetActive(true);
        scale_vel = 0;
        // The sprite starts from zero scale so the spring in Update pops it in.
        image_tf.localScale = Vector3.zero;
    }

    public bool IsDoneTalkinShit() { return !talking_shit; }

    void Update()
    {

        if (talking_shit) {
            time_spent_talking_shit += Time.deltaTime;

            // This is the velocity that would close the scale gap in one frame. Velocity is first
            // damped by 0.2 toward zero and then blended 0.06 toward that target, which gives a
            // bouncy overshoot.
            float targetscale_mid = (initscale.x - image_tf.localScale.x) / Time.deltaTime;
            scale_vel = Mathf.Lerp(scale_vel, 0, 0.2f);
            scale_vel = Mathf.Lerp(scale_vel, targetscale_mid, 0.06f);
            image_tf.localScale = image_tf.localScale + new Vector3(scale_vel, scale_vel, scale_vel) * Time.deltaTime;

            if (time_spent_talking_shit > Constants.SHIT_TALKIN_TIME) {
                talking_shit = false;
                time_spent_talking_shit = 0;
                scale_vel = 0;
            }
        } else {
            if (image_tf.localScale.magnitude > 0) {
                // Shrinks at a rate of 10 per second, then snaps to zero once below 0.01 so the
                // scale settles exactly.
                image_tf.localScale = Vector3.Lerp(image_tf.localScale, Vector3.zero, Time.deltaTime * 10);
                if (image_tf.localScale.magnitude < 0.01f) {
                    image_tf.localScale = Vector3.zero;
                }
            }
        }
    }
}
