using System;
using System.Collections.Generic;

[Serializable]
public class MissionManagerData
{
    public List<MissionRecord> missions = new List<MissionRecord>();

    /// <summary>
    /// One mission's state, keyed by the mission's asset name.
    /// </summary>
    [Serializable]
    public class MissionRecord
    {
        public string id;
        public Mission.State state;
        public bool given;
        public bool done;
        public List<string> missionFlags = new List<string>();
    }
}
