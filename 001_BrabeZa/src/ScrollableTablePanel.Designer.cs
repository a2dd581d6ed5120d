namespace BrabeZa
{
    partial class ScrollableTablePanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new BrabeZa.ScrollableTablePanel.TransparentPanel();
            this.tableLayoutPanel1 = new BrabeZa.ScrollableTablePanel.MyTableLayoutPanel();
            this.customScrollbar1 = new BrabeZa.CustomScrollbar();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(324, 342);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 16);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(0, 0);
            this.tableLayoutPanel1.TabIndex = 0;
            this.tableLayoutPanel1.MouseEnter += new System.EventHandler(this.CustomScrollbar1_MouseEnter);
            this.tableLayoutPanel1.Resize += new System.EventHandler(this.tableLayoutPanel1_Resize);
            // 
            // customScrollbar1
            // 
            this.customScrollbar1.ChannelColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(176)))), ((int)(((byte)(176)))));
            this.customScrollbar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.customScrollbar1.DownArrowImage = global::BrabeZa.Resource.downarrow;
            this.customScrollbar1.LargeChange = 14;
            this.customScrollbar1.Location = new System.Drawing.Point(329, 0);
            this.customScrollbar1.Maximum = 0;
            this.customScrollbar1.Minimum = 0;
            this.customScrollbar1.MinimumSize = new System.Drawing.Size(16, 92);
            this.customScrollbar1.Name = "customScrollbar1";
            this.customScrollbar1.Size = new System.Drawing.Size(16, 345);
            this.customScrollbar1.SmallChange = 1;
            this.customScrollbar1.TabIndex = 1;
            this.customScrollbar1.ThumbBottomImage = global::BrabeZa.Resource.ThumbBottom;
            this.customScrollbar1.ThumbBottomSpanImage = global::BrabeZa.Resource.ThumbSpanBottom;
            this.customScrollbar1.ThumbMiddleImage = global::BrabeZa.Resource.ThumbMiddle;
            this.customScrollbar1.ThumbTopImage = global::BrabeZa.Resource.ThumbTop;
            this.customScrollbar1.ThumbTopSpanImage = global::BrabeZa.Resource.ThumbSpanTop;
            this.customScrollbar1.UpArrowImage = global::BrabeZa.Resource.uparrow;
            this.customScrollbar1.Value = 0;
            this.customScrollbar1.Visible = false;
            this.customScrollbar1.Scroll += new System.EventHandler(this.customScrollbar1_Scroll);
            this.customScrollbar1.MouseEnter += new System.EventHandler(this.CustomScrollbar1_MouseEnter);
            // 
            // ScrollableTablePanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.customScrollbar1);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.Name = "ScrollableTablePanel";
            this.Size = new System.Drawing.Size(345, 345);
            this.Load += new System.EventHandler(this.ScrollableTablePanel_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private CustomScrollbar customScrollbar1;
        private MyTableLayoutPanel tableLayoutPanel1;
        private TransparentPanel panel1;
    }
}
