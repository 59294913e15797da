using System.Windows.Forms;

//The Tab Every Image Opens In: pc And pnl Are The Names The Handlers Use For The Picture And The ContentPanel Of ImageTabPage
class ImageTab : ImageTabPage
{
    /// <summary>
    /// Adds nothing beyond the two aliases; the picture goes straight to ImageTabPage.
    /// </summary>
    public ImageTab(PictureBox picture) : base(picture)
    {
    }

    public PictureBox pc
    {
        get
        {
            return Picture;
        }
    }

    public Panel pnl
    {
        get
        {
            return ContentPanel;
        }
    }
}
