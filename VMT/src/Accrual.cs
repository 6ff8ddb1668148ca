namespace VMT
{
    /// <summary>
    /// One year-end accrual as AddVMSAccrual saves it through SP_VAC_YR_END_ACCRUAL_INS_DEL:
    /// AddDelete passes each member as one procedure parameter; the names mostly match, but
    /// the miles and amounts differ (V_URBAN_MILE is passed as V_URBAN_MILES, V_FLAT_AMOUNT as V_FLAT_AMT).
    /// </summary>
    public class Accrual
    {
        public string V_OPERATION { get; set; }
        public string V_OPR_MODE { get; set; }
        public int V_OBJECTID { get; set; }
        public int V_YEAR_ID { get; set; }
        public int V_WORK_AREA_ID { get; set; }
        public int V_COMPANY_ID { get; set; }
        public double V_ACCRUED_AMOUNT { get; set; }
        public double V_MILEAGE { get; set; }
        public double V_BILLABLE { get; set; }
        public double V_NON_BILLABLE { get; set; }
        public double V_URBAN_MILE { get; set; }
        public double V_RURAL_MILE { get; set; }
        public double V_CLIMBING_MILE { get; set; }
        public double V_HELICOPTER_MILE { get; set; }
        public double V_URBAN_AMOUNT { get; set; }
        public double V_RURAL_AMOUNT { get; set; }
        public double V_CLIMBING_AMOUNT { get; set; }
        public double V_HELICOPTER_AMOUNT { get; set; }
        public double V_FLAT_AMOUNT { get; set; }
    }
}
