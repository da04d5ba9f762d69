using System;
using System.Drawing;
using System.Windows.Forms;
using static GraphABC_implementation______.GraphABC_implementation______;

namespace GraphABC
{
    /// <summary>
    /// Drawing goes into BackBitmap on the calling thread; Redraw shows it in the window. Keys
    /// from the window reach OnKeyDown (Keys value as int) and OnKeyPress on the window's thread.
    /// </summary>
    public static class GraphABC
    {
        public static Action<int> OnKeyDown;

        public static Action<char> OnKeyPress;

        /// <summary>
        /// Starts the window thread on InitForm0 and returns once the window is shown, so that it
        /// can be resized.
        /// </summary>
        public static void InitGraphABC()
        {
            CurrentSolidBrush = new SolidBrush(Color.White);
            MainFormThread = new System.Threading.Thread(InitForm0);
            MainFormThread.Start();
            while (!StartIsComplete || !Canvas.Painted) System.Threading.Thread.Sleep(10);
            MainForm().KeyDown += (s, e) => { if (OnKeyDown != null) OnKeyDown((int)e.KeyCode); };
            MainForm().KeyPress += (s, e) => { if (OnKeyPress != null) OnKeyPress(e.KeyChar); };
        }

        public static Form MainForm() { return _MainForm; }

        public static GraphABCWindow Window() { return _Window; }

        public static int ScreenWidth() { return Screen.PrimaryScreen.Bounds.Width; }

        public static int ScreenHeight() { return Screen.PrimaryScreen.Bounds.Height; }

        public static int TextHeight(string s) { return (int)BitmapGraphics.MeasureString(s, _Font.NETFont).Height; }

        public static void SetFontColor(Color c) { GraphABCHelper.GraphABCHelper._CurrentTextBrush.Color = c; }

        public static void SetFontSize(int size) { _Font.NETFont = new Font(_Font.NETFont.FontFamily, size); }

        /// <summary>
        /// A font that is not installed leaves the current one: fontconfig would stand any font,
        /// even a symbol font, in for it.
        /// </summary>
        public static void SetFontName(string name)
        {
            if (Array.Exists(FontFamily.Families, f => f.Name == name)) _Font.NETFont = new Font(name, _Font.NETFont.Size);
        }

        public static void SetBrushColor(Color c) { CurrentSolidBrush.Color = c; }

        public static void SetPenColor(Color c) { GraphABCHelper.GraphABCHelper._ColorLinePen.Color = c; }

        public static void SetPenWidth(int w) { GraphABCHelper.GraphABCHelper._ColorLinePen.Width = w; }

        public static void Rectangle(int x1, int y1, int x2, int y2)
        {
            FillRectangle(x1, y1, x2, y2);
            DrawRectangle(x1, y1, x2, y2);
        }

        public static void FillRectangle(int x1, int y1, int x2, int y2) { BitmapGraphics.FillRectangle(CurrentSolidBrush, x1, y1, x2 - x1, y2 - y1); }

        public static void DrawRectangle(int x1, int y1, int x2, int y2) { BitmapGraphics.DrawRectangle(GraphABCHelper.GraphABCHelper._ColorLinePen, x1, y1, x2 - x1, y2 - y1); }

        public static void FillCircle(int x, int y, int r) { BitmapGraphics.FillEllipse(CurrentSolidBrush, x - r, y - r, 2 * r, 2 * r); }

        public static void ClearWindow(Color c) { BitmapGraphics.Clear(c); }

        public static void TextOut(int x, int y, string s) { BitmapGraphics.DrawString(s, _Font.NETFont, GraphABCHelper.GraphABCHelper._CurrentTextBrush, x, y); }

        public static void DrawTextCentered(int x1, int y1, int x2, int y2, string s)
        {
            var f = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            BitmapGraphics.DrawString(s, _Font.NETFont, GraphABCHelper.GraphABCHelper._CurrentTextBrush, new RectangleF(x1, y1, x2 - x1, y2 - y1), f);
        }

        /// <summary>
        /// Repaints the canvas on the window's thread and returns when it is painted.
        /// </summary>
        public static void Redraw() { Canvas.Invoke((MethodInvoker)Canvas.Refresh); }

        public static void CloseWindow() { MainForm().Invoke((MethodInvoker)MainForm().Close); }
    }

    public class GraphABCWindow
    {
        public int Height { get { return Canvas.Height; } }
    }

    public class GraphABCPen
    {
    }

    public class GraphABCBrush
    {
    }

    public class GraphABCFont
    {
        public Font NETFont = new Font(FontFamily.GenericSansSerif, 10);
    }

    /// <summary>
    /// Fills the form and shows the back bitmap; closing the form ends the program.
    /// </summary>
    public class ABCControl : Control
    {
        public ABCControl(int w, int h)
        {
            Size = new Size(w, h);
            Dock = DockStyle.Fill;
            SetStyle(ControlStyles.Opaque, true);
        }

        public void OnClosing(object sender, FormClosingEventArgs e) { Environment.Exit(0); }

        public bool Painted;

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(BackBitmap, 0, 0);
            Painted = true;
        }
    }

    public delegate void IOPanelHideAction();

    public delegate void KeyReadAction();
}

namespace GraphABCHelper
{
    public static class GraphABCHelper
    {
        public static SolidBrush _CurrentTextBrush;

        public static Pen _ColorLinePen;
    }
}
