/*
 * Dialog for entering the text of a new caption; OK only closes the form, and the caller reads the
 * content from the public BoksTekst field.
 */
namespace EvtaRix.dialoog
{
    using System.Windows.Forms;
    using EvtaRix.dokument.element;

    public class LisaPealdis : Form
    {
        private System.ComponentModel.IContainer components;
        private Label Pealdis1;
        private Button NuppOK;
        private Button NuppLoobu;
        /// <summary>
        /// Public so the caller can preset or read the text; the dialog itself never reads it.
        /// </summary>
        public boks.pealdis.PBoksÜmbris BoksTekst;

        public LisaPealdis()
        {
            InitializeComponent();
        }

        private void NuppOK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Pealdis1 = new Label();
            BoksTekst = new boks.pealdis.PBoksÜmbris();
            NuppOK = new Button();
            NuppLoobu = new Button();
            SuspendLayout();

            Pealdis1.AutoSize = true;
            Pealdis1.Location = new System.Drawing.Point(12, 9);
            Pealdis1.Name = "Pealdis1";
            Pealdis1.Size = new System.Drawing.Size(37, 13);
            Pealdis1.TabIndex = 0;
            Pealdis1.Text = "Tekst:";

            BoksTekst.Location = new System.Drawing.Point(15, 25);
            BoksTekst.Name = "BoksTekst";
            BoksTekst.Size = new System.Drawing.Size(400, 150);
            BoksTekst.TabIndex = 1;

            NuppOK.Location = new System.Drawing.Point(259, 210);
            NuppOK.Name = "NuppOK";
            NuppOK.Size = new System.Drawing.Size(75, 23);
            NuppOK.TabIndex = 2;
            NuppOK.Text = "OK";
            NuppOK.UseVisualStyleBackColor = true;
            NuppOK.Click += new System.EventHandler(NuppOK_Click);

            NuppLoobu.DialogResult = DialogResult.Cancel;
            NuppLoobu.Location = new System.Drawing.Point(340, 210);
            NuppLoobu.Name = "NuppLoobu";
            NuppLoobu.Size = new System.Drawing.Size(75, 23);
            NuppLoobu.TabIndex = 3;
            NuppLoobu.Text = "Loobu";
            NuppLoobu.UseVisualStyleBackColor = true;

            AcceptButton = NuppOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = NuppLoobu;
            ClientSize = new System.Drawing.Size(428, 245);
            Controls.Add(NuppLoobu);
            Controls.Add(NuppOK);
            Controls.Add(BoksTekst);
            Controls.Add(Pealdis1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LisaPealdis";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Uus pealdis";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
