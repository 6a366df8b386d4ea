/*
 * Dialog that picks one of three horizontal alignments, kept as a combo index (0 Vasak, 1 Keskel,
 * 2 Parem), and returns it through Joondus.
 */
namespace EvtaRix.dialoog
{
    using System.Windows.Forms;

    public class HoriJoondus : Form
    {
        private int m_nJoondus;

        private System.ComponentModel.IContainer components;
        private Label Pealdis1;
        private ComboBox LiitJoondus;
        private Button NuppOK;
        private Button NuppLoobu;

        public HoriJoondus(int nJoondus)
        {
            m_nJoondus = nJoondus;
            InitializeComponent();
            // nJoondus must be -1 to 2; any other value makes the ComboBox setter throw
            // ArgumentOutOfRangeException.
            LiitJoondus.SelectedIndex = m_nJoondus;
        }

        private void NuppOK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        public int Joondus
        {
            get
            {
                return m_nJoondus;
            }
        }

        private void LiitJoondus_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Follows every selection, so Joondus holds the last choice even when the dialog is
            // cancelled.
            m_nJoondus = LiitJoondus.SelectedIndex;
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
            LiitJoondus = new ComboBox();
            NuppOK = new Button();
            NuppLoobu = new Button();
            SuspendLayout();

            Pealdis1.AutoSize = true;
            Pealdis1.Location = new System.Drawing.Point(12, 9);
            Pealdis1.Name = "Pealdis1";
            Pealdis1.Size = new System.Drawing.Size(103, 13);
            Pealdis1.TabIndex = 0;
            Pealdis1.Text = "Horisontaal joondus:";

            LiitJoondus.DropDownStyle = ComboBoxStyle.DropDownList;
            LiitJoondus.FormattingEnabled = true;
            LiitJoondus.Items.AddRange(new object[] { "Vasak", "Keskel", "Parem" });
            LiitJoondus.Location = new System.Drawing.Point(15, 25);
            LiitJoondus.Name = "LiitJoondus";
            LiitJoondus.Size = new System.Drawing.Size(257, 21);
            LiitJoondus.TabIndex = 1;
            LiitJoondus.SelectedIndexChanged += new System.EventHandler(LiitJoondus_SelectedIndexChanged);

            NuppOK.Location = new System.Drawing.Point(116, 106);
            NuppOK.Name = "NuppOK";
            NuppOK.Size = new System.Drawing.Size(75, 23);
            NuppOK.TabIndex = 2;
            NuppOK.Text = "OK";
            NuppOK.UseVisualStyleBackColor = true;
            NuppOK.Click += new System.EventHandler(NuppOK_Click);

            NuppLoobu.DialogResult = DialogResult.Cancel;
            NuppLoobu.Location = new System.Drawing.Point(197, 106);
            NuppLoobu.Name = "NuppLoobu";
            NuppLoobu.Size = new System.Drawing.Size(75, 23);
            NuppLoobu.TabIndex = 3;
            NuppLoobu.Text = "Loobu";
            NuppLoobu.UseVisualStyleBackColor = true;

            AcceptButton = NuppOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = NuppLoobu;
            ClientSize = new System.Drawing.Size(284, 141);
            Controls.Add(NuppLoobu);
            Controls.Add(NuppOK);
            Controls.Add(LiitJoondus);
            Controls.Add(Pealdis1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HoriJoondus";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Joondus";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
