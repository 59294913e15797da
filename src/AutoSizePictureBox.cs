/*
 * Picture box that fills its parent on gray and sizes itself to its image.
 */
using System.Windows.Forms;
using System.Drawing;
 
class AutoSizePictureBox:PictureBox
{
    public AutoSizePictureBox()
    {
        BackColor = Color.Gray;       
        WaitOnLoad = true;
        Dock = DockStyle.Fill;             
        SizeMode = PictureBoxSizeMode.AutoSize;   
    }
}
