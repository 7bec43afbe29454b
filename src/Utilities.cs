/*
 * Stateless garage UI helpers apart from a fixed colour palette. They provide LeanTween moves for
 * rects and text, and index-based selection: the element at the chosen position is shown, snapped
 * into place or turned green, while every other one is hidden or turned white.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Utilities
{
    /// <summary>
    /// SelectColor indexes this directly, so valid colour indices are 0 to 8.
    /// </summary>
    private static Color[] palette =
    {
        Color.white, Color.black, Color.red, Color.blue, Color.yellow, Color.green, Color.grey,
        new Color(1f, 0.5f, 0f), new Color(0.5f, 0f, 0.5f)
    };

    public static void MoveXLinear(RectTransform rect, float x)
    {
        LeanTween.moveX(rect, x, 0.5f).setEaseLinear();
    }

    public static void MoveXLinearOut(RectTransform rect, float x)
    {
        LeanTween.moveX(rect, x, 0.5f).setEaseOutQuad();
    }

    public static void MoneyTextAnimUp(Text text)
    {
        text.color = Color.green;
        // One ping-pong loop scales the text up to 1.2 over 0.2 s and then back again; the green
        // colour stays after the animation ends.
        LeanTween.scale(text.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.2f).setLoopPingPong(1);
    }

    public static void MoneyTextAnimDown(Text text)
    {
        text.color = Color.red;
        LeanTween.scale(text.gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.2f).setLoopPingPong(1);
    }

    // 0 rims, 1 colours, 2 upgrades
    public static void HideOtherButtons(int index, RectTransform[] garageRects)
    {
        for (int i = 0; i < garageRects.Length; i++)
        {
            // Only the rect at index stays active; an index outside the array hides them all.
            garageRects[i].gameObject.SetActive(i == index);
        }
    }

    public static void SetTyreTransform(int index, GameObject[] rr, GameObject[] fr, GameObject[] fl, GameObject[] rl, Transform rrT, Transform frT, Transform flT, Transform rlT)
    {
        ShowTyre(index, rr, rrT);
        ShowTyre(index, fr, frT);
        ShowTyre(index, fl, flT);
        ShowTyre(index, rl, rlT);
    }

    /// <summary>
    /// Null slots are skipped. With index 2, tyres[2] is shown and snapped to the anchor's world
    /// position and rotation, and every other tyre is hidden.
    /// </summary>
    private static void ShowTyre(int index, GameObject[] tyres, Transform t)
    {
        for (int i = 0; i < tyres.Length; i++)
        {
            if (tyres[i] == null)
            {
                continue;
            }
            tyres[i].SetActive(i == index);
            if (i == index)
            {
                tyres[i].transform.position = t.position;
                tyres[i].transform.rotation = t.rotation;
            }
        }
    }

    public static void SelectRim(int index, RectTransform[] garageRects)
    {
        MarkButton(index, garageRects[0]);
    }

    public static void SelectColor(int index, Material material, RectTransform[] garageRects)
    {
        material.color = palette[index];
        MarkButton(index, garageRects[1]);
    }

    private static void MarkButton(int index, Transform buttons)
    {
        for (int i = 0; i < buttons.childCount; i++)
        {
            buttons.GetChild(i).GetComponent<Image>().color = i == index ? Color.green : Color.white;
        }
    }

    public static float CalculateUpgrade(float value)
    {
        // Gives 1 minus value, clamped to 0..0.1: 0.95 gives 0.05, 0.5 gives 0.1, and 1.2 gives 0.
        return Mathf.Clamp(1f - value, 0f, 0.1f);
    }
}
