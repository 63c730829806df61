/// <summary>
/// One stage's database id, its number shown on its button, and whether it is released.
/// </summary>
public struct StageInfo
{
    public int stageID;
    public int stageNum;
    public bool release;

    public StageInfo(int stageID, int stageNum, bool release)
    {
        this.stageID = stageID;
        this.stageNum = stageNum;
        this.release = release;
    }
}
