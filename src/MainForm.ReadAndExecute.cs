/*
 * Applies device replies to the form's settings controls, reacts to edits of those controls, and
 * sends commands to the device. UpdateReadDataInner takes a reply head and an array of positional
 * fields. It writes the fields into the controls of the matching tab, then passes the head to
 * UpdateCommandBox and the first two fields to UpdateCurrentStatus. The two
 * CommandInput_TextChanged handlers clamp or limit some inputs, adjust layout, and then rebuild
 * the command text through UpdateCommandBox with "EVENT". btnExecuteCmd_Click either runs a tab's
 * batch executor or sends the command box text. ExecuteBatch sends commands while the serial port
 * is open, records each returned head in dicCommands, and sets bBATExecuting and
 * iTotalExecutiveCommandCounter for the batch reply handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Resources;
using System.Management;
using System.Net;
namespace GL200MT
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Fills one tab's controls from a reply: cmdHead selects the branch, and bodys must be a
        /// string array whose indexes are fixed per head, so each branch reads fields by position.
        /// </summary>
        private void UpdateReadDataInner(object cmdHead, object bodys, object nouse)
        {
            // A reply that arrives while the last command label is "Private Command" leaves the
            // form untouched: no controls, command box or status are updated.
            if (atLastCommand.Text.Equals("Private Command")) return;
            string CMD_HEAD = cmdHead.ToString();
            string[] BODYS = (string[])bodys;
            nouse.ToString();

            try
            {
                // Any head not listed falls through to default without changing controls, but it
                // still reaches the command box and status updates after the switch.
                switch (CMD_HEAD)
                {
                    case "CME ERROR":
                        break;
                    case "EGMR":
                        // Drops the first two characters and the last character of the field
                        // before storing it; for a 10-character field, characters 2 through 8
                        // (seven characters) are kept.
                        Program.Device_IMEI = BODYS[0].Substring(2, BODYS[0].Length - 3);
                        UpdateCurrentStatus(Program.Device_IMEI, "", "");
                        break;
                    case "GTBSI":
                        TB_APN_GB_GTBSI_GPRSSetting.Text = BODYS[2];
                        TB_APNUserName_GB_GTBSI_GPRSSetting.Text = BODYS[3];
                        TB_APNPassword_GB_GTBSI_GPRSSetting.Text = BODYS[4];
                        break;
                    case "GTSRI":
                        // Numeric fields map straight to SelectedIndex, so the device value must
                        // be a valid zero-based index in the combo box, or the assignment throws
                        // and the catch below takes over.
                        CB_ReportMode_GB_GTSRI_BasicSetting.SelectedIndex = int.Parse(BODYS[2]);
                        CB_BufferEnableNew_GB_GTSRI_OtherSetting.SelectedIndex = int.Parse(BODYS[4]);
                        TB_MainServerIP_GB_GTSRI_BackendServerSetting.Text = BODYS[5];
                        // An empty port field becomes 0 and an empty backup IP clears its box,
                        // rather than failing the parse. The GTQSS branch does the same.
                        NUD_MainServerPort_GB_GTSRI_BackendServerSetting.Value = (BODYS[6] == "") ? 0 : int.Parse(BODYS[6]);
                        if (BODYS[7] == "") IPC_BackupServerIP_GB_GTSRI_BackendServerSetting.Text = "";
                        else IPC_BackupServerIP_GB_GTSRI_BackendServerSetting.SetAddressBytes(System.Net.IPAddress.Parse(BODYS[7].Equals("0.0.0.0") ? "192.0.0.0" : BODYS[7]).GetAddressBytes());
                        NUD_BackupServerPort_GB_GTSRI_BackendServerSetting.Value = (BODYS[8] == "") ? 0 : int.Parse(BODYS[8]);
                        TB_SMSGateway_GB_GTSRI_OtherSetting.Text = BODYS[9];
                        NUD_HeartbeatInterval_GB_GTSRI_OtherSetting.Value = int.Parse(BODYS[10]);
                        // Flags are read as integers and treated as on when greater than zero, so
                        // "1" checks the box while "0" or a negative value clears it.
                        CB_SACKEnable_GB_GTSRI_OtherSetting.Checked = (int.Parse(BODYS[11]) > 0);
                        break;
                    case "GTQSS":
                        // GTQSS carries the APN fields ahead of the server fields, so each server
                        // field sits three positions later than in GTSRI, for example main IP at 8
                        // here and at 5 there.
                        TB_APN_GB_GTQSS_GPRSSetting.Text = BODYS[2];
                        TB_APNUserName_GB_GTQSS_GPRSSetting.Text = BODYS[3];
                        TB_APNPassword_GB_GTQSS_GPRSSetting.Text = BODYS[4];
                        CB_ReportMode_GB_GTQSS_BasicSetting.SelectedIndex = int.Parse(BODYS[5]);
                        CB_BufferEnable_GB_GTQSS_OtherSetting.SelectedIndex = int.Parse(BODYS[7]);
                        TB_MainServerIP_GB_GTQSS_BackendServerSetting.Text = BODYS[8];
                        NUD_MainServerPort_GB_GTQSS_BackendServerSetting.Value = (BODYS[9] == "") ? 0 : int.Parse(BODYS[9]);
                        if (BODYS[10] == "") IPC_BackupServerIP_GB_GTQSS_BackendServerSetting.Text = "";
                        else IPC_BackupServerIP_GB_GTQSS_BackendServerSetting.SetAddressBytes(System.Net.IPAddress.Parse(BODYS[10].Equals("0.0.0.0") ? "192.0.0.0" : BODYS[10]).GetAddressBytes());
                        NUD_BackupServerPort_GB_GTQSS_BackendServerSetting.Value = (BODYS[11] == "") ? 0 : int.Parse(BODYS[11]);
                        TB_SMSGateway_GB_GTQSS_OtherSetting.Text = BODYS[12];
                        NUD_HeartbeatInterval_GB_GTQSS_OtherSetting.Value = int.Parse(BODYS[13]);
                        CB_SACKEnable_GB_GTQSS_OtherSetting.Checked = (int.Parse(BODYS[14]) > 0);
                        break;
                    case "GTCFG":
                        TB_NewPassword_GB_GTCFG_OtherSetting.Text = BODYS[2];
                        TB_DeviceName_GB_GTCFG_OtherSetting.Text = BODYS[3];
                        CB_ODOEnable_GB_GTCFG_OdographSetting.Checked = (int.Parse(BODYS[4]) > 0);
                        // Parsed with decimal.Parse so a fractional mileage is kept; a value
                        // outside the control's Minimum to Maximum range throws.
                        NUD_ODOInitialMileage_GB_GTCFG_OdographSetting.Value = decimal.Parse(BODYS[5]);
                        CB_GPSOnNeed_GB_GTCFG_WorkingStatus.SelectedIndex = int.Parse(BODYS[6]);
                        NUD_GPSFixDelay_GB_GTCFG_WorkingStatus.Value = int.Parse(BODYS[7]);
                        // The mask is hexadecimal and bit i checks list item i; for "1F" (31)
                        // items 0 to 4 are checked and any later items are cleared.
                        int ReportMask = System.Convert.ToInt32(BODYS[8], 16);
                        for (int i = 0; i < CLB_ReportItemsMask_GB_GTCFG_MaskSetting.Items.Count; i++)
                        {
                            CLB_ReportItemsMask_GB_GTCFG_MaskSetting.SetItemChecked(i, (ReportMask & (1 << i)) > 0);
                        }
                        CB_GSMReport_GB_GTCFG_WorkingStatus.SelectedIndex = int.Parse(BODYS[9]);
                        // Field 10 is skipped; the event mask comes from field 11 and is decoded
                        // bit by bit in the same way as the report mask.
                        int EventMask = System.Convert.ToInt32(BODYS[11], 16);
                        for (int j = 0; j < CLB_EventMask_GB_GTCFG_MaskSetting.Items.Count; j++)
                        {
                            CLB_EventMask_GB_GTCFG_MaskSetting.SetItemChecked(j, (EventMask & (1 << j)) > 0);
                        }
                        CB_EPBMode_GB_GTCFG_WorkingStatus.Checked = (int.Parse(BODYS[12]) > 0);
                        CB_LEDOn_GB_GTCFG_WorkingStatus.SelectedIndex = int.Parse(BODYS[13]);
                        CB_InfoReportEnable_GB_GTCFG_OtherSetting.Checked = (int.Parse(BODYS[14]) > 0);
                        NUD_InfoReportInterval_GB_GTCFG_OtherSetting.Value = int.Parse(BODYS[15]);
                        
                        CB_LocationByCall_GB_GTCFG_BooleanSetting.Checked = (int.Parse(BODYS[16]) > 0);
                        CB_ExpiryEnable_GB_GTCFG_WorkingStatus.Checked = (int.Parse(BODYS[17]) > 0);
                        TB_ExpiryTime_GB_GTCFG_WorkingStatus.Text = BODYS[18];
                        CB_AgpsMode_GB_GTCFG_WorkingStatus.Checked = (int.Parse(BODYS[19]) > 0);
                        CB_SleepEnable_GB_GTCFG_OtherFunctionSettings.Checked = (int.Parse(BODYS[20]) > 0);
                        break;
                    case "GTOUT":
                        CB_Enable_Output1_GB_GTOUT_MainSetting.Checked = (int.Parse(BODYS[3]) > 0);
                        NUD_Duration_Output1_GB_GTOUT_MainSetting.Value = int.Parse(BODYS[4]);
                        NUD_ToggleTimes_Output1_GB_GTOUT_MainSetting.Value = int.Parse(BODYS[5]);
                        break;
                    case "GTDIS":
                        CB_EnableThisInput_GB_GTDIS_InputSetting.SelectedIndex = int.Parse(BODYS[3]);
                        NUD_DebounceTime_1_GB_GTDIS_InputSetting.Value = int.Parse(BODYS[4]);
                        break;
                    case "GTTMA":
                        string timeZone = BODYS[2];
                        // Expects a sign followed by two hour digits and two minute digits;
                        // "+0800" gives sign index 0, hour 8 and minute 0, and any first character
                        // other than "+" selects index 1.
                        CB_Sign_GB_GTTMA_BasicSetting.SelectedIndex = (timeZone.Substring(0, 1) == "+") ? 0 : 1;
                        NUD_HourOffset_GB_GTTMA_BasicSetting.Value = int.Parse(timeZone.Substring(1, 2));
                        NUD_MinuteOffset_GB_GTTMA_BasicSetting.Value = int.Parse(timeZone.Substring(3, 2));
                        CB_DaylightSaving_GB_GTTMA_BasicSetting.Checked = int.Parse(BODYS[3]) > 0;
                        // The UTC time box is always cleared here, since this reply fills only the
                        // offset and daylight-saving fields.
                        TB_UTCTime_GB_GTTMA_BasicSetting.Text = "";
                        break;
                    case "GTFRI":
                        CB_Mode_GB_GTFRI_BasicSetting.SelectedIndex = int.Parse(BODYS[2]);
                        CB_DiscardNoFix_GB_GTFRI_OtherSettings.Checked = (int.Parse(BODYS[3]) > 0);
                        TB_StartTime_GB_GTFRI_ReportPeriodSettings.Text = BODYS[4];
                        TB_EndTime_GB_GTFRI_ReportPeriodSettings.Text = BODYS[5];
                        NUD_CheckInterval1_GB_GTFRI_BasicSetting.Value = int.Parse(BODYS[6]);
                        NUD_SendInterval1_GB_GTFRI_BasicSetting.Value = int.Parse(BODYS[7]);
                        NUD_CheckInterval2_GB_GTFRI_BasicSetting.Value = int.Parse(BODYS[8]);
                        NUD_SendInterval2_GB_GTFRI_BasicSetting.Value = int.Parse(BODYS[9]);
                        // Same hex-to-checklist decoding as the GTCFG masks: item k is checked
                        // when bit k of the field is set.
                        int FRIMask = System.Convert.ToInt32(BODYS[10], 16);
                        for (int k = 0; k < CLB_ReportMask_GB_GTFRI_OtherSettings.Items.Count; k++)
                        {
                            CLB_ReportMask_GB_GTFRI_OtherSettings.SetItemChecked(k, (FRIMask & (1 << k)) > 0);
                        }
                        NUD_Distance_GB_GTFRI_MileageSetting.Value = int.Parse(BODYS[11]);
                        NUD_Mileage_GB_GTFRI_MileageSetting.Value = int.Parse(BODYS[12]);
                        CB_MovementDetectMode_GB_GTFRI_MovementSettings.Checked = (int.Parse(BODYS[13]) > 0);
                        NUD_MovementSpeed_GB_GTFRI_MovementSettings.Value = int.Parse(BODYS[14]);
                        NUD_MovementDistance_GB_GTFRI_MovementSettings.Value = int.Parse(BODYS[15]);
                        // The device value is one-based, so 1 selects index 0; a value of 0 gives
                        // -1, which clears the selection.
                        CB_MovementSendNumber_GB_GTFRI_MovementSettings.SelectedIndex = int.Parse(BODYS[16]) - 1;
                        NUD_Corner_GB_GTFRI_OtherSettings.Value = int.Parse(BODYS[17]);
                        break;
                    case "GTGEO":
                        // The reply carries five geofence records at a stride of 14 fields
                        // (starting at 2, 16, 30, 44 and 58); each record's ID, mode, coordinates,
                        // radius, interval and state mode are stored in the list instead of
                        // controls, and an empty longitude or latitude is stored as 0.
                        READDATA_GTGEO_ITEM_LIST[0] = new READDATA_GTGEO_ITEM()
                        {
                            GEOID = int.Parse(BODYS[2]),
                            Mode = int.Parse(BODYS[3]),
                            Longitude = decimal.Parse(BODYS[4] == "" ? "0" : BODYS[4]),
                            Latitude = decimal.Parse(BODYS[5] == "" ? "0" : BODYS[5]),
                            Radius = int.Parse(BODYS[6]),
                            CheckInterval = int.Parse(BODYS[7]),
                            StateMode = int.Parse(BODYS[8])
                        };

                        READDATA_GTGEO_ITEM_LIST[1] = new READDATA_GTGEO_ITEM()
                        {
                            GEOID = int.Parse(BODYS[16]),
                            Mode = int.Parse(BODYS[17]),
                            Longitude = decimal.Parse(BODYS[18] == "" ? "0" : BODYS[18]),
                            Latitude = decimal.Parse(BODYS[19] == "" ? "0" : BODYS[19]),
                            Radius = int.Parse(BODYS[20]),
                            CheckInterval = int.Parse(BODYS[21]),
                            StateMode = int.Parse(BODYS[22])
                        };

                        READDATA_GTGEO_ITEM_LIST[2] = new READDATA_GTGEO_ITEM()
                        {
                            GEOID = int.Parse(BODYS[30]),
                            Mode = int.Parse(BODYS[31]),
                            Longitude = decimal.Parse(BODYS[32] == "" ? "0" : BODYS[32]),
                            Latitude = decimal.Parse(BODYS[33] == "" ? "0" : BODYS[33]),
                            Radius = int.Parse(BODYS[34]),
                            CheckInterval = int.Parse(BODYS[35]),
                            StateMode = int.Parse(BODYS[36])
                        };

                        READDATA_GTGEO_ITEM_LIST[3] = new READDATA_GTGEO_ITEM()
                        {
                            GEOID = int.Parse(BODYS[44]),
                            Mode = int.Parse(BODYS[45]),
                            Longitude = decimal.Parse(BODYS[46] == "" ? "0" : BODYS[46]),
                            Latitude = decimal.Parse(BODYS[47] == "" ? "0" : BODYS[47]),
                            Radius = int.Parse(BODYS[48]),
                            CheckInterval = int.Parse(BODYS[49]),
                            StateMode = int.Parse(BODYS[50])
                        };

                        READDATA_GTGEO_ITEM_LIST[4] = new READDATA_GTGEO_ITEM()
                        {
                            GEOID = int.Parse(BODYS[58]),
                            Mode = int.Parse(BODYS[59]),
                            Longitude = decimal.Parse(BODYS[60] == "" ? "0" : BODYS[60]),
                            Latitude = decimal.Parse(BODYS[61] == "" ? "0" : BODYS[61]),
                            Radius = int.Parse(BODYS[62]),
                            CheckInterval = int.Parse(BODYS[63]),
                            StateMode = int.Parse(BODYS[64])
                        };

                        // Runs the geofence ID selection handler directly so the controls show the
                        // list entry for the current ID now that the list has been replaced.
                        CB_GEOID_GB_GTGEO_GeoFenceSetting_SelectedIndexChanged(null, null);

                        break;
                    case "GTSPD":
                        CB_Mode_GB_GTSPD_BasicSetting.SelectedIndex = int.Parse(BODYS[2]);
                        NUD_MinSpeed_GB_GTSPD_BasicSetting.Value = int.Parse(BODYS[3]);
                        NUD_MaxSpeed_GB_GTSPD_BasicSetting.Value = int.Parse(BODYS[4]);
                        NUD_Duration_GB_GTSPD_BasicSetting.Value = int.Parse(BODYS[5]);
                        NUD_SendInterval_GB_GTSPD_BasicSetting.Value = int.Parse(BODYS[6]);
                        break;
                    case "GTPIN":
                        CB_EnableAutoUnlockPIN_GB_GTPIN_BasicSetting.Checked = (int.Parse(BODYS[2]) > 0);
                        TB_PIN_GB_GTPIN_BasicSetting.Text = BODYS[3];
                        CB_PINChecking_GB_GTPIN_BasicSetting.Checked = (int.Parse(BODYS[4]) > 0);
                        break;
                    case "GTDOG":
                        CB_Mode_GB_GTDOG_BasicSetting.SelectedIndex = int.Parse(BODYS[2]);
                        NUD_IgnitionFrequency_GB_GTDOG_BasicSetting.Value = int.Parse(BODYS[3]);
                        NUD_Interval_GB_GTDOG_BasicSetting.Value = int.Parse(BODYS[4]);
                        TB_Time_GB_GTDOG_BasicSetting.Text = BODYS[5];
                        CB_ReportBeforeReboot_GB_GTDOG_OtherSetting.Checked = int.Parse(BODYS[7]) > 0;
                        CB_InputID_GB_GTDOG_OtherSetting.SelectedIndex = int.Parse(BODYS[8]);
                        CB_UnitMode_GB_GTDOG_OtherSetting.SelectedIndex = int.Parse(BODYS[9]);
                        NUD_PdpInterval_GB_GTDOG_OtherSetting.Value = int.Parse(BODYS[11]);
                        // The GSM interval is read from field 10 and the PDP interval from field
                        // 11, even though the PDP line comes first.
                        NUD_GSMInterval_GB_GTDOG_OtherSetting.Value = int.Parse(BODYS[10]);
                        break;
                    case "GTNMD":
                        int modeMask = System.Convert.ToInt32(BODYS[2], 16);
                        for (int i = 0; i < CLB_Mode_GB_GTNMD_MainSettings.Items.Count; i++)
                        {
                            CLB_Mode_GB_GTNMD_MainSettings.SetItemChecked(i, (modeMask & (1 << i)) > 0);
                        }
                        NUD_NonMovementDuration_GB_GTNMD_MainSettings.Value = int.Parse(BODYS[3]);
                        NUD_MovementDuration_GB_GTNMD_MainSettings.Value = int.Parse(BODYS[4]);
                        NUD_MovementThreshold_GB_GTNMD_MainSettings.Value = int.Parse(BODYS[5]);
                        NUD_RestFixInterval_GB_GTNMD_MainSettings.Value = int.Parse(BODYS[6]);
                        NUD_RestSendInterval_GB_GTNMD_MainSettings.Value = int.Parse(BODYS[7]);
                        NUD_pmRestThreshold_GB_GTNMD_MainSettings.Value = int.Parse(BODYS[8]);
                        NUD_pmMotionThreshold_GB_GTNMD_MainSettings.Value = int.Parse(BODYS[9]);
                        CB_UrcReport_GB_GTNMD_MainSettings.Checked = (int.Parse(BODYS[10]) > 0);
                        break;
                    case "GTFKS":
                        CB_PowerKeyMode_GB_GTFKS_MainSettings.SelectedIndex = int.Parse(BODYS[2]);
                        CB_FullPowerUp_GB_GTFKS_MainSettings.Checked = int.Parse(BODYS[3]) > 0;
                        CB_FunctionKeyMode_GB_GTFKS_MainSettings.SelectedIndex = int.Parse(BODYS[4]);
                        break;
                    case "GTWLT":
                        CB_CallFilter_GB_WLT_MainSettings.SelectedIndex = int.Parse(BODYS[2]);
                        // Each direct-number box i takes field 3 + i, so the reply must hold at
                        // least 3 plus the box count fields; a shorter reply throws partway, and
                        // the boxes filled before that keep their new values.
                        for (int i = 0; i < WHITE_CALL_LIST_DIRECT_NUMBER_LIST.Length; i++)
                        {
                            WHITE_CALL_LIST_DIRECT_NUMBER_LIST[i].Text = BODYS[3 + i];
                        }
                        break;
                    case "GTGLM":
                        CB_GoogleMode_GB_GLM_MainSettings.SelectedIndex = int.Parse(BODYS[2]);
                        for (int i = 0; i < GOOGLE_LINK_DIRECT_NUMBER_LIST.Length; i++)
                        {
                            GOOGLE_LINK_DIRECT_NUMBER_LIST[i].Text = BODYS[3 + i];
                        }
                        break;
                    case "GTSFM":
                        CB_OnOffEnable_GB_GTSFM_MainSettings.Checked = (int.Parse(BODYS[2]) > 0);
                        NUD_OffTime_GB_GTSFM_MainSettings.Value = int.Parse(BODYS[3]);
                        NUD_OnTime_GB_GTSFM_MainSettings.Value = int.Parse(BODYS[4]);
                        NUD_SFAlt_GB_GTSFM_MainSettings.Value = decimal.Parse(BODYS[5]);
                        NUD_SFSpeed_GB_GTSFM_MainSettings.Value = decimal.Parse(BODYS[6]);
                        break;
                    case "GTNTS":
                        CB_Enable_GB_GTNTS_MainSettings.Checked = (int.Parse(BODYS[2]) > 0);
                        NUD_RssiThreshold_GB_GTNTS_MainSettings.Value = int.Parse(BODYS[3]);
                        NUD_Interval_GB_GTNTS_MainSettings.Value = int.Parse(BODYS[4]);
                        TB_Oper1_GB_GTNTS_MainSettings.Text = BODYS[5];
                        TB_Oper2_GB_GTNTS_MainSettings.Text = BODYS[6];
                        TB_Oper3_GB_GTNTS_MainSettings.Text = BODYS[7];
                        NUM_GSMinterval_GTNTS.Value = int.Parse(BODYS[8]);
                        break;
                    case "GTUDF":
                        // The group id comes first: its handler loads that group's record, which
                        // the fields below then overwrite.
                        NUM_GroupId_GTUDF.Value = int.Parse(BODYS[3]);
                        int inputMask = System.Convert.ToInt32(BODYS[4], 16);
                        for (int i = 0; i < CLB_InputIdMask_GTUDF.Items.Count; i++)
                            CLB_InputIdMask_GTUDF.SetItemChecked(i, (inputMask & (1 << i)) > 0);
                        
                        // Parsed as 64-bit, and each checklist item i is checked from bit i of the
                        // value.
                        long outMask = Convert.ToInt64(BODYS[8], 16);
                        for (int i = 0; i < CLB_StocmdIdMask_GTUDF.Items.Count; i++)
                            CLB_StocmdIdMask_GTUDF.SetItemChecked(i, (outMask & (1 << i)) > 0);
                        // The mode, debounce time and acknowledgement fields are applied after the
                        // masks, following the group id assignment above.
                        COB_Mode_GTUDF.SelectedIndex = int.Parse(BODYS[2]);
                        NUM_DebounceTime_GTUDF.Value = int.Parse(BODYS[5]);
                        COB_StocmdAck_GTUDF.SelectedIndex = int.Parse(BODYS[9]);
                        break;
                    case "GTOWH":
                        CB_Mode_GB_GTOWH_BasicSetting.SelectedIndex =  int.Parse(BODYS[2]);

                        // The day mask is hexadecimal, with one bit per checklist item in order;
                        // "7F" (127) checks items 0 to 6.
                        int dayOfWorkMask = System.Convert.ToInt32(BODYS[3], 16);

                        for (int i = 0; i < CLB_DayOfWork_GB_GTOWH_BasicSetting.Items.Count; i++)
                        {
                            CLB_DayOfWork_GB_GTOWH_BasicSetting.SetItemChecked(i, (dayOfWorkMask & (1 << i)) > 0);
                        }
                        TB_WorkingHoursStart1_GB_GTOWH_BasicSetting.Text = BODYS[4];
                        TB_WorkingHoursEnd1_GB_GTOWH_BasicSetting.Text = BODYS[5];
                        TB_WorkingHoursStart2_GB_GTOWH_BasicSetting.Text = BODYS[6];
                        TB_WorkingHoursEnd2_GB_GTOWH_BasicSetting.Text = BODYS[7];
                        // Fields 8 and 9 are skipped; the input, output, status, duration and
                        // toggle values come from fields 10 to 14.
                        CB_DigitalInputID_GB_GTOWH_IOSetting.SelectedIndex = int.Parse(BODYS[10]);
                        COB_OutputID_GTOWH.SelectedIndex = int.Parse(BODYS[11]);
                        COB_OutputStatus_GTOWH.SelectedIndex = int.Parse(BODYS[12]);
                        NUM_Duration_GTOWH.Value = int.Parse(BODYS[13]);
                        NUM_ToggleTimes_GTOWH.Value = int.Parse(BODYS[14]);

                        break;
                    default:
                        break;
                }

                // The reply is logged with the label "READ" except when the last command label is
                // "Read IMEI & Version", where the label is empty.
                if (atLastCommand.Text.Equals("Read IMEI & Version"))
                    UpdateCommandBox(CMD_HEAD, null, "");
                else
                    UpdateCommandBox(CMD_HEAD, null, "READ");

                // The second field, then the first, is passed to the status display; replies with
                // fewer than two fields skip this.
                if (BODYS.Length >= 2)
                    UpdateCurrentStatus(BODYS[1], BODYS[0], "");
            }
            catch (Exception ex)
            {
                // A failed parse or an index past the end of the fields in any branch lands here
                // and is logged; controls set before the failure keep their new values, and the
                // command box and status updates are skipped.
                Program.WriteSystemLog(ex);
            }
        }

        /// <summary>
        /// Shared change handler for many inputs: sender identifies the control, a few get clamps
        /// or layout changes, and every call ends by regenerating the current tab's command.
        /// </summary>
        private void CommandInput_TextChanged(object sender, System.EventArgs e)
        {
            if (sender.Equals(this.NUD_CheckInterval_GB_GTGEO_GeoFenceSetting))
            {
                // Values from 1 to 29 are raised to 30, while 0 is kept; for example 10 becomes 30
                // and 0 stays 0. The heartbeat and speed-interval branches below apply the same
                // rule with a floor of 5.
                if (NUD_CheckInterval_GB_GTGEO_GeoFenceSetting.Value > 0 && NUD_CheckInterval_GB_GTGEO_GeoFenceSetting.Value < 30)
                    NUD_CheckInterval_GB_GTGEO_GeoFenceSetting.Value = 30;
            }
            else if (sender.Equals(this.NUD_SendInterval_GB_GTSPD_BasicSetting))
            {
                if (NUD_SendInterval_GB_GTSPD_BasicSetting.Value > 0 && NUD_SendInterval_GB_GTSPD_BasicSetting.Value < 5)
                    NUD_SendInterval_GB_GTSPD_BasicSetting.Value = 5;
            }
            else if (sender.Equals(this.NUD_HeartbeatInterval_GB_GTQSS_OtherSetting))
            {
                if (NUD_HeartbeatInterval_GB_GTQSS_OtherSetting.Value > 0 && NUD_HeartbeatInterval_GB_GTQSS_OtherSetting.Value < 5)
                    NUD_HeartbeatInterval_GB_GTQSS_OtherSetting.Value = 5;
            }
            else if (sender.Equals(this.NUD_HeartbeatInterval_GB_GTSRI_OtherSetting))
            {
                if (NUD_HeartbeatInterval_GB_GTSRI_OtherSetting.Value > 0 && NUD_HeartbeatInterval_GB_GTSRI_OtherSetting.Value < 5)
                    NUD_HeartbeatInterval_GB_GTSRI_OtherSetting.Value = 5;
            }
            else if (sender.Equals(this.CB_ReportMode_GB_GTQSS_BasicSetting))
            {
                // Modes 3 and 4 show a hint label and enlarge the group box to 127 pixels to make
                // room for it; any other mode shrinks the box back to 69, which hides the label
                // area without clearing its text.
                switch (this.CB_ReportMode_GB_GTQSS_BasicSetting.SelectedIndex)
                {
                    case 3:
                        LB_ToolTip_GB_GTQSS_BasicSetting.Text = "It is suggest to set heartbeat interval in TCP long-connection mode. And the backend server should respond heartbeat data(+SACK:GTHBD) to unit.";
                        this.GB_GTQSS_BasicSetting.Height = 127;
                        break;
                    case 4:
                        LB_ToolTip_GB_GTQSS_BasicSetting.Text = "It is suggest to enable SACK in UDP mode. If there are enable, the backend server should respond SACK reports to unit.";
                        this.GB_GTQSS_BasicSetting.Height = 127;
                        break;
                    default:
                        this.GB_GTQSS_BasicSetting.Height = 69;
                        break;
                }
            }
            else if (sender.Equals(this.CB_Mode_GB_GTFRI_BasicSetting))
            {
                // Indexes 0 and 1 hide the extra mode panel; index 2 or higher shows it.
                if (CB_Mode_GB_GTFRI_BasicSetting.SelectedIndex > 1)
                {
                    PL_Mode_GB_GTFRI_BasicSetting.Visible = true;
                }
                else
                {
                    PL_Mode_GB_GTFRI_BasicSetting.Visible = false;
                }
            }
            else if (sender.Equals(this.CB_ReportMode_GB_GTSRI_BasicSetting))
            {
                switch (CB_ReportMode_GB_GTSRI_BasicSetting.SelectedIndex)
                {
                    case 3:
                        LB_ToolTip_GB_GTSRI_BasicSetting.Text = "It is suggest to set heartbeat interval in TCP long-connection mode. And the backend server should respond heartbeat data(+SACK:GTHBD) to unit.";
                        this.GB_GTSRI_BasicSetting.Height = 127;
                        break;
                    case 4:
                        LB_ToolTip_GB_GTSRI_BasicSetting.Text = "It is suggest to enable SACK in UDP mode. If there are enable, the backend server should respond SACK reports to unit.";
                        this.GB_GTSRI_BasicSetting.Height = 127;
                        break;
                    default:
                        this.GB_GTSRI_BasicSetting.Height = 69;
                        break;
                }
            }

            // The selected tab's text names the command to rebuild, and the sender and event args
            // are passed along so UpdateCommandBox can tell which input changed.
            this.UpdateCommandBox(TC_MainLayout.SelectedTab.Text, new object[] { sender, e }, "EVENT");
        }

        /// <summary>
        /// ItemCheck handler for checklists. The event fires before the check state changes, so
        /// GetItemChecked still reports the old state when the checked items are counted.
        /// </summary>
        private void CommandInput_TextChanged(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            int iCheckedCount = 0;
            if (sender.Equals(this.CLB_StocmdIdMask_GTUDF))
            {
                for (int i = 0; i < CLB_StocmdIdMask_GTUDF.Items.Count; i++)
                    if (CLB_StocmdIdMask_GTUDF.GetItemChecked(i))
                        iCheckedCount++;
                // Caps this list at five checked items: with five already checked, an attempt to
                // check another item (CurrentValue not Checked) is turned back to Unchecked, while
                // unchecking stays allowed.
                if (iCheckedCount >= 5 && e.CurrentValue != CheckState.Checked)
                {
                    e.NewValue = CheckState.Unchecked;
                }
            }
            this.UpdateCommandBox(TC_MainLayout.SelectedTab.Text, new object[] { sender, e }, "EVENT");
        }

        private void btnExecuteCmd_Click(object sender, EventArgs e)
        {
            // The GTGEO, GTIOB, GTCMD and GTUDF tabs send through their own batch methods; any
            // other tab sends the command box text once, titled "Write" plus the tab name.
            switch (TC_MainLayout.SelectedTab.Text)
            {
                case "GTGEO":
                    ExecuteGTGEOAll(); break;
                case "GTIOB":
                    ExecuteGTIOBAll(); break;
                case "GTCMD":
                    ExecuteGTCMDAll(); break;
                case "GTUDF":
                    ExecuteGTUDFAll(); break;
                default:
                    ExecuteCmd(this.TB_Command.Text, "Write " + TC_MainLayout.SelectedTab.Text, CommandType.ComplexCommand);
                    break;
            }
        }

        /// <summary>
        /// Queues a batch: each command (label, AT command) is sent titled action and label. Each
        /// sent command whose returned head is non-empty is recorded in dicCommands, which the
        /// reply handler uses to track progress.
        /// </summary>
        private void ExecuteBatch(string action, List<KeyValuePair<string, string>> commands)
        {
            // With no open serial port the user gets a five-second tray warning and nothing is
            // queued, so dicCommands and the buttons are left unchanged.
            if (spCOM == null || !spCOM.IsOpen)
            {
                this.NI_Main.BalloonTipText = "Please configure COM Settings first.";
                this.NI_Main.BalloonTipIcon = ToolTipIcon.Warning;
                this.NI_Main.ShowBalloonTip(5000);
                return;
            }

            // Removing the batch reply handler before adding it keeps exactly one subscription
            // across repeated batches; removing a delegate that is not subscribed does nothing.
            OnExecuteATCommand -= new UpdateATCommand(this.MainForm_OnExecuteATCommand_Batch);
            OnExecuteATCommand += new UpdateATCommand(this.MainForm_OnExecuteATCommand_Batch);
            string AtHead = "";
            //Close SlowClockControl
            if (Program.bEnableSlowClockControl)
            {
                // When slow-clock control is enabled, the batch is wrapped by an ESLP=0 command at
                // the start and an ESLP=1 command at the end, so the queue order is: close,
                // version, IMEI, caller's commands, open.
                AtHead = ExecuteCmd("AT+ESLP=0", "Close SlowClock", CommandType.SingleCommand, true);
                // An empty head means nothing was recorded for that command, so the reply handler
                // does not track it and it is not counted in the total.
                if (!AtHead.Equals(""))
                    dicCommands.Add(AtHead, "Close SlowClock");
            }

            AtHead = ExecuteCmd("AT+CSUB", "Read Version", CommandType.SingleCommand, true);
            if (!AtHead.Equals(""))
                dicCommands.Add(AtHead, "Read Version");
            AtHead = ExecuteCmd("AT+EGMR=0,7", "Read IMEI", CommandType.SingleCommand, true);
            if (!AtHead.Equals(""))
                dicCommands.Add(AtHead, "Read IMEI");
            foreach (KeyValuePair<string, string> command in commands)
            {
                // The title is action and label joined with no separator added, while dicCommands
                // stores only the label under the returned head.
                AtHead = ExecuteCmd(command.Value, action + command.Key, CommandType.SingleCommand);
                if (!AtHead.Equals(""))
                    dicCommands.Add(AtHead, command.Key);
            }
            //Open SlowClockControl
            if (Program.bEnableSlowClockControl)
            {
                AtHead = ExecuteCmd("AT+ESLP=1", "Open SlowClock", CommandType.SingleCommand, true);
                if (!AtHead.Equals(""))
                    dicCommands.Add(AtHead, "Open SlowClock");
            }

            // Buttons are locked and the batch flag is set only if at least one head was recorded.
            // The total includes the version, IMEI and slow-clock entries, so three caller
            // commands with slow-clock control on and every head returned give 1 + 2 + 3 + 1 = 7.
            if (dicCommands.Count > 0)
            {
                TSSB_ReadAll.Enabled = false;
                TSSB_ExecuteAll.Enabled = false;
                btnExecuteCmd.Enabled = false;
                bBATExecuting = true;
                iTotalExecutiveCommandCounter = dicCommands.Count;
            }
        }
    }
}
