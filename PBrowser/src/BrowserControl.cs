/*
 * A user control that wraps a WinForms WebBrowser with a navigation bar, an address bar, a thin
 * progress bar, a status label and a close button. Almost all layout and visibility work happens
 * in OnUiUpdate, which the UiUpdate timer runs on every tick. As a result, the public flag and
 * colour setters take effect only on the next tick. Requests from pages to open a new window are
 * cancelled and passed on through NewPageEvent, and a click on the close button raises CloseEvent,
 * so the hosting form decides what to do with both. Navigation and address-bar events are routed
 * back into the WebBrowser.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PBrowser
{

   public class BrowserControl : UserControl
   {
       public delegate void DelCloseEvent();
        public event DelCloseEvent CloseEvent;
        public delegate void DelNewPage(string url);
        public event DelNewPage NewPageEvent;

        /// <summary>
        /// The signature must match the parameters of the ActiveX browser's NewWindow event,
        /// because the constructor binds the handler to that event dynamically.
        /// </summary>
        private delegate void NewWindowDelegate(string url, int flags, string targetFrameName, ref object postData, string headers, ref bool processed);

        /// <summary>
        /// Counts consecutive ticks on which the status text stayed unchanged. OnUiUpdate uses it
        /// to hide the status label and progress bar after more than 15 such ticks.
        /// </summary>
        private uint _idleStatus;
        /// <summary>
        /// Counts consecutive ticks on which the close button was visible, and is reset to 0 on any
        /// tick where it is hidden.
        /// </summary>
        private uint _closeButtonShown;

        private IContainer components;
        private Button btnClose;
        private Label lblStatus;
        private Timer UiUpdate;
        private NewProgressBar pbProgress;
        private WebBrowser wbBrowser;
        private NavigationBar navigationBar1;
        private AddressBar addressBar1;
        private ToolTip toolTip1;

        public string CurrentUrl { get; private set; }

        /// <summary>
        /// These flags have private getters and are only read by the timer tick, so a new value is
        /// applied on the next tick rather than right away.
        /// </summary>
        public bool CustomCloseButton { private get; set; }
        public bool ShowNavigationBar { private get; set; }
        public bool ShowAddressBar { private get; set; }

        public Color ForegroundColor { private get; set; }
        public Color BackgroundColor { private get; set; }

        public BrowserControl()
        {

            ForegroundColor = Color.FromArgb(255, 255, 0, 0);
            BackgroundColor = Color.FromArgb(255, 255, 255, 255);

            InitializeComponent();

            btnClose.BringToFront();
            lblStatus.BringToFront();

            //add a handler for the new window event
            dynamic axIWebBrowser2 = wbBrowser.ActiveXInstance;
            // The handler is attached through dynamic binding on the ActiveX instance, so a
            // delegate whose signature does not match the event fails only at run time.
            axIWebBrowser2.NewWindow += new NewWindowDelegate(OnNewWindow);
        }

        /// <summary>
        /// If called from another thread, the work is queued with BeginInvoke and runs later, so
        /// CurrentUrl keeps its old value until then. CurrentUrl records the requested address;
        /// OnLoadFinished updates only the address bar, not CurrentUrl.
        /// </summary>
        public void Navigate(string url)
        {
            Action act = () =>
            {
                addressBar1.Address = url;

                lblStatus.Text = string.Format("{0} {1}...", Program.Texts.NavigatingTo, url);

                wbBrowser.Navigate(url);

                CurrentUrl = url;
            };

            if (InvokeRequired)
                BeginInvoke(act);
            else
                act();
        }

        private void OnNewWindow(string url, int flags, string targetframename, ref object postdata, string headers, ref bool processed)
        {
            // Setting processed to true tells the browser the request is handled, so it opens no
            // window of its own.
            processed = true;

            if (NewPageEvent != null)
                NewPageEvent(url);
        }

        private void OnProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            if (e.CurrentProgress > 0)
            {
                pbProgress.Visible = true;

                // Maximum is raised to at least CurrentProgress so that Value never exceeds it.
                // For example, current 120 and maximum 100 give Maximum 120 and Value 120.
                pbProgress.Maximum = (int)(e.CurrentProgress > e.MaximumProgress ? e.CurrentProgress : e.MaximumProgress);
                pbProgress.Value = (int)e.CurrentProgress;
            }
            else
                pbProgress.Visible = false;
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            if (CloseEvent != null)
                CloseEvent();
        }

        private void OnCloseMouseLeave(object sender, EventArgs e)
        {
            btnClose.Visible = false;
        }

        private bool MouseOnCloseButton(MouseEventArgs e)
        {
            // This is an inclusive bounds test in client coordinates. With Left 715 and Width 25,
            // X from 715 to 740 counts as a hit. It always returns false when CustomCloseButton is
            // off.
            if (CustomCloseButton && e.X >= btnClose.Left && e.X <= btnClose.Left + btnClose.Width && e.Y >= btnClose.Top && e.Y <= btnClose.Top + btnClose.Height)
                return true;

            return false;
        }

        private void OnUiUpdate(object sender, EventArgs e)
        {
            navigationBar1.Visible = ShowNavigationBar;
            navigationBar1.ForeColor = ForegroundColor;
            navigationBar1.BackColor = BackgroundColor;

            addressBar1.Visible = ShowAddressBar;
            addressBar1.ForeColor = ForegroundColor;
            addressBar1.BackColor = BackgroundColor;

            pbProgress.ForeColor = ForegroundColor;
            pbProgress.BackColor = BackgroundColor;

            // These estimate whether the page shows scroll bars. A horizontal bar is assumed when
            // the body is wider than the window. The vertical test uses the browser height minus
            // that bar: a body 800 high against 342 − 17 = 325 visible reserves the vertical bar's
            // width.
            var horizontalScrollH = 0;
            var verticalScrollW = 0;
            if (wbBrowser.Document != null && wbBrowser.Document.Body != null && wbBrowser.Document.Window != null)
            {
                var bodyWidth = wbBrowser.Document.Body.ScrollRectangle.Width;
                var windowWidth = wbBrowser.Document.Window.Size.Width;
                horizontalScrollH = bodyWidth > windowWidth ? SystemInformation.HorizontalScrollBarHeight : 0;

                var bodyHeight = wbBrowser.Document.Body.ScrollRectangle.Height;
                var windowHeight = wbBrowser.Height - horizontalScrollH;
                verticalScrollW = bodyHeight > windowHeight ? SystemInformation.VerticalScrollBarWidth : 0;
            }

            navigationBar1.CanGoBack = wbBrowser.CanGoBack;
            navigationBar1.CanGoForward = wbBrowser.CanGoForward;
            navigationBar1.CanStop = wbBrowser.IsBusy;

            // With both bars hidden, the browser moves up into the bars' space once. The Top
            // comparison stops the height from growing again on every tick.
            if (!ShowNavigationBar && !ShowAddressBar && wbBrowser.Top != navigationBar1.Top)
            {
                wbBrowser.Top = navigationBar1.Top;
                wbBrowser.Height += navigationBar1.Height;
            }

            if (!ShowNavigationBar && ShowAddressBar && addressBar1.Left != navigationBar1.Left)
            {
                addressBar1.Left = navigationBar1.Left;
                // With the custom close button, the address bar ends at the button's left edge.
                // Otherwise it extends to the button's right edge.
                addressBar1.Width = CustomCloseButton ? btnClose.Left - addressBar1.Left : btnClose.Right - addressBar1.Left;
            }

            if (!ShowNavigationBar && !ShowAddressBar)
            {
                // In this bare mode the close button sits at the browser's top-right corner, left
                // of any vertical scroll bar. It is shown only while the cursor is over its area.
                btnClose.Location = new Point(wbBrowser.Right - verticalScrollW - btnClose.Width, wbBrowser.Top);

                addressBar1.Width = CustomCloseButton ? btnClose.Left - addressBar1.Left : btnClose.Right - addressBar1.Left;
                btnClose.Visible = MouseOnCloseButton(new MouseEventArgs(MouseButtons.None, 0, PointToClient(Cursor.Position).X, PointToClient(Cursor.Position).Y, 0));
            }
            else
            {
                btnClose.Visible = CustomCloseButton;
                addressBar1.Width = CustomCloseButton ? btnClose.Left - addressBar1.Left : btnClose.Right - addressBar1.Left;
            }

            if (btnClose.Visible)
            {
                btnClose.BringToFront();

                ++_closeButtonShown;
                // While the cursor stays over the button in bare mode, it is shown for 15 ticks
                // and then hidden each tick. It can reappear only after the cursor leaves the area
                // and the counter drops back to 0.
                if (_closeButtonShown > 15 && !ShowNavigationBar && !ShowAddressBar)
                    btnClose.Visible = false;
            }
            else
                _closeButtonShown = 0;

            if (!string.IsNullOrEmpty(wbBrowser.StatusText))
            {
                lblStatus.AutoSize = true;
                // The label is kept at the bottom-left, above any horizontal scroll bar.
                lblStatus.Top = wbBrowser.Bottom - lblStatus.Height - horizontalScrollH;
                lblStatus.Left = wbBrowser.Left + 1;
                lblStatus.BringToFront();
                lblStatus.Visible = true;

                // A change in the text restarts the idle count. An unchanged text counts up, and
                // after more than 15 ticks both the label and the progress bar are hidden.
                if (lblStatus.Text != wbBrowser.StatusText)
                    _idleStatus = 0;
                else
                {
                    if (lblStatus.Visible)
                        ++_idleStatus;

                    if (_idleStatus > 15)
                    {
                        pbProgress.Visible = false;
                        lblStatus.Visible = false;
                    }
                }

                lblStatus.Text = wbBrowser.StatusText;
            }
            else
            {
                pbProgress.Visible = false;
                lblStatus.Visible = false;
            }
        }

        private void OnNavigateBack()
        {
            wbBrowser.GoBack();
        }

        private void OnNavigateForward()
        {
            wbBrowser.GoForward();
        }

        private void OnNavigateStop()
        {
            wbBrowser.Stop();
        }

        private void OnRefresh()
        {
            wbBrowser.Refresh();
        }

        private void OnStartNavigation(string url)
        {
            Navigate(url);
        }

        private void OnLoadFinished(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // After redirects, the address bar shows the address the browser actually reached.
            if (wbBrowser.Url != null)
                addressBar1.Address = wbBrowser.Url.AbsoluteUri;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(btnClose, Program.Texts.TooltipClose);
        }

        /// <summary>
        /// components owns the timer and the tooltip, so disposing it stops the tick handler.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer starts enabled here, so ticks begin as soon as the message loop runs. btnClose
        /// is added first, which puts it at the front of the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            btnClose = new Button();
            lblStatus = new Label();
            UiUpdate = new Timer(components);
            wbBrowser = new WebBrowser();
            pbProgress = new NewProgressBar();
            navigationBar1 = new NavigationBar();
            addressBar1 = new AddressBar();
            toolTip1 = new ToolTip(components);
            SuspendLayout();

            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClose.BackColor = Color.Red;
            btnClose.FlatAppearance.BorderColor = Color.Red;
            btnClose.FlatAppearance.MouseDownBackColor = Color.Red;
            btnClose.FlatAppearance.MouseOverBackColor = Color.Red;
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnClose.ForeColor = Color.White;
            btnClose.Location = new Point(715, 0);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(25, 25);
            btnClose.TabIndex = 0;
            btnClose.Text = "X";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Visible = false;
            btnClose.Click += OnCloseClick;
            btnClose.MouseLeave += OnCloseMouseLeave;

            lblStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblStatus.AutoSize = true;
            lblStatus.Enabled = false;
            lblStatus.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblStatus.Location = new Point(0, 356);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(0, 17);
            lblStatus.TabIndex = 1;

            UiUpdate.Enabled = true;
            UiUpdate.Tick += OnUiUpdate;

            wbBrowser.AllowWebBrowserDrop = false;
            wbBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            wbBrowser.IsWebBrowserContextMenuEnabled = false;
            wbBrowser.Location = new Point(0, 28);
            wbBrowser.Margin = new Padding(0);
            wbBrowser.MinimumSize = new Size(20, 20);
            wbBrowser.Name = "wbBrowser";
            wbBrowser.Size = new Size(740, 342);
            wbBrowser.TabIndex = 4;
            wbBrowser.DocumentCompleted += OnLoadFinished;
            wbBrowser.ProgressChanged += OnProgressChanged;

            pbProgress.BackColor = Color.White;
            pbProgress.Dock = DockStyle.Top;
            pbProgress.ForeColor = Color.Red;
            pbProgress.Location = new Point(0, 0);
            pbProgress.Margin = new Padding(0);
            pbProgress.Name = "pbProgress";
            pbProgress.Size = new Size(740, 3);
            pbProgress.TabIndex = 3;

            navigationBar1.BackColor = Color.White;
            navigationBar1.CanGoBack = true;
            navigationBar1.CanGoForward = true;
            navigationBar1.CanStop = true;
            navigationBar1.ForeColor = SystemColors.ControlText;
            navigationBar1.Location = new Point(0, 0);
            navigationBar1.Name = "navigationBar1";
            navigationBar1.Padding = new Padding(1);
            navigationBar1.Size = new Size(120, 25);
            navigationBar1.TabIndex = 5;
            navigationBar1.RefreshEvent += OnRefresh;
            navigationBar1.NavigateBackEvent += OnNavigateBack;
            navigationBar1.NavigateForwardEvent += OnNavigateForward;
            navigationBar1.NavigateStopEvent += OnNavigateStop;

            addressBar1.Address = "";
            addressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            addressBar1.BackColor = Color.White;
            addressBar1.Location = new Point(119, 0);
            addressBar1.Name = "addressBar1";
            addressBar1.Size = new Size(596, 25);
            addressBar1.TabIndex = 6;
            addressBar1.NavigateStartEvent += OnStartNavigation;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(btnClose);
            Controls.Add(pbProgress);
            Controls.Add(lblStatus);
            Controls.Add(wbBrowser);
            Controls.Add(navigationBar1);
            Controls.Add(addressBar1);
            Name = "BrowserControl";
            Size = new Size(740, 370);
            Load += OnLoad;
            ResumeLayout(false);
            PerformLayout();
        }
   }
}
