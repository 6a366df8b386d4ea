namespace EvtaRix.dokument
{
    partial class Ülesanne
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 421);
            this.Name = "Ülesanne";
            this.Text = "Ülesanne";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Ülesanne_FormClosing);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.Ülesanne_Layout);
            this.Resize += new System.EventHandler(this.Ülesanne_Resize);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
