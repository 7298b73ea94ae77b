/*
 * Builds the text of one effect line: a localised label picked by a type code, followed by the
 * value with an optional unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class HungerValueBG : MonoBehaviour
{
    [SerializeField]
    private Text HungerValue;

    /// <summary>
    /// Codes "1" to "4", "7" and "404" append num unchanged, and "405" appends num plus "s". Codes
    /// "5" and "6" parse num as a float, divide it by 100 and add "%", so "250" becomes "2.5%". Any
    /// other code gives empty text. For "5" and "6", a num that cannot be parsed makes float.Parse
    /// throw.
    /// </summary>
    public void Info(string UseNumType, string num)
    {
        string HungerValueBGText = string.Empty;

        if (UseNumType == "1")
        {
            HungerValueBGText = GameManager.Instance.GetLanguageByString("HungerValue_10001") + num;
        }
        else if (UseNumType == "2")
        {
            HungerValueBGText = GameManager.Instance.GetLanguageByString("HungerValue_10002") + num;
        }
        else if (UseNumType == "3")
        {
            HungerValueBGText = GameManager.Instance.GetLanguageByString("HungerValue_10003") + num;
        }
        else if (UseNumType == "4")
        {
            HungerValueBGText = GameManager.Instance.GetLanguageByString("HungerValue_10004") + num;
        }
        else if (UseNumType == "5")
        {
            HungerValueBGText = GameManager.Instance.GetLanguageByString("HungerValue_10005") + float.Parse(num) / 100 + "%";
        }
        else if (UseNumType == "6")
        {
            HungerValueBGText = GameManager.Instance.GetLanguageByString("HungerValue_10006") + float.Parse(num) / 100 + "%";
        }
        else if (UseNumType == "7")
        {
            HungerValueBGText = GameManager.Instance.GetLanguageByString("HungerValue_10007") + num;
        }
        else if (UseNumType == "404")
        {
            HungerValueBGText = GameManager.Instance.GetLanguageByString("HungerValue_10008") + num;
        }
        else if (UseNumType == "405")
        {
            HungerValueBGText = GameManager.Instance.GetLanguageByString("HungerValue_10009") + num + "s";
        }

        HungerValue.text = HungerValueBGText;
    }
}
