using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PBrowser
{
    /// <summary>
    /// Back, forward, reload and stop buttons. Each button raises its event; CanGoBack, CanGoForward
    /// and CanStop enable the matching buttons.
    /// </summary>
    public class NavigationBar : UserControl
    {
        public delegate void DelNavigationEvent();
        public event DelNavigationEvent NavigateBackEvent;
        public event DelNavigationEvent NavigateForwardEvent;
        public event DelNavigationEvent RefreshEvent;
        public event DelNavigationEvent NavigateStopEvent;

        private Button btnBack;
        private Button btnForward;
        private Button btnReload;
        private Button btnStop;
        private IContainer components;
        private ToolTip toolTip1;

        public bool CanGoBack
        {
            get { return btnBack.Enabled; }
            set { btnBack.Enabled = value; }
        }

        public bool CanGoForward
        {
            get { return btnForward.Enabled; }
            set { btnForward.Enabled = value; }
        }

        public bool CanStop
        {
            get { return btnStop.Enabled; }
            set { btnStop.Enabled = value; }
        }

        public NavigationBar()
        {
            InitializeComponent();
        }

        private void OnBackClick(object sender, EventArgs e)
        {
            if (NavigateBackEvent != null)
                NavigateBackEvent();
        }

        private void OnForwardClick(object sender, EventArgs e)
        {
            if (NavigateForwardEvent != null)
                NavigateForwardEvent();
        }

        private void OnReloadClick(object sender, EventArgs e)
        {
            if (RefreshEvent != null)
                RefreshEvent();
        }

        private void OnStopClick(object sender, EventArgs e)
        {
            if (NavigateStopEvent != null)
                NavigateStopEvent();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(btnBack, Program.Texts.TooltipGoBack);
            toolTip1.SetToolTip(btnForward, Program.Texts.TooltipGoForward);
            toolTip1.SetToolTip(btnReload, Program.Texts.TooltipReload);
            toolTip1.SetToolTip(btnStop, Program.Texts.TooltipStop);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            btnBack = new Button();
            btnForward = new Button();
            btnReload = new Button();
            btnStop = new Button();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            Size = new Size(120, 25);

            var buttons = new[] { btnBack, btnForward, btnReload, btnStop };
            var texts = new[] { "<", ">", "R", "S" };
            for (var i = 0; i < buttons.Length; i++)
            {
                buttons[i].FlatStyle = FlatStyle.Flat;
                buttons[i].FlatAppearance.BorderSize = 0;
                buttons[i].Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
                buttons[i].Location = new Point(1 + i * 30, 1);
                buttons[i].Size = new Size(28, 23);
                buttons[i].TabIndex = i;
                buttons[i].Text = texts[i];
                Controls.Add(buttons[i]);
            }

            btnBack.Name = "btnBack";
            btnBack.Click += OnBackClick;
            btnForward.Name = "btnForward";
            btnForward.Click += OnForwardClick;
            btnReload.Name = "btnReload";
            btnReload.Click += OnReloadClick;
            btnStop.Name = "btnStop";
            btnStop.Click += OnStopClick;

            Name = "NavigationBar";
            Load += OnLoad;
            ResumeLayout(false);
        }
    }
}
