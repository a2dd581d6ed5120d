/*
 * Shows the configuration-download screen: a picture, a header line and a progress bar laid out at
 * fixed positions on a transparent 383×150 panel. Callers update the bar through the Progress
 * property. The header font set by InitializeComponent is replaced by the shared MainForm.Font12.
 */
namespace BrabeZa
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.ServiceProcess;
    using System.Windows.Forms;


    public class ConfigDownloadPanel : GenericPanel
    {
        private IContainer components;
        private ServiceController serviceController1;


        public ConfigDownloadPanel()
        {
            InitializeComponent();
            // This has to run after InitializeComponent, which first sets the header to an Arial
            // 11.25pt font; otherwise the designer font would be left in place.
            _header.Font = MainForm.Font12;
        }


        /// <summary>
        /// Gives callers direct access to the bar, which the designer sets to run from 0 to 100.
        /// </summary>
        public CustomProgress Progress
        {
            get
            {
                return customProgress1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private CustomLabel _header;
        private CustomProgress customProgress1;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigDownloadPanel));
            this.serviceController1 = new ServiceController();
            this.customProgress1 = new CustomProgress();
            this._header = new CustomLabel();
            System.Windows.Forms.PictureBox pictureBox1;
            pictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            pictureBox1.Image = Resource.Screen;
            pictureBox1.Location = new System.Drawing.Point(162, 5);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(58, 50);
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // customProgress1
            // 
            this.customProgress1.BackColor = System.Drawing.Color.Transparent;
            this.customProgress1.BackLeft = Resource.ProgressBackLeft2;
            this.customProgress1.BackRight = Resource.ProgressBackRight2;
            this.customProgress1.BackSpan = Resource.ProgressBackSpan2;
            this.customProgress1.BarFill = ((System.Drawing.Image)(resources.GetObject("customProgress1.BarFill")));
            this.customProgress1.Location = new System.Drawing.Point(75, 80);
            this.customProgress1.Maximum = 100;
            this.customProgress1.Name = "customProgress1";
            this.customProgress1.Size = new System.Drawing.Size(248, 32);
            this.customProgress1.TabIndex = 2;
            this.customProgress1.Value = 0;
            // 
            // _header
            // 
            this._header.AutoSize = true;
            this._header.EnableShadow = false;
            this._header.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._header.ForeColor = System.Drawing.Color.FromArgb(32, 32, 32);
            this._header.Location = new System.Drawing.Point(77, 60);
            this._header.Name = "_header";
            this._header.ShadowColor = System.Drawing.Color.Empty;
            this._header.ShadowOffset = 0;
            this._header.Size = new System.Drawing.Size(245, 17);
            this._header.TabIndex = 1;
            this._header.Text = "Downloading the configuration files...";
            // 
            // ConfigDownloadPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.customProgress1);
            this.Controls.Add(this._header);
            this.Controls.Add(pictureBox1);
            this.Name = "ConfigDownloadPanel";
            this.Size = new System.Drawing.Size(383, 150);
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
