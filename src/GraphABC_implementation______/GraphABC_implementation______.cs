/*
 * Holds the shared state of a GraphABC-style window in static fields and builds it. InitForm
 * creates a form with a 640 × 480 canvas and a hidden input panel docked at the bottom, then a
 * screen-sized white back bitmap. InitForm0 runs that and enters the form's message loop on the
 * calling thread. For line input, SetIOPanelVisible shows the panel and grows the window; Enter or
 * the button stores the text in readbuffer, hides the panel on the UI thread and resumes
 * MainThread. ResizeHelper rebuilds FormGraphics after a size change.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using GraphABC;

namespace GraphABC_implementation______
{
    [ProgramAttribute]
    public class GraphABC_implementation______
    {
        /// <summary>
        /// The thread that called __InitModule; the input handlers resume it once a line is
        /// submitted.
        /// </summary>
        public static System.Threading.Thread MainThread;

        /// <summary>
        /// Holds the last submitted line, with Environment.NewLine appended.
        /// </summary>
        public static string readbuffer = "";

        public static GraphABC.GraphABCWindow _Window = new GraphABC.GraphABCWindow();

        public static System.Windows.Forms.Form _MainForm;

        public static ABCControl _GraphABCControl;

        public static GraphABC.GraphABCPen _Pen = new GraphABC.GraphABCPen();

        public static GraphABC.GraphABCBrush _Brush = new GraphABC.GraphABCBrush();

        public static GraphABC.GraphABCFont _Font = new GraphABC.GraphABCFont();

        /// <summary>
        /// The same bitmap as BackBitmap, set in InitBMP.
        /// </summary>
        public static Bitmap __buffer;

        public static Bitmap BackBitmap;

        /// <summary>
        /// Bound to the canvas handle; ResizeHelper replaces it while holding the Canvas monitor.
        /// </summary>
        public static Graphics FormGraphics;

        public static Graphics BitmapGraphics;

        public static GraphABC.ABCControl Canvas;

        public static System.Windows.Forms.TextBox InputBox;

        public static System.Windows.Forms.Panel IOPanel;

        public static System.Windows.Forms.Button EnterButton;

        public static System.Drawing.SolidBrush CurrentSolidBrush;

        public static System.Drawing.Drawing2D.HatchBrush CurrentHatchBrush;

        public static System.Drawing.Drawing2D.LinearGradientBrush CurrentGradientBrush;

        public static SolidBrush PixelBrush;

        public static int x_coord;

        public static int y_coord;

        public static bool NotLockDrawing = false;

        public static bool StartIsComplete = false;

        public static System.Threading.Thread MainFormThread = null;

        /// <summary>
        /// Text cursor, starting at (1, 1) and moved by NextLine.
        /// </summary>
        public static Point writecoords = new Point(1, 1);

        public static StringFormat TextFormat;

        public static bool firstcall = true;

        public static void DoNothingOne()
        {
        }

        /// <summary>
        /// Main calls this through Invoke, so it runs on the window's thread; ResizeHelper then
        /// creates the new Graphics after the resize.
        /// </summary>
        public static void ChangeFormClientSize(int w, int h)
        {
            GraphABC.GraphABC.MainForm().ClientSize = new System.Drawing.Size(w, h);
            ResizeHelper();
        }

        public static void ResizeHelper()
        {
            // Code that also locks Canvas cannot touch FormGraphics while it is being disposed and
            // replaced.
            System.Threading.Monitor.Enter(Canvas);
            // Smoothing mode and transform are saved and copied onto the new Graphics, otherwise a
            // resize would reset them; the old Graphics and the transform copy are then disposed.
            var smoothingMode = FormGraphics.SmoothingMode;
            var transform = FormGraphics.Transform;
            FormGraphics.Dispose();
            FormGraphics = Graphics.FromHwnd(Canvas.Handle);
            FormGraphics.Transform = transform;
            transform.Dispose();
            FormGraphics.SmoothingMode = smoothingMode;
            System.Threading.Monitor.Exit(Canvas);
        }

        public static void SetMaximizeBoxInternal(bool b)
        {
            GraphABC.GraphABC.MainForm().MaximizeBox = b;
        }

        public static void SetBorderStyleInternal(System.Windows.Forms.FormBorderStyle st)
        {
            GraphABC.GraphABC.MainForm().FormBorderStyle = st;
        }

        public static void ChangeFormTitle(string s)
        {
            GraphABC.GraphABC.MainForm().Text = s;
        }

        public static void InitModuleEntry()
        {
            __InitModule();
        }

        public static void __InitModule()
        {
            MainThread = System.Threading.Thread.CurrentThread;
            GraphABC.GraphABC.InitGraphABC();
        }

        /// <summary>
        /// StartIsComplete turns true once the form exists; Application.Run then blocks this thread
        /// until the form closes.
        /// </summary>
        public static void InitForm0()
        {
            InitForm();
            StartIsComplete = true;
            System.Windows.Forms.Application.Run(GraphABC.GraphABC.MainForm());
        }

        /// <summary>
        /// Order matters here: FormGraphics needs Canvas.Handle, and InitBMP needs FormGraphics for
        /// the bitmap it creates.
        /// </summary>
        public static void InitForm()
        {
            GraphABCHelper.GraphABCHelper._CurrentTextBrush = new SolidBrush(Color.Black);
            GraphABCHelper.GraphABCHelper._ColorLinePen = new Pen(Color.Black);
            Canvas = new ABCControl(640, 480);
            _MainForm = new Form();
            _MainForm.Text = "GraphABC.NET";
            _MainForm.ClientSize = new System.Drawing.Size(640, 480);
            _MainForm.BackColor = System.Drawing.Color.White;
            _MainForm.Controls.Add(Canvas);
            _MainForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            _MainForm.FormClosing += new System.Windows.Forms.FormClosingEventHandler(Canvas.OnClosing);

            IOPanel = new System.Windows.Forms.Panel();
            IOPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            InputBox = new System.Windows.Forms.TextBox();
            InputBox.Dock = System.Windows.Forms.DockStyle.Fill;
            InputBox.Top = 480;
            EnterButton = new System.Windows.Forms.Button();
            EnterButton.Text = "Ввести";
            EnterButton.Dock = System.Windows.Forms.DockStyle.Right;
            EnterButton.Click += EnterButtonClick;

            IOPanel.Visible = false;
            // The panel height equals InputBox.Height, which is the amount the show and hide
            // helpers add to and take from the form's height.
            IOPanel.Size = new System.Drawing.Size(640, InputBox.Height);
            IOPanel.Controls.Add(InputBox);
            IOPanel.Controls.Add(EnterButton);
            // KeyPreview lets the form's KeyDown see Enter even while InputBox has focus.
            _MainForm.KeyPreview = true;
            _MainForm.KeyDown += ReadlnTextBoxKeyDown;
            _MainForm.Controls.Add(IOPanel);

            FormGraphics = System.Drawing.Graphics.FromHwnd(Canvas.Handle);

            InitBMP();
        }

        /// <summary>
        /// Ignored while the panel is hidden; the panel is hidden through Invoke before MainThread
        /// resumes.
        /// </summary>
        public static void EnterButtonClick(object Sender, System.EventArgs e)
        {
            if (!IOPanel.Visible) return;
            readbuffer = InputBox.Text + Environment.NewLine;
            IOPanel.Invoke(new IOPanelHideAction(SetIOPanelInVisible));
            MainThread.Resume();
        }

        /// <summary>
        /// Undoes SetIOPanelVisible: focus returns to Canvas and the form shrinks by the height it
        /// grew.
        /// </summary>
        public static void SetIOPanelInVisible()
        {
            IOPanel.Visible = false;
            GraphABC.GraphABC.MainForm().ActiveControl = Canvas;
            GraphABC.GraphABC.MainForm().Height -= InputBox.Height;
        }

        public static void ReadlnTextBoxKeyDown(object Sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (!IOPanel.Visible) return;
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                readbuffer = InputBox.Text + Environment.NewLine;
                IOPanel.Invoke(new KeyReadAction(SetIOPanelInVisible));
                MainThread.Resume();
                // SuppressKeyPress keeps this Enter from reaching InputBox.
                e.SuppressKeyPress = true;
            }
        }

        public static void InitBMP()
        {
            var w = GraphABC.GraphABC.ScreenWidth();
            var h = GraphABC.GraphABC.ScreenHeight();
            // Screen-sized rather than window-sized, created with the resolution of FormGraphics
            // and filled white like the form's background.
            BackBitmap = new System.Drawing.Bitmap(w, h, FormGraphics);

            BitmapGraphics = System.Drawing.Graphics.FromImage(BackBitmap);
            __buffer = BackBitmap;
            BitmapGraphics.FillRectangle(Brushes.White, 0, 0, w, h);
        }

        public static void DoNothingTwo()
        {
        }

        /// <summary>
        /// Steps down by TextHeight("a") - 1 and wraps back to 1 past the window height; with a
        /// text height of 16, Y goes 1, 16, 31.
        /// </summary>
        public static void NextLine()
        {
            writecoords.X = 1;
            writecoords.Y += GraphABC.GraphABC.TextHeight("a") - 1;
            if (writecoords.Y > GraphABC.GraphABC.Window().Height) writecoords.Y = 1;
        }

        /// <summary>
        /// Must be paired with SetIOPanelInVisible so the form height returns to its earlier value.
        /// </summary>
        public static void SetIOPanelVisible()
        {
            InputBox.Text = "";
            IOPanel.Visible = true;
            GraphABC.GraphABC.MainForm().Height += InputBox.Height;
            GraphABC.GraphABC.MainForm().ActiveControl = InputBox;
        }

        public static void ChangeFormPos(int l, int t)
        {
            GraphABC.GraphABC.MainForm().Left = l;
            GraphABC.GraphABC.MainForm().Top = t;
        }
    }

    public class ProgramAttribute : System.Attribute
    {
    }
}
