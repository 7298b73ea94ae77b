/// <summary>
/// Pairs a current guide ID with the next one, both strings.
/// </summary>
public class FGuideData
{
    public string CurGuideID;
    public string NextGuideID;
}
