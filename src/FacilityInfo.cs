/*
 * Value type bundling a facility's ID, name and stage list; copies of the struct share one list
 * instance.
 */
using System.Collections.Generic;

public struct FacilityInfo
{
    public List<StageInfo> stageList;
    public int facilityID;
    public string facilityName;

    public FacilityInfo(int facilityID, string facilityName, List<StageInfo> stageList)
    {
        this.facilityID = facilityID;
        this.facilityName = facilityName;
        this.stageList = stageList;
    }
}
