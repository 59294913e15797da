using System;
using System.Windows.Forms;
using System.Drawing;
 
class PreviewForm : Form
{
    SelectionOptionsForm ob;//Object Of SelectionOptionsForm
    Label preview;//To Be Put On Preview
    Label fill;//To Be Put On Checkbox
         
    //Constructor For Setting In The Labels Without Any Parameters
    public PreviewForm()
    {        
        WindowState = FormWindowState.Maximized;         
        Opacity = 0.7;         
        BackColor = Color.Black;   
        
        ob = new SelectionOptionsForm();         
        ob.Show();         
        ob.Location = new Point(230, 200);         
        ob.BackColor = Color.Black;         
        ob.FormBorderStyle = FormBorderStyle.None;         
        ob.ShowInTaskbar = false;         
        ob.Owner = this;       

        preview = new Label();//Setting Text For Preview Label         
        preview.Text = "Preview";         
        preview.Size = new Size(100, 30);         
        preview.BackColor = Color.Black;         
        preview.ForeColor = Color.White;         
        preview.Location = new Point(370, 260);         
        preview.Font = new Font("Bold", 13);         
        ob.Controls.Add(preview);//Adding Label To Form SelectionOptionsForm    
    
        fill = new Label();//Setting Text For CheckBox Label         
        fill.Text = "Fill Remaining,Leave Selected";         
        fill.Size = new Size(200, 30);         
        fill.BackColor = Color.Black;         
        fill.ForeColor = Color.White;         
        fill.Location = new Point(80, 260);         
        fill.Font = new Font("Bold", 10);         
        ob.Controls.Add(fill);//Adding Label To Form SelectionOptionsForm 
    }
             
    public PreviewForm(int max, int min)//Constructor For Sepia And Gaussian Blur      
    {         
        WindowState = FormWindowState.Maximized;         
        Opacity = 0.7;         
        BackColor = Color.Black;         
        ob = new SelectionOptionsForm(max, min);         
        ob.Show();         
        ob.Location = new Point(230, 200);         
        ob.BackColor = Color.Black;         
        ob.FormBorderStyle = FormBorderStyle.None;         
        ob.ShowInTaskbar = false;         
        ob.Owner = this;          
        preview = new Label();//Setting Text For Preview Label         
        preview.Text = "Preview";         
        preview.Size = new Size(100, 30);         
        preview.BackColor = Color.Black;         
        preview.ForeColor = Color.White;         
        preview.Location = new Point(370, 260);         
        preview.Font = new Font("Bold", 13);         
        ob.Controls.Add(preview);//Adding Label To Form SelectionOptionsForm          
        fill = new Label();//Setting Text For CheckBox Label         
        fill.Text = "Fill Remaining,Leave Selected";         
        fill.Size = new Size(200, 30);         
        fill.BackColor = Color.Black;         
        fill.ForeColor = Color.White;         
        fill.Location = new Point(80, 260);         
        fill.Font = new Font("Bold", 10);         
        ob.Controls.Add(fill); //Adding Label To Form SelectionOptionsForm 
    }
         
    //This Function Is Used To Access The Picture Box Of SelectionOptionsForm
    public PictureBox picture1     
    {         
        get         
        {             
            return ob.picture;         
        }     
    }
             
    //This Function Is Used To Access The CheckBox Of SelectionOptionsForm
    public CheckBox checkbox1     
    {         
        get         
        {             
            return ob.checkbox;         
        }     
    }
             
    //This Function Is Used To Access The TrackBar Of SelectionOptionsForm
    public TrackBar trackbar1     
    {         
        get         
        {             
            return ob.trackbar;         
        }     
    }
             
    //This Function Is Used To Access The Button Of SelectionOptionsForm
    public Button button1     
    {         
        get         
        {             
            return ob.button;         
        }     
    }  
}
