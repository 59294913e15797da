using System;
using System.Windows.Forms;
using System.Drawing;
 
class full_mode:Form
{
    PictureBox pic;
    ContextMenu cm;
    MenuItem normal;
         
    public full_mode()
    {
        WindowState = FormWindowState.Maximized;
        // A borderless maximized form covers the whole screen, so the context menu is the only way
        // back.
        FormBorderStyle=FormBorderStyle.None;          
        AutoScroll = true;         
        BackColor = Color.Gray;         
        pic = new PictureBox();//Initializing The Pcixture Box         
        Controls.Add(pic);    //Adding The Picture Box To The Form     
        pic.SizeMode = PictureBoxSizeMode.CenterImage;         
        cm = new ContextMenu();//Initializing The Context Menu         
        ContextMenu = cm;//Setting The Context Menus         
        normal = new MenuItem("Back To Normal Mode");         
        cm.MenuItems.Add(normal);         
        normal.Click += new EventHandler(normal_Click);
    }     
         
    private void normal_Click(Object who, EventArgs e)     
    {         
        // Returning to normal mode simply closes this form.
        Close();     
    }

    //Function To Access The PictureBox Of Full Mode Form
    public PictureBox ImageBox     
    {         
        get        
        {             
            return pic;         
        }     
    } 
}
