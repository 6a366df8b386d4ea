/*
 * A drawing surface that hands its painting, mouse input and relayout to its parent. Every handler
 * casts Parent to PBoksÜmbris with as, so the parent must be a PBoksÜmbris; any other parent gives
 * null and the call throws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvtaRix.boks.pealdis
{
  public class PBoksVaade : Control
  {
    #region AVALIKUD
    public PBoksVaade()
    {
      // Keyboard focus goes to the parent on mouse down instead, so the view is kept out of tab
      // order.
      TabStop = false;

      Paint += new PaintEventHandler(PBoksVaade_Paint);
      Layout += new LayoutEventHandler(PBoksVaade_Layout);
      Resize += new EventHandler(PBoksVaade_Resize);
      MouseDown += new System.Windows.Forms.MouseEventHandler(this.PBoksVaade_MouseDown);
      MouseUp += new System.Windows.Forms.MouseEventHandler(this.PBoksVaade_MouseUp);
      MouseMove += new System.Windows.Forms.MouseEventHandler(this.PBoksVaade_MouseMove);
    }
    #endregion

    #region JOONISE
    private void PBoksVaade_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      (Parent as PBoksÜmbris).HiirLiiguta(e);
    }

    private void PBoksVaade_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      this.Capture = false;
    }

    private void PBoksVaade_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      Parent.Focus();
      // Capture keeps mouse moves reported to this control while a button is held, even outside
      // its bounds, until MouseUp releases it.
      this.Capture = true;
      (Parent as PBoksÜmbris).HiirAlla(e);
    }

    private void PBoksVaade_Resize(object sender, EventArgs e)
    {
      Suumi();
    }

    private void PBoksVaade_Layout(object sender, LayoutEventArgs e)
    {
      Suumi();
    }

    private void PBoksVaade_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      (Parent as PBoksÜmbris).Joonista(e.Graphics);
    }

    /// <summary>
    /// Resize and Layout both end here: the parent re-arranges its elements first, so the refresh
    /// that follows uses the new positions.
    /// </summary>
    private void Suumi()
    {
      (Parent as PBoksÜmbris).ReastaElemendid();
      (Parent as PBoksÜmbris).Värskenda(false, true, true, false);
    }
    #endregion
  }
}
