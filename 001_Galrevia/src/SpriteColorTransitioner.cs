/*
 * Fades the SpriteRenderer's red, green and blue toward a target colour for a fixed time, leaving
 * alpha unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteColorTransitioner : MonoBehaviour {
    float red;
    float green;
    float blue;
    public float tranSpeed = 0.8f;

    public void BgColorChange(float r, float g, float b) {
        red = r;
        green = g;
        blue = b;
        // ChangeColor runs every 0.01 seconds, and Wait cancels it after tranSpeed + 0.01 seconds,
        // which is 0.81 with the default.
        InvokeRepeating("ChangeColor", 0, 0.01f);
        StopCoroutine(Wait());
        StartCoroutine(Wait());
    }

    void ChangeColor() {
        Color tempColor = gameObject.GetComponent<SpriteRenderer>().color;
        // Each step closes tranSpeed×deltaTime of the remaining gap, so at 0.8 with a 0.016 frame
        // time, red moves 1.28% of the way.
        GetComponent<SpriteRenderer>().color = new Color(Mathf.Lerp(tempColor.r, red, tranSpeed * Time.deltaTime), Mathf.Lerp(tempColor.g, green, tranSpeed * Time.deltaTime), Mathf.Lerp(tempColor.b, blue, tranSpeed * Time.deltaTime), GetComponent<SpriteRenderer>().color.a);
    }

    IEnumerator Wait() {
        yield return new WaitForSeconds(tranSpeed + 0.01f);


        CancelInvoke("ChangeColor");
    }
}
