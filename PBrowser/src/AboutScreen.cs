using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace PBrowser
{
    /// <summary>
    /// The About dialog opened from the system menu: the program's title, version and description.
    /// </summary>
    public class AboutScreen : Form
    {
        private Label lblTitle;
        private Label lblVersion;
        private Label lblDescription;
        private Button btnOk;

        /// <summary>
        /// The assembly's AssemblyTitle attribute, or the exe's name when the title is empty.
        /// </summary>
        public static string AssemblyTitle
        {
            get
            {
                var assembly = Assembly.GetExecutingAssembly();
                var attribute = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));

                if (attribute != null && !string.IsNullOrEmpty(attribute.Title))
                    return attribute.Title;

                return Path.GetFileNameWithoutExtension(assembly.Location);
            }
        }

        public AboutScreen()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblTitle = new Label();
            lblVersion = new Label();
            lblDescription = new Label();
            btnOk = new Button();
            SuspendLayout();

            lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblTitle.Location = new Point(12, 12);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(320, 24);
            lblTitle.Text = AssemblyTitle;

            lblVersion.Location = new Point(12, 40);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new Size(320, 20);
            lblVersion.Text = string.Format("{0} {1}", Program.Texts.Version, Assembly.GetExecutingAssembly().GetName().Version);

            lblDescription.Location = new Point(12, 64);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(320, 60);
            lblDescription.Text = Program.Texts.AboutDescription;

            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(257, 130);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 0;
            btnOk.Text = "OK";

            AcceptButton = btnOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(344, 165);
            Controls.Add(lblTitle);
            Controls.Add(lblVersion);
            Controls.Add(lblDescription);
            Controls.Add(btnOk);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutScreen";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Program.Texts.About;
            ResumeLayout(false);
        }
    }
}
