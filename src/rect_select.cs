using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
 
/// <summary>
/// Rectangular marquee. Dragging draws a dashed white rectangle clipped to the image, and Selection
/// reads the result.
/// </summary>
class rect_select : PictureBox
{
    int a1, a2, wth, hth;//Coordinates
    Rectangle rct;//Rectangle Will Be Activated On Mouse Down At Point
    bool drawing;//Boolean Determining The Tool Is Active Or Not
    Point start;//Starting Point Of Selection
    Pen p;//"Marching Ants" Pen
    string path;//Address OF The Selected Pics
    Image selected_area;//Image Which Is To Be Selected
    PictureBox pc;//Object OF The Picture Box
             
    //Constructor With No Paramters
    public rect_select()
    {
        path = @"C:\LorroFen\Temp\rct_temp_image\rct_tmp.bmp";//Assigning Destination For Selected Image
        rct = new Rectangle();
                 
        p = new Pen(Color.White);//Creating Dashed Pen
        // Dash and gap are 5 pen widths each, which is 5 pixels for this 1-pixel pen.
        p.DashPattern = new float[] { 5.0F, 5.0F };//Setting Dash Style
        //Configurging For Optimized Performance
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.ResizeRedraw, true);
        this.SetStyle(ControlStyles.UserPaint, true);
    }
             
    protected override void OnMouseDown(MouseEventArgs e)
    {
        try
        {
            drawing = true;//Assigning Drawing True As The Selection Has Started
            base.OnMouseDown(e);
            start = e.Location;//Getting StartingPoint Of The Selection
            this.Invalidate();//Refreshing The Picture Box
        }
        catch(Exception er)
        {
            return;
        }
    }
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (!drawing)//Proceeding Only If Selection Has Started
            return;
        Point cr = e.Location;
        // Min and Abs keep the size positive when dragging up or left. For example, start (50,40)
        // and cursor (20,70) give location (20,40) and size 30x30.
        rct.Location = new Point(Math.Min(start.X, cr.X), Math.Min(start.Y, cr.Y));//Assigning Location To Rectangle
        rct.Size = new Size(Math.Abs(start.X - cr.X), Math.Abs(start.Y - cr.Y));//Dragging Selection On The Basis Of Difference
        if (Image != null && rct.Width > 0 && rct.Height > 0)     //Checking For Some Image And Valid Widht & Height Present In The Rectangle            
        {                
            // Clips to the image bounds. A drag entirely outside the image leaves an empty
            // rectangle, which the width and height checks then skip.
            rct.Intersect(new Rectangle(Point.Empty, Image.Size));//Keeping The Selection On The Image
            using (Graphics g = this.CreateGraphics())//Creating Graphics                
                g.DrawRectangle(p,rct);//Drawing Rectangle Of Marching Ants On To The Picture Box            
        }
        // OnPaint redraws only the current rct, which erases rectangles drawn on earlier moves.
        this.Invalidate();
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {         
        // rct keeps its value after release; a click without movement leaves the previous
        // selection in place.
        drawing = false;//Selection Ended         
        base.OnMouseUp(e);                  
        if (Image != null && rct.Width > 0 && rct.Height > 0)//Checking For Some Image And Valid Widht & Height Present In The Rectangle         
        {             
            using (Graphics g = this.CreateGraphics())//Creating Graphics             
                g.DrawRectangle(p, rct);//Drawing Rectangle Of Marching Ants On To The Picture Box             
        }     
    }
             
    protected override void OnPaint(PaintEventArgs pe)     
    {         
        base.OnPaint(pe);     
        if (Image != null && rct.Width > 0 && rct.Height > 0)//Redrawing The Marching Ants Of The Selection
            pe.Graphics.DrawRectangle(p, rct);
    }    
             
    //This Function Is To Access The Selected Rectangle     
    public Rectangle Selection     
    {        
        get        
        {             
            return rct;         
        }     
    }     
             
    //This Function To Access The Address Where Selected Image Has Been Saved     
    public string address     
    {         
        get         
        {             
            return path;         
        }     
    }     
             
    //This Function Returns The Selected Image In The Form Of Image     
    public Image selected_image()     
    {                 
        // The cast requires Image to be a Bitmap. Clone throws OutOfMemoryException when rct is
        // empty or reaches outside the bitmap.
        Bitmap temp=(Bitmap)Image;         
        selected_area= temp.Clone(rct, System.Drawing.Imaging.PixelFormat.Format32bppArgb);         
        return temp;     
    } 
}
