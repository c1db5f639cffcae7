/*
 * Underlines a Text by cloning it at the same position, parent, scale and size, and replacing each
 * character of the clone's text with an underscore.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class Underline : MonoBehaviour
{
    private void Start()
    {
        var originalRectTransform = transform as RectTransform;
        var sameAsOriginal = Instantiate(transform, originalRectTransform.position, originalRectTransform.rotation) as RectTransform;

        // Every script but Text is removed, so the clone carries no second Underline.
        foreach (var mb in sameAsOriginal.GetComponents<MonoBehaviour>())
        {
            if (mb is Text)
                continue;
            Destroy(mb);
        }

        sameAsOriginal.SetParent(originalRectTransform.parent);
        sameAsOriginal.localScale = originalRectTransform.localScale;

        var text = sameAsOriginal.GetComponent<Text>();
        text.rectTransform.sizeDelta = originalRectTransform.sizeDelta;
        text.text = new Regex(".").Replace(text.text, "_");
    }
}
