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

    [Fact]
    public void Close_RemovesTheCurrentTab()
    {
        string path = Ui.Picture("close");
        Ui.Run(app =>
        {
            app.Open(path);
            // Ctrl+C in the search box is the box's copy, not File > close
            typeof(Control).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(app.Form.Controls.OfType<TextBox>().Single(), new object[] { new Message(), Keys.Control | Keys.C });
            Assert.Single(app.Tabs.TabPages);
            app.Click("File", "close");
            Assert.Empty(app.Tabs.TabPages);
        });
    }

    [Fact]
    public void Save_WritesTheTabBackToItsFile_SaveAsAddsBmp()
    {
        string path = Ui.Picture("save"), other = Path.Combine(Ui.Folder, "saved_as");
        Ui.Run(app =>
        {
            app.Open(path);
            app.Click("Effect", "Invert");
            app.Click("File", "save");
            using (Bitmap saved = new Bitmap(path))
                Assert.Equal(Color.FromArgb(55, 105, 255), saved.GetPixel(0, 0));
            Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 2));
            app.Click("Effect", "Invert");
            app.Press("Save Image");
            using (Bitmap saved = new Bitmap(path))
                Assert.Equal(Color.FromArgb(200, 150, 0), saved.GetPixel(0, 0));
            app.AnswerFile(other);
            app.Click("File", "save as");
            app.Settle();
            string written = Directory.GetFiles(Ui.Folder, "saved_as*.bmp").Single();
            using (Bitmap saved = new Bitmap(written))
                Assert.Equal(Color.FromArgb(200, 150, 0), saved.GetPixel(0, 0));
            Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(written), 0, 2));
            Assert.Empty(app.Messages);
        });
    }

    [Fact]
    public void Refresh_KeepsTheImage()
    {
        string path = Ui.Picture("refresh");
        Ui.Run(app =>
        {
            app.Open(path);
            app.Click("File", "Refresh");
            app.Press("Refresh");
            Assert.Equal(Color.FromArgb(200, 150, 0), app.Image.GetPixel(0, 0));
            Assert.Empty(app.Messages);
        });
    }

    [Fact]
    public void Exit_ClosesTheWindow()
    {
        Ui.Run(app =>
        {
            app.Click("File", "Exit");
            Assert.True(app.Form.IsDisposed || !app.Form.Visible);
        });
    }

    [Fact]
    public void FullScreen_ShowsTheImageAndGoesBack()
    {
        string path = Ui.Picture("full");
        Ui.Run(app =>
        {
            app.Open(path);
            app.Click("View", "Full Screen");
            full_mode full = Application.OpenForms.OfType<full_mode>().Single();
            Assert.Equal(FormBorderStyle.None, full.FormBorderStyle);
            Assert.Equal(new Size(40, 30), full.ImageBox.Image.Size);
            full.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Back To Normal Mode").PerformClick();
            App.Pump();
            Assert.Empty(Application.OpenForms.OfType<full_mode>());
        });
    }

    [Fact]
    public void Zoom_ResizesAgainstTheFilesSize()
    {
        string path = Ui.Picture("zoom");
        Ui.Run(app =>
        {
            app.Open(path);
            foreach (var zoom in new[] { Tuple.Create("Zoom 50%", 20, 15), Tuple.Create("Zoom 150%", 60, 45), Tuple.Create("Zoom 200%", 80, 60), Tuple.Create("Zoom 100%", 40, 30), Tuple.Create("Zoom 200%", 80, 60), Tuple.Create("Default Zoom", 40, 30) })
            {
                app.Click("View", "Zoom", zoom.Item1);
                Assert.Equal(new Size(zoom.Item2, zoom.Item3), app.Tab.pc.Image.Size);
                Assert.Equal(new Size(zoom.Item2, zoom.Item3), app.Tab.pnl.Size);
            }
        });
    }

    [Fact]
    public void Rotate_TurnsAQuarterClockwise()
    {
        string path = Ui.Picture("rotate");
        Ui.Run(app =>
        {
            app.Open(path);
            Bitmap before = app.Image;
            app.Click("View", "Rotate");
            Bitmap after = app.Image;
            Assert.Equal(new Size(30, 40), after.Size);
            Assert.Equal(new Size(30, 40), app.Tab.pnl.Size);
            Assert.Equal(before.GetPixel(0, 0), after.GetPixel(29, 0));
            Assert.Equal(before.GetPixel(39, 29), after.GetPixel(0, 39));
        });
    }

    [Fact]
    public void ColorChangers_RearrangeTheChannels()
    {
        string path = Ui.Picture("changers");
        Ui.Run(app =>
        {
            app.Open(path);
            Bitmap original = app.Image;
            Color p = original.GetPixel(25, 5);
            Func<Color, int>[] channel = { c => c.A, c => c.R, c => c.G, c => c.B };
            // A R G B = 0 1 2 3: the channels each changer puts in red, green and blue
            int[][] rules = { new[] { 0, 0, 3 }, new[] { 0, 3, 0 }, new[] { 0, 3, 3 }, new[] { 3, 3, 0 }, new[] { 3, 3, 2 }, new[] { 3, 2, 3 }, new[] { 3, 2, 1 }, new[] { 2, 3, 3 }, new[] { 2, 3, 2 }, new[] { 2, 3, 1 }, new[] { 2, 1, 1 }, new[] { 1, 1, 3 } };
            for (int i = 0; i < rules.Length; i++)
            {
                app.Tab.pc.Image = new Bitmap(original);
                app.Click("Transform", "Color Changer", "Color Changer " + (i + 1));
                Assert.Equal(Color.FromArgb(channel[rules[i][0]](p), channel[rules[i][1]](p), channel[rules[i][2]](p)), app.Image.GetPixel(25, 5));
            }
        });
    }

    static void Drag(Control c, params Point[] points)
    {
        MouseEventArgs At(Point p) { return new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0); }
        Invoke(c, "OnMouseDown", At(points[0]));
        foreach (Point p in points)
            Invoke(c, "OnMouseMove", At(p));
        Invoke(c, "OnMouseUp", At(points[points.Length - 1]));
        App.Pump();
    }

    static void Invoke(Control c, string name, MouseEventArgs e)
    {
        typeof(Control).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { e });
    }

    [Fact]
    public void Pencil_DrawsAThinLineInItsColour()
    {
        string path = Ui.Picture("pencil");
        Ui.Run(app =>
        {
            app.Open(path);
            app.AnswerColor(Color.FromArgb(255, 0, 0));
            app.Click("Tools", "Pencil");
            Assert.IsType<pencil>(app.Tab.pc);
            Drag(app.Tab.pc, new Point(5, 10), new Point(35, 10));
            Bitmap after = app.Image;
            Assert.Equal(Color.FromArgb(255, 0, 0), after.GetPixel(20, 10));
            Assert.NotEqual(Color.FromArgb(255, 0, 0), after.GetPixel(20, 12));
            app.AnswerColor(Color.FromArgb(0, 0, 255));
            app.Press("Pencil");
            Drag(app.Tab.pc, new Point(5, 20), new Point(35, 20));
            Assert.Equal(Color.FromArgb(0, 0, 255), app.Image.GetPixel(20, 20));
        });
    }

    [Fact]
    public void BrushAndEraser_DrawWideLines()
    {
        string path = Ui.Picture("brush", 60, 60);
        Ui.Run(app =>
        {
            app.Open(path);
            app.AnswerColor(Color.FromArgb(0, 255, 0));
            app.Click("Tools", "Brush");
            Drag(app.Tab.pc, new Point(5, 15), new Point(55, 15));
            Bitmap after = app.Image;
            Assert.Equal(Color.FromArgb(0, 255, 0), after.GetPixel(30, 9));
            Assert.Equal(Color.FromArgb(0, 255, 0), after.GetPixel(30, 21));
            Assert.NotEqual(Color.FromArgb(0, 255, 0), after.GetPixel(30, 25));
            app.AnswerColor(Color.FromArgb(0, 0, 255));
            app.Press("Brush");
            Drag(app.Tab.pc, new Point(5, 40), new Point(55, 40));
            Assert.Equal(Color.FromArgb(0, 0, 255), app.Image.GetPixel(30, 40));
            app.Click("Tools", "Eraser");
            Drag(app.Tab.pc, new Point(30, 2), new Point(30, 58));
            Assert.Equal(Color.FromArgb(255, 255, 255), app.Image.GetPixel(30, 15));
            app.Press("Eraser");
            Drag(app.Tab.pc, new Point(10, 2), new Point(10, 58));
            Assert.Equal(Color.FromArgb(255, 255, 255), app.Image.GetPixel(10, 40));
        });
    }

    [Fact]
    public void ColorBox_PicksANewColourForTheActiveTool()
    {
        string path = Ui.Picture("colorbox");
        Ui.Run(app =>
        {
            app.Open(path);
            app.AnswerColor(Color.FromArgb(255, 0, 0));
            app.Click("Tools", "Pencil");
            app.AnswerColor(Color.FromArgb(0, 0, 255));
            app.Click("Tools", "Color Box");
            Drag(app.Tab.pc, new Point(5, 10), new Point(35, 10));
            Assert.Equal(Color.FromArgb(0, 0, 255), app.Image.GetPixel(20, 10));
            app.AnswerColor(Color.FromArgb(0, 255, 0));
            app.Press("Color Filler");
            Drag(app.Tab.pc, new Point(5, 20), new Point(35, 20));
            Assert.Equal(Color.FromArgb(0, 255, 0), app.Image.GetPixel(20, 20));
        });
    }

    [Fact]
    public void Cursor_ReturnsToPlainViewWhereEffectsTakeTheWholeImage()
    {
        string path = Ui.Picture("cursor");
        Ui.Run(app =>
        {
            app.Open(path);
            app.Press("Rectangle Selection");
            Assert.Equal("Rectangular Selection", app.Form.Text);
            app.Click("Tools", "Cursor");
            Assert.Equal("Cursor", app.Form.Text);
            Assert.IsType<AutoSizePictureBox>(app.Tab.pc);
            app.Press("Free Form Selection");
            app.Press("Cursor");
            Assert.Equal("Cursor", app.Form.Text);
            app.Click("Effect", "Invert");
            Assert.Equal(Color.FromArgb(55, 105, 255), app.Image.GetPixel(0, 0));
            Assert.Equal(Color.FromArgb(215, 195, 255 - (39 * 37 + 29 * 91) % 256), app.Image.GetPixel(39, 29));
        });
    }

    [Fact]
    public void EffectWithoutImageOrSelection_ShowsNoRegionSelected()
    {
        string path = Ui.Picture("noregion");
        Ui.Run(app =>
        {
            app.Click("Effect", "Gray Scale");
            Assert.True(app.Form.Visible);
            app.Open(path);
            app.Press("Free Form Selection");
            app.Click("Effect", "Gray Scale");
            Assert.Equal(new[] { "No Region Selected" }, app.Messages);
        });
    }

    [Fact]
    public void WebSearch_NamesThePickedImageAndOpensIt()
    {
        Ui.Picture("C:\\hello");
        Ui.Run(app =>
        {
            app.Form.Controls.OfType<TextBox>().Single().Text = "red flowers";
            app.Form.Controls.OfType<Button>().Single(b => b.Text == "Search").PerformClick();
            App.Pump();
            SearchWindow search = Application.OpenForms.OfType<SearchWindow>().Single();
            Assert.Equal(0.7, search.Opacity, 2);
            Assert.Single(Application.OpenForms.OfType<search_form>());
            app.Answer(f =>
            {
                TextInputForm name = f as TextInputForm;
                if (name == null)
                    return false;
                name.InputText.Text = "picked";
                name.ActionButton.PerformClick();
                return true;
            });
            search.Close();
            app.Settle();
            Assert.True(File.Exists(Path.Combine(Ui.Folder, "C:\\picked.bmp")));
            Assert.Equal("C:\\picked.bmp", app.Tab.Text);
            Assert.Equal(new Size(40, 30), app.Tab.pc.Image.Size);
            // A name that is taken: the program says so and asks again
            app.Form.Controls.OfType<Button>().Single(b => b.Text == "Search").PerformClick();
            App.Pump();
            foreach (string taken in new[] { "picked", "picked2" })
                app.Answer(f =>
                {
                    TextInputForm name = f as TextInputForm;
                    if (name == null || taken == "picked2" && app.Messages.Count == 0)
                        return false;
                    name.InputText.Text = taken;
                    name.BeginInvoke((Action)name.ActionButton.PerformClick);
                    return true;
                });
            Application.OpenForms.OfType<SearchWindow>().Single().Close();
            app.Settle();
            Assert.Equal("C:\\picked2.bmp", app.Tab.Text);
            Assert.DoesNotContain("unanswered", app.Messages.Single());
        });
    }

    // The items of the Effect menu that are jobs of their own (and Texture's and Filtering's, jobs of their own too)
    static System.Collections.Generic.IEnumerable<MenuItem> Effects(App app)
    {
        string[] labels = { "Canny Edge Detecter", "Image Warp", "texturer" };
        return Leaves(app.Menu("Effect")).Where(m => !labels.Contains(m.Text) && !MenuPath(m).Contains("Texture") && !MenuPath(m).Contains("Filtering"));
    }

    static string MenuPath(MenuItem item)
    {
        return item.Parent is MenuItem ? MenuPath((MenuItem)item.Parent) + " > " + item.Text : item.Text;
    }

    [Fact]
    public void Effects_OnTheWholeImage()
    {
        string path = Ui.Picture("effects"), large = Ui.Picture("effects_large", 450, 250);
        // The pixel (39, 0) of the picture is (40, 150, 163); (0, 0) is (200, 150, 0)
        var exact = new System.Collections.Generic.Dictionary<string, Color>
        {
            { "Gray Scale", Color.FromArgb(118, 118, 118) },
            { "Invert", Color.FromArgb(215, 105, 92) },
            { "Mirror", Color.FromArgb(200, 150, 0) },
            { "Rotate Channel", Color.FromArgb(163, 40, 150) },
            { "Extract Alpha Channel", Color.FromArgb(255, 255, 255) },
            { "Extract Beta Channel", Color.FromArgb(163, 163, 163) },
            { "Extract Red Channel", Color.FromArgb(40, 40, 40) },
            { "Extract Green Channel", Color.FromArgb(150, 150, 150) },
        };
        // Additive Noise's shift and Addaptive Smoothing's factor are too small to show until a preview's trackbar sets them
        string[] unchanged = { "Additive Noise", "Addaptive Smoothing" };
        // The filter of the selection's preview, as it first opens, is the whole image's: Brightness has no selection mode, Jitter and Salt And Pepper Noise are random
        string[] notLikeSelection = { "Brightness", "Jitter", "Salt And Pepper Noise" };
        Ui.Run(app =>
        {
            app.Open(path);
            Bitmap original = app.Image;
            var whole = new System.Collections.Generic.Dictionary<MenuItem, Bitmap>();
            foreach (MenuItem item in Effects(app))
            {
                app.Tab.pc.Image = new Bitmap(original);
                app.AnswerButton("Done", 50);
                item.PerformClick();
                App.Pump();
                app.ClearAnswers();
                Bitmap after = whole[item] = app.Image;
                Assert.True(unchanged.Contains(item.Text) || Changed(original, after) > 0, item.Text + " left the image as it was");
                if (exact.ContainsKey(item.Text))
                    Assert.True(exact[item.Text] == after.GetPixel(39, 0), item.Text + " gave " + after.GetPixel(39, 0));
            }
            Assert.Equal(41, whole.Count);
            // On a picture larger than its preview, Brightness's Done brightens every pixel of the picture itself
            app.Open(large);
            Bitmap before = app.Image;
            app.AnswerButton("Done", 50);
            app.Click("Effect", "Brightness");
            app.Settle();
            Bitmap brighter = app.Image;
            for (int y = 0; y < 250; y += 7)
                for (int x = 0; x < 450; x += 7)
                    Assert.True(brighter.GetPixel(x, y).B >= before.GetPixel(x, y).B, "Brightness darkened " + x + ", " + y);
            app.Click("File", "close");
            app.Press("Rectangle Selection");
            Drag(app.Tab.pc, new Point(10, 5), new Point(30, 20));
            OnSelection(app, original, whole.Keys.Where(m => !notLikeSelection.Contains(m.Text)), (x, y) => true, (name, i, o) => { }, false, (item, after) =>
            {
                for (int y = 5; y < 20; y++)
                    for (int x = 10; x < 30; x++)
                        Assert.True(whole[item].GetPixel(x, y) == after.GetPixel(x, y), item.Text + " on the whole image is not its selection's filter");
            });
            Assert.Empty(app.Messages);
        });
    }

    // Applies each effect to the selection through its preview window (or, in mode Cursor, to the whole image), and counts the pixels it changed inside and outside
    static void OnSelection(App app, Bitmap original, System.Collections.Generic.IEnumerable<MenuItem> items, Func<int, int, bool> inside, Action<string, int, int> check, bool fillRemaining = false, Action<MenuItem, Bitmap> compare = null)
    {
        foreach (MenuItem item in items)
        {
            app.Tab.pc.Image = new Bitmap(original);
            if (app.Form.Text != "Cursor")
                app.AnswerButton("Done", compare == null ? 80 : (int?)null, fillRemaining);
            item.PerformClick();
            app.Settle();
            Bitmap after = app.Image;
            if (compare != null)
                compare(item, after);
            int changedInside = 0, changedOutside = 0;
            for (int y = 0; y < after.Height; y++)
                for (int x = 0; x < after.Width; x++)
                    if (after.GetPixel(x, y).ToArgb() != original.GetPixel(x, y).ToArgb())
                    {
                        if (inside(x, y))
                            changedInside++;
                        else
                            changedOutside++;
                    }
            check(MenuPath(item), changedInside, changedOutside);
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != app.Form).ToList())
                f.Dispose();
        }
    }

    // Brightness has no selection mode: its dialog always takes the whole image
    static void ChangedOnlyInside(string name, int inside, int outside)
    {
        Assert.True(inside > 0, name + " left the selection as it was");
        Assert.True(outside == 0 || name == "Effect > Brightness", name + " changed " + outside + " pixels outside the selection");
    }

    [Fact]
    public void Effects_OnARectangularSelection()
    {
        string path = Ui.Picture("rectangle"), large = Ui.Picture("rectangle_large", 450, 250);
        Ui.Run(app =>
        {
            app.Open(path);
            Bitmap original = app.Image;
            app.Press("Rectangle Selection");
            Assert.Equal("Rectangular Selection", app.Form.Text);
            Drag(app.Tab.pc, new Point(10, 5), new Point(20, 12), new Point(30, 20));
            Bitmap shown = new Bitmap(40, 30);
            app.Tab.pc.DrawToBitmap(shown, new Rectangle(0, 0, 40, 30));
            Assert.Equal(Color.FromArgb(255, 255, 255), shown.GetPixel(11, 5));
            Func<int, int, bool> inside = (x, y) => x >= 10 && x < 30 && y >= 5 && y < 20;
            OnSelection(app, original, Effects(app), inside, ChangedOnlyInside);
            OnSelection(app, original, new[] { app.Menu("Effect", "Invert") }, inside, (name, i, o) =>
            {
                Assert.Equal(0, i);
                Assert.Equal(1200 - 300, o);
            }, true);
            // Additive Noise's trackbar gives a range of shifts, not one
            app.Tab.pc.Image = new Bitmap(original);
            app.AnswerButton("Done", 80);
            app.Click("Effect", "Noise", "Additive Noise");
            app.Settle();
            Bitmap noisy = app.Image;
            Assert.True(Enumerable.Range(10, 20).Select(x => noisy.GetPixel(x, 10).G - original.GetPixel(x, 10).G).Distinct().Count() > 1);
            // Dragged past the picture's corner: the selection ends at its edges
            Drag(app.Tab.pc, new Point(10, 5), new Point(50, 40));
            OnSelection(app, original, new[] { app.Menu("Effect", "Invert") }, (x, y) => x >= 10 && y >= 5, ChangedOnlyInside);
            // On a picture larger than the preview, Done puts the whole filtered picture into the tab
            app.Open(large);
            Bitmap big = app.Image;
            app.Press("Rectangle Selection");
            Drag(app.Tab.pc, new Point(10, 5), new Point(300, 200));
            app.AnswerButton("Done");
            app.Click("Effect", "Invert");
            app.Settle();
            Assert.Equal(new Size(450, 250), app.Image.Size);
            Color p = big.GetPixel(299, 199);
            Assert.Equal(Color.FromArgb(255 - p.R, 255 - p.G, 255 - p.B), app.Image.GetPixel(299, 199));
            Assert.Empty(app.Messages);
        });
    }

    [Fact]
    public void Effects_OnAFreeFormSelection()
    {
        string path = Ui.Picture("freeform");
        Ui.Run(app =>
        {
            app.Open(path);
            Bitmap original = app.Image;
            app.Press("Free Form Selection");
            Assert.Equal("Free Form Selection", app.Form.Text);
            Drag(app.Tab.pc, new Point(10, 5), new Point(30, 5), new Point(30, 20), new Point(10, 20), new Point(10, 5));
            OnSelection(app, original, Effects(app), (x, y) => x >= 9 && x <= 31 && y >= 4 && y <= 21, ChangedOnlyInside);
            // A low trackbar value still corrects the saturation
            app.Tab.pc.Image = new Bitmap(original);
            app.AnswerButton("Done", 5);
            app.Click("Effect", "Saturation Correction");
            app.Settle();
            Assert.NotEqual(original.GetPixel(20, 12), app.Image.GetPixel(20, 12));
            Assert.Empty(app.Messages);
        });
    }

    [Fact]
    public void Textures_InTheThreeModes()
    {
        string path = Ui.Picture("textures", 80, 60);
        Ui.Run(app =>
        {
            app.Open(path);
            Bitmap original = app.Image;
            MenuItem[] items = Leaves(app.Menu("Effect", "Texture")).ToArray();
            Assert.Equal(5 * 21, items.Length);
            OnSelection(app, original, items, (x, y) => true, ChangedOnlyInside);
            app.Press("Rectangle Selection");
            // Apart from the free-form outline below, so that a rectangle left over from this mode would show there
            Drag(app.Tab.pc, new Point(2, 43), new Point(40, 50), new Point(78, 59));
            OnSelection(app, original, items, (x, y) => x >= 2 && x < 78 && y >= 43 && y < 59, ChangedOnlyInside);
            app.Press("Free Form Selection");
            Drag(app.Tab.pc, new Point(20, 10), new Point(60, 10), new Point(60, 40), new Point(20, 40), new Point(20, 10));
            OnSelection(app, original, items, (x, y) => x >= 19 && x <= 61 && y >= 9 && y <= 41, ChangedOnlyInside);
            // On gray these change the image, where a hue change would leave it as it is
            app.Press("Cursor");
            Bitmap gray = new Bitmap(80, 60);
            using (Graphics g = Graphics.FromImage(gray))
                g.Clear(Color.FromArgb(128, 128, 128));
            OnSelection(app, gray, new[] { app.Menu("Effect", "Texture", "Cloud Based Texture", "Color Remapping"), app.Menu("Effect", "Texture", "Cloud Based Texture", "Convolution"), app.Menu("Effect", "Texture", "Marble Based Texture", "Convolution") }, (x, y) => true, ChangedOnlyInside);
            Assert.Empty(app.Messages);
        });
    }

    [Fact]
    public void Filtering_ChannelColorAndBottomHat()
    {
        string path = Ui.Picture("filtering");
        Ui.Run(app =>
        {
            app.Open(path);
            Bitmap original = app.Image;
            // The red range ends at 102: (200, 150, 0) is out of it, (40, 150, 163) in
            app.AnswerButton("Done", 40);
            app.Click("Effect", "Filtering", "Channel Filtering");
            app.Settle();
            Assert.Equal(Color.FromArgb(0, 150, 0), app.Image.GetPixel(0, 0));
            Assert.Equal(Color.FromArgb(40, 150, 163), app.Image.GetPixel(39, 0));
            app.Tab.pc.Image = new Bitmap(original);
            app.AnswerButton("Done", 40);
            app.Click("Effect", "Filtering", "Color Filtering");
            app.Settle();
            Assert.Equal(Color.FromArgb(0, 0, 0), app.Image.GetPixel(0, 0));
            Assert.Equal(Color.FromArgb(40, 150, 163), app.Image.GetPixel(39, 0));
            app.Tab.pc.Image = new Bitmap(original);
            app.Click("Effect", "Filtering", "Bottom Hat Filtering");
            Assert.True(Changed(original, app.Image) > 0);
            Assert.Empty(app.Messages);
        });
    }

    static System.Collections.Generic.IEnumerable<MenuItem> Leaves(MenuItem menu)
    {
        foreach (MenuItem item in menu.MenuItems)
            if (item.MenuItems.Count == 0)
                yield return item;
            else
                foreach (MenuItem leaf in Leaves(item))
                    yield return leaf;
    }

    static int Changed(Bitmap a, Bitmap b)
    {
        if (a.Size != b.Size)
            return -1;
        int n = 0;
        for (int y = 0; y < a.Height; y++)
            for (int x = 0; x < a.Width; x++)
                if (a.GetPixel(x, y).ToArgb() != b.GetPixel(x, y).ToArgb())
                    n++;
        return n;
    }
}
