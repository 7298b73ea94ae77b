using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the tutorial panel in MainUiWindow: the current step's title and what to do.
/// </summary>
public class GuideInfo : MonoBehaviour
{
    public Text Title;
    public Text Content;

    public void InitIconInfo(ListGuildGenerate guideTable)
    {
        Title.text = GameManager.Instance.GetLanguageByString(guideTable.m_TNId);
        Content.text = GameManager.Instance.GetLanguageByString(guideTable.m_TDId);
    }
}
