/*
 * Drives the serial link to the device and pairs each AT command with its reply. Connecting opens
 * the port and starts a background reader that posts every non-blank line to the UI thread. There
 * ReceiveLine sends "+HEAD:fields" lines to the reply parser and closes the oldest pending command
 * on each final result code. ExecuteCmd gives every written command a key and queues it, so
 * replies match commands only because the device answers in send order. Batches record their keys
 * in dicCommands, and the batch handler counts them off, re-enabling the buttons after the last
 * one.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace GL200MT
{
    public partial class MainForm
    {
        /// <summary>
        /// SingleCommand writes one line; ComplexCommand wraps it in the version and IMEI reads (and the slow clock switch).
        /// </summary>
        private enum CommandType { ComplexCommand, SingleCommand }

        /// <summary>
        /// Raised on the UI thread when the device answers the command that ExecuteCmd returned key for.
        /// </summary>
        private delegate void UpdateATCommand(string key, string result);
        /// <summary>
        /// Fired by ReceiveLine with the dequeued key and the result line. A handler must ignore
        /// keys it did not record, as the batch handler does by checking dicCommands.
        /// </summary>
        private event UpdateATCommand OnExecuteATCommand;

        /// <summary>
        /// The batch in progress: key of each command sent, and its label.
        /// </summary>
        private Dictionary<string, string> dicCommands = new Dictionary<string, string>();
        /// <summary>
        /// True from the moment a batch queues at least one command until its last reply arrives.
        /// </summary>
        private bool bBATExecuting;
        /// <summary>
        /// How many commands the current batch queued; the progress text counts against it.
        /// </summary>
        private int iTotalExecutiveCommandCounter;
        /// <summary>
        /// Keys of sent commands still waiting for a final result, oldest first. Helper commands
        /// sent around a ComplexCommand take their own keys here too, so each of their results uses
        /// up one entry.
        /// </summary>
        private Queue<string> queCommandKeys = new Queue<string>();
        /// <summary>
        /// Incremented before each send and never reset, so keys stay distinct across reconnects;
        /// the first command gives "AT1".
        /// </summary>
        private int iCommandKey;

        private void TSB_SwitchConnection_Click(object sender, EventArgs e)
        {
            if (spCOM.IsOpen)
            {
                // Closing also stops ReadPort, whose loop ends once IsOpen is false or a read
                // throws anything other than a timeout.
                spCOM.Close();
                TSB_SwitchConnection.Text = "Connect";
                TSB_SwitchConnection.Enabled = TSSB_ReadAll.Enabled = TSSB_ExecuteAll.Enabled = false;
                TIMER_COMHangup.Enabled = true;
                return;
            }
            try
            {
                spCOM.PortName = TSCB_PortName.Text;
                spCOM.Open();
            }
            catch (Exception ex)
            {
                // If the port fails to open, the message shows in the status strip, and the button
                // text and queues are left as they were.
                UpdateCurrentStatus("", "", ex.Message);
                return;
            }
            // Keys left from an earlier session are dropped, so the first result on the new port
            // is not matched to a stale command.
            queCommandKeys.Clear();
            dicCommands.Clear();
            // The port is passed as the thread argument, and the thread is a background thread, so
            // it does not keep the process alive.
            new Thread(ReadPort) { IsBackground = true }.Start(spCOM);
            TSB_SwitchConnection.Text = "Disconnect";
            InitOpenComPort();
            TSSB_ExecuteAll.Enabled = TSSB_ReadAll.Enabled = true;
        }

        /// <summary>
        /// Reads the port on a background thread (Mono raises no DataReceived) and hands each line to the UI thread.
        /// </summary>
        private void ReadPort(object port)
        {
            SerialPort serial = (SerialPort)port;
            while (serial.IsOpen)
            {
                // A read timeout only restarts the loop, which lets it notice a closed port; any
                // other exception ends the thread.
                try
                {
                    string line = serial.ReadLine().Trim();
                    // BeginInvoke queues the line for the UI thread, so ReceiveLine runs on the
                    // same thread as the code that sends commands.
                    if (line != "")
                        BeginInvoke(new Action<string>(ReceiveLine), line);
                }
                catch (TimeoutException)
                {
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        private void ReceiveLine(string line)
        {
            // For "+GTBSI:a,b,c" the head is "GTBSI" and the fields are a, b and c. A "+CME ERROR:
            // 3" line matches here with head "CME ERROR" and also closes a command below.
            int colon = line.IndexOf(':');
            if (line.StartsWith("+") && colon > 0)
                UpdateReadDataInner(line.Substring(1, colon - 1), line.Substring(colon + 1).Split(','), line);
            // A final result closes the oldest pending command; results that arrive while nothing
            // is pending are ignored.
            if ((line == "OK" || line == "ERROR" || line.StartsWith("+CME ERROR")) && queCommandKeys.Count > 0)
            {
                string key = queCommandKeys.Dequeue();
                UpdateCurrentStatus("", "", line);
                OnExecuteATCommand?.Invoke(key, line);
            }
        }

        /// <summary>
        /// Sends cmd and returns a key unique to it, or "" when no port is open. keepTitle marks helper commands that leave
        /// atLastCommand as it is.
        /// </summary>
        private string ExecuteCmd(string cmd, string title, CommandType type, bool keepTitle = false)
        {
            // With a closed port nothing is written or queued, and the "" return tells callers not
            // to track the command.
            if (!spCOM.IsOpen)
            {
                this.NI_Main.BalloonTipText = "Please configure COM Settings first.";
                this.NI_Main.BalloonTipIcon = ToolTipIcon.Warning;
                this.NI_Main.ShowBalloonTip(5000);
                return "";
            }
            // The helpers are written before and after cmd, each with its own key. Only cmd's key
            // is returned, so a caller that waits on the result watches only that reply.
            if (type == CommandType.ComplexCommand)
            {
                if (Program.bEnableSlowClockControl)
                    ExecuteCmd("AT+ESLP=0", "Close SlowClock", CommandType.SingleCommand, true);
                ExecuteCmd("AT+CSUB", "Read Version", CommandType.SingleCommand, true);
                ExecuteCmd("AT+EGMR=0,7", "Read IMEI", CommandType.SingleCommand, true);
                string key = ExecuteCmd(cmd, title, CommandType.SingleCommand, keepTitle);
                if (Program.bEnableSlowClockControl)
                    ExecuteCmd("AT+ESLP=1", "Open SlowClock", CommandType.SingleCommand, true);
                return key;
            }
            // The third command sent, for example, gets "AT3". Each command is terminated with a
            // carriage return.
            string atHead = "AT" + (++iCommandKey);
            queCommandKeys.Enqueue(atHead);
            spCOM.Write(cmd + "\r");
            if (!keepTitle)
                atLastCommand.Text = title;
            return atHead;
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            // The selected tab's text is the command name, so a tab "GTBSI" sends "AT+GTBSI?".
            ExecuteCmd("AT+" + TC_MainLayout.SelectedTab.Text + "?", "Read " + TC_MainLayout.SelectedTab.Text, CommandType.ComplexCommand);
        }

        private void TSSB_ReadAll_ButtonClick(object sender, EventArgs e)
        {
            List<KeyValuePair<string, string>> commands = new List<KeyValuePair<string, string>>();
            // Starting at 1 skips the first tab. The GTOUT, GTRTO and GTDAT tabs are also left
            // out.
            for (int i = 1; i < TC_MainLayout.TabPages.Count; i++)
            {
                TabPage tab = TC_MainLayout.TabPages[i];
                if (tab != TP_GTOUT && tab != TP_GTRTO && tab != TP_GTDAT)
                    commands.Add(new KeyValuePair<string, string>(tab.Text, "AT+" + tab.Text + "?"));
            }
            ExecuteBatch("Read ", commands);
        }

        private void TSSB_ExecuteAll_ButtonClick(object sender, EventArgs e)
        {
            List<KeyValuePair<string, string>> commands = new List<KeyValuePair<string, string>>();
            // Entries with an empty command are skipped; each entry's key becomes its label.
            foreach (KeyValuePair<string, string> command in dicCommandList)
                if (command.Value != "")
                    commands.Add(command);
            ExecuteBatch("Write ", commands);
        }

        private void ExecuteGTUDFAll()
        {
            ExecuteBatch("Write ", RecordCommands("GTUDF", READDATA_GTUDF_ITEM_LIST));
        }

        private void ExecuteGTGEOAll()
        {
            ExecuteBatch("Write ", RecordCommands("GTGEO", READDATA_GTGEO_ITEM_LIST));
        }

        private void ExecuteGTCMDAll()
        {
            ExecuteBatch("Write ", RecordCommands("GTCMD", READDATA_GTCMD_ITEM_LIST));
        }

        private void ExecuteGTIOBAll()
        {
            // Unlike the other record tabs, this sends the command box text as one ComplexCommand
            // rather than a batch.
            ExecuteCmd(this.TB_Command.Text, "Write " + TC_MainLayout.SelectedTab.Text, CommandType.ComplexCommand);
        }

        /// <summary>
        /// The AT command of each stored record, labelled with the name and its slot. Empty slots in the record list are
        /// skipped, but the index i still names the slot, so the labels keep the slot numbers.
        /// </summary>
        private List<KeyValuePair<string, string>> RecordCommands(string name, Array records)
        {
            List<KeyValuePair<string, string>> commands = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < records.Length; i++)
                if (records.GetValue(i) != null)
                    commands.Add(new KeyValuePair<string, string>(name + i.ToString(), records.GetValue(i).ToString()));
            return commands;
        }

        private void MainForm_OnExecuteATCommand_Batch(string key, string result)
        {
            // Keys outside the batch, such as those of single commands, are ignored. An ERROR
            // result still counts as done.
            if (!dicCommands.Remove(key)) return;
            // Shows done/total: with 5 queued and 3 still pending, an OK shows "2/5 OK".
            UpdateCurrentStatus("", "", (iTotalExecutiveCommandCounter - dicCommands.Count) + "/" + iTotalExecutiveCommandCounter + " " + result);
            if (dicCommands.Count == 0)
            {
                TSSB_ReadAll.Enabled = true;
                TSSB_ExecuteAll.Enabled = true;
                btnExecuteCmd.Enabled = true;
                bBATExecuting = false;
            }
        }

        /// <summary>
        /// Each non-empty argument replaces its label in the status strip.
        /// </summary>
        private void UpdateCurrentStatus(string imei, string version, string result)
        {
            if (imei != "") TSSL_IMEI.Text = "IMEI: " + imei.Trim();
            if (version != "") TSSL_Version.Text = "Version: " + version.Trim();
            if (result != "") TSSL_Result.Text = result;
        }
    }
}
