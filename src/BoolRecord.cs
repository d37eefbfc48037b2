namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// The on/off settings of a flight plan, as a configuration file gives them.
    /// </summary>
    public class BoolRecord
    {
        public bool photoTicksShow;
        public bool StripSegmentPlan;
        public bool is_PSU_job;
    }
}
