using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using AForge.Imaging.Filters;
using Microsoft.Win32;
 
partial class simple_edit : Form
{
     
    //This Function Implements The Free Selection On A Image
         
    public Bitmap output_free(Image f_image, Image s_image)
    {         
        //First Image Is Source And The Second Image Is The Selected Image Which Is To Be Overlayed Over The Main Image         
        Bitmap bm = new Bitmap(f_image.Width, f_image.Height);//for holding the output image         
        using (Graphics G = Graphics.FromImage(bm))//for editing the output image         
        {             
            G.DrawImage(f_image, new Rectangle(0, 0, f_image.Width, f_image.Height), new Rectangle(0, 0, f_image.Width, f_image.Height), GraphicsUnit.Pixel);//ploting the main image             
            // All four bounds reads must see the same point list, or the destination and source
            // rectangles would differ in size and the overlay would be stretched.
            G.DrawImage(s_image, new Rectangle(free_selection.GetPointListBounds(free_selection.points).X, free_selection.GetPointListBounds(free_selection.points).Y, free_selection.GetPointListBounds(free_selection.points).Width, free_selection.GetPointListBounds(free_selection.points).Height), new Rectangle(0, 0, free_selection.GetPointListBounds(free_selection.points).Width, free_selection.GetPointListBounds(free_selection.points).Height), GraphicsUnit.Pixel);//Overlaying the second image on to the first         
        }         
                 
        return bm;//Reurning the output image     
    }
 
    //This Function Represents The Rectangular Selection Tool     
    public Bitmap rect_checkchange()
    {         
        ImageTabPage ob;//The Object Of The Tab Class(This Class Containes The Picture Box Which Contains Out Test Image         
        ob = (ImageTabPage)tab_control.SelectedTab;         
        Image img = ob.Picture.Image;//This Variable Will Hold The Selected Image Which Is To Be Overlayed Over The Destination Image         
        Image p = rct_selection.selected_image();         
        Image p1 = p;         
        Bitmap p2 = reform_24bppRgb(p1);         
        return p2;     
    }
 
    public Bitmap pic_size_small(Image img)     
    {         
        Size s;
             
        // Oversized images become exactly 400x200 whatever their shape: 800x300 and 500x100 both
        // end as 400x200, while 300x150 keeps its size.
        if ((img.Height > 200) || (img.Width > 400))
        {
            s = new Size(400, 200);
        }
        else
        {
            s = new Size(img.Width, img.Height);
        }
             
        Bitmap b = new Bitmap(img, s);//creating a new bitmap which contains the resized image         
        b.Tag = img;//keeping the full size image, which Done puts into the tab
        return b;     
    } 
}
