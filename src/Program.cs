using System;
using System.IO;
using System.Windows.Forms;

namespace GL200MT
{
    static class Program
    {
        /// <summary>
        /// IMEI of the connected device, as its last EGMR reply gave it.
        /// </summary>
        public static string Device_IMEI = "";

        /// <summary>
        /// Wraps every write in AT+ESLP=0 / AT+ESLP=1; set by starting the program with /SlowClock.
        /// </summary>
        public static bool bEnableSlowClockControl;

        [STAThread]
        static void Main(string[] args)
        {
            bEnableSlowClockControl = Array.IndexOf(args, "/SlowClock") >= 0;
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Appends the time and the exception to SystemLog.txt beside the program.
        /// </summary>
        public static void WriteSystemLog(Exception ex)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemLog.txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
        }
    }
}
