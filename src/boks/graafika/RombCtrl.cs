/*
 * Shows and edits a rhombus drawing object as four corner points plus line thickness and line
 * colour. Each of the eight coordinate boxes raises EnterKlikkida, and its handler parses the text
 * as an integer and forwards it, with no range limit, to the KoordNXMuutus or KoordNYMuutus method
 * for that corner and axis. The thickness box is limited to 1 to 24, and the colour box forwards
 * its colour directly. Nothing reaches the wrapper until a caller assigns m_cÜmbris, and bad input
 * only raises a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.objekt;

namespace EvtaRix.boks.graafika
{
  // Joonistamisobjekti, romobi näitaja.
  public class RombCtrl: UserControl
  {
    /// <summary>
    /// Assigned by the caller after construction; while it is null, every handler ignores input.
    /// </summary>
    public JoonisÜmbris m_cÜmbris;
    private IContainer components;
    private GroupBox GruppKoord3;
    private Label PealdisY3;
    private Label PealdisX3;
    private Label PealdisJooneVärv;
    private Label PealdisJoonePaksus;
    private GroupBox GruppKoord2;
    private Label PealdisY2;
    private Label PealdisX2;
    private GroupBox GruppKoord1;
    private Label PealdisY1;
    private Label PealdisX1;
    private GroupBox GruppKoord4;
    private Label PealdisY4;
    private Label PealdisX4;
    public TekstiBoks BoksY3;
    public TekstiBoks BoksX3;
    public VärviBoks BoksJooneVärv;
    public TekstiBoks BoksJoonePaksus;
    public TekstiBoks BoksY2;
    public TekstiBoks BoksX2;
    public TekstiBoks BoksY1;
    public TekstiBoks BoksX1;
    public TekstiBoks BoksY4;
    public TekstiBoks BoksX4;

    public RombCtrl()
    {
      InitializeComponent();
      // Muutujate initsialiseerimine.
      m_cÜmbris= null;
    }
    
    // Koordinaatide ja suuruse muutuste pealekuulamine.
    private void BoksX1_EnterKlikkida(object sender)
    {
      String text= BoksX1.Text;
      // Empty text is ignored; non-numeric or out-of-int-range text makes int.Parse throw into the
      // catch.
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          // Corner 1 X goes to Koord1XMuutus. The other seven handlers follow the same pattern,
          // each bound to its own corner number and axis, so swapping a call would move the wrong
          // vertex.
          m_cÜmbris.Koord1XMuutus(nrval);
        }
        catch
        {
          // The bare catch also swallows exceptions from the change call and shows the same
          // integer message.
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }
    
    private void BoksY1_EnterKlikkida(object sender)
    {
      String text= BoksY1.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          m_cÜmbris.Koord1YMuutus(nrval);
        }
        catch
        {
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }
    
    private void BoksX2_EnterKlikkida(object sender)
    {
      String text= BoksX2.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          m_cÜmbris.Koord2XMuutus(nrval);
        }
        catch
        {
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }
    
    private void BoksY2_EnterKlikkida(object sender)
    {
      String text= BoksY2.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          m_cÜmbris.Koord2YMuutus(nrval);
        }
        catch
        {
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }
    
    private void BoksX3_EnterKlikkida(object sender)
    {
      String text= BoksX3.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          // Each handler changes one value of one vertex and checks no relation to the other
          // corners.
          m_cÜmbris.Koord3XMuutus(nrval);
        }
        catch
        {
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }
    
    private void BoksY3_EnterKlikkida(object sender)
    {
      String text= BoksY3.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          m_cÜmbris.Koord3YMuutus(nrval);
        }
        catch
        {
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }
    
    private void BoksX4_EnterKlikkida(object sender)
    {
      String text= BoksX4.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          m_cÜmbris.Koord4XMuutus(nrval);
        }
        catch
        {
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }
    
    private void BoksY4_EnterKlikkida(object sender)
    {
      String text= BoksY4.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          m_cÜmbris.Koord4YMuutus(nrval);
        }
        catch
        {
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }
    
    private void BoksJoonePaksus_EnterKlikkida(object sender)
    {
      String text= BoksJoonePaksus.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          // Thickness must be 1 to 24; 0 and 25 fail the strict comparisons and only show the
          // range message.
          if( nrval> 0 && nrval< 25)
          {
            m_cÜmbris.JoonePaksusMuutus(nrval);
          }
          else
          {
            MessageBox.Show("Paksus 1 - 24.");
          }
        }
        catch
        {
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }

    private void BoksJooneVärv_MuutusVärv(System.Drawing.Color cl)
    {
      // The colour is forwarded as given once a wrapper exists.
      if( m_cÜmbris!= null)
      {
        m_cÜmbris.VärvMuutus(cl);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Disposes the components container only when disposing explicitly, then lets the base class
      // release the control.
      if( disposing && components!= null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates four coordinate groups, laid left to right at x 3, 108, 211 and 314 with TabIndex 0
    /// to 3, followed by the thickness and colour boxes at x 499 with TabIndex 5 and 7. Inside each
    /// group X has TabIndex 1 and Y has 3, so Tab visits X before Y. Each box's event is wired here
    /// once, with layout suspended until every child has been added.
    /// </summary>
    private void InitializeComponent()
    {
      GruppKoord3= new GroupBox();
      BoksY3= new TekstiBoks();
      PealdisY3= new Label();
      BoksX3= new TekstiBoks();
      PealdisX3= new Label();
      BoksJooneVärv= new VärviBoks();
      PealdisJooneVärv= new Label();
      BoksJoonePaksus= new TekstiBoks();
      PealdisJoonePaksus= new Label();
      GruppKoord2= new GroupBox();
      BoksY2= new TekstiBoks();
      PealdisY2= new Label();
      BoksX2= new TekstiBoks();
      PealdisX2= new Label();
      GruppKoord1= new GroupBox();
      BoksY1= new TekstiBoks();
      PealdisY1= new Label();
      BoksX1= new TekstiBoks();
      PealdisX1= new Label();
      GruppKoord4= new GroupBox();
      BoksY4= new TekstiBoks();
      PealdisY4= new Label();
      BoksX4= new TekstiBoks();
      PealdisX4= new Label();
      GruppKoord3.SuspendLayout();
      GruppKoord2.SuspendLayout();
      GruppKoord1.SuspendLayout();
      GruppKoord4.SuspendLayout();
      this.SuspendLayout();
      // GruppKoord3
      GruppKoord3.Controls.Add(BoksY3);
      GruppKoord3.Controls.Add(PealdisY3);
      GruppKoord3.Controls.Add(BoksX3);
      GruppKoord3.Controls.Add(PealdisX3);
      GruppKoord3.Location= new Point(211, 3);
      GruppKoord3.Name= "GruppKoord3";
      GruppKoord3.Size= new Size(97, 72);
      GruppKoord3.TabIndex= 2;
      GruppKoord3.TabStop= false;
      GruppKoord3.Text= "Koord3";
      // BoksY3
      BoksY3.Location= new Point(35, 42);
      BoksY3.Name= "BoksY3";
      BoksY3.Size= new Size(50, 20);
      BoksY3.TabIndex= 3;
      BoksY3.EnterKlikkida+= new EnterKlikkidaSündmus(BoksY3_EnterKlikkida);
      // PealdisY3
      PealdisY3.AutoSize= true;
      PealdisY3.Location= new Point(6, 45);
      PealdisY3.Name= "PealdisY3";
      PealdisY3.Size= new Size(23, 13);
      PealdisY3.TabIndex= 2;
      PealdisY3.Text= "Y3:";
      // BoksX3
      BoksX3.Location= new Point(35, 16);
      BoksX3.Name= "BoksX3";
      BoksX3.Size= new Size(50, 20);
      BoksX3.TabIndex= 1;
      BoksX3.EnterKlikkida+= new EnterKlikkidaSündmus(BoksX3_EnterKlikkida);
      // PealdisX3
      PealdisX3.AutoSize= true;
      PealdisX3.Location= new Point(6, 19);
      PealdisX3.Name= "PealdisX3";
      PealdisX3.Size= new Size(23, 13);
      PealdisX3.TabIndex= 0;
      PealdisX3.Text= "X3:";
      // BoksJooneVärv
      BoksJooneVärv.Location= new Point(499, 45);
      BoksJooneVärv.Name= "BoksJooneVärv";
      BoksJooneVärv.Size= new Size(50, 20);
      BoksJooneVärv.TabIndex= 7;
      BoksJooneVärv.MuutusVärv+= new MuutusVärvSündmus(BoksJooneVärv_MuutusVärv);
      // PealdisJooneVärv
      PealdisJooneVärv.AutoSize= true;
      PealdisJooneVärv.Location= new Point(417, 48);
      PealdisJooneVärv.Name= "PealdisJooneVärv";
      PealdisJooneVärv.Size= new Size(63, 13);
      PealdisJooneVärv.TabIndex= 6;
      PealdisJooneVärv.Text= "Joone värv:";
      // BoksJoonePaksus
      BoksJoonePaksus.Location= new Point(499, 19);
      BoksJoonePaksus.Name= "BoksJoonePaksus";
      BoksJoonePaksus.Size= new Size(50, 20);
      BoksJoonePaksus.TabIndex= 5;
      BoksJoonePaksus.EnterKlikkida+= new EnterKlikkidaSündmus(BoksJoonePaksus_EnterKlikkida);
      // PealdisJoonePaksus
      PealdisJoonePaksus.AutoSize= true;
      PealdisJoonePaksus.Location= new Point(417, 22);
      PealdisJoonePaksus.Name= "PealdisJoonePaksus";
      PealdisJoonePaksus.Size= new Size(76, 13);
      PealdisJoonePaksus.TabIndex= 4;
      PealdisJoonePaksus.Text= "Joone paksus:";
      // GruppKoord2
      GruppKoord2.Controls.Add(BoksY2);
      GruppKoord2.Controls.Add(PealdisY2);
      GruppKoord2.Controls.Add(BoksX2);
      GruppKoord2.Controls.Add(PealdisX2);
      GruppKoord2.Location= new Point(108, 3);
      GruppKoord2.Name= "GruppKoord2";
      GruppKoord2.Size= new Size(97, 72);
      GruppKoord2.TabIndex= 1;
      GruppKoord2.TabStop= false;
      GruppKoord2.Text= "Koord2";
      // BoksY2
      BoksY2.Location= new Point(35, 42);
      BoksY2.Name= "BoksY2";
      BoksY2.Size= new Size(50, 20);
      BoksY2.TabIndex= 3;
      BoksY2.EnterKlikkida+= new EnterKlikkidaSündmus(BoksY2_EnterKlikkida);
      // PealdisY2
      PealdisY2.AutoSize= true;
      PealdisY2.Location= new Point(6, 45);
      PealdisY2.Name= "PealdisY2";
      PealdisY2.Size= new Size(23, 13);
      PealdisY2.TabIndex= 2;
      PealdisY2.Text= "Y2:";
      // BoksX2
      BoksX2.Location= new Point(35, 16);
      BoksX2.Name= "BoksX2";
      BoksX2.Size= new Size(50, 20);
      BoksX2.TabIndex= 1;
      BoksX2.EnterKlikkida+= new EnterKlikkidaSündmus(BoksX2_EnterKlikkida);
      // PealdisX2
      PealdisX2.AutoSize= true;
      PealdisX2.Location= new Point(6, 19);
      PealdisX2.Name= "PealdisX2";
      PealdisX2.Size= new Size(23, 13);
      PealdisX2.TabIndex= 0;
      PealdisX2.Text= "X2:";
      // GruppKoord1
      GruppKoord1.Controls.Add(BoksY1);
      GruppKoord1.Controls.Add(PealdisY1);
      GruppKoord1.Controls.Add(BoksX1);
      GruppKoord1.Controls.Add(PealdisX1);
      GruppKoord1.Location= new Point(3, 3);
      GruppKoord1.Name= "GruppKoord1";
      GruppKoord1.Size= new Size(99, 72);
      GruppKoord1.TabIndex= 0;
      GruppKoord1.TabStop= false;
      GruppKoord1.Text= "Koord1";
      // BoksY1
      BoksY1.Location= new Point(35, 42);
      BoksY1.Name= "BoksY1";
      BoksY1.Size= new Size(50, 20);
      BoksY1.TabIndex= 3;
      BoksY1.EnterKlikkida+= new EnterKlikkidaSündmus(BoksY1_EnterKlikkida);
      // PealdisY1
      PealdisY1.AutoSize= true;
      PealdisY1.Location= new Point(6, 45);
      PealdisY1.Name= "PealdisY1";
      PealdisY1.Size= new Size(23, 13);
      PealdisY1.TabIndex= 2;
      PealdisY1.Text= "Y1:";
      // BoksX1
      BoksX1.Location= new Point(35, 16);
      BoksX1.Name= "BoksX1";
      BoksX1.Size= new Size(50, 20);
      BoksX1.TabIndex= 1;
      BoksX1.EnterKlikkida+= new EnterKlikkidaSündmus(BoksX1_EnterKlikkida);
      // PealdisX1
      PealdisX1.AutoSize= true;
      PealdisX1.Location= new Point(6, 19);
      PealdisX1.Name= "PealdisX1";
      PealdisX1.Size= new Size(23, 13);
      PealdisX1.TabIndex= 0;
      PealdisX1.Text= "X1:";
      // GruppKoord4
      GruppKoord4.Controls.Add(BoksY4);
      GruppKoord4.Controls.Add(PealdisY4);
      GruppKoord4.Controls.Add(BoksX4);
      GruppKoord4.Controls.Add(PealdisX4);
      GruppKoord4.Location= new Point(314, 3);
      GruppKoord4.Name= "GruppKoord4";
      GruppKoord4.Size= new Size(97, 72);
      GruppKoord4.TabIndex= 3;
      GruppKoord4.TabStop= false;
      GruppKoord4.Text= "Koord4";
      // BoksY4
      BoksY4.Location= new Point(35, 42);
      BoksY4.Name= "BoksY4";
      BoksY4.Size= new Size(50, 20);
      BoksY4.TabIndex= 3;
      BoksY4.EnterKlikkida+= new EnterKlikkidaSündmus(BoksY4_EnterKlikkida);
      // PealdisY4
      PealdisY4.AutoSize= true;
      PealdisY4.Location= new Point(6, 45);
      PealdisY4.Name= "PealdisY4";
      PealdisY4.Size= new Size(23, 13);
      PealdisY4.TabIndex= 2;
      PealdisY4.Text= "Y4:";
      // BoksX4
      BoksX4.Location= new Point(35, 16);
      BoksX4.Name= "BoksX4";
      BoksX4.Size= new Size(50, 20);
      BoksX4.TabIndex= 1;
      BoksX4.EnterKlikkida+= new EnterKlikkidaSündmus(BoksX4_EnterKlikkida);
      // PealdisX4
      PealdisX4.AutoSize= true;
      PealdisX4.Location= new Point(6, 19);
      PealdisX4.Name= "PealdisX4";
      PealdisX4.Size= new Size(23, 13);
      PealdisX4.TabIndex= 0;
      PealdisX4.Text= "X4:";
      // RombCtrl
      this.AutoScaleDimensions= new SizeF(6F, 13F);
      this.AutoScaleMode= AutoScaleMode.Font;
      this.Controls.Add(GruppKoord4);
      this.Controls.Add(GruppKoord3);
      this.Controls.Add(BoksJooneVärv);
      this.Controls.Add(PealdisJooneVärv);
      this.Controls.Add(BoksJoonePaksus);
      this.Controls.Add(PealdisJoonePaksus);
      this.Controls.Add(GruppKoord2);
      this.Controls.Add(GruppKoord1);
      this.Name= "RombCtrl";
      this.Size= new Size(556, 84);
      GruppKoord3.ResumeLayout(false);
      GruppKoord3.PerformLayout();
      GruppKoord2.ResumeLayout(false);
      GruppKoord2.PerformLayout();
      GruppKoord1.ResumeLayout(false);
      GruppKoord1.PerformLayout();
      GruppKoord4.ResumeLayout(false);
      GruppKoord4.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
