/*
 * A fixed-size dialog with no minimize or maximize box that shows the product name and the version
 * of its own assembly on two lines, closed by one OK button.
 */
namespace EvtaRix.dialoog
{
    using System.Windows.Forms;

    /// <summary>
    /// Abi → Midagi: the program's name and version, and an OK button.
    /// </summary>
    public class Midagi : Form
    {
        private Label Pealdis1;
        private Button NuppOK;

        public Midagi()
        {
            Pealdis1 = new Label();
            NuppOK = new Button();
            SuspendLayout();

            Pealdis1.Location = new System.Drawing.Point(12, 12);
            Pealdis1.Name = "Pealdis1";
            Pealdis1.Size = new System.Drawing.Size(236, 40);
            // The version comes from the assembly that holds Midagi. The "\n" puts it on a second
            // line, which fits in the 40-pixel-high label.
            Pealdis1.Text = Application.ProductName + "\nVersioon " + typeof(Midagi).Assembly.GetName().Version;

            NuppOK.DialogResult = DialogResult.OK;
            NuppOK.Location = new System.Drawing.Point(173, 60);
            NuppOK.Name = "NuppOK";
            NuppOK.Size = new System.Drawing.Size(75, 23);
            NuppOK.Text = "OK";
            NuppOK.UseVisualStyleBackColor = true;

            // One button is both accept and cancel button, so Enter and Esc both close the dialog
            // with DialogResult.OK.
            AcceptButton = NuppOK;
            CancelButton = NuppOK;
            ClientSize = new System.Drawing.Size(260, 95);
            Controls.Add(Pealdis1);
            Controls.Add(NuppOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Midagi";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Midagi";
            ResumeLayout(false);
        }
    }
}
