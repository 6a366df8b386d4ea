/*
 * Dialog that edits a paragraph element's horizontal alignment and line-break flag by writing each
 * change straight into the ELEMENTLÕIK object passed to the constructor. The constructor copies
 * the object's current values into the combo box and check box, and the two change handlers copy
 * edits back. The caller's object is therefore already updated before OK is pressed, and UusLõik
 * returns that same object.
 */
namespace EvtaRix.dialoog
{
    using System.Windows.Forms;
    using EvtaRix.dokument.element;

    public class ElementParagraaf : Form
    {
        /// <summary>
        /// The instance the caller passed in; it is never replaced, so the caller sees every edit
        /// through its own reference too.
        /// </summary>
        private objekt.ELEMENTLÕIK m_UusLõik;

        private System.ComponentModel.IContainer components;
        private Label Pealdis1;
        private ComboBox LiitJoondus;
        private CheckBox RuutMurraRida;
        private Button NuppOK;
        private Button NuppLoobu;

        public ElementParagraaf(objekt.ELEMENTLÕIK uuslõik)
        {
            // Set before the switch below, because selecting an index fires
            // LiitJoondus_SelectedIndexChanged, which writes into this field.
            m_UusLõik = uuslõik;
            InitializeComponent();
            // Combo indexes follow the item order Vasak, Keskel, Parem, Rööp; an alignment outside
            // these four leaves nothing selected.
            switch (m_UusLõik.m_JOONDUS)
            {
                case objekt.ELEMENTLÕIK.JOONDUS.Vasak:
                    LiitJoondus.SelectedIndex = 0;
                    break;

                case objekt.ELEMENTLÕIK.JOONDUS.Keskel:
                    LiitJoondus.SelectedIndex = 1;
                    break;

                case objekt.ELEMENTLÕIK.JOONDUS.Parem:
                    LiitJoondus.SelectedIndex = 2;
                    break;

                case objekt.ELEMENTLÕIK.JOONDUS.Rööp:
                    LiitJoondus.SelectedIndex = 3;
                    break;
            }

            // When breaking is not possible, the box stays disabled and unchecked and m_bMurraRida
            // keeps its value.
            if (uuslõik.m_bMurraVõimalik)
            {
                RuutMurraRida.Enabled = true;
                RuutMurraRida.Checked = uuslõik.m_bMurraRida;
            }
            else
            {
                RuutMurraRida.Enabled = false;
            }
        }

        public objekt.ELEMENTLÕIK UusLõik
        {
            get
            {
                return m_UusLõik;
            }
        }

        /// <summary>
        /// Reverse of the constructor's mapping; index -1 matches no case and leaves the alignment
        /// as it was.
        /// </summary>
        private void LiitJoondus_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (LiitJoondus.SelectedIndex)
            {
                case 0:
                    {
                        m_UusLõik.m_JOONDUS = objekt.ELEMENTLÕIK.JOONDUS.Vasak;
                        break;
                    }

                case 1:
                    {
                        m_UusLõik.m_JOONDUS = objekt.ELEMENTLÕIK.JOONDUS.Keskel;
                        break;
                    }

                case 2:
                    {
                        m_UusLõik.m_JOONDUS = objekt.ELEMENTLÕIK.JOONDUS.Parem;
                        break;
                    }

                case 3:
                    {
                        m_UusLõik.m_JOONDUS = objekt.ELEMENTLÕIK.JOONDUS.Rööp;
                        break;
                    }
            }
        }

        private void RuutMurraRida_CheckedChanged(object sender, System.EventArgs e)
        {
            m_UusLõik.m_bMurraRida = RuutMurraRida.Checked;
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
            LiitJoondus = new ComboBox();
            RuutMurraRida = new CheckBox();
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
            LiitJoondus.Items.AddRange(new object[] { "Vasak", "Keskel", "Parem", "Rööp" });
            LiitJoondus.Location = new System.Drawing.Point(15, 25);
            LiitJoondus.Name = "LiitJoondus";
            LiitJoondus.Size = new System.Drawing.Size(257, 21);
            LiitJoondus.TabIndex = 1;
            LiitJoondus.SelectedIndexChanged += new System.EventHandler(LiitJoondus_SelectedIndexChanged);

            RuutMurraRida.AutoSize = true;
            RuutMurraRida.Location = new System.Drawing.Point(15, 64);
            RuutMurraRida.Name = "RuutMurraRida";
            RuutMurraRida.Size = new System.Drawing.Size(73, 17);
            RuutMurraRida.TabIndex = 2;
            RuutMurraRida.Text = "Murra rida";
            RuutMurraRida.UseVisualStyleBackColor = true;
            RuutMurraRida.CheckedChanged += new System.EventHandler(RuutMurraRida_CheckedChanged);

            NuppOK.Location = new System.Drawing.Point(116, 140);
            NuppOK.Name = "NuppOK";
            NuppOK.Size = new System.Drawing.Size(75, 23);
            NuppOK.TabIndex = 3;
            NuppOK.Text = "OK";
            NuppOK.UseVisualStyleBackColor = true;
            NuppOK.Click += new System.EventHandler(NuppOK_Click);

            NuppLoobu.Location = new System.Drawing.Point(197, 140);
            NuppLoobu.Name = "NuppLoobu";
            NuppLoobu.Size = new System.Drawing.Size(75, 23);
            NuppLoobu.TabIndex = 4;
            NuppLoobu.Text = "Loobu";
            NuppLoobu.UseVisualStyleBackColor = true;

            AcceptButton = NuppOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = NuppLoobu;
            ClientSize = new System.Drawing.Size(284, 175);
            Controls.Add(NuppLoobu);
            Controls.Add(NuppOK);
            Controls.Add(RuutMurraRida);
            Controls.Add(LiitJoondus);
            Controls.Add(Pealdis1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ElementParagraaf";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Lõik";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
