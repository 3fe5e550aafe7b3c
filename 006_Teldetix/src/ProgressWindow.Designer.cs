using System.Drawing;
using System.Windows.Forms;

namespace Teldetix {
    partial class ProgressWindow {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        internal TextBox myLog;
        internal NotifyIcon NotifyIcon1;
        internal ProgressBar myProgressBar;
        internal Panel Panel1;
        internal Panel Panel2;
        internal Button ButtonCancel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.myLog = new TextBox();
            this.NotifyIcon1 = new NotifyIcon(this.components);
            this.myProgressBar = new ProgressBar();
            this.Panel1 = new Panel();
            this.Panel2 = new Panel();
            this.ButtonCancel = new Button();
            this.Panel1.SuspendLayout();
            this.Panel2.SuspendLayout();
            this.SuspendLayout();
            //
            //myLog
            //
            this.myLog.BackColor = SystemColors.Window;
            this.myLog.BorderStyle = BorderStyle.None;
            this.myLog.Dock = DockStyle.Fill;
            this.myLog.Font = new Font("Microsoft Sans Serif", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.myLog.Location = new Point(0, 0);
            this.myLog.Multiline = true;
            this.myLog.Name = "myLog";
            this.myLog.ReadOnly = true;
            this.myLog.ScrollBars = ScrollBars.Vertical;
            this.myLog.Size = new Size(437, 161);
            this.myLog.TabIndex = 3;
            //
            //NotifyIcon1
            //
            this.NotifyIcon1.Text = "<Name>";
            //
            //myProgressBar
            //
            this.myProgressBar.Dock = DockStyle.Fill;
            this.myProgressBar.Location = new Point(0, 0);
            this.myProgressBar.Margin = new Padding(3, 3, 10, 3);
            this.myProgressBar.Name = "myProgressBar";
            this.myProgressBar.Size = new Size(344, 25);
            this.myProgressBar.Style = ProgressBarStyle.Continuous;
            this.myProgressBar.TabIndex = 4;
            this.myProgressBar.Visible = false;
            //
            //Panel1
            //
            this.Panel1.Controls.Add(this.myProgressBar);
            this.Panel1.Controls.Add(this.Panel2);
            this.Panel1.Dock = DockStyle.Bottom;
            this.Panel1.Location = new Point(0, 161);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new Size(437, 25);
            this.Panel1.TabIndex = 5;
            // 
            // Panel2
            // 
            this.Panel2.Controls.Add(this.ButtonCancel);
            this.Panel2.Dock = DockStyle.Right;
            this.Panel2.Location = new Point(344, 0);
            this.Panel2.Name = "Panel2";
            this.Panel2.Padding = new Padding(10, 0, 0, 0);
            this.Panel2.Size = new Size(93, 25);
            this.Panel2.TabIndex = 6;
            //
            //ButtonCancel
            //
            this.ButtonCancel.Dock = DockStyle.Fill;
            this.ButtonCancel.Location = new Point(10, 0);
            this.ButtonCancel.Margin = new Padding(10, 3, 3, 3);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new Size(83, 25);
            this.ButtonCancel.TabIndex = 5;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            this.Panel1.ResumeLayout(false);
            this.Panel2.ResumeLayout(false);
            //
            //ProgressWindow
            //
            this.AutoScaleDimensions = new SizeF(7, 15);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(437, 186);
            this.Controls.Add(this.myLog);
            this.Controls.Add(this.Panel1);
            this.Font = new Font("Microsoft Sans Serif", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = Constants.Icon;
            this.MaximizeBox = false;
            this.Name = "ProgressWindow";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Please wait...";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressManager_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
