// Stand-in for the BSE.Windows.Forms library, which no package registry serves: only the captioned
// panel that holds the navigation links, drawing its Text in a header strip above its controls.
using System.Drawing;

namespace BSE.Windows.Forms
{
    public class Panel : System.Windows.Forms.Panel
    {
        public Panel()
        {
            Padding = new System.Windows.Forms.Padding(0, 26, 0, 0);
            ResizeRedraw = true;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, 0, 0, Width, 24);
            e.Graphics.DrawString(Text, Font, SystemBrushes.ActiveCaptionText, 4, 5);
        }
    }
}
