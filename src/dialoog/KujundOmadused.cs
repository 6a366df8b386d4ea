/*
 * Property dialog for a shape, with tabs for line thickness and colour, background colour, and
 * angle. Its input controls are public fields that the caller fills before showing the dialog and
 * reads afterwards. The OK handler only validates the two text boxes before closing with OK.
 */
namespace EvtaRix.dialoog
{
    using System.Windows.Forms;

    public class KujundOmadused : Form
    {
        private System.ComponentModel.IContainer components;
        private TabControl SakkJuhtija;
        private TabPage SakkJoon;
        private TabPage SakkTagaplaan;
        private TabPage SakkNurk;
        public objekt.VärviBoks BoksJooneVärv;
        private Label Pealdis2;
        public TextBox BoksPaksus;
        private Label Pealdis1;
        public objekt.TaustaBoks BoksTagaplaan;
        private Label Pealdis3;
        public TextBox BoksNurk;
        private Label Pealdis4;
        private Button NuppOK;
        private Button NuppLoobu;

        public KujundOmadused()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Thickness is checked first and the angle only once thickness passes; any failure shows a
        /// message, focuses that box and returns, so the dialog stays open.
        /// </summary>
        private void NuppOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Empty, non-numeric or beyond-int text throws and lands in the catch; 25 parses
                // but fails the 0 to 24 check.
                int nPaksus = int.Parse(BoksPaksus.Text);
                if (nPaksus < 0 || nPaksus > 24)
                {
                    MessageBox.Show("Joone paksus 0 - 24!");

                    BoksPaksus.Focus();

                    return;
                }
            }
            catch
            {
                MessageBox.Show("Täisarv reguleeib!");

                BoksPaksus.Focus();

                return;
            }

            try
            {
                // Parsed with the current culture; 360 is accepted, 360.5 is not.
                float fNurk = float.Parse(BoksNurk.Text);
                if (fNurk < 0 || fNurk > 360)
                {
                    MessageBox.Show("Nurk 0 - 360!");

                    BoksNurk.Focus();

                    return;
                }
            }
            catch
            {
                MessageBox.Show("Naturaalarv reguleerib!");

                BoksNurk.Focus();

                return;
            }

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
            SakkJuhtija = new TabControl();
            SakkJoon = new TabPage();
            BoksJooneVärv = new objekt.VärviBoks();
            Pealdis2 = new Label();
            BoksPaksus = new TextBox();
            Pealdis1 = new Label();
            SakkTagaplaan = new TabPage();
            BoksTagaplaan = new objekt.TaustaBoks();
            Pealdis3 = new Label();
            SakkNurk = new TabPage();
            BoksNurk = new TextBox();
            Pealdis4 = new Label();
            NuppOK = new Button();
            NuppLoobu = new Button();
            SakkJuhtija.SuspendLayout();
            SakkJoon.SuspendLayout();
            SakkTagaplaan.SuspendLayout();
            SakkNurk.SuspendLayout();
            SuspendLayout();

            SakkJuhtija.Controls.Add(SakkJoon);
            SakkJuhtija.Controls.Add(SakkTagaplaan);
            SakkJuhtija.Controls.Add(SakkNurk);
            SakkJuhtija.Location = new System.Drawing.Point(12, 12);
            SakkJuhtija.Name = "SakkJuhtija";
            SakkJuhtija.SelectedIndex = 0;
            SakkJuhtija.Size = new System.Drawing.Size(250, 250);
            SakkJuhtija.TabIndex = 0;

            SakkJoon.Controls.Add(BoksJooneVärv);
            SakkJoon.Controls.Add(Pealdis2);
            SakkJoon.Controls.Add(BoksPaksus);
            SakkJoon.Controls.Add(Pealdis1);
            SakkJoon.Location = new System.Drawing.Point(4, 22);
            SakkJoon.Name = "SakkJoon";
            SakkJoon.Padding = new Padding(3);
            SakkJoon.Size = new System.Drawing.Size(242, 224);
            SakkJoon.TabIndex = 0;
            SakkJoon.Text = "Joon";
            SakkJoon.UseVisualStyleBackColor = true;

            BoksJooneVärv.Location = new System.Drawing.Point(88, 57);
            BoksJooneVärv.Name = "BoksJooneVärv";
            BoksJooneVärv.Size = new System.Drawing.Size(75, 23);
            BoksJooneVärv.TabIndex = 3;

