/// <summary>
/// Names its record per archive; loading and saving do nothing, and CleanRecord clears that record.
/// </summary>
public class GameBuffData
{
    private readonly string dataName;

    public GameBuffData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        LoadData();
    }

    public void LoadData()
    {
    }

    public void SaveData()
    {
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
}
