/*
 * Turns the values on each command page into the text of its AT command. The constructor stores
 * CommandFields() into dicCommandFields after InitializeComponent, and UpdateCommandBoxInner
 * depends on that map being set. UpdateCommandBox moves the work onto the UI thread.
 * UpdateCommandBoxInner then builds the command in one of two ways: for most pages it joins
 * Field() of each listed control after "AT+page=", while GTGEO, GTCMD and GTUDF build a record
 * object and use its ToString(). The result is cached in dicCommandList and shown in TB_Command.
 * Mask supplies the hex bit fields and counts a check that is still pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GL200MT
{
    public partial class MainForm
    {
        /// <summary>
        /// The full AT command of each page, as UpdateCommandBoxInner last built it.
        /// </summary>
        private Dictionary<string, string> dicCommandList = new Dictionary<string, string>();

        /// <summary>
        /// The controls of each page's command fields, in the order its case of UpdateReadDataInner reads them from
        /// BODYS[2] on; null is a field that case skips. The record pages (null) build their command from their record.
        /// </summary>
        private Dictionary<string, object[]> dicCommandFields;

        /// <summary>
        /// Holds one slot per GEO ID choice, indexed by that combo's SelectedIndex. The Combo(5)
        /// list gives indices 0–4, which matches the 5 slots.
        /// </summary>
        private READDATA_GTGEO_ITEM[] READDATA_GTGEO_ITEM_LIST = new READDATA_GTGEO_ITEM[5];
        /// <summary>
        /// Indexed by the store-command id. That spinner is Num(31) with a minimum of 0, so ids
        /// 0–31 cover all 32 slots.
        /// </summary>
        private READDATA_GTCMD_IMEI[] READDATA_GTCMD_ITEM_LIST = new READDATA_GTCMD_IMEI[32];
        /// <summary>
        /// Indexed by the GTUDF group id. That spinner also runs from 0 to 31.
        /// </summary>
        private READDATA_GTUDF_IMEI[] READDATA_GTUDF_ITEM_LIST = new READDATA_GTUDF_IMEI[32];

        /// <summary>
        /// Reads the designer's control fields, so it only works after InitializeComponent has run.
        /// The record pages map to null but keep their keys, so TryGetValue still finds them and
        /// the switch builds their command instead.
        /// </summary>
        private Dictionary<string, object[]> CommandFields()
        {
            // A Func<string> entry builds one field from several controls. For GTTMA, sign "+",
            // hour 8 and minute 0 give "+0800". For GTFRI, a Send Number SelectedIndex of 2 gives
            // "3". GTWLT and GTGLM append their five number text boxes after the first control.
            return new Dictionary<string, object[]>
            {
                { "GTBSI", new object[] { TB_APN_GB_GTBSI_GPRSSetting, TB_APNUserName_GB_GTBSI_GPRSSetting, TB_APNPassword_GB_GTBSI_GPRSSetting } },
                { "GTSRI", new object[] { CB_ReportMode_GB_GTSRI_BasicSetting, null, CB_BufferEnableNew_GB_GTSRI_OtherSetting,
                    TB_MainServerIP_GB_GTSRI_BackendServerSetting, NUD_MainServerPort_GB_GTSRI_BackendServerSetting, IPC_BackupServerIP_GB_GTSRI_BackendServerSetting,
                    NUD_BackupServerPort_GB_GTSRI_BackendServerSetting, TB_SMSGateway_GB_GTSRI_OtherSetting, NUD_HeartbeatInterval_GB_GTSRI_OtherSetting,
                    CB_SACKEnable_GB_GTSRI_OtherSetting } },
                { "GTQSS", new object[] { TB_APN_GB_GTQSS_GPRSSetting, TB_APNUserName_GB_GTQSS_GPRSSetting, TB_APNPassword_GB_GTQSS_GPRSSetting,
                    CB_ReportMode_GB_GTQSS_BasicSetting, null, CB_BufferEnable_GB_GTQSS_OtherSetting, TB_MainServerIP_GB_GTQSS_BackendServerSetting,
                    NUD_MainServerPort_GB_GTQSS_BackendServerSetting, IPC_BackupServerIP_GB_GTQSS_BackendServerSetting, NUD_BackupServerPort_GB_GTQSS_BackendServerSetting,
                    TB_SMSGateway_GB_GTQSS_OtherSetting, NUD_HeartbeatInterval_GB_GTQSS_OtherSetting, CB_SACKEnable_GB_GTQSS_OtherSetting } },
                { "GTCFG", new object[] { TB_NewPassword_GB_GTCFG_OtherSetting, TB_DeviceName_GB_GTCFG_OtherSetting, CB_ODOEnable_GB_GTCFG_OdographSetting,
                    NUD_ODOInitialMileage_GB_GTCFG_OdographSetting, CB_GPSOnNeed_GB_GTCFG_WorkingStatus, NUD_GPSFixDelay_GB_GTCFG_WorkingStatus,
                    CLB_ReportItemsMask_GB_GTCFG_MaskSetting, CB_GSMReport_GB_GTCFG_WorkingStatus, null, CLB_EventMask_GB_GTCFG_MaskSetting,
                    CB_EPBMode_GB_GTCFG_WorkingStatus, CB_LEDOn_GB_GTCFG_WorkingStatus, CB_InfoReportEnable_GB_GTCFG_OtherSetting,
                    NUD_InfoReportInterval_GB_GTCFG_OtherSetting, CB_LocationByCall_GB_GTCFG_BooleanSetting, CB_ExpiryEnable_GB_GTCFG_WorkingStatus,
                    TB_ExpiryTime_GB_GTCFG_WorkingStatus, CB_AgpsMode_GB_GTCFG_WorkingStatus, CB_SleepEnable_GB_GTCFG_OtherFunctionSettings } },
                { "GTOUT", new object[] { null, CB_Enable_Output1_GB_GTOUT_MainSetting, NUD_Duration_Output1_GB_GTOUT_MainSetting, NUD_ToggleTimes_Output1_GB_GTOUT_MainSetting } },
                { "GTDIS", new object[] { null, CB_EnableThisInput_GB_GTDIS_InputSetting, NUD_DebounceTime_1_GB_GTDIS_InputSetting } },
                { "GTTMA", new object[] { (Func<string>)(() => CB_Sign_GB_GTTMA_BasicSetting.Text + NUD_HourOffset_GB_GTTMA_BasicSetting.Value.ToString("00")
                    + NUD_MinuteOffset_GB_GTTMA_BasicSetting.Value.ToString("00")), CB_DaylightSaving_GB_GTTMA_BasicSetting, TB_UTCTime_GB_GTTMA_BasicSetting } },
                { "GTFRI", new object[] { CB_Mode_GB_GTFRI_BasicSetting, CB_DiscardNoFix_GB_GTFRI_OtherSettings, TB_StartTime_GB_GTFRI_ReportPeriodSettings,
                    TB_EndTime_GB_GTFRI_ReportPeriodSettings, NUD_CheckInterval1_GB_GTFRI_BasicSetting, NUD_SendInterval1_GB_GTFRI_BasicSetting,
                    NUD_CheckInterval2_GB_GTFRI_BasicSetting, NUD_SendInterval2_GB_GTFRI_BasicSetting, CLB_ReportMask_GB_GTFRI_OtherSettings,
                    NUD_Distance_GB_GTFRI_MileageSetting, NUD_Mileage_GB_GTFRI_MileageSetting, CB_MovementDetectMode_GB_GTFRI_MovementSettings,
                    NUD_MovementSpeed_GB_GTFRI_MovementSettings, NUD_MovementDistance_GB_GTFRI_MovementSettings,
                    (Func<string>)(() => (CB_MovementSendNumber_GB_GTFRI_MovementSettings.SelectedIndex + 1).ToString()), NUD_Corner_GB_GTFRI_OtherSettings } },
                { "GTGEO", null },
                { "GTSPD", new object[] { CB_Mode_GB_GTSPD_BasicSetting, NUD_MinSpeed_GB_GTSPD_BasicSetting, NUD_MaxSpeed_GB_GTSPD_BasicSetting,
                    NUD_Duration_GB_GTSPD_BasicSetting, NUD_SendInterval_GB_GTSPD_BasicSetting } },
                { "GTRTO", new object[] { CB_SubCommand_GB_GTRTO_BasicSetting } },
                { "GTPIN", new object[] { CB_EnableAutoUnlockPIN_GB_GTPIN_BasicSetting, TB_PIN_GB_GTPIN_BasicSetting, CB_PINChecking_GB_GTPIN_BasicSetting } },
                { "GTDAT", new object[] { CB_CommandType_GB_GTDAT_MainSetting, CB_NeedACK_GB_GTDAT_MainSetting } },
                { "GTDOG", new object[] { CB_Mode_GB_GTDOG_BasicSetting, NUD_IgnitionFrequency_GB_GTDOG_BasicSetting, NUD_Interval_GB_GTDOG_BasicSetting,
                    TB_Time_GB_GTDOG_BasicSetting, null, CB_ReportBeforeReboot_GB_GTDOG_OtherSetting, CB_InputID_GB_GTDOG_OtherSetting,
                    CB_UnitMode_GB_GTDOG_OtherSetting, NUD_GSMInterval_GB_GTDOG_OtherSetting, NUD_PdpInterval_GB_GTDOG_OtherSetting } },
                { "GTNMD", new object[] { CLB_Mode_GB_GTNMD_MainSettings, NUD_NonMovementDuration_GB_GTNMD_MainSettings, NUD_MovementDuration_GB_GTNMD_MainSettings,
                    NUD_MovementThreshold_GB_GTNMD_MainSettings, NUD_RestFixInterval_GB_GTNMD_MainSettings, NUD_RestSendInterval_GB_GTNMD_MainSettings,
                    NUD_pmRestThreshold_GB_GTNMD_MainSettings, NUD_pmMotionThreshold_GB_GTNMD_MainSettings, CB_UrcReport_GB_GTNMD_MainSettings } },
                { "GTFKS", new object[] { CB_PowerKeyMode_GB_GTFKS_MainSettings, CB_FullPowerUp_GB_GTFKS_MainSettings, CB_FunctionKeyMode_GB_GTFKS_MainSettings } },
                { "GTWLT", new object[] { CB_CallFilter_GB_WLT_MainSettings }.Concat(WHITE_CALL_LIST_DIRECT_NUMBER_LIST).ToArray() },
                { "GTGLM", new object[] { CB_GoogleMode_GB_GLM_MainSettings }.Concat(GOOGLE_LINK_DIRECT_NUMBER_LIST).ToArray() },
                { "GTNTS", new object[] { CB_Enable_GB_GTNTS_MainSettings, NUD_RssiThreshold_GB_GTNTS_MainSettings, NUD_Interval_GB_GTNTS_MainSettings,
                    TB_Oper1_GB_GTNTS_MainSettings, TB_Oper2_GB_GTNTS_MainSettings, TB_Oper3_GB_GTNTS_MainSettings, NUM_GSMinterval_GTNTS } },
                { "GTCMD", null },
                { "GTUDF", null },
                { "GTOWH", new object[] { CB_Mode_GB_GTOWH_BasicSetting, CLB_DayOfWork_GB_GTOWH_BasicSetting, TB_WorkingHoursStart1_GB_GTOWH_BasicSetting,
                    TB_WorkingHoursEnd1_GB_GTOWH_BasicSetting, TB_WorkingHoursStart2_GB_GTOWH_BasicSetting, TB_WorkingHoursEnd2_GB_GTOWH_BasicSetting, null, null,
                    CB_DigitalInputID_GB_GTOWH_IOSetting, COB_OutputID_GTOWH, COB_OutputStatus_GTOWH, NUM_Duration_GTOWH, NUM_ToggleTimes_GTOWH } },
                { "GTSFM", new object[] { CB_OnOffEnable_GB_GTSFM_MainSettings, NUD_OffTime_GB_GTSFM_MainSettings, NUD_OnTime_GB_GTSFM_MainSettings,
                    NUD_SFAlt_GB_GTSFM_MainSettings, NUD_SFSpeed_GB_GTSFM_MainSettings } },
                { "GTRDF", new object[] { CB_Mode_GTRDF, CB_Highspeedmode_GTRDF, CB_Sensordetection_GTRDF, CB_Distancethresholdmode_GTRDF,
                    CB_Ubloxspeedthresholdmode_GTRDF, CB_Restspeedthresholdmode_GTRDF } },
            };
        }

        private void UpdateCommandBox(object name, object args, object tag)
        {
            // Controls must only be read on the UI thread. Invoke is synchronous, so
            // dicCommandList is already updated when this method returns.
            if (InvokeRequired)
                Invoke(new Action<object, object, object>(UpdateCommandBoxInner), name, args, tag);
            else
                UpdateCommandBoxInner(name, args, tag);
        }

        /// <summary>
        /// Builds page name's AT command from its controls into dicCommandList and, when that page is selected, TB_Command.
        /// args is the (sender, e) of a change event or null; tag "EVENT" or "READ" also keeps the shown record of a record page
        /// under its id. A name with no page does nothing.
        /// </summary>
        private void UpdateCommandBoxInner(object name, object args, object tag)
        {
            string page = name.ToString();
            object[] fields;
            // A name with no entry in the map returns here, before anything is built or cached.
            if (!dicCommandFields.TryGetValue(page, out fields)) return;

            object record = null;
            Array records = null;
            int id = 0;
            // Only these three pages set record; every other page leaves it null and builds its
            // command from fields.
            switch (page)
            {
                case "GTGEO":
                    // This id becomes both GEOID in the record and the slot it is stored in.
                    id = CB_GEOID_GB_GTGEO_GeoFenceSetting.SelectedIndex;
                    records = READDATA_GTGEO_ITEM_LIST;
                    record = new READDATA_GTGEO_ITEM
                    {
                        GEOID = id,
                        Mode = CB_Mode_GB_GTGEO_GeoFenceSetting.SelectedIndex,
                        Longitude = NUD_Longitude_GB_GTGEO_GeoFenceSetting.Value,
                        Latitude = NUD_Latitude_GB_GTGEO_GeoFenceSetting.Value,
                        Radius = (int)NUD_Radius_GB_GTGEO_GeoFenceSetting.Value,
                        CheckInterval = (int)NUD_CheckInterval_GB_GTGEO_GeoFenceSetting.Value,
                        StateMode = CHB_StateMode_GB_GTGEO_GeoFenceSetting.SelectedIndex
                    };
                    break;
                case "GTCMD":
                    // The decimal spinner value is truncated to int and used as both StoreCmdId
                    // and the array slot.
                    id = (int)NUM_StoreCmdId_GTCMD.Value;
                    records = READDATA_GTCMD_ITEM_LIST;
                    record = new READDATA_GTCMD_IMEI
                    {
                        Mode = COB_Mode_GTCMD.SelectedIndex,
                        StoreCmdId = id,
                        cmdstring = TB_CommandString_GTCMD.Text
                    };
                    break;
                case "GTUDF":
                    id = (int)NUM_GroupId_GTUDF.Value;
                    records = READDATA_GTUDF_ITEM_LIST;
                    // Passing args to Mask lets a checkbox that is changing in the current
                    // ItemCheck event count with its new state.
                    record = new READDATA_GTUDF_IMEI
                    {
                        mode = COB_Mode_GTUDF.SelectedIndex,
                        GroupId = id,
                        int_mask = Mask(CLB_InputIdMask_GTUDF, args),
                        debounce = (int)NUM_DebounceTime_GTUDF.Value,
                        sto_mask = Mask(CLB_StocmdIdMask_GTUDF, args),
                        sto_ack = COB_StocmdAck_GTUDF.SelectedIndex
                    };
                    break;
            }

            string command;
            // Each field becomes one comma-separated value, and a null field gives an empty value.
            // For example, GTOUT with output 1 checked, duration 5 and toggle 0 gives
            // "AT+GTOUT=,1,5,0".
            if (record == null)
                command = "AT+" + page + "=" + string.Join(",", Array.ConvertAll(fields, field => Field(field, args)));
            else
            {
                command = record.ToString();
                // Only a tag equal to the empty string skips storing. A null tag or any other tag
                // writes the record into slot id, replacing whatever was there.
                if (!"".Equals(tag))
                    records.SetValue(record, id);
            }

            // Every page's latest command is kept here, even when its tab is not showing.
            dicCommandList[page] = command;
            // Page() gives each tab the page name as its Text, so this comparison finds the page's
            // own tab.
            if (TC_MainLayout.SelectedTab.Text == page)
                TB_Command.Text = command;
        }

        /// <summary>
        /// One command field in the form UpdateReadDataInner reads it back.
        /// </summary>
        private string Field(object field, object args)
        {
            // The order of cases matters because ComboBox, CheckBox and CheckedListBox all derive
            // from Control. Moving the Control case up would make them report their Text instead.
            switch (field)
            {
                case CheckBox box: return box.Checked ? "1" : "0";
                case ComboBox combo: return combo.SelectedIndex.ToString();
                // Written as uppercase hex with no leading zeros. Items 0 and 3 checked give 9,
                // which prints as "9". All 8 of 8 checked give 255, which prints as "FF".
                case CheckedListBox list: return Mask(list, args).ToString("X");
                case NumericUpDown number: return number.Value.ToString();
                // TextBox, the IPAddressControl and any other control not matched above fall here
                // and report their Text.
                case Control text: return text.Text;
                case Func<string> compose: return compose();
                // A null entry in the field list lands here, leaving an empty value between the
                // commas.
                default: return "";
            }
        }

        /// <summary>
        /// Bit i is set for each checked item i. ItemCheck comes before the list changes, so the item that args' ItemCheckEventArgs
        /// names counts with its new value.
        /// </summary>
        private long Mask(CheckedListBox list, object args)
        {
            object[] change = args as object[];
            // The pending change is only used when args came from this same list, checked by
            // reference against the sender. Otherwise every item is read from its current state.
            ItemCheckEventArgs pending = change != null && change[0] == list ? change[1] as ItemCheckEventArgs : null;
            long mask = 0;
            // Example: items 0 and 2 are checked and the pending event unchecks item 2, which
            // gives mask 1.
            for (int i = 0; i < list.Items.Count; i++)
                if (pending != null && pending.Index == i ? pending.NewValue == CheckState.Checked : list.GetItemChecked(i))
                    mask |= 1L << i;
            // Using a long shift keeps bit 31 of the 32-item store-command list positive; an int 1
            // << 31 would come out negative.
            return mask;
        }
    }
}
