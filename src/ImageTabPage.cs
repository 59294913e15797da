using System;
using System.Windows.Forms;
using System.Drawing;
 
class ImageTabPage : TabPage
{
    Panel p;//Panel which will contain our working pannel     
    PictureBox normal;//The Main Picture Box Image For Which The Function Was Envoked     
    string k, pth;//pth contains the complete adress of the image     
    //string k contains the image name     
    public ImageTabPage(PictureBox picture)     
    {         
        pth = @"C:\LorroFen\Temp\pencil_temp_image\temp.bmp";         
        // The page scrolls when the fixed-size panel or the picture is larger than the visible
        // tab.
        this.AutoScroll = true;         
        this.BackColor = System.Drawing.Color.DarkGray;
        p = new Panel();         
        p.Name = "tab-panel";         
        // The panel is fixed at 1010x600 and does not follow the tab's size.
        p.Size = new Size(1010,600);         
        p.BackColor = System.Drawing.Color.Gray;
        Controls.Add(p);         
        normal = picture;         
        // A control has only one parent, so adding it here takes it out of any container it was in
        // before.
        p.Controls.Add(normal);//adding the image to the panel     
    }       
             
    //This function is to access the picture box     
    public PictureBox Picture     
    {         
        // Only the reference is replaced; the panel still holds the control passed to the
        // constructor.
        set         
        {             
            normal = value;         
        }         
        get         
        {             
            return normal;         
        }     
    }     
             
    //This function is to access the image address     
    public string ImageSource     
    {         
        get        
        {             
            // If normal is null, the catch turns the failure into a null result.
            try            
            {                 
                return normal.ImageLocation;             
            }             
            catch(Exception er)            
            {                
                return null;             
            }         
        }     
    }     
             
    public Panel ContentPanel     
    {     
        get     
        {         
            return p;     
        }     
    } 
}
