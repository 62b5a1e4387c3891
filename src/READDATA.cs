namespace GL200MT
{
    /// <summary>
    /// One geo-fence of the GTGEO page, kept per GEOID; ToString() is its AT command.
    /// </summary>
    public class READDATA_GTGEO_ITEM
    {
        public int GEOID, Mode, Radius, CheckInterval, StateMode;
        public decimal Longitude, Latitude;

        public override string ToString()
        {
            return "AT+GTGEO=" + string.Join(",", GEOID, Mode, Longitude, Latitude, Radius, CheckInterval, StateMode);
        }
    }

    /// <summary>
    /// One stored command of the GTCMD page, kept per store id; ToString() is its AT command.
    /// </summary>
    public class READDATA_GTCMD_IMEI
    {
        public int Mode, StoreCmdId;
        public string cmdstring;

        public override string ToString()
        {
            return "AT+GTCMD=" + string.Join(",", Mode, StoreCmdId, cmdstring);
        }
    }

    /// <summary>
    /// One group of the GTUDF page, kept per group id; ToString() is its AT command with the masks in hex.
    /// </summary>
    public class READDATA_GTUDF_IMEI
    {
        public int mode, GroupId, debounce, sto_ack;
        public long int_mask, sto_mask;

        public override string ToString()
        {
            return "AT+GTUDF=" + string.Join(",", mode, GroupId, int_mask.ToString("X"), debounce, "", "", sto_mask.ToString("X"), sto_ack);
        }
    }
}
