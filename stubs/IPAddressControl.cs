// Stand-in for the IP address control of the IPC_ boxes: a text box whose Text shows the address
// that SetAddressBytes gives it.
namespace IPAddressControlLib
{
    public class IPAddressControl : System.Windows.Forms.TextBox
    {
        public void SetAddressBytes(byte[] bytes)
        {
            Text = new System.Net.IPAddress(bytes).ToString();
        }
    }
}
