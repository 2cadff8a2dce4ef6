/*
 * Cycles a Text component through a list of strings, switching every delta seconds of real time so
 * it keeps running while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingAnim : MonoBehaviour
{
    public string[] texts;
    public float delta = 0.5f;
    private float nextTime;
    private int i;

    private Text txt;

    /// <summary>
    /// texts must hold at least one entry, because index 0 is shown right away.
    /// </summary>
    private void Awake()
    {
        txt = GetComponent<Text>();

        txt.text = texts[i];

        nextTime = Time.unscaledTime + delta;
    }

    private void Update()
    {
        if (nextTime < Time.unscaledTime)
        {
            // Wraps the index, so with three strings the display goes 0, 1, 2, 0.
            i = ++i % texts.Length;
            txt.text = texts[i];
            nextTime = Time.unscaledTime + delta;
        }
    }
}
