/*
 * Handles the main window's navigation and form-state events. Link labels select a tab page and
 * set the window title. Selecting a tab raises the tab control's SelectedIndexChanged, which shows
 * or hides the command region, enables or disables the Read and Execute buttons, and refreshes the
 * command text. InitMainFormLoad sets starting selections and fills dicCommandList with command
 * names; InitOpenComPort queries the module and refreshes every tab's command text. The id spin
 * boxes and the geo-fence id box load a record from a READDATA list at the selected index, or
 * reset the fields to defaults when that slot is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using BSE.Windows.Forms;


namespace GL200MT
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region ----------設定程式碼 start----------

        /// <summary>
        /// Assigning SelectedTab raises TC_MainLayout_SelectedIndexChanged when the tab changes, so
        /// the command region and buttons update there; this handler and the other LL_ handlers
        /// only need to choose the tab and set the title.
        /// </summary>
        private void LL_GTRDF_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = TP_GTRDF;
            this.SetWindowTitle("Restrain drift");
        }

        private void LL_GTOWH_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = TP_GTOWH;
            this.SetWindowTitle("Outside Working Hours");
        }

        /// <summary>
        /// Copies the check-all box's current Checked state into every item of the day list, either
        /// all on or all off. An empty list leaves nothing to change.
        /// </summary>
        private void CB_CheckAll_DayOfWork_GB_GTOWH_BasicSetting_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < CLB_DayOfWork_GB_GTOWH_BasicSetting.Items.Count; i++)
            {
                CLB_DayOfWork_GB_GTOWH_BasicSetting.SetItemChecked(i, CB_CheckAll_DayOfWork_GB_GTOWH_BasicSetting.Checked);
            }
        }

        /// <summary>
        /// Same pattern as the other check-all handlers: one Checked value is applied to every
        /// stored-command mask item.
        /// </summary>
        private void CB_StocmdIdMaskCheckAll_GTUDF_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < CLB_StocmdIdMask_GTUDF.Items.Count; i++)
            {
                CLB_StocmdIdMask_GTUDF.SetItemChecked(i, CB_StocmdIdMaskCheckAll_GTUDF.Checked);
            }
        }

        /// <summary>
        /// Applies the check-all state to every input id mask item. The individual items can still
        /// be changed one by one afterwards.
        /// </summary>
        private void CB_InputIdMaskCheckAll_GTUDF_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < CLB_InputIdMask_GTUDF.Items.Count; i++)
            {
                CLB_InputIdMask_GTUDF.SetItemChecked(i, CB_InputIdMaskCheckAll_GTUDF.Checked);
            }
        }

        private void LL_GTUDF_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = TP_GTUDF;
            this.SetWindowTitle("User Define Function");
        }

        private void LL_GTCMD_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = TP_GTCMD;
            this.SetWindowTitle("Store Command String");
        }

        /// <summary>
        /// 初始化"欲執行程式"時所做事情
        /// </summary>
        private void InitMainFormLoad()
        {
            //將各個ComboBox選到預設值
            this.CB_GSMReport_GB_GTCFG_WorkingStatus.SelectedIndex = 0;
            // Most boxes start at their first item. The call filter, both buffer-enable boxes and
            // COB_Mode_GTCMD start at index 1 instead. Every index used here must exist in that
            // box's item list, or the assignment throws ArgumentOutOfRangeException.
            this.CB_CommandType_GB_GTDAT_MainSetting.SelectedIndex = 0;
            this.CB_LEDOn_GB_GTCFG_WorkingStatus.SelectedIndex = 0;
            this.CB_GEOID_GB_GTGEO_GeoFenceSetting.SelectedIndex = 0;
            this.CB_InputID_GB_GTDOG_OtherSetting.SelectedIndex = 0;
            this.CB_UnitMode_GB_GTDOG_OtherSetting.SelectedIndex = 0;
            this.CB_Mode_GB_GTDOG_BasicSetting.SelectedIndex = 0;
            this.CB_Mode_GB_GTFRI_BasicSetting.SelectedIndex = 0;
            this.CB_MovementSendNumber_GB_GTFRI_MovementSettings.SelectedIndex = 0;
            this.CB_Mode_GB_GTGEO_GeoFenceSetting.SelectedIndex = 0;
            this.CB_Mode_GB_GTSPD_BasicSetting.SelectedIndex = 0;
            this.CB_ReportMode_GB_GTQSS_BasicSetting.SelectedIndex = 0;
            this.CB_ReportMode_GB_GTSRI_BasicSetting.SelectedIndex = 0;
            this.CB_Sign_GB_GTTMA_BasicSetting.SelectedIndex = 0;
            this.CB_SubCommand_GB_GTRTO_BasicSetting.SelectedIndex = 0;
            this.CB_GPSOnNeed_GB_GTCFG_WorkingStatus.SelectedIndex = 0;
            // Index 1 here, unlike the zero defaults around it, makes the second item the starting
            // choice.
            this.CB_CallFilter_GB_WLT_MainSettings.SelectedIndex = 1;
            this.CB_GoogleMode_GB_GLM_MainSettings.SelectedIndex = 0;
            this.CB_FunctionKeyMode_GB_GTFKS_MainSettings.SelectedIndex = 0;
            this.CB_BufferEnableNew_GB_GTSRI_OtherSetting.SelectedIndex = 1;
            this.CB_BufferEnable_GB_GTQSS_OtherSetting.SelectedIndex = 1;
            this.CB_EnableThisInput_GB_GTDIS_InputSetting.SelectedIndex = 0;
            // The execute-all button stays disabled from form load onward. No code shown here
            // enables it again.
            this.TSSB_ExecuteAll.Enabled = false;
            CB_PowerKeyMode_GB_GTFKS_MainSettings.SelectedIndex = 0;
            CB_NeedACK_GB_GTDAT_MainSetting.SelectedIndex = 0;
            // The default of 1 matches neither the zero default used elsewhere nor the zero that
            // NUM_StoreCmdId_GTCMD_ValueChanged uses when a slot is empty.
            COB_Mode_GTCMD.SelectedIndex = 1;
            COB_Mode_GTUDF.SelectedIndex = 0;
            COB_StocmdAck_GTUDF.SelectedIndex = 0;
            CB_Mode_GB_GTOWH_BasicSetting.SelectedIndex = 0;
            COB_OutputID_GTOWH.SelectedIndex = 0;
            COB_OutputStatus_GTOWH.SelectedIndex = 0;
            CB_DigitalInputID_GB_GTOWH_IOSetting.SelectedIndex = 0;
            CB_Mode_GTRDF.SelectedIndex = 0;
            CB_Highspeedmode_GTRDF.SelectedIndex = 0;
            CB_Sensordetection_GTRDF.SelectedIndex = 0;
            CB_Distancethresholdmode_GTRDF.SelectedIndex = 0;
            CB_Ubloxspeedthresholdmode_GTRDF.SelectedIndex = 0;
            CB_Restspeedthresholdmode_GTRDF.SelectedIndex = 0;
            //dicCommandList 把各指令的名字跟指令完整拚湊起來，用在任務類型是GetCommandString的時候
            dicCommandList.Add("GTBSI", "");
            // Each command name is added once with an empty string as its value, so every name has
            // an entry before any command text is built.
            dicCommandList.Add("GTSRI", "");
            dicCommandList.Add("GTQSS", "");
            dicCommandList.Add("GTCFG", "");
            dicCommandList.Add("GTOUT", "");
            dicCommandList.Add("GTDIS", "");
            dicCommandList.Add("GTTMA", "");
            dicCommandList.Add("GTFRI", "");
            dicCommandList.Add("GTGEO", "");
            dicCommandList.Add("GTSPD", "");
            dicCommandList.Add("GTRTO", "");
            dicCommandList.Add("GTPIN", "");
            dicCommandList.Add("GTDAT", "");
            dicCommandList.Add("GTDOG", "");
            dicCommandList.Add("GTNMD", "");
            dicCommandList.Add("GTFKS", "");
            dicCommandList.Add("GTWLT", "");
            dicCommandList.Add("GTGLM", "");
            dicCommandList.Add("GTNTS", "");
            dicCommandList.Add("GTCMD", "");
            dicCommandList.Add("GTUDF", "");
            dicCommandList.Add("GTOWH", "");
            dicCommandList.Add("GTSFM", "");
        }

        /// <summary>
        /// 每次開啟COM Port刻了之後都會呼叫此function來取Module資訊包含IMEI & Version
        /// </summary>
        private void InitOpenComPort()
        {
            // The bare AT command is sent as a ComplexCommand with a description that names the
            // IMEI and version read. This happens before the tab loop below, so the module query
            // is issued first.
            ExecuteCmd("AT", "Read IMEI & Version", CommandType.ComplexCommand);

            //將每個Tab中都放上指令
            foreach (System.Windows.Forms.TabPage Tab in TC_MainLayout.TabPages)
            {
                // The tab's caption text serves as the key for building its command text. A null
                // and an empty string are passed for the other two arguments.
                UpdateCommandBoxInner(Tab.Text, null, "");
            }
            // After every tab has been filled, the selected tab is refreshed again so that it
            // comes last in the sequence.
            UpdateCommandBoxInner(TC_MainLayout.SelectedTab.Text, null, "");
        }

        #region Switch to Information Part

        private void LL_GTNTS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Every LL_ handler pairs a tab page with a fixed window title. A new page needs both
            // a handler like this one and a case in the code that builds command text by tab
            // caption.
            TC_MainLayout.SelectedTab = this.TP_GTNTS;
            this.SetWindowTitle("Network Select");
        }

        private void LL_GTOUT_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTOUT;
            this.SetWindowTitle("Digital Output Port Settings");
        }

        private void LL_GTQSS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTQSS;
            this.SetWindowTitle("Quick Start Setting");
        }

        private void LL_GTSRI_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTSRI;
            this.SetWindowTitle("Backend Server Register Information");
        }

        private void LL_GTBSI_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTBSI;
            this.SetWindowTitle("Bearer Setting Information");
        }

        private void LL_GTCFG_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTCFG;
            this.SetWindowTitle("Global Configuration");
        }

        private void LL_GTPIN_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTPIN;
            this.SetWindowTitle("Auto-Unlock PIN");
        }

        private void LL_GTDOG_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTDOG;
            this.SetWindowTitle("Software Protocol Watchdog");
        }

        private void LL_GTTMA_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTTMA;
            this.SetWindowTitle("Time Adjustment");
        }

        private void LL_ConnectionSetting_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // This handler uses index 0 instead of a tab field. Index 0 is the page for which
            // TC_MainLayout_SelectedIndexChanged hides the command region.
            TC_MainLayout.SelectedIndex = 0;
            this.SetWindowTitle("Brief Description");
        }

        private void LL_GTFRI_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTFRI;
            this.SetWindowTitle("Fixed Report Information");
        }

        private void LL_GTRTO_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTRTO;
            this.SetWindowTitle("Real Time Operation");
        }

        private void LL_GTGEO_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTGEO;
            this.SetWindowTitle("Geo-Fence Configuration");
        }

        private void LL_GTSPD_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTSPD;
            this.SetWindowTitle("Speed Alarm");
        }

        private void LL_GTDIS_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTDIS;
            this.SetWindowTitle("Digital Input Port Setting");
        }

        private void LL_GTDAT_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTDAT;
            this.SetWindowTitle("Transparent Data Transmission");
        }

        private void LL_GTNMD_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTNMD;
            this.SetWindowTitle("Non Movement Detection");
        }

        private void LL_GTFKS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTFKS;
            this.SetWindowTitle("Function Key Setting");
        }

        private void LL_GTWLT_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTWLT;
            this.SetWindowTitle("White Call List Configuration");
        }

        private void LL_GTGLM_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTGLM;
            this.SetWindowTitle("Google Link SMS Configuration");
        }

        private void LL_GTSFM_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TC_MainLayout.SelectedTab = this.TP_GTSFM;
            this.SetWindowTitle("SafeFlight Manager");
        }

        private void NUM_StoreCmdId_GTCMD_ValueChanged(object sender, EventArgs e)
        {
            // The spin-box value is used directly as a list index, so its Minimum and Maximum must
            // stay within the bounds of READDATA_GTCMD_ITEM_LIST or this line throws. A null entry
            // means no record has been read for that id.
            READDATA_GTCMD_IMEI datareadEachStocmd = READDATA_GTCMD_ITEM_LIST[System.Convert.ToInt32(this.NUM_StoreCmdId_GTCMD.Value)];
            if (datareadEachStocmd != null)
            {
                // Mode is used directly as the combo-box index, so a stored value outside the item
                // range throws.
                COB_Mode_GTCMD.SelectedIndex = datareadEachStocmd.Mode;
                // The stored command string replaces whatever text was in the box, including any
                // edits not yet sent.
                TB_CommandString_GTCMD.Text = datareadEachStocmd.cmdstring;
            }
            else
            {
                // An empty slot resets the mode to index 0, which differs from the index 1 that
                // InitMainFormLoad sets at startup.
                this.COB_Mode_GTCMD.SelectedIndex = 0;
                TB_CommandString_GTCMD.Text = "";
            }
        }

        private void NUM_GroupId_GTUDF_ValueChanged(object sender, EventArgs e)
        {
            // The group id is the index. A null entry means nothing has been read for that group,
            // and the form falls back to defaults.
            READDATA_GTUDF_IMEI datareadEachGroup = READDATA_GTUDF_ITEM_LIST[System.Convert.ToInt32(this.NUM_GroupId_GTUDF.Value)];
            if (datareadEachGroup != null)
            {
                // The stored mode must be a valid index for COB_Mode_GTUDF.
                COB_Mode_GTUDF.SelectedIndex = datareadEachGroup.mode;

                #region 每筆CheckBox InputIdMask

                for (int i = 0; i < CLB_InputIdMask_GTUDF.Items.Count; i++)
                {
                    // Bit i of int_mask checks item i. For example, int_mask = 5 (binary 101)
                    // checks items 0 and 2 and clears item 1. Items past the highest set bit are
                    // cleared.
                    CLB_InputIdMask_GTUDF.SetItemChecked(i, ((datareadEachGroup.int_mask & (1L << i)) > 0));
                }

                #endregion

                // NumericUpDown rejects a value outside its Minimum and Maximum, so the stored
                // debounce must fit the control's range.
                NUM_DebounceTime_GTUDF.Value = datareadEachGroup.debounce;

                #region 每筆CheckBox StocmdIdMask

                for (int i = 0; i < CLB_StocmdIdMask_GTUDF.Items.Count; i++)
                {
                    // Works the same way as the input mask: bit i of sto_mask controls
                    // stored-command item i. For example, sto_mask = 6 (binary 110) checks items 1
                    // and 2.
                    CLB_StocmdIdMask_GTUDF.SetItemChecked(i, ((datareadEachGroup.sto_mask & (1L << i)) > 0));
                }

                #endregion

                // The acknowledge choice must also be a valid index for its combo box.
                COB_StocmdAck_GTUDF.SelectedIndex = datareadEachGroup.sto_ack;
            }
            else
            {
                // For an empty group slot, every field is reset: mode 0, all mask items cleared,
                // debounce 0 and acknowledge index 0. No values are left over from the previously
                // shown group.
                this.COB_Mode_GTUDF.SelectedIndex = 0;

                #region 每筆CheckBox InputIdMask

                for (int i = 0; i < CLB_InputIdMask_GTUDF.Items.Count; i++)
                {
                    CLB_InputIdMask_GTUDF.SetItemChecked(i, false);
                }

                #endregion

                // Zero must be within the debounce spin box's allowed range for this reset to
                // succeed.
                NUM_DebounceTime_GTUDF.Value = 0;

                #region 每筆CheckBox StocmdIdMask

                for (int i = 0; i < CLB_StocmdIdMask_GTUDF.Items.Count; i++)
                {
                    CLB_StocmdIdMask_GTUDF.SetItemChecked(i, false);
                }

                #endregion

                COB_StocmdAck_GTUDF.SelectedIndex = 0;
            }
        }

        private void CB_GEOID_GB_GTGEO_GeoFenceSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The geo-fence id box's selected index is the list index, so the box's items and
            // READDATA_GTGEO_ITEM_LIST must line up one to one.
            READDATA_GTGEO_ITEM readData = READDATA_GTGEO_ITEM_LIST[this.CB_GEOID_GB_GTGEO_GeoFenceSetting.SelectedIndex];
            if (readData != null)
            {
                //GEOID,Mode,Longitude,Latitude,Radius,Check,State
                this.CB_GEOID_GB_GTGEO_GeoFenceSetting.SelectedIndex = readData.GEOID;
                this.CB_Mode_GB_GTGEO_GeoFenceSetting.SelectedIndex = readData.Mode;
                // Longitude, latitude, radius and check interval go straight into NumericUpDown
                // values, so each stored value must fall within that control's Minimum and
                // Maximum.
                this.NUD_Longitude_GB_GTGEO_GeoFenceSetting.Value = readData.Longitude;
                this.NUD_Latitude_GB_GTGEO_GeoFenceSetting.Value = readData.Latitude;
                this.NUD_Radius_GB_GTGEO_GeoFenceSetting.Value = readData.Radius;
                this.NUD_CheckInterval_GB_GTGEO_GeoFenceSetting.Value = readData.CheckInterval;
                // The state mode control is handled by its SelectedIndex, so StateMode must be a
                // valid item index for it.
                this.CHB_StateMode_GB_GTGEO_GeoFenceSetting.SelectedIndex = readData.StateMode;
            }
            else
            {
                // An empty slot resets mode and state to their first items, both coordinates to 0,
                // the radius to 50 and the check interval to 30.
                this.CB_Mode_GB_GTGEO_GeoFenceSetting.SelectedIndex = 0;
                this.NUD_Longitude_GB_GTGEO_GeoFenceSetting.Value = 0.0M;
                this.NUD_Latitude_GB_GTGEO_GeoFenceSetting.Value = 0.0M;
                this.NUD_Radius_GB_GTGEO_GeoFenceSetting.Value = 50;
                this.NUD_CheckInterval_GB_GTGEO_GeoFenceSetting.Value = 30;
                this.CHB_StateMode_GB_GTGEO_GeoFenceSetting.SelectedIndex = 0;
            }
        }

        //批次維護勾選資訊程式碼

        private void CB_CheckAll_ReportMask_GB_GTFRI_OtherSetting_Click(object sender, EventArgs e)
        {
            // Applies the check-all box's state to every report mask item in one pass.
            for (int i = 0; i < CLB_ReportMask_GB_GTFRI_OtherSettings.Items.Count; i++)
            { CLB_ReportMask_GB_GTFRI_OtherSettings.SetItemChecked(i, CB_CheckAll_ReportMask_GB_GTFRI_OtherSettings.Checked); }
        }

        private void CB_CheckAll_EventMask_GB_GTCFG_MaskSetting_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < CLB_EventMask_GB_GTCFG_MaskSetting.Items.Count; i++)
            {
                // Applies the check-all box's state to every event mask item.
                CLB_EventMask_GB_GTCFG_MaskSetting.SetItemChecked(i, CB_CheckAll_EventMask_GB_GTCFG_MaskSetting.Checked);
            }
        }

        private void CB_CheckAll_ReportItemsMask_GB_GTCFG_MaskSetting_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < CLB_ReportItemsMask_GB_GTCFG_MaskSetting.Items.Count; i++)
            {
                // Applies the check-all box's state to every report-items mask item.
                CLB_ReportItemsMask_GB_GTCFG_MaskSetting.SetItemChecked(i, CB_CheckAll_ReportItemsMask_GB_GTCFG_MaskSetting.Checked);
            }
        }

        private void CB_CheckAll_GB_GTNMD_MainSettings_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < CLB_Mode_GB_GTNMD_MainSettings.Items.Count; i++)
            {
                // Applies the check-all box's state to every mode item in the non-movement list.
                CLB_Mode_GB_GTNMD_MainSettings.SetItemChecked(i, CB_CheckAll_GB_GTNMD_MainSettings.Checked);
            }
        }

        private void TIMER_COMHangup_Tick(object sender, EventArgs e)
        {
            // Re-enables the connection switch button. Turning the timer off right after makes
            // this run once for each time the timer is started.
            TSB_SwitchConnection.Enabled = true;
            TIMER_COMHangup.Enabled = false;
        }

        /// <summary>
        /// 每次用3C元件切換Tab時，更改Command與按鈕區塊
        /// </summary>
        private void TC_MainLayout_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 hides the command region and returns early. That page therefore never
            // changes the Read or Execute buttons and never refreshes the command text.
            if (TC_MainLayout.SelectedIndex == 0)
            {
                this.PL_CommandRegion.Visible = false;
                return;
            }

            // Reading is disabled on these three pages and enabled on every other page after index
            // 0.
            if (TC_MainLayout.SelectedTab == TP_GTOUT ||
                TC_MainLayout.SelectedTab == TP_GTRTO ||
                TC_MainLayout.SelectedTab == TP_GTDAT)
            {
                this.btnRead.Enabled = false;
            }
            else
            {
                this.btnRead.Enabled = true;
            }

            if (TC_MainLayout.SelectedTab == TP_GTGEO)
            {
                // On the geo-fence page, Execute is enabled only while bBATExecuting is false. On
                // other pages it is always enabled, whatever bBATExecuting holds.
                this.btnExecuteCmd.Enabled = !bBATExecuting;
            }
            else
            {
                this.btnExecuteCmd.Enabled = true;
            }

            // The region is made visible before the command text is refreshed, so the region
            // hidden on page 0 reappears on any other page.
            PL_CommandRegion.Visible = true;
            UpdateCommandBoxInner(TC_MainLayout.SelectedTab.Text, null, "");
        }

        #endregion
        #endregion
    }
}
