/*
 * Checks MainForm from outside: its defaults after Load, the navigation links and the command
 * region, the rules that fields keep, how each page's fields compose the AT command in TB_Command,
 * and how parsed replies refill those fields. Most tests run offline and feed hand-built reply
 * fields to the private UpdateReadDataInner and UpdateCommandBoxInner. Two tests connect to the
 * Python device over a pseudo-terminal and exchange real commands. A reply array starts with a
 * space-led version field, then the IMEI, then the command's own fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class MainFormTests
{
    [Fact]
    public void Start_OpensWithTheDefaultsOfInitMainFormLoad()
    {
        using (FormDriver f = new FormDriver())
        {
            // The form opens on index 0, with no command region and ExecuteAll disabled until a
            // connection exists.
            Assert.Equal(25, f.Get<TabControl>("TC_MainLayout").TabPages.Count);
            Assert.Equal(0, f.Get<TabControl>("TC_MainLayout").SelectedIndex);
            Assert.Equal(1, f.Get<ComboBox>("CB_CallFilter_GB_WLT_MainSettings").SelectedIndex);
            Assert.Equal(1, f.Get<ComboBox>("COB_Mode_GTCMD").SelectedIndex);
            Assert.Equal(50, f.Get<NumericUpDown>("NUD_Radius_GB_GTGEO_GeoFenceSetting").Value);
            Assert.False(f.Get<ToolStripSplitButton>("TSSB_ExecuteAll").Enabled);
            Assert.False(f.Get<Panel>("PL_CommandRegion").Visible);
            // dicCommandList holds one composed command per page key; later tests read it by key,
            // such as "GTCFG".
            Assert.Equal(23, f.Get<Dictionary<string, string>>("dicCommandList").Count);
        }
    }

    [Fact]
    public void Navigate_LinksSelectPagesAndTheCommandRegionFollows()
    {
        using (FormDriver f = new FormDriver())
        {
            f.Click("GTOUT");
            // Choosing GTOUT selects its tab, titles the form and shows the command region with
            // btnRead disabled; the command is built from the page's defaults.
            Assert.Same(f.Get<TabPage>("TP_GTOUT"), f.Get<TabControl>("TC_MainLayout").SelectedTab);
            Assert.Equal("Digital Output Port Settings", f.Form.Text);
            Assert.True(f.Get<Panel>("PL_CommandRegion").Visible);
            Assert.False(f.Get<Button>("btnRead").Enabled);
            Assert.Equal("AT+GTOUT=,0,0,0", f.Get<TextBox>("TB_Command").Text);

            // With bBATExecuting forced to true, GTGEO shows btnRead enabled and btnExecuteCmd
            // disabled, and GTBSI enables btnExecuteCmd again.
            typeof(GL200MT.MainForm).GetField("bBATExecuting", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(f.Form, true);
            f.Click("GTGEO");
            Assert.True(f.Get<Button>("btnRead").Enabled);
            Assert.False(f.Get<Button>("btnExecuteCmd").Enabled);
            f.Click("GTBSI");
            Assert.True(f.Get<Button>("btnExecuteCmd").Enabled);

            // Going back to the description page restores index 0 and its title, and hides the
            // command region.
            f.Click("Brief Description");
            Assert.Equal(0, f.Get<TabControl>("TC_MainLayout").SelectedIndex);
            Assert.Equal("Brief Description", f.Form.Text);
            Assert.False(f.Get<Panel>("PL_CommandRegion").Visible);
        }
    }

    [Fact]
    public void CheckAll_ChecksAndClearsItsList()
    {
        using (FormDriver f = new FormDriver())
        {
            CheckBox all = f.Get<CheckBox>("CB_CheckAll_EventMask_GB_GTCFG_MaskSetting");
            CheckedListBox list = f.Get<CheckedListBox>("CLB_EventMask_GB_GTCFG_MaskSetting");
            // OnClick is raised instead of setting Checked, so the handler runs as it does for a
            // user's click; the first click checks every item and the second clears them.
            FormDriver.Raise(all, "OnClick", EventArgs.Empty);
            Assert.Equal(list.Items.Count, list.CheckedIndices.Count);
            FormDriver.Raise(all, "OnClick", EventArgs.Empty);
            Assert.Empty(list.CheckedIndices);
        }
    }

    [Fact]
    public void FieldRules_FloorsHintsPanelAndStoreCommandCap()
    {
        using (FormDriver f = new FormDriver())
        {
            NumericUpDown interval = f.Get<NumericUpDown>("NUD_CheckInterval_GB_GTGEO_GeoFenceSetting");
            // A check interval below 30 is raised to 30, but 0 stays 0: 10 becomes 30.
            interval.Value = 10;
            Assert.Equal(30, interval.Value);
            interval.Value = 0;
            Assert.Equal(0, interval.Value);

            // Report mode 3 grows the group to 127 pixels and shows the heartbeat hint; mode 1
            // shrinks it to 69.
            f.Get<ComboBox>("CB_ReportMode_GB_GTQSS_BasicSetting").SelectedIndex = 3;
            Assert.Equal(127, f.Get<GroupBox>("GB_GTQSS_BasicSetting").Height);
            Assert.Contains("heartbeat", f.Get<Label>("LB_ToolTip_GB_GTQSS_BasicSetting").Text);
            f.Get<ComboBox>("CB_ReportMode_GB_GTQSS_BasicSetting").SelectedIndex = 1;
            Assert.Equal(69, f.Get<GroupBox>("GB_GTQSS_BasicSetting").Height);

            f.Click("GTFRI");
            // The GTFRI mode panel shows for mode 2 and hides for mode 1.
            f.Get<ComboBox>("CB_Mode_GB_GTFRI_BasicSetting").SelectedIndex = 2;
            Assert.True(f.Get<Panel>("PL_Mode_GB_GTFRI_BasicSetting").Visible);
            f.Get<ComboBox>("CB_Mode_GB_GTFRI_BasicSetting").SelectedIndex = 1;
            Assert.False(f.Get<Panel>("PL_Mode_GB_GTFRI_BasicSetting").Visible);

            f.Click("GTUDF");
            CheckedListBox ids = f.Get<CheckedListBox>("CLB_StocmdIdMask_GTUDF");
            // Of six store command ids checked, only the first five stay checked, so the mask is
            // 1+2+4+8+16 = 0x1F; clearing id 0 leaves 0x1E.
            for (int i = 0; i < 6; i++) ids.SetItemChecked(i, true);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, ids.CheckedIndices.Cast<int>());
            Assert.Equal("AT+GTUDF=0,0,0,0,,,1F,0", f.Get<TextBox>("TB_Command").Text);
            ids.SetItemChecked(0, false);
            Assert.Equal("AT+GTUDF=0,0,0,0,,,1E,0", f.Get<TextBox>("TB_Command").Text);
        }
    }

    [Fact]
    public void Compose_FieldsBuildThePagesCommand()
    {
        using (FormDriver f = new FormDriver())
        {
            f.Click("GTCFG");
            f.Get<TextBox>("TB_NewPassword_GB_GTCFG_OtherSetting").Text = "pw";
            f.Get<CheckBox>("CB_ODOEnable_GB_GTCFG_OdographSetting").Checked = true;
            f.Get<ComboBox>("CB_LEDOn_GB_GTCFG_WorkingStatus").SelectedIndex = 1;
            f.Get<CheckedListBox>("CLB_ReportItemsMask_GB_GTCFG_MaskSetting").SetItemChecked(0, true);
            f.Get<CheckedListBox>("CLB_ReportItemsMask_GB_GTCFG_MaskSetting").SetItemChecked(2, true);
            // Changed boxes land in their own fields and the rest keep their defaults; the 5 in
            // the seventh field matches report items 0 and 2 as bits 1 and 4.
            Assert.Equal("AT+GTCFG=pw,,1,0,0,0,5,0,,0,0,1,0,0,0,0,,0,0", f.Get<TextBox>("TB_Command").Text);

            f.Click("GTTMA");
            f.Get<ComboBox>("CB_Sign_GB_GTTMA_BasicSetting").SelectedIndex = 1;
            f.Get<NumericUpDown>("NUD_HourOffset_GB_GTTMA_BasicSetting").Value = 5;
            f.Get<NumericUpDown>("NUD_MinuteOffset_GB_GTTMA_BasicSetting").Value = 30;
            // Sign index 1 gives "-", and hours 5 and minutes 30 are each padded to two digits:
            // -0530.
            Assert.Equal("AT+GTTMA=-0530,0,", f.Get<TextBox>("TB_Command").Text);
        }
    }

    [Fact]
    public void Records_EachIdKeepsItsOwnRecord()
    {
        using (FormDriver f = new FormDriver())
        {
            f.Click("GTUDF");
            NumericUpDown group = f.Get<NumericUpDown>("NUM_GroupId_GTUDF");
            group.Value = 1;
            f.Get<ComboBox>("COB_Mode_GTUDF").SelectedIndex = 1;
            f.Get<CheckedListBox>("CLB_InputIdMask_GTUDF").SetItemChecked(1, true);
            f.Get<CheckedListBox>("CLB_StocmdIdMask_GTUDF").SetItemChecked(3, true);
            // Group 1 with mode 1, input id 1 (bit 2) and store id 3 (bit 8) composes
            // "1,1,2,0,,,8,0"; group 2 then shows its own untouched record, and group 1 comes back
            // unchanged.
            Assert.Equal("AT+GTUDF=1,1,2,0,,,8,0", f.Get<TextBox>("TB_Command").Text);
            group.Value = 2;
            Assert.Equal("AT+GTUDF=0,2,0,0,,,0,0", f.Get<TextBox>("TB_Command").Text);
            group.Value = 1;
            Assert.Equal("AT+GTUDF=1,1,2,0,,,8,0", f.Get<TextBox>("TB_Command").Text);

            // A read reply for group 3 shows that group whole and keeps it beside group 1.
            f.Call("UpdateReadDataInner", "GTUDF", " 0A0100,862170010000001,1,3,5,7,,,9,1".Split(','), "");
            // The reply's fields after the IMEI map straight onto the shown command.
            Assert.Equal("AT+GTUDF=1,3,5,7,,,9,1", f.Get<TextBox>("TB_Command").Text);
            // READDATA_GTUDF_ITEM_LIST is indexed by group id, so index 1 still holds group 1's
            // record.
            Assert.Equal("AT+GTUDF=1,1,2,0,,,8,0", f.Get<GL200MT.READDATA_GTUDF_IMEI[]>("READDATA_GTUDF_ITEM_LIST")[1].ToString());
        }
    }

    [Fact]
    public void ReadBack_APagesCommandRefillsTheSameBoxes()
    {
        string command;
        using (FormDriver f = new FormDriver())
        {
            f.Get<TextBox>("TB_DeviceName_GB_GTCFG_OtherSetting").Text = "car7";
            f.Get<NumericUpDown>("NUD_ODOInitialMileage_GB_GTCFG_OdographSetting").Value = 12.5m;
            f.Get<ComboBox>("CB_GSMReport_GB_GTCFG_WorkingStatus").SelectedIndex = 3;
            f.Get<CheckedListBox>("CLB_EventMask_GB_GTCFG_MaskSetting").SetItemChecked(12, true);
            f.Get<CheckBox>("CB_SleepEnable_GB_GTCFG_OtherFunctionSettings").Checked = true;
            // Composing the GTCFG command from the boxes fills dicCommandList without sending
            // anything.
            f.Call("UpdateCommandBoxInner", "GTCFG", null, "");
            command = f.Get<Dictionary<string, string>>("dicCommandList")["GTCFG"];
        }
        using (FormDriver f = new FormDriver())
        {
            string fields = command.Substring("AT+GTCFG=".Length);
            // A fresh form fed that command's fields as a reply must compose the same command, so
            // the decimal mileage, a combo index and a mask bit all survive parsing and
            // formatting.
            f.Call("UpdateReadDataInner", "GTCFG", (" 0A0100,862170010000001," + fields).Split(','), "");
            Assert.Equal(command, f.Get<Dictionary<string, string>>("dicCommandList")["GTCFG"]);
            // The IMEI label takes the reply's second field.
            Assert.Equal("IMEI: 862170010000001", f.Get<ToolStripStatusLabel>("TSSL_IMEI").Text);
        }
        using (FormDriver f = new FormDriver())
        {
            // An unset backup server comes back as empty fields, and the fields after it still fill.
            f.Get<Control>("IPC_BackupServerIP_GB_GTQSS_BackendServerSetting").Text = "10.0.0.2";
            f.Call("UpdateReadDataInner", "GTQSS", " 0A0100,862170010000001,apn,,,1,,0,10.0.0.1,,,,+1555,30,1".Split(','), "");
            f.Call("UpdateReadDataInner", "GTSRI", " 0A0100,862170010000001,1,,0,10.0.0.1,5000,,,+1666,30,1".Split(','), "");
            Assert.Equal("", f.Get<Control>("IPC_BackupServerIP_GB_GTQSS_BackendServerSetting").Text);
            Assert.Equal("+1555", f.Get<TextBox>("TB_SMSGateway_GB_GTQSS_OtherSetting").Text);
            Assert.Equal("+1666", f.Get<TextBox>("TB_SMSGateway_GB_GTSRI_OtherSetting").Text);
        }
    }

    [Fact]
    public void ConnectExecuteRead_ThroughTheSerialPortAndTheDevice()
    {
        // The form is disposed first and the device after it, in the reverse order of the using
        // statements.
        using (Device device = new Device())
        using (FormDriver f = new FormDriver())
        {
            device.Connect(f);
            Assert.True(f.Get<ToolStripSplitButton>("TSSB_ReadAll").Enabled);
            // The version label shows the reply's first field without its leading space.
            Assert.Equal("Version: 0A0100", f.Get<ToolStripStatusLabel>("TSSL_Version").Text);

            f.Click("GTBSI");
            TextBox apn = f.Get<TextBox>("TB_APN_GB_GTBSI_GPRSSetting");
            apn.Text = "internet";
            f.Get<Button>("btnExecuteCmd").PerformClick();
            // Execute queues the page's commands; the queue empties as the replies arrive, and the
            // last result reads OK.
            f.WaitFor(() => f.Get<Queue<string>>("queCommandKeys").Count == 0);
            Assert.Equal("OK", f.Get<ToolStripStatusLabel>("TSSL_Result").Text);
            apn.Text = "";
            f.Get<Button>("btnRead").PerformClick();
            // Reading refills the cleared box with the value the execute wrote.
            f.WaitFor(() => apn.Text == "internet");

            // Switching off a live connection disables the button and starts TIMER_COMHangup.
            f.Get<ToolStripButton>("TSB_SwitchConnection").PerformClick();
            Assert.False(f.Get<ToolStripButton>("TSB_SwitchConnection").Enabled);
            Assert.True(f.Get<Timer>("TIMER_COMHangup").Enabled);
        }
    }

    [Fact]
    public void Batch_SendsEveryGroupAndRestoresTheButtonsWhenAllAreAnswered()
    {
        using (Device device = new Device())
        using (FormDriver f = new FormDriver())
        {
            device.Connect(f);
            f.Click("GTUDF");
            // Mode 1 on group 0, then mode 2 on group 1, gives both groups records, so the batch
            // holds one GTUDF entry for each after the version and IMEI reads.
            f.Get<ComboBox>("COB_Mode_GTUDF").SelectedIndex = 1;
            f.Get<NumericUpDown>("NUM_GroupId_GTUDF").Value = 1;
            f.Get<ComboBox>("COB_Mode_GTUDF").SelectedIndex = 2;
            f.Get<Button>("btnExecuteCmd").PerformClick();

            Dictionary<string, string> batch = f.Get<Dictionary<string, string>>("dicCommands");
            Assert.Equal(new[] { "Read Version", "Read IMEI", "GTUDF0", "GTUDF1" }, batch.Values);
            // While the batch runs, execute and ReadAll stay disabled; entries are removed as they
            // are answered, and only the empty batch restores the buttons and clears
            // bBATExecuting.
            Assert.False(f.Get<Button>("btnExecuteCmd").Enabled);
            Assert.False(f.Get<ToolStripSplitButton>("TSSB_ReadAll").Enabled);
            f.WaitFor(() => batch.Count == 0);
            Assert.True(f.Get<Button>("btnExecuteCmd").Enabled);
            Assert.True(f.Get<ToolStripSplitButton>("TSSB_ExecuteAll").Enabled);
            Assert.False(f.Get<bool>("bBATExecuting"));
        }
    }

    [Fact]
    public void NoPort_WarnsAndSendsNothing()
    {
        using (FormDriver f = new FormDriver())
        {
            f.Click("GTBSI");
            f.Get<Button>("btnExecuteCmd").PerformClick();
            // With no port, a balloon warns, and nothing is queued or shown as the last command.
            Assert.Equal("Please configure COM Settings first.", f.Get<NotifyIcon>("NI_Main").BalloonTipText);
            Assert.Empty(f.Get<Queue<string>>("queCommandKeys"));
            Assert.Equal("", f.Get<ToolStripStatusLabel>("atLastCommand").Text);
        }
    }

    [Fact]
    public void Log_AMalformedReplyIsLoggedAndEarlierFieldsStay()
    {
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemLog.txt");
        // Deleting the log first means the assertion sees only this test's entry.
        File.Delete(log);
        using (FormDriver f = new FormDriver())
        {
            // Parsing stops at "fast": the mode and minimum speed before it are set, the duration
            // keeps 0, and the FormatException reaches SystemLog.txt, the file
            // Program.WriteSystemLog appends to.
            f.Call("UpdateReadDataInner", "GTSPD", " 0A0100,862170010000001,1,20,fast,60,30".Split(','), "");
            Assert.Equal(1, f.Get<ComboBox>("CB_Mode_GB_GTSPD_BasicSetting").SelectedIndex);
            Assert.Equal(20, f.Get<NumericUpDown>("NUD_MinSpeed_GB_GTSPD_BasicSetting").Value);
            Assert.Equal(0, f.Get<NumericUpDown>("NUD_Duration_GB_GTSPD_BasicSetting").Value);
            Assert.Contains("FormatException", File.ReadAllText(log));
        }
    }
}
