/*
 * Shows a small window with live total processor usage and available memory, refreshed about once
 * a second. On load it reads total physical memory once through frmMain, then starts a worker
 * thread. That thread loops, handing counter reads and label updates to the UI thread with
 * BeginInvoke, then sleeping. Closing the form clears loop_state, which ends the loop.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.ComponentModel;

namespace IXRIRIA.Trace
{
    public class frmSystemChk:Form
    {
        /// <summary>
        /// "_Total" combines all processors. This rate counter's value comes from the change
        /// between successive NextValue calls, so it is sampled repeatedly.
        /// </summary>
        private System.Diagnostics.PerformanceCounter cpu = new System.Diagnostics.PerformanceCounter("Processor", "% Processor Time", "_Total");
        private System.Diagnostics.PerformanceCounter mem = new PerformanceCounter("Memory", "Available MBytes");

        private int maxMem = 0;
        private int memVal = 0;
        private int cpuVal = 0;
        private int memValUsage = 0;

        private bool loop_state = true;
        private Label lbl_cpu;
        private Label lbl_ram;
        private System.ComponentModel.IContainer components = null;

        public frmSystemChk()
        {
            InitializeComponent();
        }
        private void frmSystemChk_Load(object sender, EventArgs e)
        {
            // Read once and reused as the fixed total in every memory label.
            maxMem = frmMain.GetPhysicalMemory();

            Thread gaugeProcess = new Thread(new ThreadStart(check_system));
            gaugeProcess.Start();
        }
        /// <summary>
        /// The cast truncates toward zero, so 12.8 becomes 12.
        /// </summary>
        private int getValue(PerformanceCounter counter)
        {
            return (int)counter.NextValue();
        }

        private void check_system()
        {
            do
            {
                if(this.InvokeRequired)
                {
                    // Counter reads and label writes all run on the UI thread, so cpuVal and
                    // memVal are only written there.
                    lbl_cpu.BeginInvoke((Action)(()=> {
                        cpuVal = getValue(cpu);
                        memVal = getValue(mem);

                        lbl_cpu.Text = "cpu 사용 : " + cpuVal.ToString() + " %";
                        lbl_ram.Text = "메모리 사용가능량 : " + memVal.ToString() + " MB / " + maxMem + " MB";
                    }));
                }

                // Sets the refresh period.
                Thread.Sleep(1000);
            }
            while (loop_state);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The worker exits once its current Sleep ends and the while condition is checked
            // again.
            loop_state = false;
        }

        #region [Windows Form Designer generated code]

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSystemChk));
            this.lbl_cpu = new System.Windows.Forms.Label();
            this.lbl_ram = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl_cpu
            // 
            this.lbl_cpu.AutoSize = true;
            this.lbl_cpu.Location = new System.Drawing.Point(24, 20);
            this.lbl_cpu.Name = "lbl_cpu";
            this.lbl_cpu.Size = new System.Drawing.Size(38, 12);
            this.lbl_cpu.TabIndex = 0;
            this.lbl_cpu.Text = "label1";
            // 
            // lbl_ram
            // 
            this.lbl_ram.AutoSize = true;
            this.lbl_ram.Location = new System.Drawing.Point(24, 49);
            this.lbl_ram.Name = "lbl_ram";
            this.lbl_ram.Size = new System.Drawing.Size(38, 12);
            this.lbl_ram.TabIndex = 1;
            this.lbl_ram.Text = "label2";
            // 
            // frmSystemChk
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(293, 76);
            this.Controls.Add(this.lbl_ram);
            this.Controls.Add(this.lbl_cpu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSystemChk";
            this.Text = "System Check";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.frmSystemChk_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
