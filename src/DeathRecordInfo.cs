/*
 * One row of the death record list, showing the day, a localised death cause and a fixed mode
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathRecordInfo : MonoBehaviour
{
    public Text DayText;
    public Text DeathText;
    public Text ModeText;

    /// <summary>
    /// The cause arrives as the same literal that DeathWindow stores in each DeathRecord, and it is
    /// mapped back here to a localisation key.
    /// </summary>
    public void Init(string day, string death, string mode)
    {
        DayText.text = day;
        ModeText.text = GameManager.Instance.GetLanguageByString("Death_10007");

        // A null or unrecognised cause matches no case and leaves DeathText unchanged.
        switch (death)
        {
            case "窒息":
                DeathText.text = GameManager.Instance.GetLanguageByString("Death_10002");
                break;
            case "饥饿":
                DeathText.text = GameManager.Instance.GetLanguageByString("Death_10003");
                break;
            case "病死":
                DeathText.text = GameManager.Instance.GetLanguageByString("Death_10004");
                break;
            case "战死":
                DeathText.text = GameManager.Instance.GetLanguageByString("Death_10005");
                break;
            case "意外":
                DeathText.text = GameManager.Instance.GetLanguageByString("Death_10006");
                break;
        }
    }
}
