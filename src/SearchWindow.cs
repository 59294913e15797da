using System;
using System.Windows.Forms;
using System.Drawing;
 
class SearchWindow : Form
{
    search_form ob;//Object Of Form search_form
         
    //Constructor With String As The Paramater
    public SearchWindow(string m)
    {         
        WindowState= FormWindowState.Maximized;         
        BackColor = Color.Black;         
        // The 0.7 opacity dims the screen behind the search form.
        Opacity = 0.7;         
        ob = new search_form(m);         
        ob.Show();         
        ob.Location = new Point(20, 90);         
        // As the owner, this window keeps search_form above it and closes it along with itself.
        ob.Owner = this;     
    } 
}
