/*
 * Maximized, 70% opaque black form that shows a borderless 500 by 400 child form at (250, 200),
 * kept out of the taskbar.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
 
class preview : Form
{
    public Form ChildForm;
         
    //Contructor With No Paramters
    public preview()
    {         
        WindowState = FormWindowState.Maximized;
        BackColor = Color.Black;
        Opacity = 0.7;                 
        ChildForm = new Form();         
        ChildForm.Show();         
        ChildForm.Location = new Point(250, 200);         
        ChildForm.Size = new Size(500, 400);         
        // As owner, this form keeps the child above it and closes it when it closes.
        ChildForm.Owner = this;         
        ChildForm.FormBorderStyle = FormBorderStyle.None;         
        ChildForm.ShowInTaskbar = false;     
    }
    private void demo(Object who, EventArgs e)     
    {         
        MessageBox.Show("Hello");     
    }
}
