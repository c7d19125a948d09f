/*
 * Fades the rendered frame into a blackout: a shared amount eases toward 1 while the static flag
 * is set and toward 0 otherwise, and the blackout material is applied only while that amount is
 * above zero.
 */
using UnityEngine;

public class BlackOut : MonoBehaviour
{
    public static bool black_out = false;
    public Material blackOutMat = null;
    static float amount = 1;
    int black_out_id = 0;

    void Awake() {
        amount = 1;
        black_out = false;
        black_out_id = Shader.PropertyToID("_BlackOutIntensity");
    }

    public static float GetAmount() { return amount; }
    public static void SetAmount(float f) { amount = f; }

    void OnRenderImage(RenderTexture src, RenderTexture dst) {
        // The amount moves at 0.5 per second, so a full fade takes two seconds. It is cubed before
        // reaching the shader, so an amount of 0.5 gives an intensity of 0.125 and the darkening
        // starts gently.
        amount = Mathf.Clamp(amount + (Time.deltaTime * 0.5f * (black_out ? 1 : -1)), 0, 1);
        if (amount > 0) {
            blackOutMat.SetFloat(black_out_id, Mathf.Pow(amount, 3));
            Graphics.Blit(src, dst, blackOutMat);
        } else {
            Graphics.Blit(src, dst);
        }
    }

}
