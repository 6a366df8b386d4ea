/*
 * Edits a list format on copies. The constructor clones the given LOEND, hands a further clone to
 * the matching sub-control, and checks the matching radio button, whose handler shows that
 * control. On OK the result is rebuilt from the checked choice into m_LOEND and exposed through
 * Loend; Cancel leaves the caller's object untouched.
 */
using System;
using System.Windows.Forms;

namespace EvtaRix.dialoog
{
    public class VormindaLoend : Form
    {

        private dokument.element.LOEND m_LOEND;
        public dokument.element.LOEND Loend
        {
            get { return m_LOEND; }
        }

        private System.ComponentModel.IContainer components = null;
        private Label Pealdis1;
        private RadioButton ValikPuudub;
        private RadioButton ValikTäpp;
        private RadioButton ValikNumber;
        private Button NuppOK;
        private Button NuppLoobu;
        private TäppCtrl CtrlTäpp;
        private NumberCtrl CtrlNumber;

        public VormindaLoend(dokument.element.LOEND loend)
        {
            if (loend == null)
            {
                m_LOEND = null;
            }
            else
            {
                m_LOEND = (dokument.element.LOEND)loend.Clone();
            }

            InitializeComponent();

            if (m_LOEND != null)
            {
                // Uses an exact type comparison, so a subtype of LDTÄPP or LDNUMBER matches
                // neither branch and no radio button is checked here. A null loend also leaves all
                // of them unchecked.
                if (m_LOEND.GetType() == typeof(dokument.element.LDTÄPP))
                {
                    CtrlTäpp.m_TÄPP = (dokument.element.LDTÄPP)((m_LOEND as dokument.element.LDTÄPP).Clone());
                    // Setting Checked raises CheckedChanged, which makes CtrlTäpp the visible
                    // control; both sub-controls sit at the same location, so only one is shown at
                    // a time.
                    ValikTäpp.Checked = true;
                }
                else if (m_LOEND.GetType() == typeof(dokument.element.LDNUMBER))
                {
                    CtrlNumber.m_NUMBER = (dokument.element.LDNUMBER)((m_LOEND as dokument.element.LDNUMBER).Clone());
                    ValikNumber.Checked = true;
                }
            }
            // Runs last, after m_NUMBER may have been replaced, so it works on whichever instance
            // the control ends up holding.
            CtrlNumber.Algväärtusta();
        }

        private void ValikPuudub_CheckedChanged(object sender, EventArgs e)
        {
            CtrlTäpp.Visible = false;
            CtrlNumber.Visible = false;
        }

        private void ValikTäpp_CheckedChanged(object sender, EventArgs e)
        {
            CtrlTäpp.Visible = true;
            CtrlNumber.Visible = false;
        }

        private void ValikNumber_CheckedChanged(object sender, EventArgs e)
        {
            CtrlTäpp.Visible = false;
            CtrlNumber.Visible = true;
        }

