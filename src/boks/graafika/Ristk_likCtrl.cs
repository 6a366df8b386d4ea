/*
 * Shows and edits a rectangle drawing object's first corner, width, height, line thickness and
 * line colour. Each text box raises EnterKlikkida. Its handler reads the box text, parses it as an
 * integer, checks its range where one applies and passes it to the matching change method on
 * m_cÜmbris. The colour box passes its colour straight through. Until a caller assigns m_cÜmbris
 * every handler does nothing, so the wrapper must be set before any edit takes effect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.objekt;

namespace EvtaRix.boks.graafika
{
  // Joonistamisobjekti, ristküliku näitaja.
  public class RistkülikCtrl: UserControl
  {
    /// <summary>
    /// Set from outside after construction; while it is null, every handler returns at once and the
    /// entered value is dropped without a message.
    /// </summary>
    public JoonisÜmbris m_cÜmbris;
    private IContainer components;
    private GroupBox GruppKoord;
    private Label PealdisY;
    private Label PealdisX;
    private Label PealdisJooneVärv;
    private Label PealdisJoonePaksus;
    private GroupBox GruppSuurus;
    private Label PealdisKõrgus;
    private Label PealdisLaius;
    public TekstiBoks BoksY;
    public TekstiBoks BoksX;
    public VärviBoks BoksJooneVärv;
    public TekstiBoks BoksJoonePaksus;
    public TekstiBoks BoksKõrgus;
    public TekstiBoks BoksLaius;

    public RistkülikCtrl()
    {
      InitializeComponent();
      // Muutujate initsialiseerimine.
      m_cÜmbris= null;
    }
    
    // Koordinaatide ja suuruse muutuste pealekuulamine.
    private void BoksX_EnterKlikkida(object sender)
    {
      String text= BoksX.Text;
      // Empty text is skipped silently; otherwise int.Parse throws on letters, spaces or values
      // outside int range, e.g. "3000000000", and control lands in the catch.
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          // Coordinates get no range check, so a value such as -5 goes to the wrapper unchanged.
          m_cÜmbris.Koord1XMuutus(nrval);
        }
        catch
        {
          // The bare catch also catches anything thrown by the change call itself and shows the
          // same integer message.
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }
    
    private void BoksY_EnterKlikkida(object sender)
    {
      String text= BoksY.Text;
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
    
    private void BoksJoonePaksus_EnterKlikkida(object sender)
    {
      String text= BoksJoonePaksus.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          // Accepts 1 to 24: both 0 and 25 fail the strict comparisons and show the range message,
          // leaving the wrapper unchanged.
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
    
    private void BoksLaius_EnterKlikkida(object sender)
    {
      String text= BoksLaius.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          // Width and height share the range 1 to 1024, so 1024 is accepted and 1025 is rejected.
          if( nrval> 0 && nrval< 1025)
          {
            m_cÜmbris.LaiusMuutus(nrval);
          }
          else
          {
            MessageBox.Show("Laius 1 - 1024.");
          }
        }
        catch
        {
          MessageBox.Show("Täisarv reguleerib.");
        }
      }
    }
    
    private void BoksKõrgus_EnterKlikkida(object sender)
    {
      String text= BoksKõrgus.Text;
      if( m_cÜmbris!= null && text!= "")
      {
        try
        {
          int nrval= int.Parse(text);
          if( nrval> 0 && nrval< 1025)
          {
            m_cÜmbris.KõrgusMuutus(nrval);
          }
          else
          {
            MessageBox.Show("Kõrgus 1 - 1024.");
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
      // A colour needs no parsing or range check, only a non-null wrapper.
      if( m_cÜmbris!= null)
      {
        m_cÜmbris.VärvMuutus(cl);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if( disposing && components!= null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the child controls and puts the X and Y boxes in one group and the width and height
    /// boxes in another. It wires each box's event to its handler here, once per box. Layout is
    /// suspended while properties are set and resumed at the end, so the control lays out only
    /// after every child is in place.
    /// </summary>
    private void InitializeComponent()
    {
      GruppKoord= new GroupBox();
      BoksY= new TekstiBoks();
      PealdisY= new Label();
      BoksX= new TekstiBoks();
      PealdisX= new Label();
      BoksJooneVärv= new VärviBoks();
      PealdisJooneVärv= new Label();
      BoksJoonePaksus= new TekstiBoks();
      PealdisJoonePaksus= new Label();
      GruppSuurus= new GroupBox();
      BoksKõrgus= new TekstiBoks();
      PealdisKõrgus= new Label();
      BoksLaius= new TekstiBoks();
      PealdisLaius= new Label();
      GruppKoord.SuspendLayout();
      GruppSuurus.SuspendLayout();
      this.SuspendLayout();
      // GruppKoord
      GruppKoord.Controls.Add(BoksY);
      GruppKoord.Controls.Add(PealdisY);
      GruppKoord.Controls.Add(BoksX);
      GruppKoord.Controls.Add(PealdisX);
      GruppKoord.Location= new Point(3, 3);
      GruppKoord.Name= "GruppKoord";
      GruppKoord.Size= new Size(99, 72);
      GruppKoord.TabIndex= 0;
      GruppKoord.TabStop= false;
      GruppKoord.Text= "Koord";
      // BoksY
      BoksY.Location= new Point(35, 42);
      BoksY.Name= "BoksY";
      BoksY.Size= new Size(50, 20);
      BoksY.TabIndex= 3;
      BoksY.EnterKlikkida+= new EnterKlikkidaSündmus(BoksY_EnterKlikkida);
      // PealdisY
      PealdisY.AutoSize= true;
      PealdisY.Location= new Point(6, 45);
      PealdisY.Name= "PealdisY";
      PealdisY.Size= new Size(17, 13);
      PealdisY.TabIndex= 2;
      PealdisY.Text= "Y:";
      // BoksX
      BoksX.Location= new Point(35, 16);
      BoksX.Name= "BoksX";
      BoksX.Size= new Size(50, 20);
      BoksX.TabIndex= 1;
      BoksX.EnterKlikkida+= new EnterKlikkidaSündmus(BoksX_EnterKlikkida);
      // PealdisX
      PealdisX.AutoSize= true;
      PealdisX.Location= new Point(6, 19);
      PealdisX.Name= "PealdisX";
      PealdisX.Size= new Size(17, 13);
      PealdisX.TabIndex= 0;
      PealdisX.Text= "X:";
      // BoksJooneVärv
      BoksJooneVärv.Location= new Point(190, 45);
      BoksJooneVärv.Name= "BoksJooneVärv";
      BoksJooneVärv.Size= new Size(50, 20);
      BoksJooneVärv.TabIndex= 4;
      BoksJooneVärv.MuutusVärv+= new MuutusVärvSündmus(BoksJooneVärv_MuutusVärv);
      // PealdisJooneVärv
      PealdisJooneVärv.AutoSize= true;
      PealdisJooneVärv.Location= new Point(108, 48);
      PealdisJooneVärv.Name= "PealdisJooneVärv";
      PealdisJooneVärv.Size= new Size(63, 13);
      PealdisJooneVärv.TabIndex= 3;
      PealdisJooneVärv.Text= "Joone värv:";
      // BoksJoonePaksus
      BoksJoonePaksus.Location= new Point(190, 19);
      BoksJoonePaksus.Name= "BoksJoonePaksus";
      BoksJoonePaksus.Size= new Size(50, 20);
      BoksJoonePaksus.TabIndex= 2;
      BoksJoonePaksus.EnterKlikkida+= new EnterKlikkidaSündmus(BoksJoonePaksus_EnterKlikkida);
      // PealdisJoonePaksus
      PealdisJoonePaksus.AutoSize= true;
      PealdisJoonePaksus.Location= new Point(108, 22);
      PealdisJoonePaksus.Name= "PealdisJoonePaksus";
      PealdisJoonePaksus.Size= new Size(76, 13);
      PealdisJoonePaksus.TabIndex= 1;
      PealdisJoonePaksus.Text= "Joone paksus:";
      // GruppSuurus
      GruppSuurus.Controls.Add(BoksKõrgus);
      GruppSuurus.Controls.Add(PealdisKõrgus);
      GruppSuurus.Controls.Add(BoksLaius);
      GruppSuurus.Controls.Add(PealdisLaius);
      GruppSuurus.Location= new Point(246, 3);
      GruppSuurus.Name= "GruppSuurus";
      GruppSuurus.Size= new Size(118, 72);
      GruppSuurus.TabIndex= 5;
      GruppSuurus.TabStop= false;
      GruppSuurus.Text= "Suurus";
      // BoksKõrgus
      BoksKõrgus.Location= new Point(55, 42);
      BoksKõrgus.Name= "BoksKõrgus";
      BoksKõrgus.Size= new Size(50, 20);
      BoksKõrgus.TabIndex= 3;
      BoksKõrgus.EnterKlikkida+= new EnterKlikkidaSündmus(BoksKõrgus_EnterKlikkida);
      // PealdisKõrgus
      PealdisKõrgus.AutoSize= true;
      PealdisKõrgus.Location= new Point(6, 45);
      PealdisKõrgus.Name= "PealdisKõrgus";
      PealdisKõrgus.Size= new Size(43, 13);
      PealdisKõrgus.TabIndex= 2;
      PealdisKõrgus.Text= "Kõrgus:";
      // BoksLaius
      BoksLaius.Location= new Point(55, 16);
      BoksLaius.Name= "BoksLaius";
      BoksLaius.Size= new Size(50, 20);
      BoksLaius.TabIndex= 1;
      BoksLaius.EnterKlikkida+= new EnterKlikkidaSündmus(BoksLaius_EnterKlikkida);
      // PealdisLaius
      PealdisLaius.AutoSize= true;
      PealdisLaius.Location= new Point(6, 19);
      PealdisLaius.Name= "PealdisLaius";
      PealdisLaius.Size= new Size(35, 13);
      PealdisLaius.TabIndex= 0;
      PealdisLaius.Text= "Laius:";
      // RistkülikCtrl
      this.AutoScaleDimensions= new SizeF(6F, 13F);
      this.AutoScaleMode= AutoScaleMode.Font;
      this.Controls.Add(GruppSuurus);
      this.Controls.Add(BoksJooneVärv);
      this.Controls.Add(PealdisJooneVärv);
      this.Controls.Add(BoksJoonePaksus);
      this.Controls.Add(PealdisJoonePaksus);
      this.Controls.Add(GruppKoord);
      this.Name= "RistkülikCtrl";
      this.Size= new Size(372, 84);
      GruppKoord.ResumeLayout(false);
      GruppKoord.PerformLayout();
      GruppSuurus.ResumeLayout(false);
      GruppSuurus.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
