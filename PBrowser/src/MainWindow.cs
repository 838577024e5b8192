/*
 * The main form shows one BrowserControl per tab in a TabControl, configured from a Settings
 * object. The constructor restores the window bounds, opens the initial URL and hides the tab
 * strip. When a page asks for a new window, the form either adds a tab or opens another MainWindow
 * that shares the same Settings instance. DrawTabs shows the tab headers only when there are two
 * or more tabs, and it enables each browser's close button. An About item is added to the system
 * menu and handled in WndProc.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PBrowser.Properties;

namespace PBrowser
{
    public class MainWindow : Form
    {
        private readonly Settings _setup;
        private const int AboutId = 256;
        /// <summary>
        /// The Win32 WM_SYSCOMMAND message, whose WParam carries the menu command id.
        /// </summary>
        private const int WmSysCommand = 0x112;

        private IContainer components;
        private TabControl tabControl1;

        public MainWindow(Settings setup)
        {
            _setup = setup;

            UpdateSystemMenu();

            InitializeComponent();

            UpdateUi();
        }

        private void UpdateUi()
        {
            // A non-empty saved rectangle restores both position and size. Otherwise the window is
            // centred and sized to 800 by 600.
            if (!_setup.Location.IsEmpty)
            {
                StartPosition = FormStartPosition.Manual;
                Location = new Point(_setup.Location.X, _setup.Location.Y);
                Width = _setup.Location.Width;
                Height = _setup.Location.Height;
            }
            else
            {
                CenterToScreen();
                Width = 800;
                Height = 600;
            }

            if (!string.IsNullOrEmpty(_setup.Url))
                AddNewTab(_setup.Url);

            if (!_setup.ShowControlBar)
                ControlBox = false;

            tabControl1.Appearance = TabAppearance.FlatButtons;
            // With flat buttons, fixed sizing and a header height of 1, the tab header is
            // effectively invisible while only one tab exists.
            tabControl1.ItemSize = new Size(0, 1);
            tabControl1.SizeMode = TabSizeMode.Fixed;

            SetAppTitle(_setup.Url);
            BackColor = _setup.BackgroundColor;
        }

        private void SetAppTitle(string url)
        {
            if (!_setup.ShowTitleBar)
            {
                Text = string.Empty;
                return;
            }

            // Title is used as a format string with the URL as {0}. For example, "PB - {0}" with
            // the URL u produces "PB - u".
            Text = !string.IsNullOrEmpty(_setup.Title) ? string.Format(_setup.Title, url) : AboutScreen.AssemblyTitle;
        }

        private void AddNewTab(string url)
        {
            var browserContainer = new BrowserControl();
            browserContainer.CloseEvent += OnClose;
            browserContainer.NewPageEvent += OnNewPage;

            Uri uri;
            var tabPage = new TabPage(Uri.TryCreate(url, UriKind.Absolute, out uri) ? string.Format("{0}://{1}", uri.Scheme, uri.Host) : url);

            tabPage.Controls.Add(browserContainer);
            tabControl1.TabPages.Add(tabPage);

            browserContainer.BackgroundColor = _setup.BackgroundColor;
            // DrawTabs sets this value again right after, based on the tab count and the
            // control-bar setting.
            browserContainer.CustomCloseButton = false;
            browserContainer.ForegroundColor = _setup.ForegroundColor;
            browserContainer.ShowAddressBar = _setup.ShowAddressBar;
            browserContainer.ShowNavigationBar = _setup.ShowNavigationBar;
            browserContainer.Dock = DockStyle.Fill;

            DrawTabs();

            browserContainer.Navigate(url);

            tabControl1.SelectTab(tabPage);
        }

        private void UpdateSystemMenu()
        {
            var sysMenu = SystemMenu.FromForm(this);
            sysMenu.AppendSeparator();
            sysMenu.AppendMenu(AboutId, Program.Texts.About, ItemFlags.MfUnchecked);
        }

        protected override void WndProc(ref Message msg)
        {
            // Test if the About item was selected from the system menu
            if (msg.Msg == WmSysCommand)
            {
                // The About dialog opens modally, and the message still goes on to the base
                // handler.
                if (msg.WParam.ToInt32() == AboutId)
                {
                    var about = new AboutScreen();
                    about.ShowDialog();
                }
            }

            base.WndProc(ref msg);
        }

        private void OnNewPage(string url)
        {
            if (_setup.NewWindowIsNewTab)
            {
                AddNewTab(url);
            }
            else
            {
                // The new window receives the same Settings instance, so this write also changes
                // the Url seen by this window.
                _setup.Url = url;

                new MainWindow(_setup).Show();
            }
        }

        private void DrawTabs()
        {
            foreach (TabPage tabPage in tabControl1.TabPages)
            {
                if (tabPage.Controls.Count > 0)
                {
                    var browser = tabPage.Controls[0] as BrowserControl;
                    if (browser != null)
                        browser.CustomCloseButton = tabControl1.TabCount > 1 || !_setup.ShowControlBar;
                }
            }

            if (tabControl1.TabCount <= 1)
            {
                tabControl1.Appearance = TabAppearance.FlatButtons;
                tabControl1.ItemSize = new Size(0, 1);
                tabControl1.SizeMode = TabSizeMode.Fixed;
            }
            else
            {
                tabControl1.Appearance = TabAppearance.Normal;
                tabControl1.ItemSize = new Size(0, 18);
                tabControl1.SizeMode = TabSizeMode.Normal;
            }
        }

        private void OnClose()
        {
            if (_setup.NewWindowIsNewTab)
            {
                // Only the selected tab's page is visible, so removing SelectedTab closes the
                // browser whose button was clicked. Closing the last tab closes the form.
                if (tabControl1.TabCount == 1)
                    Close();
                else
                    tabControl1.TabPages.Remove(tabControl1.SelectedTab);

                DrawTabs();
            }
            else
            {
                Close();
            }
        }

        private void OnTabSelected(object sender, TabControlEventArgs e)
        {
            // Every tab page is created by AddNewTab with a BrowserControl as its first control.
            var browser = e.TabPage.Controls[0] as BrowserControl;
            if (browser != null)
            {
                SetAppTitle(browser.CurrentUrl);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(MainWindow));
            tabControl1 = new TabControl();
            SuspendLayout();

            tabControl1.Appearance = TabAppearance.FlatButtons;
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new Point(0, 0);
            tabControl1.Margin = new Padding(0);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(784, 562);
            tabControl1.TabIndex = 1;
            tabControl1.Selected += OnTabSelected;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 562);
            Controls.Add(tabControl1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "MainWindow";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "PBrowser";
            ResumeLayout(false);
        }
    }
}
