using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PBrowser
{
    /// <summary>
    /// The address text box and a Go button. Enter in the text box or a click on Go raises
    /// NavigateStartEvent with the text.
    /// </summary>
    public class AddressBar : UserControl
    {
        public delegate void DelNavigateStart(string url);
        public event DelNavigateStart NavigateStartEvent;

        private TextBox txtAddress;
        private Button btnGo;
        private IContainer components;
        private ToolTip toolTip1;

        public string Address
        {
            get { return txtAddress.Text; }
            set { txtAddress.Text = value; }
        }

        public AddressBar()
        {
            InitializeComponent();
        }

        private void StartNavigation()
        {
            if (NavigateStartEvent != null)
                NavigateStartEvent(txtAddress.Text);
        }

        private void OnAddressKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                StartNavigation();
            }
        }

        private void OnGoClick(object sender, EventArgs e)
        {
            StartNavigation();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(btnGo, Program.Texts.TooltipGo);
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
            txtAddress = new TextBox();
            btnGo = new Button();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            Size = new Size(596, 25);

            txtAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtAddress.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtAddress.Location = new Point(1, 1);
            txtAddress.Name = "txtAddress";
            txtAddress.Size = new Size(564, 23);
            txtAddress.TabIndex = 0;
            txtAddress.KeyDown += OnAddressKeyDown;

            btnGo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnGo.FlatStyle = FlatStyle.Flat;
            btnGo.FlatAppearance.BorderSize = 0;
            btnGo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnGo.Location = new Point(567, 1);
            btnGo.Name = "btnGo";
            btnGo.Size = new Size(28, 23);
            btnGo.TabIndex = 1;
            btnGo.Text = "Go";
            btnGo.Click += OnGoClick;

            Controls.Add(txtAddress);
            Controls.Add(btnGo);
            Name = "AddressBar";
            Load += OnLoad;
            ResumeLayout(false);
        }
    }
}
