/*
 * Drives a MainForm from tests without a user. FormDriver creates and shows the form, reads its
 * private fields and calls its private methods by reflection, raises control events through their
 * protected On methods, and pumps the message loop while waiting. Device starts a Python script
 * that serves a pseudo-terminal at a temporary path, and connects the form's port to it. The
 * assembly attribute makes xUnit run every test one after another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GL200MT;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens a MainForm and reaches its private controls and methods by reflection.
/// </summary>
sealed class FormDriver : IDisposable
{
    /// <summary>
    /// Only instance members that are not public match, so Get and Call never reach static or
    /// public members.
    /// </summary>
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
    public readonly MainForm Form = new MainForm();

    public FormDriver()
    {
        // Show raises the form's Load event before any test reads the defaults, and DoEvents runs
        // the messages already queued.
        Form.Show();
        Application.DoEvents();
    }

    /// <summary>
    /// A name with no matching field makes GetField return null and the call throw, and a wrong T
    /// throws on the cast.
    /// </summary>
    public T Get<T>(string field) => (T)typeof(MainForm).GetField(field, Private).GetValue(Form);

    /// <summary>
    /// Picks the one private method with this name, argument count and fitting argument types; a
    /// null argument fits any parameter, so two overloads that differ only in reference types make
    /// Single throw.
    /// </summary>
    public object Call(string method, params object[] args) =>
        typeof(MainForm).GetMethods(Private).Single(m => m.Name == method && m.GetParameters().Length == args.Length
            && m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok)).Invoke(Form, args);

    /// <summary>Raises a control's event the way a user's action does, through its protected On method.</summary>
    public static void Raise(object control, string onMethod, EventArgs e) =>
        control.GetType().GetMethod(onMethod, Private, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });

    public void Click(string link)
    {
        // The panel and a link with exactly this text must each be found once, or Single throws.
        LinkLabel label = Form.Controls.OfType<BSE.Windows.Forms.Panel>().Single().Controls.OfType<LinkLabel>().Single(l => l.Text == link);
        Raise(label, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(label.Links[0]));
    }

    /// <summary>Lets the UI thread handle the device's replies until done holds.</summary>
    public void WaitFor(Func<bool> done)
    {
        // Checks done, fails after 10 seconds, and otherwise runs DoEvents so the form's handlers
        // for the device's replies get to run.
        for (Stopwatch watch = Stopwatch.StartNew(); !done(); Application.DoEvents())
            Assert.True(watch.Elapsed.TotalSeconds < 10, "timed out");
    }

    public void Dispose() => Form.Dispose();
}

/// <summary>
/// Runs the device stand-in (stubs/device.py) on a pseudo-terminal linked at Path.
/// </summary>
sealed class Device : IDisposable
{
    /// <summary>
    /// A GUID in "N" form (32 hex digits) keeps each instance's link apart.
    /// </summary>
    public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ttyTest" + Guid.NewGuid().ToString("N"));
    readonly Process process;

    public Device()
    {
        // Resolved four directories above the test output directory.
        string script = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/device.py"));
        process = Process.Start(new ProcessStartInfo("python3", script + " " + Path) { UseShellExecute = false });
        // Waits at most 100 × 50 ms = 5 s for the link and returns either way.
        for (int i = 0; i < 100 && !File.Exists(Path); i++) System.Threading.Thread.Sleep(50);
    }

    public void Connect(FormDriver driver)
    {
        driver.Get<ToolStripComboBox>("TSCB_PortName").Text = Path;
        driver.Get<ToolStripButton>("TSB_SwitchConnection").PerformClick();
        // The IMEI label changing shows that the form got the device's reply.
        driver.WaitFor(() => driver.Get<ToolStripStatusLabel>("TSSL_IMEI").Text.Contains("862170010000001"));
    }

    public void Dispose()
    {
        // The process is stopped before its link is deleted.
        process.Kill();
        File.Delete(Path);
    }
}
