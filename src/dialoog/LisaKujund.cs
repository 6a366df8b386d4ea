/*
 * Dialog for choosing a shape type to add. On OK it takes the name from the KujundBoks control,
 * converts it to an ELKUJUND.KTÜÜP member and exposes it through Tüüp.
 */
namespace EvtaRix.dialoog
{
    using System.Windows.Forms;

    using EvtaRix.dokument.element;

    public class LisaKujund : Form
    {
        private ELKUJUND.KTÜÜP m_tüüp;

        private System.ComponentModel.IContainer components;
        private objekt.KujundBoks BoksKujund;
        private Label Pealdis1;
        private Button NuppOK;
        private Button NuppLoobu;

        public LisaKujund()
        {
            InitializeComponent();
        }

        private void NuppOK_Click(object sender, System.EventArgs e)
        {
            // An empty name means nothing was chosen and the dialog stays open; otherwise the name
            // must match a KTÜÜP member for Enum.Parse to succeed.
            string aKujund = BoksKujund.TooKujund();
            if (aKujund == "")
            {
                MessageBox.Show("Kujund puudub!");

                return;
            }

            ELKUJUND.KTÜÜP aTüüp = (ELKUJUND.KTÜÜP)System.Enum.Parse(typeof(ELKUJUND.KTÜÜP), aKujund);

            m_tüüp = aTüüp;

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Until a successful OK this holds the default KTÜÜP value.
        /// </summary>
        public ELKUJUND.KTÜÜP Tüüp
        {
            get
            {
                return m_tüüp;
            }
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
            BoksKujund = new objekt.KujundBoks();
            Pealdis1 = new Label();
            NuppOK = new Button();
            NuppLoobu = new Button();
            SuspendLayout();

            BoksKujund.Location = new System.Drawing.Point(15, 25);
            BoksKujund.Name = "BoksKujund";
            BoksKujund.Size = new System.Drawing.Size(323, 156);
            BoksKujund.TabIndex = 1;

            Pealdis1.AutoSize = true;
            Pealdis1.Location = new System.Drawing.Point(12, 9);
            Pealdis1.Name = "Pealdis1";
            Pealdis1.Size = new System.Drawing.Size(43, 13);
            Pealdis1.TabIndex = 0;
            Pealdis1.Text = "Kujund:";

            NuppOK.Location = new System.Drawing.Point(182, 200);
            NuppOK.Name = "NuppOK";
            NuppOK.Size = new System.Drawing.Size(75, 23);
            NuppOK.TabIndex = 2;
            NuppOK.Text = "OK";
            NuppOK.UseVisualStyleBackColor = true;
            NuppOK.Click += new System.EventHandler(NuppOK_Click);

            NuppLoobu.DialogResult = DialogResult.Cancel;
            NuppLoobu.Location = new System.Drawing.Point(263, 200);
            NuppLoobu.Name = "NuppLoobu";
            NuppLoobu.Size = new System.Drawing.Size(75, 23);
            NuppLoobu.TabIndex = 3;
            NuppLoobu.Text = "Loobu";
            NuppLoobu.UseVisualStyleBackColor = true;

            AcceptButton = NuppOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = NuppLoobu;
            ClientSize = new System.Drawing.Size(352, 235);
            Controls.Add(NuppLoobu);
            Controls.Add(NuppOK);
            Controls.Add(Pealdis1);
            Controls.Add(BoksKujund);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LisaKujund";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Lisa kujund";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
