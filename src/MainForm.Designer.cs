using System;
using System.Drawing;
using System.Windows.Forms;

namespace GL200MT
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();

        private TabControl TC_MainLayout;
        private TabPage TP_GTBSI, TP_GTSRI, TP_GTQSS, TP_GTCFG, TP_GTOUT, TP_GTDIS, TP_GTTMA, TP_GTFRI, TP_GTGEO, TP_GTSPD, TP_GTRTO, TP_GTPIN,
            TP_GTDAT, TP_GTDOG, TP_GTNMD, TP_GTFKS, TP_GTWLT, TP_GTGLM, TP_GTNTS, TP_GTCMD, TP_GTUDF, TP_GTOWH, TP_GTSFM, TP_GTRDF;
        private GroupBox GB_GTSRI_BasicSetting, GB_GTQSS_BasicSetting;
        private Label LB_ToolTip_GB_GTSRI_BasicSetting, LB_ToolTip_GB_GTQSS_BasicSetting;
        private Panel PL_CommandRegion, PL_Mode_GB_GTFRI_BasicSetting;
        private TextBox TB_Command;
        private Button btnRead, btnExecuteCmd;
        private ToolStripComboBox TSCB_PortName;
        private ToolStripButton TSB_SwitchConnection;
        private ToolStripSplitButton TSSB_ReadAll, TSSB_ExecuteAll;
        private ToolStripStatusLabel TSSL_IMEI, TSSL_Version, atLastCommand, TSSL_Result;
        private NotifyIcon NI_Main;
        private Timer TIMER_COMHangup;
        private System.IO.Ports.SerialPort spCOM;

        private ComboBox CB_GSMReport_GB_GTCFG_WorkingStatus, CB_LEDOn_GB_GTCFG_WorkingStatus, CB_GPSOnNeed_GB_GTCFG_WorkingStatus,
            CB_CommandType_GB_GTDAT_MainSetting, CB_NeedACK_GB_GTDAT_MainSetting, CB_GEOID_GB_GTGEO_GeoFenceSetting, CB_Mode_GB_GTGEO_GeoFenceSetting,
            CHB_StateMode_GB_GTGEO_GeoFenceSetting, CB_InputID_GB_GTDOG_OtherSetting, CB_UnitMode_GB_GTDOG_OtherSetting, CB_Mode_GB_GTDOG_BasicSetting,
            CB_Mode_GB_GTFRI_BasicSetting, CB_MovementSendNumber_GB_GTFRI_MovementSettings, CB_Mode_GB_GTSPD_BasicSetting,
            CB_ReportMode_GB_GTQSS_BasicSetting, CB_ReportMode_GB_GTSRI_BasicSetting, CB_BufferEnableNew_GB_GTSRI_OtherSetting,
            CB_BufferEnable_GB_GTQSS_OtherSetting, CB_Sign_GB_GTTMA_BasicSetting, CB_SubCommand_GB_GTRTO_BasicSetting, CB_CallFilter_GB_WLT_MainSettings,
            CB_GoogleMode_GB_GLM_MainSettings, CB_FunctionKeyMode_GB_GTFKS_MainSettings, CB_PowerKeyMode_GB_GTFKS_MainSettings,
            CB_EnableThisInput_GB_GTDIS_InputSetting, COB_Mode_GTCMD, COB_Mode_GTUDF, COB_StocmdAck_GTUDF, CB_Mode_GB_GTOWH_BasicSetting,
            COB_OutputID_GTOWH, COB_OutputStatus_GTOWH, CB_DigitalInputID_GB_GTOWH_IOSetting, CB_Mode_GTRDF, CB_Highspeedmode_GTRDF,
            CB_Sensordetection_GTRDF, CB_Distancethresholdmode_GTRDF, CB_Ubloxspeedthresholdmode_GTRDF, CB_Restspeedthresholdmode_GTRDF;
        private CheckBox CB_AgpsMode_GB_GTCFG_WorkingStatus, CB_EPBMode_GB_GTCFG_WorkingStatus, CB_ExpiryEnable_GB_GTCFG_WorkingStatus,
            CB_InfoReportEnable_GB_GTCFG_OtherSetting, CB_LocationByCall_GB_GTCFG_BooleanSetting, CB_ODOEnable_GB_GTCFG_OdographSetting,
            CB_SleepEnable_GB_GTCFG_OtherFunctionSettings, CB_DaylightSaving_GB_GTTMA_BasicSetting, CB_DiscardNoFix_GB_GTFRI_OtherSettings,
            CB_MovementDetectMode_GB_GTFRI_MovementSettings, CB_EnableAutoUnlockPIN_GB_GTPIN_BasicSetting, CB_PINChecking_GB_GTPIN_BasicSetting,
            CB_Enable_GB_GTNTS_MainSettings, CB_Enable_Output1_GB_GTOUT_MainSetting, CB_FullPowerUp_GB_GTFKS_MainSettings,
            CB_OnOffEnable_GB_GTSFM_MainSettings, CB_ReportBeforeReboot_GB_GTDOG_OtherSetting, CB_SACKEnable_GB_GTQSS_OtherSetting,
            CB_SACKEnable_GB_GTSRI_OtherSetting, CB_UrcReport_GB_GTNMD_MainSettings, CB_CheckAll_DayOfWork_GB_GTOWH_BasicSetting,
            CB_StocmdIdMaskCheckAll_GTUDF, CB_InputIdMaskCheckAll_GTUDF, CB_CheckAll_ReportMask_GB_GTFRI_OtherSettings,
            CB_CheckAll_EventMask_GB_GTCFG_MaskSetting, CB_CheckAll_ReportItemsMask_GB_GTCFG_MaskSetting, CB_CheckAll_GB_GTNMD_MainSettings;
        private CheckedListBox CLB_DayOfWork_GB_GTOWH_BasicSetting, CLB_EventMask_GB_GTCFG_MaskSetting, CLB_InputIdMask_GTUDF,
            CLB_Mode_GB_GTNMD_MainSettings, CLB_ReportItemsMask_GB_GTCFG_MaskSetting, CLB_ReportMask_GB_GTFRI_OtherSettings, CLB_StocmdIdMask_GTUDF;
        private NumericUpDown NUD_MainServerPort_GB_GTSRI_BackendServerSetting, NUD_BackupServerPort_GB_GTSRI_BackendServerSetting,
            NUD_HeartbeatInterval_GB_GTSRI_OtherSetting, NUD_MainServerPort_GB_GTQSS_BackendServerSetting, NUD_BackupServerPort_GB_GTQSS_BackendServerSetting,
            NUD_HeartbeatInterval_GB_GTQSS_OtherSetting, NUD_ODOInitialMileage_GB_GTCFG_OdographSetting, NUD_GPSFixDelay_GB_GTCFG_WorkingStatus,
            NUD_InfoReportInterval_GB_GTCFG_OtherSetting, NUD_Duration_Output1_GB_GTOUT_MainSetting, NUD_ToggleTimes_Output1_GB_GTOUT_MainSetting,
            NUD_DebounceTime_1_GB_GTDIS_InputSetting, NUD_HourOffset_GB_GTTMA_BasicSetting, NUD_MinuteOffset_GB_GTTMA_BasicSetting,
            NUD_CheckInterval1_GB_GTFRI_BasicSetting, NUD_SendInterval1_GB_GTFRI_BasicSetting, NUD_CheckInterval2_GB_GTFRI_BasicSetting,
            NUD_SendInterval2_GB_GTFRI_BasicSetting, NUD_Distance_GB_GTFRI_MileageSetting, NUD_Mileage_GB_GTFRI_MileageSetting,
            NUD_MovementSpeed_GB_GTFRI_MovementSettings, NUD_MovementDistance_GB_GTFRI_MovementSettings, NUD_Corner_GB_GTFRI_OtherSettings,
            NUD_Longitude_GB_GTGEO_GeoFenceSetting, NUD_Latitude_GB_GTGEO_GeoFenceSetting, NUD_Radius_GB_GTGEO_GeoFenceSetting,
            NUD_CheckInterval_GB_GTGEO_GeoFenceSetting, NUD_MinSpeed_GB_GTSPD_BasicSetting, NUD_MaxSpeed_GB_GTSPD_BasicSetting,
            NUD_Duration_GB_GTSPD_BasicSetting, NUD_SendInterval_GB_GTSPD_BasicSetting, NUD_IgnitionFrequency_GB_GTDOG_BasicSetting,
            NUD_Interval_GB_GTDOG_BasicSetting, NUD_GSMInterval_GB_GTDOG_OtherSetting, NUD_PdpInterval_GB_GTDOG_OtherSetting,
            NUD_NonMovementDuration_GB_GTNMD_MainSettings, NUD_MovementDuration_GB_GTNMD_MainSettings, NUD_MovementThreshold_GB_GTNMD_MainSettings,
            NUD_RestFixInterval_GB_GTNMD_MainSettings, NUD_RestSendInterval_GB_GTNMD_MainSettings, NUD_pmRestThreshold_GB_GTNMD_MainSettings,
            NUD_pmMotionThreshold_GB_GTNMD_MainSettings, NUD_RssiThreshold_GB_GTNTS_MainSettings, NUD_Interval_GB_GTNTS_MainSettings,
            NUM_GSMinterval_GTNTS, NUM_StoreCmdId_GTCMD, NUM_GroupId_GTUDF, NUM_DebounceTime_GTUDF, NUM_Duration_GTOWH, NUM_ToggleTimes_GTOWH,
            NUD_OffTime_GB_GTSFM_MainSettings, NUD_OnTime_GB_GTSFM_MainSettings, NUD_SFAlt_GB_GTSFM_MainSettings, NUD_SFSpeed_GB_GTSFM_MainSettings;
        private TextBox TB_APN_GB_GTBSI_GPRSSetting, TB_APNUserName_GB_GTBSI_GPRSSetting, TB_APNPassword_GB_GTBSI_GPRSSetting,
            TB_MainServerIP_GB_GTSRI_BackendServerSetting, TB_SMSGateway_GB_GTSRI_OtherSetting, TB_APN_GB_GTQSS_GPRSSetting,
            TB_APNUserName_GB_GTQSS_GPRSSetting, TB_APNPassword_GB_GTQSS_GPRSSetting, TB_MainServerIP_GB_GTQSS_BackendServerSetting,
            TB_SMSGateway_GB_GTQSS_OtherSetting, TB_NewPassword_GB_GTCFG_OtherSetting, TB_DeviceName_GB_GTCFG_OtherSetting,
            TB_ExpiryTime_GB_GTCFG_WorkingStatus, TB_UTCTime_GB_GTTMA_BasicSetting, TB_StartTime_GB_GTFRI_ReportPeriodSettings,
            TB_EndTime_GB_GTFRI_ReportPeriodSettings, TB_PIN_GB_GTPIN_BasicSetting, TB_Time_GB_GTDOG_BasicSetting, TB_Oper1_GB_GTNTS_MainSettings,
            TB_Oper2_GB_GTNTS_MainSettings, TB_Oper3_GB_GTNTS_MainSettings, TB_CommandString_GTCMD, TB_WorkingHoursStart1_GB_GTOWH_BasicSetting,
            TB_WorkingHoursEnd1_GB_GTOWH_BasicSetting, TB_WorkingHoursStart2_GB_GTOWH_BasicSetting, TB_WorkingHoursEnd2_GB_GTOWH_BasicSetting;
        private TextBox[] WHITE_CALL_LIST_DIRECT_NUMBER_LIST = new TextBox[5], GOOGLE_LINK_DIRECT_NUMBER_LIST = new TextBox[5];
        private IPAddressControlLib.IPAddressControl IPC_BackupServerIP_GB_GTSRI_BackendServerSetting, IPC_BackupServerIP_GB_GTQSS_BackendServerSetting;

        public MainForm()
        {
            InitializeComponent();
            dicCommandFields = CommandFields();
        }

        private void SetWindowTitle(string title)
        {
            this.Text = title;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            TC_MainLayout = new TabControl { Dock = DockStyle.Fill };
            TabPage description = new TabPage("Description");
            description.Controls.Add(new Label
            {
                Dock = DockStyle.Fill, Padding = new Padding(12),
                Text = "Configures a GPS tracking device over a serial line with AT commands.\n\nType or pick the device's port in the tool strip and press Connect: the device's IMEI and version show in the status strip. " +
                    "Choose a command on the left, change its fields, and Execute writes the command shown to the device; Read brings the device's settings back into the fields. " +
                    "Read All and Execute All do the same for every command."
            });
            TC_MainLayout.TabPages.Add(description);
            GroupBox g;

            TP_GTBSI = Page("GTBSI");
            g = Group(TP_GTBSI, "GPRS Setting");
            TB_APN_GB_GTBSI_GPRSSetting = Add(g, "APN", new TextBox());
            TB_APNUserName_GB_GTBSI_GPRSSetting = Add(g, "APN User Name", new TextBox());
            TB_APNPassword_GB_GTBSI_GPRSSetting = Add(g, "APN Password", new TextBox());

            TP_GTSRI = Page("GTSRI");
            GB_GTSRI_BasicSetting = Group(TP_GTSRI, "Basic Setting");
            CB_ReportMode_GB_GTSRI_BasicSetting = Add(GB_GTSRI_BasicSetting, "Report Mode", ReportModes());
            LB_ToolTip_GB_GTSRI_BasicSetting = ToolTipLabel(GB_GTSRI_BasicSetting);
            g = Group(TP_GTSRI, "Backend Server Setting");
            TB_MainServerIP_GB_GTSRI_BackendServerSetting = Add(g, "Main Server IP", new TextBox());
            NUD_MainServerPort_GB_GTSRI_BackendServerSetting = Add(g, "Main Server Port", Num(65535));
            IPC_BackupServerIP_GB_GTSRI_BackendServerSetting = Add(g, "Backup Server IP", new IPAddressControlLib.IPAddressControl());
            NUD_BackupServerPort_GB_GTSRI_BackendServerSetting = Add(g, "Backup Server Port", Num(65535));
            g = Group(TP_GTSRI, "Other Setting");
            CB_BufferEnableNew_GB_GTSRI_OtherSetting = Add(g, "Buffer Enable", Combo(3));
            TB_SMSGateway_GB_GTSRI_OtherSetting = Add(g, "SMS Gateway", new TextBox());
            NUD_HeartbeatInterval_GB_GTSRI_OtherSetting = Add(g, "Heartbeat Interval", Num());
            CB_SACKEnable_GB_GTSRI_OtherSetting = Add(g, "SACK Enable", new CheckBox());

            TP_GTQSS = Page("GTQSS");
            g = Group(TP_GTQSS, "GPRS Setting");
            TB_APN_GB_GTQSS_GPRSSetting = Add(g, "APN", new TextBox());
            TB_APNUserName_GB_GTQSS_GPRSSetting = Add(g, "APN User Name", new TextBox());
            TB_APNPassword_GB_GTQSS_GPRSSetting = Add(g, "APN Password", new TextBox());
            GB_GTQSS_BasicSetting = Group(TP_GTQSS, "Basic Setting");
            CB_ReportMode_GB_GTQSS_BasicSetting = Add(GB_GTQSS_BasicSetting, "Report Mode", ReportModes());
            LB_ToolTip_GB_GTQSS_BasicSetting = ToolTipLabel(GB_GTQSS_BasicSetting);
            g = Group(TP_GTQSS, "Backend Server Setting");
            TB_MainServerIP_GB_GTQSS_BackendServerSetting = Add(g, "Main Server IP", new TextBox());
            NUD_MainServerPort_GB_GTQSS_BackendServerSetting = Add(g, "Main Server Port", Num(65535));
            IPC_BackupServerIP_GB_GTQSS_BackendServerSetting = Add(g, "Backup Server IP", new IPAddressControlLib.IPAddressControl());
            NUD_BackupServerPort_GB_GTQSS_BackendServerSetting = Add(g, "Backup Server Port", Num(65535));
            g = Group(TP_GTQSS, "Other Setting");
            CB_BufferEnable_GB_GTQSS_OtherSetting = Add(g, "Buffer Enable", Combo(3));
            TB_SMSGateway_GB_GTQSS_OtherSetting = Add(g, "SMS Gateway", new TextBox());
            NUD_HeartbeatInterval_GB_GTQSS_OtherSetting = Add(g, "Heartbeat Interval", Num());
            CB_SACKEnable_GB_GTQSS_OtherSetting = Add(g, "SACK Enable", new CheckBox());

            TP_GTCFG = Page("GTCFG");
            g = Group(TP_GTCFG, "Other Setting");
            TB_NewPassword_GB_GTCFG_OtherSetting = Add(g, "New Password", new TextBox());
            TB_DeviceName_GB_GTCFG_OtherSetting = Add(g, "Device Name", new TextBox());
            CB_InfoReportEnable_GB_GTCFG_OtherSetting = Add(g, "Info Report Enable", new CheckBox());
            NUD_InfoReportInterval_GB_GTCFG_OtherSetting = Add(g, "Info Report Interval", Num());
            g = Group(TP_GTCFG, "Odograph Setting");
            CB_ODOEnable_GB_GTCFG_OdographSetting = Add(g, "ODO Enable", new CheckBox());
            NUD_ODOInitialMileage_GB_GTCFG_OdographSetting = Add(g, "ODO Initial Mileage", Num(999999, 0, 1));
            g = Group(TP_GTCFG, "Working Status");
            CB_GPSOnNeed_GB_GTCFG_WorkingStatus = Add(g, "GPS On Need", Combo(2));
            NUD_GPSFixDelay_GB_GTCFG_WorkingStatus = Add(g, "GPS Fix Delay", Num());
            CB_GSMReport_GB_GTCFG_WorkingStatus = Add(g, "GSM Report", Combo(4));
            CB_EPBMode_GB_GTCFG_WorkingStatus = Add(g, "EPB Mode", new CheckBox());
            CB_LEDOn_GB_GTCFG_WorkingStatus = Add(g, "LED On", Combo(2));
            CB_ExpiryEnable_GB_GTCFG_WorkingStatus = Add(g, "Expiry Enable", new CheckBox());
            TB_ExpiryTime_GB_GTCFG_WorkingStatus = Add(g, "Expiry Time", new TextBox());
            CB_AgpsMode_GB_GTCFG_WorkingStatus = Add(g, "AGPS Mode", new CheckBox());
            g = Group(TP_GTCFG, "Mask Setting");
            CB_CheckAll_ReportItemsMask_GB_GTCFG_MaskSetting = CheckAll(g, CB_CheckAll_ReportItemsMask_GB_GTCFG_MaskSetting_Click);
            CLB_ReportItemsMask_GB_GTCFG_MaskSetting = Add(g, "Report Items Mask", Bits(8));
            CB_CheckAll_EventMask_GB_GTCFG_MaskSetting = CheckAll(g, CB_CheckAll_EventMask_GB_GTCFG_MaskSetting_Click);
            CLB_EventMask_GB_GTCFG_MaskSetting = Add(g, "Event Mask", Bits(16));
            g = Group(TP_GTCFG, "Boolean Setting");
            CB_LocationByCall_GB_GTCFG_BooleanSetting = Add(g, "Location By Call", new CheckBox());
            g = Group(TP_GTCFG, "Other Function Settings");
            CB_SleepEnable_GB_GTCFG_OtherFunctionSettings = Add(g, "Sleep Enable", new CheckBox());

            TP_GTOUT = Page("GTOUT");
            g = Group(TP_GTOUT, "Main Setting");
            CB_Enable_Output1_GB_GTOUT_MainSetting = Add(g, "Enable Output 1", new CheckBox());
            NUD_Duration_Output1_GB_GTOUT_MainSetting = Add(g, "Duration", Num());
            NUD_ToggleTimes_Output1_GB_GTOUT_MainSetting = Add(g, "Toggle Times", Num());

            TP_GTDIS = Page("GTDIS");
            g = Group(TP_GTDIS, "Input Setting");
            CB_EnableThisInput_GB_GTDIS_InputSetting = Add(g, "Enable This Input", Combo(2));
            NUD_DebounceTime_1_GB_GTDIS_InputSetting = Add(g, "Debounce Time", Num());

            TP_GTTMA = Page("GTTMA");
            g = Group(TP_GTTMA, "Basic Setting");
            CB_Sign_GB_GTTMA_BasicSetting = Add(g, "Sign", Combo(2, "+", "-"));
            NUD_HourOffset_GB_GTTMA_BasicSetting = Add(g, "Hour Offset", Num(23));
            NUD_MinuteOffset_GB_GTTMA_BasicSetting = Add(g, "Minute Offset", Num(59));
            CB_DaylightSaving_GB_GTTMA_BasicSetting = Add(g, "Daylight Saving", new CheckBox());
            TB_UTCTime_GB_GTTMA_BasicSetting = Add(g, "UTC Time", new TextBox());

            TP_GTFRI = Page("GTFRI");
            g = Group(TP_GTFRI, "Basic Setting");
            CB_Mode_GB_GTFRI_BasicSetting = Add(g, "Mode", Combo(6));
            NUD_CheckInterval1_GB_GTFRI_BasicSetting = Add(g, "Check Interval", Num());
            NUD_SendInterval1_GB_GTFRI_BasicSetting = Add(g, "Send Interval", Num());
            PL_Mode_GB_GTFRI_BasicSetting = new Panel { Bounds = new Rectangle(0, g.Height - 8, 340, 0), Visible = false };
            g.Controls.Add(PL_Mode_GB_GTFRI_BasicSetting);
            NUD_CheckInterval2_GB_GTFRI_BasicSetting = Add(PL_Mode_GB_GTFRI_BasicSetting, "Check Interval 2", Num());
            NUD_SendInterval2_GB_GTFRI_BasicSetting = Add(PL_Mode_GB_GTFRI_BasicSetting, "Send Interval 2", Num());
            g.Height = PL_Mode_GB_GTFRI_BasicSetting.Bottom + 8;
            g = Group(TP_GTFRI, "Report Period Settings");
            TB_StartTime_GB_GTFRI_ReportPeriodSettings = Add(g, "Start Time", new TextBox());
            TB_EndTime_GB_GTFRI_ReportPeriodSettings = Add(g, "End Time", new TextBox());
            g = Group(TP_GTFRI, "Mileage Setting");
            NUD_Distance_GB_GTFRI_MileageSetting = Add(g, "Distance", Num());
            NUD_Mileage_GB_GTFRI_MileageSetting = Add(g, "Mileage", Num());
            g = Group(TP_GTFRI, "Movement Settings");
            CB_MovementDetectMode_GB_GTFRI_MovementSettings = Add(g, "Movement Detect", new CheckBox());
            NUD_MovementSpeed_GB_GTFRI_MovementSettings = Add(g, "Movement Speed", Num());
            NUD_MovementDistance_GB_GTFRI_MovementSettings = Add(g, "Movement Distance", Num());
            CB_MovementSendNumber_GB_GTFRI_MovementSettings = Add(g, "Send Number", Combo(5, "1", "2", "3", "4", "5"));
            g = Group(TP_GTFRI, "Other Settings");
            CB_DiscardNoFix_GB_GTFRI_OtherSettings = Add(g, "Discard No Fix", new CheckBox());
            CB_CheckAll_ReportMask_GB_GTFRI_OtherSettings = CheckAll(g, CB_CheckAll_ReportMask_GB_GTFRI_OtherSetting_Click);
            CLB_ReportMask_GB_GTFRI_OtherSettings = Add(g, "Report Mask", Bits(8));
            NUD_Corner_GB_GTFRI_OtherSettings = Add(g, "Corner", Num());

            TP_GTGEO = Page("GTGEO");
            g = Group(TP_GTGEO, "Geo-Fence Setting");
            CB_GEOID_GB_GTGEO_GeoFenceSetting = Add(g, "GEO ID", Combo(5), CB_GEOID_GB_GTGEO_GeoFenceSetting_SelectedIndexChanged);
            CB_Mode_GB_GTGEO_GeoFenceSetting = Add(g, "Mode", Combo(4));
            NUD_Longitude_GB_GTGEO_GeoFenceSetting = Add(g, "Longitude", Num(180, -180, 6));
            NUD_Latitude_GB_GTGEO_GeoFenceSetting = Add(g, "Latitude", Num(90, -90, 6));
            NUD_Radius_GB_GTGEO_GeoFenceSetting = Add(g, "Radius", Num());
            NUD_CheckInterval_GB_GTGEO_GeoFenceSetting = Add(g, "Check Interval", Num());
            CHB_StateMode_GB_GTGEO_GeoFenceSetting = Add(g, "State Mode", Combo(2));

            TP_GTSPD = Page("GTSPD");
            g = Group(TP_GTSPD, "Basic Setting");
            CB_Mode_GB_GTSPD_BasicSetting = Add(g, "Mode", Combo(4));
            NUD_MinSpeed_GB_GTSPD_BasicSetting = Add(g, "Min Speed", Num());
            NUD_MaxSpeed_GB_GTSPD_BasicSetting = Add(g, "Max Speed", Num());
            NUD_Duration_GB_GTSPD_BasicSetting = Add(g, "Duration", Num());
            NUD_SendInterval_GB_GTSPD_BasicSetting = Add(g, "Send Interval", Num());

            TP_GTRTO = Page("GTRTO");
            CB_SubCommand_GB_GTRTO_BasicSetting = Add(Group(TP_GTRTO, "Basic Setting"), "Sub Command", Combo(8));

            TP_GTPIN = Page("GTPIN");
            g = Group(TP_GTPIN, "Basic Setting");
            CB_EnableAutoUnlockPIN_GB_GTPIN_BasicSetting = Add(g, "Auto-Unlock PIN", new CheckBox());
            TB_PIN_GB_GTPIN_BasicSetting = Add(g, "PIN", new TextBox());
            CB_PINChecking_GB_GTPIN_BasicSetting = Add(g, "PIN Checking", new CheckBox());

            TP_GTDAT = Page("GTDAT");
            g = Group(TP_GTDAT, "Main Setting");
            CB_CommandType_GB_GTDAT_MainSetting = Add(g, "Command Type", Combo(2));
            CB_NeedACK_GB_GTDAT_MainSetting = Add(g, "Need ACK", Combo(2));

            TP_GTDOG = Page("GTDOG");
            g = Group(TP_GTDOG, "Basic Setting");
            CB_Mode_GB_GTDOG_BasicSetting = Add(g, "Mode", Combo(3));
            NUD_IgnitionFrequency_GB_GTDOG_BasicSetting = Add(g, "Ignition Frequency", Num());
            NUD_Interval_GB_GTDOG_BasicSetting = Add(g, "Interval", Num());
            TB_Time_GB_GTDOG_BasicSetting = Add(g, "Time", new TextBox());
            g = Group(TP_GTDOG, "Other Setting");
            CB_ReportBeforeReboot_GB_GTDOG_OtherSetting = Add(g, "Report Before Reboot", new CheckBox());
            CB_InputID_GB_GTDOG_OtherSetting = Add(g, "Input ID", Combo(3));
            CB_UnitMode_GB_GTDOG_OtherSetting = Add(g, "Unit Mode", Combo(2));
            NUD_GSMInterval_GB_GTDOG_OtherSetting = Add(g, "GSM Interval", Num());
            NUD_PdpInterval_GB_GTDOG_OtherSetting = Add(g, "PDP Interval", Num());

            TP_GTNMD = Page("GTNMD");
            g = Group(TP_GTNMD, "Main Settings");
            CB_CheckAll_GB_GTNMD_MainSettings = CheckAll(g, CB_CheckAll_GB_GTNMD_MainSettings_Click);
            CLB_Mode_GB_GTNMD_MainSettings = Add(g, "Mode", Bits(4));
            NUD_NonMovementDuration_GB_GTNMD_MainSettings = Add(g, "Non-Movement Duration", Num());
            NUD_MovementDuration_GB_GTNMD_MainSettings = Add(g, "Movement Duration", Num());
            NUD_MovementThreshold_GB_GTNMD_MainSettings = Add(g, "Movement Threshold", Num());
            NUD_RestFixInterval_GB_GTNMD_MainSettings = Add(g, "Rest Fix Interval", Num());
            NUD_RestSendInterval_GB_GTNMD_MainSettings = Add(g, "Rest Send Interval", Num());
            NUD_pmRestThreshold_GB_GTNMD_MainSettings = Add(g, "PM Rest Threshold", Num());
            NUD_pmMotionThreshold_GB_GTNMD_MainSettings = Add(g, "PM Motion Threshold", Num());
            CB_UrcReport_GB_GTNMD_MainSettings = Add(g, "URC Report", new CheckBox());

            TP_GTFKS = Page("GTFKS");
            g = Group(TP_GTFKS, "Main Settings");
            CB_PowerKeyMode_GB_GTFKS_MainSettings = Add(g, "Power Key Mode", Combo(2));
            CB_FullPowerUp_GB_GTFKS_MainSettings = Add(g, "Full Power Up", new CheckBox());
            CB_FunctionKeyMode_GB_GTFKS_MainSettings = Add(g, "Function Key Mode", Combo(3));

            TP_GTWLT = Page("GTWLT");
            g = Group(TP_GTWLT, "Main Settings");
            CB_CallFilter_GB_WLT_MainSettings = Add(g, "Call Filter", Combo(3));
            for (int i = 0; i < WHITE_CALL_LIST_DIRECT_NUMBER_LIST.Length; i++)
                WHITE_CALL_LIST_DIRECT_NUMBER_LIST[i] = Add(g, "Number " + (i + 1), new TextBox());

            TP_GTGLM = Page("GTGLM");
            g = Group(TP_GTGLM, "Main Settings");
            CB_GoogleMode_GB_GLM_MainSettings = Add(g, "Mode", Combo(2));
            for (int i = 0; i < GOOGLE_LINK_DIRECT_NUMBER_LIST.Length; i++)
                GOOGLE_LINK_DIRECT_NUMBER_LIST[i] = Add(g, "Number " + (i + 1), new TextBox());

            TP_GTNTS = Page("GTNTS");
            g = Group(TP_GTNTS, "Main Settings");
            CB_Enable_GB_GTNTS_MainSettings = Add(g, "Enable", new CheckBox());
            NUD_RssiThreshold_GB_GTNTS_MainSettings = Add(g, "RSSI Threshold", Num());
            NUD_Interval_GB_GTNTS_MainSettings = Add(g, "Interval", Num());
            TB_Oper1_GB_GTNTS_MainSettings = Add(g, "Operator 1", new TextBox());
            TB_Oper2_GB_GTNTS_MainSettings = Add(g, "Operator 2", new TextBox());
            TB_Oper3_GB_GTNTS_MainSettings = Add(g, "Operator 3", new TextBox());
            NUM_GSMinterval_GTNTS = Add(g, "GSM Interval", Num());

            TP_GTCMD = Page("GTCMD");
            g = Group(TP_GTCMD, "Store Command");
            COB_Mode_GTCMD = Add(g, "Mode", Combo(2));
            NUM_StoreCmdId_GTCMD = Add(g, "Store Command ID", Num(31), NUM_StoreCmdId_GTCMD_ValueChanged);
            TB_CommandString_GTCMD = Add(g, "Command String", new TextBox());

            TP_GTUDF = Page("GTUDF");
            g = Group(TP_GTUDF, "User Define Function");
            COB_Mode_GTUDF = Add(g, "Mode", Combo(3));
            NUM_GroupId_GTUDF = Add(g, "Group ID", Num(31), NUM_GroupId_GTUDF_ValueChanged);
            CB_InputIdMaskCheckAll_GTUDF = CheckAll(g, CB_InputIdMaskCheckAll_GTUDF_Click);
            CLB_InputIdMask_GTUDF = Add(g, "Input ID Mask", Bits(8));
            NUM_DebounceTime_GTUDF = Add(g, "Debounce Time", Num());
            CB_StocmdIdMaskCheckAll_GTUDF = CheckAll(g, CB_StocmdIdMaskCheckAll_GTUDF_Click);
            CLB_StocmdIdMask_GTUDF = Add(g, "Store Command IDs", Bits(32));
            COB_StocmdAck_GTUDF = Add(g, "Store Command ACK", Combo(2));

            TP_GTOWH = Page("GTOWH");
            g = Group(TP_GTOWH, "Basic Setting");
            CB_Mode_GB_GTOWH_BasicSetting = Add(g, "Mode", Combo(4));
            CB_CheckAll_DayOfWork_GB_GTOWH_BasicSetting = CheckAll(g, CB_CheckAll_DayOfWork_GB_GTOWH_BasicSetting_Click);
            CLB_DayOfWork_GB_GTOWH_BasicSetting = Add(g, "Day Of Work", Bits(7));
            TB_WorkingHoursStart1_GB_GTOWH_BasicSetting = Add(g, "Working Hours Start 1", new TextBox());
            TB_WorkingHoursEnd1_GB_GTOWH_BasicSetting = Add(g, "Working Hours End 1", new TextBox());
            TB_WorkingHoursStart2_GB_GTOWH_BasicSetting = Add(g, "Working Hours Start 2", new TextBox());
            TB_WorkingHoursEnd2_GB_GTOWH_BasicSetting = Add(g, "Working Hours End 2", new TextBox());
            g = Group(TP_GTOWH, "IO Setting");
            CB_DigitalInputID_GB_GTOWH_IOSetting = Add(g, "Digital Input ID", Combo(3));
            COB_OutputID_GTOWH = Add(g, "Output ID", Combo(3));
            COB_OutputStatus_GTOWH = Add(g, "Output Status", Combo(2));
            NUM_Duration_GTOWH = Add(g, "Duration", Num());
            NUM_ToggleTimes_GTOWH = Add(g, "Toggle Times", Num());

            TP_GTSFM = Page("GTSFM");
            g = Group(TP_GTSFM, "Main Settings");
            CB_OnOffEnable_GB_GTSFM_MainSettings = Add(g, "On/Off Enable", new CheckBox());
            NUD_OffTime_GB_GTSFM_MainSettings = Add(g, "Off Time", Num());
            NUD_OnTime_GB_GTSFM_MainSettings = Add(g, "On Time", Num());
            NUD_SFAlt_GB_GTSFM_MainSettings = Add(g, "Altitude", Num(999999, 0, 1));
            NUD_SFSpeed_GB_GTSFM_MainSettings = Add(g, "Speed", Num(999999, 0, 1));

            TP_GTRDF = Page("GTRDF");
            g = Group(TP_GTRDF, "Restrain Drift");
            CB_Mode_GTRDF = Add(g, "Mode", Combo(2));
            CB_Highspeedmode_GTRDF = Add(g, "High Speed Mode", Combo(2));
            CB_Sensordetection_GTRDF = Add(g, "Sensor Detection", Combo(2));
            CB_Distancethresholdmode_GTRDF = Add(g, "Distance Threshold Mode", Combo(2));
            CB_Ubloxspeedthresholdmode_GTRDF = Add(g, "GPS Speed Threshold Mode", Combo(2));
            CB_Restspeedthresholdmode_GTRDF = Add(g, "Rest Speed Threshold Mode", Combo(2));
            TC_MainLayout.SelectedIndexChanged += TC_MainLayout_SelectedIndexChanged;

            PL_CommandRegion = new Panel { Dock = DockStyle.Bottom, Height = 56, Padding = new Padding(4), Visible = false };
            TB_Command = new TextBox { Dock = DockStyle.Fill, Multiline = true };
            btnRead = new Button { Text = "Read", Dock = DockStyle.Right, Width = 90 };
            btnExecuteCmd = new Button { Text = "Execute", Dock = DockStyle.Right, Width = 90 };
            btnRead.Click += btnRead_Click;
            btnExecuteCmd.Click += btnExecuteCmd_Click;
            PL_CommandRegion.Controls.AddRange(new Control[] { TB_Command, btnRead, btnExecuteCmd });

            BSE.Windows.Forms.Panel navigation = new BSE.Windows.Forms.Panel { Text = "Commands", Dock = DockStyle.Left, Width = 170, AutoScroll = true };
            LinkLabelLinkClickedEventHandler[] links =
            {
                LL_ConnectionSetting_LinkClicked, LL_GTBSI_LinkClicked, LL_GTSRI_LinkClicked, LL_GTQSS_LinkClicked, LL_GTCFG_LinkClicked,
                LL_GTOUT_LinkClicked, LL_GTDIS_LinkClicked, LL_GTTMA_LinkClicked, LL_GTFRI_LinkClicked, LL_GTGEO_LinkClicked, LL_GTSPD_LinkClicked,
                LL_GTRTO_LinkClicked, LL_GTPIN_LinkClicked, LL_GTDAT_LinkClicked, LL_GTDOG_LinkClicked, LL_GTNMD_LinkClicked, LL_GTFKS_LinkClicked,
                LL_GTWLT_LinkClicked, LL_GTGLM_LinkClicked, LL_GTNTS_LinkClicked, LL_GTCMD_LinkClicked, LL_GTUDF_LinkClicked, LL_GTOWH_LinkClicked,
                LL_GTSFM_LinkClicked, LL_GTRDF_LinkClicked
            };
            for (int i = 0; i < links.Length; i++)
            {
                LinkLabel link = new LinkLabel { Text = i == 0 ? "Brief Description" : TC_MainLayout.TabPages[i].Text, Bounds = new Rectangle(12, 30 + 20 * i, 150, 18) };
                link.LinkClicked += links[i];
                navigation.Controls.Add(link);
            }

            TSCB_PortName = new ToolStripComboBox { ToolTipText = "Port name" };
            TSCB_PortName.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            TSB_SwitchConnection = new ToolStripButton("Connect");
            TSSB_ReadAll = new ToolStripSplitButton("Read All") { Enabled = false };
            TSSB_ExecuteAll = new ToolStripSplitButton("Execute All");
            TSB_SwitchConnection.Click += TSB_SwitchConnection_Click;
            TSSB_ReadAll.ButtonClick += TSSB_ReadAll_ButtonClick;
            TSSB_ExecuteAll.ButtonClick += TSSB_ExecuteAll_ButtonClick;
            ToolStrip tools = new ToolStrip();
            tools.Items.AddRange(new ToolStripItem[] { new ToolStripLabel("Port"), TSCB_PortName, TSB_SwitchConnection, TSSB_ReadAll, TSSB_ExecuteAll });

            TSSL_IMEI = new ToolStripStatusLabel("IMEI: -");
            TSSL_Version = new ToolStripStatusLabel("Version: -");
            atLastCommand = new ToolStripStatusLabel("");
            TSSL_Result = new ToolStripStatusLabel("");
            StatusStrip status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { TSSL_IMEI, TSSL_Version, atLastCommand, TSSL_Result });

            NI_Main = new NotifyIcon(components) { Icon = SystemIcons.Application, Text = "Device configuration", Visible = true };
            TIMER_COMHangup = new Timer(components) { Interval = 3000 };
            TIMER_COMHangup.Tick += TIMER_COMHangup_Tick;
            spCOM = new System.IO.Ports.SerialPort { BaudRate = 115200, NewLine = "\r\n", ReadTimeout = 500 };
            components.Add(spCOM);

            Controls.AddRange(new Control[] { TC_MainLayout, PL_CommandRegion, navigation, tools, status });
            ClientSize = new Size(960, 680);
            Text = "Brief Description";
            Load += (sender, e) => InitMainFormLoad();
        }

        private TabPage Page(string name)
        {
            TabPage page = new TabPage(name);
            page.Controls.Add(new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true });
            TC_MainLayout.TabPages.Add(page);
            return page;
        }

        private GroupBox Group(TabPage page, string text)
        {
            GroupBox group = new GroupBox { Text = text, Width = 350, Height = 24 };
            page.Controls[0].Controls.Add(group);
            return group;
        }

        /// <summary>
        /// Puts a labelled input on the next row of parent and wires its change event: first (an id box's own handler) and then
        /// CommandInput_TextChanged.
        /// </summary>
        private T Add<T>(Control parent, string text, T input, EventHandler first = null) where T : Control
        {
            int count = parent.Controls.Count;
            int y = count > 0 ? parent.Controls[count - 1].Bottom + 3 : parent is GroupBox ? 18 : 0;
            parent.Controls.Add(new Label { Text = text, Bounds = new Rectangle(8, y + 3, 150, 18) });
            input.SetBounds(160, y, 180, input is CheckedListBox ? 100 : input.Height);
            parent.Controls.Add(input);
            parent.Height = input.Bottom + (parent is GroupBox ? 8 : 0);
            EventHandler changed = first + new EventHandler(CommandInput_TextChanged);
            if (input is NumericUpDown number) number.ValueChanged += changed;
            else if (input is ComboBox combo) combo.SelectedIndexChanged += changed;
            else if (input is CheckBox box) box.CheckedChanged += changed;
            else if (input is CheckedListBox list) list.ItemCheck += CommandInput_TextChanged;
            else input.TextChanged += changed;
            return input;
        }

        private CheckBox CheckAll(GroupBox group, EventHandler click)
        {
            CheckBox box = Add(group, "Check all", new CheckBox());
            box.Click += click;
            return box;
        }

        private Label ToolTipLabel(GroupBox group)
        {
            Label tip = new Label { Bounds = new Rectangle(8, 72, 334, 50) };
            group.Controls.Add(tip);
            group.Height = 69;
            return tip;
        }

        private static ComboBox Combo(int count, params string[] names)
        {
            ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            for (int i = 0; i < count; i++)
                combo.Items.Add(i < names.Length ? names[i] : i.ToString());
            return combo;
        }

        private static ComboBox ReportModes()
        {
            return Combo(7, "0", "1", "2", "3 TCP long-connection", "4 UDP");
        }

        private static NumericUpDown Num(decimal maximum = 999999, decimal minimum = 0, int decimals = 0)
        {
            return new NumericUpDown { Maximum = maximum, Minimum = minimum, DecimalPlaces = decimals };
        }

        private static CheckedListBox Bits(int count)
        {
            CheckedListBox list = new CheckedListBox { CheckOnClick = true };
            for (int i = 0; i < count; i++)
                list.Items.Add(i.ToString());
            return list;
        }
    }
}