        private void NuppOK_Click(object sender, EventArgs e)
        {
            if (ValikTäpp.Checked)
            {
                // Cloned again so that later edits in the sub-control cannot change the returned
                // value.
                m_LOEND = (dokument.element.LDTÄPP)CtrlTäpp.m_TÄPP.Clone();
            }
            else if (ValikNumber.Checked)
            {
                // A failed Kontrolli returns without setting DialogResult, so the dialog stays
                // open.
                if (!CtrlNumber.Kontrolli())
                {
                    return;
                }
                m_LOEND = (dokument.element.LDNUMBER)CtrlNumber.m_NUMBER.Clone();
            }
            else
            {
                // Reached when Puudub is checked or when no option is checked; in both cases the
                // result is null.
                m_LOEND = null;
            }
            this.DialogResult = DialogResult.OK;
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
            this.Pealdis1 = new Label();
            this.ValikPuudub = new RadioButton();
            this.ValikTäpp = new RadioButton();
            this.ValikNumber = new RadioButton();
            this.NuppOK = new Button();
            this.NuppLoobu = new Button();
            this.CtrlTäpp = new TäppCtrl();
            this.CtrlNumber = new NumberCtrl();
            this.SuspendLayout();
            //
            // Pealdis1
            //
            this.Pealdis1.AutoSize = true;
            this.Pealdis1.Location = new System.Drawing.Point(12, 9);
            this.Pealdis1.Name = "Pealdis1";
            this.Pealdis1.Size = new System.Drawing.Size(40, 13);
            this.Pealdis1.TabIndex = 0;
            this.Pealdis1.Text = "Loend:";
            //
            // ValikPuudub
            //
            this.ValikPuudub.AutoSize = true;
            this.ValikPuudub.Location = new System.Drawing.Point(15, 34);
            this.ValikPuudub.Name = "ValikPuudub";
            this.ValikPuudub.Size = new System.Drawing.Size(62, 17);
            this.ValikPuudub.TabIndex = 1;
            this.ValikPuudub.TabStop = true;
            this.ValikPuudub.Text = "Puudub";
            this.ValikPuudub.UseVisualStyleBackColor = true;
            this.ValikPuudub.CheckedChanged += new EventHandler(this.ValikPuudub_CheckedChanged);
            //
            // ValikTäpp
            //
            this.ValikTäpp.AutoSize = true;
            this.ValikTäpp.Location = new System.Drawing.Point(15, 57);
            this.ValikTäpp.Name = "ValikTäpp";
            this.ValikTäpp.Size = new System.Drawing.Size(50, 17);
            this.ValikTäpp.TabIndex = 2;
            this.ValikTäpp.TabStop = true;
            this.ValikTäpp.Text = "Täpp";
            this.ValikTäpp.UseVisualStyleBackColor = true;
            this.ValikTäpp.CheckedChanged += new EventHandler(this.ValikTäpp_CheckedChanged);
            //
            // ValikNumber
            //
            this.ValikNumber.AutoSize = true;
            this.ValikNumber.Location = new System.Drawing.Point(15, 80);
            this.ValikNumber.Name = "ValikNumber";
            this.ValikNumber.Size = new System.Drawing.Size(62, 17);
            this.ValikNumber.TabIndex = 3;
            this.ValikNumber.TabStop = true;
            this.ValikNumber.Text = "Number";
            this.ValikNumber.UseVisualStyleBackColor = true;
            this.ValikNumber.CheckedChanged += new EventHandler(this.ValikNumber_CheckedChanged);
            //
            // NuppOK
            //
            this.NuppOK.Location = new System.Drawing.Point(276, 286);
            this.NuppOK.Name = "NuppOK";
            this.NuppOK.Size = new System.Drawing.Size(75, 23);
            this.NuppOK.TabIndex = 4;
            this.NuppOK.Text = "OK";
            this.NuppOK.UseVisualStyleBackColor = true;
            this.NuppOK.Click += new EventHandler(this.NuppOK_Click);
            //
            // NuppLoobu
            //
            this.NuppLoobu.DialogResult = DialogResult.Cancel;
            this.NuppLoobu.Location = new System.Drawing.Point(357, 286);
            this.NuppLoobu.Name = "NuppLoobu";
            this.NuppLoobu.Size = new System.Drawing.Size(75, 23);
            this.NuppLoobu.TabIndex = 5;
            this.NuppLoobu.Text = "Loobu";
            this.NuppLoobu.UseVisualStyleBackColor = true;
            //
            // CtrlTäpp
            //
            this.CtrlTäpp.Location = new System.Drawing.Point(100, 12);
            this.CtrlTäpp.Name = "CtrlTäpp";
            this.CtrlTäpp.Size = new System.Drawing.Size(168, 182);
            this.CtrlTäpp.TabIndex = 6;
            //
            // CtrlNumber
            //
            this.CtrlNumber.Location = new System.Drawing.Point(100, 12);
            this.CtrlNumber.Name = "CtrlNumber";
            this.CtrlNumber.Size = new System.Drawing.Size(312, 158);
            this.CtrlNumber.TabIndex = 7;
            //
            // VormindaLoend
            //
            this.AcceptButton = this.NuppOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.NuppLoobu;
            this.ClientSize = new System.Drawing.Size(444, 321);
            this.Controls.Add(this.CtrlNumber);
            this.Controls.Add(this.CtrlTäpp);
            this.Controls.Add(this.NuppLoobu);
            this.Controls.Add(this.NuppOK);
            this.Controls.Add(this.ValikNumber);
            this.Controls.Add(this.ValikTäpp);
            this.Controls.Add(this.ValikPuudub);
            this.Controls.Add(this.Pealdis1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VormindaLoend";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Loend";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
