/*
 * Freehand brush on a picture box: between mouse press and release it records the pointer
 * positions and draws them live as a 14-pixel line in the brush color. On release the stroke is
 * drawn into a copy of the current image, which replaces Image and is saved as a bitmap at a fixed
 * path. OnPaint keeps drawing the last stroke on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
 
class brush :PictureBox
{
    /// <summary>
    /// Points in control coordinates. Mouse down replaces the list, and release keeps it, so the
    /// last stroke stays visible on repaint.
    /// </summary>
    List<Point> points;
    bool drawing;
    Bitmap bm;
    Color color;//Color Of The Brush
         
    //Contructor With One Param Of Color Type
    public brush (Color cl)
    {
        color = cl;//Assigning Color Of Brush
        SizeMode = PictureBoxSizeMode.AutoSize;//Setting Size Mode To Auto Size
              
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);//Speeding Up Drawing On Surface With Optimized Drawing And Double Buffering
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.ResizeRedraw, true);
        this.SetStyle(ControlStyles.UserPaint, true);
    }
    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        picSourceMouseDown(e);
    }
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        picSourceMouseMove(e);
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        picSourceMouseUp(e);
        this.Focus();
    }
    private void picSourceMouseDown(MouseEventArgs e)
    {
        // A fresh list per press starts each stroke empty and drops the previous stroke from
        // picSourcePaint.
        points = new List<Point>();
        drawing = true;
    }
    private void picSourceMouseMove(MouseEventArgs e)
    {
        if (!drawing)
            return;
        points.Add(new Point(e.X, e.Y));
        // DrawLines needs at least two points, so the first move after a press only records a
        // point.
        if (points != null && points.Count > 1)
        {
            // Drawing through CreateGraphics shows the stroke at once but does not persist;
            // repaints restore it only through picSourcePaint.
            using (Graphics g = this.CreateGraphics())
            using (Pen pen = new Pen(Color.Black))
            {
                Pen brush_pen = new Pen(color,14);
                pen.DashPattern = new float[] { 5.0F, 5.0F };
                g.DrawLines(brush_pen, points.ToArray());
           }
        }
    }
    private void picSourceMouseUp(MouseEventArgs e)
    {
        drawing = false;
        // Without an Image nothing is committed; the stroke lives only in points and OnPaint.
        if (Image != null)
        {
            // With AutoSize the control matches the image, so control coordinates map straight to
            // image pixels.
            bm = new Bitmap(Image);
            using (Graphics g = Graphics.FromImage(bm))
            if (points != null && points.Count > 1)
            {
                using (Pen pen = new Pen(Color.Black))
                {
                    Pen brush_pen = new Pen(color,14);
                    pen.DashPattern = new float[] { 5.0F, 5.0F };
                    g.DrawLines(brush_pen, points.ToArray());
                    this.Update();
                    this.UpdateStyles();
                }
            }
            Image = bm;
            // The target folder must already exist, or Bitmap.Save throws.
            bm.Save(@"C:\LorroFen\Temp\Temp_Image\bm.bmp");            
        }
    }
             
    //Function To Envoke Def When Something Has To Be Drawn(gets activate when we call frm.Refresh)
    protected override void OnPaint(PaintEventArgs pe)
    {
        base.OnPaint(pe);
        picSourcePaint(pe);
    }
             
    private void picSourcePaint(PaintEventArgs e)//Function To Draw Dashes
    {
        if (points != null && points.Count > 1)
        {
            using (Pen pen = new Pen(Color.Black))
            {
                Pen brush_pen = new Pen(color,14);
                pen.DashPattern = new float[] { 5.0F, 5.0F };
                e.Graphics.DrawLines(brush_pen, points.ToArray());
            }
        }
    }
}