            Pealdis2.AutoSize = true;
            Pealdis2.Location = new System.Drawing.Point(6, 60);
            Pealdis2.Name = "Pealdis2";
            Pealdis2.Size = new System.Drawing.Size(63, 13);
            Pealdis2.TabIndex = 2;
            Pealdis2.Text = "Joone värv:";

            BoksPaksus.Location = new System.Drawing.Point(88, 21);
            BoksPaksus.Name = "BoksPaksus";
            BoksPaksus.Size = new System.Drawing.Size(60, 20);
            BoksPaksus.TabIndex = 1;

            Pealdis1.AutoSize = true;
            Pealdis1.Location = new System.Drawing.Point(6, 24);
            Pealdis1.Name = "Pealdis1";
            Pealdis1.Size = new System.Drawing.Size(76, 13);
            Pealdis1.TabIndex = 0;
            Pealdis1.Text = "Joone paksus:";

            SakkTagaplaan.Controls.Add(BoksTagaplaan);
            SakkTagaplaan.Controls.Add(Pealdis3);
            SakkTagaplaan.Location = new System.Drawing.Point(4, 22);
            SakkTagaplaan.Name = "SakkTagaplaan";
            SakkTagaplaan.Padding = new Padding(3);
            SakkTagaplaan.Size = new System.Drawing.Size(242, 224);
            SakkTagaplaan.TabIndex = 1;
            SakkTagaplaan.Text = "Tagaplaan";
            SakkTagaplaan.UseVisualStyleBackColor = true;

            BoksTagaplaan.Location = new System.Drawing.Point(9, 36);
            BoksTagaplaan.Name = "BoksTagaplaan";
            BoksTagaplaan.Size = new System.Drawing.Size(120, 23);
            BoksTagaplaan.TabIndex = 1;

            Pealdis3.AutoSize = true;
            Pealdis3.Location = new System.Drawing.Point(6, 20);
            Pealdis3.Name = "Pealdis3";
            Pealdis3.Size = new System.Drawing.Size(87, 13);
            Pealdis3.TabIndex = 0;
            Pealdis3.Text = "Tagaplaani värv:";

            SakkNurk.Controls.Add(BoksNurk);
            SakkNurk.Controls.Add(Pealdis4);
            SakkNurk.Location = new System.Drawing.Point(4, 22);
            SakkNurk.Name = "SakkNurk";
            SakkNurk.Padding = new Padding(3);
            SakkNurk.Size = new System.Drawing.Size(242, 224);
            SakkNurk.TabIndex = 2;
            SakkNurk.Text = "Nurk";
            SakkNurk.UseVisualStyleBackColor = true;

            BoksNurk.Location = new System.Drawing.Point(81, 17);
            BoksNurk.Name = "BoksNurk";
            BoksNurk.Size = new System.Drawing.Size(60, 20);
            BoksNurk.TabIndex = 1;

            Pealdis4.AutoSize = true;
            Pealdis4.Location = new System.Drawing.Point(6, 20);
            Pealdis4.Name = "Pealdis4";
            Pealdis4.Size = new System.Drawing.Size(69, 13);
            Pealdis4.TabIndex = 0;
            Pealdis4.Text = "Kujundi nurk:";

            NuppOK.Location = new System.Drawing.Point(104, 286);
            NuppOK.Name = "NuppOK";
            NuppOK.Size = new System.Drawing.Size(75, 23);
            NuppOK.TabIndex = 1;
            NuppOK.Text = "OK";
            NuppOK.UseVisualStyleBackColor = true;
            NuppOK.Click += new System.EventHandler(NuppOK_Click);

            NuppLoobu.DialogResult = DialogResult.Cancel;
            NuppLoobu.Location = new System.Drawing.Point(187, 286);
            NuppLoobu.Name = "NuppLoobu";
            NuppLoobu.Size = new System.Drawing.Size(75, 23);
            NuppLoobu.TabIndex = 2;
            NuppLoobu.Text = "Loobu";
            NuppLoobu.UseVisualStyleBackColor = true;

            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(274, 321);
            Controls.Add(NuppLoobu);
            Controls.Add(NuppOK);
            Controls.Add(SakkJuhtija);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "KujundOmadused";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Omadused";
            SakkJuhtija.ResumeLayout(false);
            SakkJoon.ResumeLayout(false);
            SakkJoon.PerformLayout();
            SakkTagaplaan.ResumeLayout(false);
            SakkTagaplaan.PerformLayout();
            SakkNurk.ResumeLayout(false);
            SakkNurk.PerformLayout();
            ResumeLayout(false);
        }
    }
}
