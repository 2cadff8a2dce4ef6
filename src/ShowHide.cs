/*
 * Shows the btns objects only while at least one menu panel is active. This is checked again every
 * frame. Null panels are ignored. An empty menu list hides the buttons. It also offers a quit
 * action.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour
{
    public GameObject[] menu;
    public GameObject[] btns;

    bool b;
    int i;

    void Update()
    {
        b = false;

        foreach (GameObject g in menu)
        {
            if (g != null && g.activeSelf)
                b = true;            
        }   
     
        foreach (GameObject g in btns)
        {
            g.SetActive(b);
        }
    }


    public void QuitApp()
    {
        Application.Quit();
    }
}
