/*
 * Hosts one FlexRayTDMAStructure filling the whole control and hands it out through
 * GetFunctionalAPI, so callers drive the diagram only through its interface.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace FlexRayTDMA.View
{
    public class FlexRayTDMAUserControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        private FlexRayTDMAStructure flexRayTDMAStructure;

        public FlexRayTDMAUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the hosted panel typed as its interface, the only way to reach it from outside.
        /// </summary>
        public IFlexRayTDMAStructure GetFunctionalAPI()
        {
            return flexRayTDMAStructure;
        }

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
            this.components = new System.ComponentModel.Container();
            this.flexRayTDMAStructure = new FlexRayTDMA.View.FlexRayTDMAStructure();
            this.SuspendLayout();
            // 
            // flexRayTDMAStructure
            // 
            this.flexRayTDMAStructure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexRayTDMAStructure.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.flexRayTDMAStructure.Location = new System.Drawing.Point(0, 0);
            this.flexRayTDMAStructure.Name = "flexRayTDMAStructure";
            this.flexRayTDMAStructure.Size = new System.Drawing.Size(598, 226);
            this.flexRayTDMAStructure.TabIndex = 0;
            // 
            // FlexRayTDMAUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flexRayTDMAStructure);
            this.Name = "FlexRayTDMAUserControl";
            this.Size = new System.Drawing.Size(598, 226);
            this.ResumeLayout(false);
        }
    }
}
