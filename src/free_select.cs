using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
 
/// <summary>
/// Freehand lasso. It collects drag points and outlines them; GetSelectedAreaImage cuts the
/// enclosed polygon out of an image.
/// </summary>
class free_select : PictureBox
{
    int a1, a2, wth, hth;//Coordinates
    Rectangle rct;//Rectangle Will Be Activated On Mouse Down At Point
    bool drawing;//Boolean Determining The Tool Is Active Or Not
    public List<Point> points; 
    Point start;//Starting Point Of Selection
    Pen p;//"Marching Ants" Pen
    string path;//Address OF The Selected Pics
    Image selected_area;//Image Which Is To Be Selected
    PictureBox pc;//Object OF The Picture Box
             
    //Constructor With No Paramters
    public free_select()
    {
        path = @"C:\LorroFen\Temp\free_temp_image\free.bmp";
        rct = new Rectangle();
        p = new Pen(Color.White);
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.ResizeRedraw, true);
        this.SetStyle(ControlStyles.UserPaint, true);
    }
             
    protected override void OnMouseDown(MouseEventArgs e)
    {
        try
        {
            base.OnMouseDown(e);
            drawing = true;         
            points = new List<Point>();         
            // Invalidate clears the previous outline, because OnPaint never redraws it.
            this.Invalidate();     
        }         
        catch (Exception er)    
        {             
            return; //exception of image doesnot exist
        }     
    }
             
    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (!drawing)//Condition Here When We Have Not Clicked On The Picture Box Then Don't Perform Any Function         
            return;         
        // The first point comes from the first move, not from the press location.
        points.Add(new Point(e.X, e.Y));//Adding Point To The Generated Coordinate List         
        if (points != null && points.Count > 1)//If Points Exist And Are 2 Or More         
        {             
            using (Pen pen = new Pen(Color.Black))             
            using (Graphics g = this.CreateGraphics())//Creating Graphics                                
            {                 
                pen.DashPattern = new float[] { 5.0F, 5.0F };//Making Pen With The Dash Type                  
                // A solid white line goes down first and black dashes over it, so the outline
                // shows black and white on any background.
                g.DrawLines(Pens.White, points.ToArray());//Drawing Lines For The Points In The List That Are Conossing Now                                 
                g.DrawLines(pen, points.ToArray());             
            }         
        }
    }
             
    protected override void OnPaint(PaintEventArgs pe)     
    {         
        // Outlines drawn through CreateGraphics are not repainted here, so any invalidation or
        // resize erases them.
        base.OnPaint(pe);     
    }
             
    //Function To Get The Rectangle That Encloses The Selected Area     
    public Rectangle GetPointListBounds(List<Point> points)     
    {         
        int minX = points[0].X;         
        int maxX = minX;         
        int minY = points[0].Y;         
        int maxY = minY;         
        for (int i = 1; i < points.Count; i++)//Compareing To Create The Rectangle To Hold The Selected Area         
        {             
            if (minX > points[i].X)                 
                minX = points[i].X;             
            if (maxX < points[i].X)                 
                maxX = points[i].X;              
            if (minY > points[i].Y)                 
                minY = points[i].Y;              
            if (maxY < points[i].Y)                 
                maxY = points[i].Y;         
        }                 
        return new Rectangle(minX, minY, maxX - minX, maxY - minY);     
    }

    //Function To Attain A Selected Area Image From The Source Image     
    public Bitmap GetSelectedAreaImage(Image source_image, Color back_color, List<Point> points)     
    {         
        // The masked copy is disposed on return; only the cropped bitmap leaves the method, and
        // the caller owns it.
        using (Bitmap maskedImage1 = new Bitmap(source_image))         
        {             
            using (Graphics maskGraphics = Graphics.FromImage(maskedImage1))             
            {                 
                maskGraphics.Clear(back_color);                 
                // A TextureBrush tiles from the origin, so the fill lines up with source pixels at
                // the same coordinates. Points must therefore be in image coordinates.
                using (Brush brush = new TextureBrush(source_image))                 
                {                     
                    maskGraphics.FillPolygon(brush, points.ToArray());                 
                }             
            }
                 
            Rectangle rect = GetPointListBounds(points);                 
            // Bitmap throws when the bounds are zero wide or zero high, for example when all
            // points lie on one horizontal line.
            Bitmap selectedArea = new Bitmap(rect.Width, rect.Height);                 
            using (Graphics areaGraphics = Graphics.FromImage(selectedArea))                 
            {                     
                Rectangle rectangle = new Rectangle(0, 0, rect.Width, rect.Height);                     
                areaGraphics.DrawImage(maskedImage1, rectangle, rect, GraphicsUnit.Pixel);                 
            }                 
            return selectedArea;             
        }
    } 
             
    protected override void OnMouseUp(MouseEventArgs e)     
    {         
        drawing = false;         
        // DrawLines needs at least two points, so a click without movement draws nothing.
        if (points != null && points.Count > 1)//If Points Exist And Are 2 Or More         
        {            
            using (Pen pen = new Pen(Color.Black))            
            using (Graphics g = this.CreateGraphics())//Creating Graphics                                
            {                 
                pen.DashPattern = new float[] { 5.0F, 5.0F };//Making Pen With The Dash Type                  
                g.DrawLines(Pens.White, points.ToArray());//Drawing Lines For The Points In The List That Are Conossing Now                                 
                g.DrawLines(pen, points.ToArray());             
            }         
        } 
    }
}
