using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// One test a job of ../shared/JOBS.md, through the program's menus, toolbar, mouse and dialogs
public class JobTests
{
    [Fact]
    public void Start_ShowsMenusToolbarAndSearch()
    {
        Ui.Run(app =>
        {
            Assert.Equal(new[] { "File", "View", "Effect", "Transform", "Tools" }, app.Form.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
            ToolBarButton[] buttons = app.Toolbar.Buttons.Cast<ToolBarButton>().Where(b => b.Style != ToolBarButtonStyle.Separator).ToArray();
            Assert.Equal(new[] { "New Image", "Save Image", "Refresh", "Cursor", "Pencil", "Brush", "Color Filler", "Eraser", "Rectangle Selection", "Free Form Selection" }, buttons.Select(b => b.ToolTipText));
            Assert.All(buttons, b => Assert.NotNull(app.Toolbar.ImageList.Images[b.ImageIndex]));
            Assert.Contains(app.Form.Controls.OfType<Button>(), b => b.Text == "Search");
            Assert.Single(app.Form.Controls.OfType<TextBox>());
        });
    }

    [Fact]
    public void Open_FileNewShowsImageInNewTab()
    {
        string small = Ui.Picture("open_small"), large = Ui.Picture("open_large", 1200, 700);
        Ui.Run(app =>
        {
            app.Open(small);
            Assert.Equal(small, app.Tab.Text);
            Assert.Equal(new Size(40, 30), app.Tab.pc.Image.Size);
            Assert.Equal(Color.FromArgb(200, 150, 0), app.Image.GetPixel(0, 0));
            Assert.Equal("Cursor", app.Form.Text);
            app.AnswerFile(large);
            app.Press("New Image");
            Assert.Equal(2, app.Tabs.TabPages.Count);
            Assert.Equal(new Size(1000, 600), app.Tab.pc.Image.Size);
        });
    }
}
