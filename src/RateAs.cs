/*
 * Drives a five-star rating row. A press lights the chosen number of stars and sends the player
 * onward. Scores below four open a mail draft to a support address chosen from the company name,
 * and higher scores open the store page. Builds under one company name always go to a web store
 * page instead. Disabling the object clears the stars, so each visit starts unrated.
 */
using UnityEngine;
using System.Collections.Generic;

public class RateAs : MonoBehaviour
{
    private string email = "support01@mail.example";
    public GameObject[] starsOn;
    public GameObject[] starsOff;
    private static Dictionary<string,int> ab;
    /// <summary>
    /// starsOn and starsOff must each hold at least five entries, because the loops here and in
    /// RateAsButton index up to 4.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < 5; i++)
        {
            starsOn[i].SetActive(false);
            starsOff[i].SetActive(true);
        }
    }
    void Awake()
    {
        email = GetEmail();
    }
    /// <summary>
    /// Lowercases the company name and removes its spaces before matching, so "Some Name" and
    /// "somename" select the same address. Any name not in the table gives an empty string, which
    /// leaves the mail draft with no recipient.
    /// </summary>
    private string GetEmail()
    {
        string s = Application.companyName;
        s = s.ToLower().Replace(" ", string.Empty).Trim();
        switch (s)
        {
            case "mobilehero":
                s = "support02@mail.example";
                break;
            case "gamesarcade":
                s = "support03@mail.example";
                break;
            case "mypocketgames":
                s = "support04@mail.example";
                break;
            case "triggerteam":
                s = "support05@mail.example";
                break;
            case "playmechanics":
                s = "support06@mail.example";
                break;
            case "brosgames":
                s = "support07@mail.example";
                break;
            case "clickbangplay":
                s = "support08@mail.example";
                break;
            case "gbn":
                s = "support01@mail.example";
                break;
            case "taigagames":
                s = "support09@mail.example";
                break;
            case "bigmadgames":
                s = "support10@mail.example";
                break;
            case "cartoonworldgames":
                s = "support11@mail.example";
                break;
            case "pixelisland":
                s = "support12@mail.example";
                break;
            case "supersportteam":
                s = "support13@mail.example";
                break;
            case "worldofcubes":
                s = "support14@mail.example";
                break;
            case "wildanimalslife":
                s = "support15@mail.example";
                break;
            case "lifesimgames":
                s = "support16@mail.example";
                break;
            case "goreality":
                s = "support17@mail.example";
                break;
            default:
                s = string.Empty;
                break;
        }
        return s;
    }
    /// <summary>
    /// Example: n = 3 lights stars 0 to 2, dims 3 and 4, and opens a mail draft whose body ends "at
    /// 3". n = 4 or 5 opens the store page for this bundle instead.
    /// </summary>
    public void RateAsButton(int n)
    {
        for (int i = 0; i < n; i++)
        {
            starsOn[i].SetActive(true);
            starsOff[i].SetActive(false);
        }
        for (int i = n; i < 5; i++)
        {
            starsOn[i].SetActive(false);
            starsOff[i].SetActive(true);
        }
        // Both spellings of this company name are checked, because the name is compared without
        // normalizing.
        if (Application.companyName != "Amazing Games" && Application.companyName != "AmazingGames")
        {
            if (n < 4)
                Application.OpenURL("mailto:" + GetEmail() + "?subject=" + Application.productName + "&body=" + "I rate this game at " + n);
            else
                Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
        }
        else
        {
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + Application.bundleIdentifier);
        }
    }
}
