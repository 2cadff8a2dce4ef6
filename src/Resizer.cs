/*
 * Moves a set of buttons horizontally to fit the screen's aspect ratio. Awake records each
 * button's starting position. ResizeGUI then scales each x coordinate by the ratio of the current
 * aspect to the w:h design aspect and keeps y and z. Pressing U runs the resize again.
 */
using UnityEngine;

public class Resizer : MonoBehaviour
{
    public GameObject[] btn;
    Vector3[] vbtn;

    public float w = 4;
    public float h = 3;
    float k = 1;

    float cw;
    float ch;
    float ck;
    public void ResizeGUI()
    {
        // Example: with a 4:3 design and a 1920x1080 screen, ck / k = 1.778 / 1.333 = 1.333, so a
        // button recorded at x = 300 moves to x = 400.
        k = w/h;

        cw = Screen.width;
        ch = Screen.height;

        ck = (cw/ch);

        for (int i = 0; i < btn.Length; i++)
        {
            btn[i].transform.position = new Vector3(vbtn[i].x * ck / k, vbtn[i].y, vbtn[i].z);
        }
    }

    public void Awake()
    {
        // Positions are recorded once, so repeated resizes always scale from the original layout
        // and do not compound.
        vbtn = new Vector3[btn.Length];
        for (int i = 0; i < btn.Length; i++)
        {
            vbtn[i] = btn[i].transform.position;
        }

        ResizeGUI();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            ResizeGUI();
        }
    }

}
