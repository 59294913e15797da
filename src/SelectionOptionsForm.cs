using System.Windows.Forms;
using System.Drawing;
 
/// <summary>
/// Preview dialog. The parameterless constructor creates no trackbar, so trackbar returns null on
/// forms built that way.
/// </summary>
class SelectionOptionsForm : Form
{
    PictureBox p;//PictureBox For Displaying Output Image
    CheckBox cb;//CheckBox For Invoking Custom Blur
    TrackBar tb;//For Setting Blur Value
    Button btn;//For Ok Button
    Button btn_can;//For Cancel Button
         
    public SelectionOptionsForm()
    {         
        this.Size = new Size(500, 400);         
        this.Location = new Point(200, 200);         
        // With black as the TransparencyKey, every black-painted area is see-through. That
        // includes the picture box and checkbox backgrounds and the strip painted in OnPaint.
        TransparencyKey = Color.Black;
        p = new PictureBox();//Setting Up The PictureBox         
        p.Location = new Point(10, 10);         
        p.BackColor = Color.Black;         
        p.Size = new Size(470, 250);         
        // CenterImage does not scale, so previews larger than 470x250 are clipped around their
        // centre.
        p.SizeMode = PictureBoxSizeMode.CenterImage;//Auto Photo Adjust Mode         
        this.Controls.Add(p);//Adding PictureBox To The Form 

        cb = new CheckBox();//Setting Up The CheckBox        
        cb.Location = new Point(50, 260);         
        cb.Size = new Size(20, 20);         
        cb.BackColor = Color.Black;         
        this.Controls.Add(cb);//Adding Check Box To The Form

        btn = new Button();//Setting Up The Done Button        
        btn.Location = new Point(300, 340);         
        btn.BackColor = Color.White;         
        btn.Text = "Done";         
        this.Controls.Add(btn);//Adding Button Done To The Form

        btn_can = new Button();//Setting Up The Cancel Button        
        btn_can.Location = new Point(380, 340);         
        btn_can.BackColor = Color.White;         
        btn_can.Text = "Cancel";         
        this.Controls.Add(btn_can);//Adding Button Cancel To The Form    
    }
             
    /// <summary>
    /// TrackBar moves the other bound instead of throwing when min exceeds max, so the range then
    /// shrinks to a single value.
    /// </summary>
    public SelectionOptionsForm(int max, int min)//Contructor For Sepia And Gaussian Blur     
    {         
        this.Size = new Size(500, 400);         
        this.Location = new Point(200, 200);         
        TransparencyKey = Color.Black;         
        p = new PictureBox();//Setting Up The PictureBox         
        p.Location = new Point(10, 10);         
        p.BackColor = Color.Black;         
        p.Size = new Size(470, 250);         
        p.SizeMode = PictureBoxSizeMode.CenterImage;//Auto Photo Adjust Mode         
        this.Controls.Add(p);

        cb = new CheckBox();//Setting Up The CheckBox         
        cb.Location = new Point(50, 260);         
        cb.Size = new Size(20, 20);         
        cb.BackColor = Color.Black;         
        this.Controls.Add(cb);

        tb = new TrackBar();//Setting Up The TrackBar         
        tb.Location = new Point(40, 290);         
        tb.Size = new Size(400, 40);         
        tb.Maximum = max;         
        tb.Minimum = min;         
        this.Controls.Add(tb);

        btn = new Button();//Setting Up The Done Button         
        btn.Location = new Point(300, 340);         
        btn.BackColor = Color.White;         
        btn.Text = "Done";         
        this.Controls.Add(btn);

        btn_can = new Button();//Setting Up The Cancel Button        
        btn_can.Location = new Point(380, 340);         
        btn_can.BackColor = Color.White;         
        btn_can.Text = "Cancel";         
        this.Controls.Add(btn_can); 
    }
             
    protected override void OnPaint(PaintEventArgs e)//Painting Our PreviewCanvas     
    {         
        // Paint subscribers run inside base.OnPaint, so anything they draw in the top 290 pixels
        // is covered by the fill below.
        base.OnPaint(e);         
        Graphics g = e.Graphics;         
        // The strip spans y 0 to 290. It lies behind the picture box (y 10 to 260) and the
        // checkbox (y 260 to 280), and it renders transparent through the TransparencyKey.
        Rectangle r = new Rectangle(0, 0, 500, 290);         
        using (Brush b = new SolidBrush(Color.Black))         
            g.FillRectangle(b, r);     
    }
             
    public PictureBox picture     
    {         
        get         
        {             
            return p;         
        }     
    }     
    public CheckBox checkbox     
    {         
        get         
        {             
            return cb;         
        }     
    }     
    /// <summary>
    /// Null when the form was built with the parameterless constructor.
    /// </summary>
    public TrackBar trackbar     
    {         
        get         
        {             
            return tb;         
        }     
    }     
    /// <summary>
    /// Only the Done button is exposed; the Cancel button has no accessor.
    /// </summary>
    public Button button     
    {         
        get         
        {             
            return btn;         
        }     
    } 
}
