/*
 * Adds skeletonization, bottom-hat, blur, Gaussian blur, channel filtering and color filtering to
 * the editor's main form, each built on an AForge.NET filter. The first four read the form's Text
 * to choose their input: a rectangular selection, a free-form selection, or the whole picture for
 * the "Cursor" tool. For either selection, the handlers combine the filtered part with the image
 * through helpers and show a shrunk copy in a preview window. That window's checkbox, and for
 * Gaussian blur its slider, rebuild the preview. Its button copies the image held in the preview
 * picture's Tag onto the selected tab. Channel and color filtering open a modal dialog with three
 * 0–255 sliders that re-filter a preview, which the Done button scales back onto the tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Imaging;
using AForge.Imaging.Filters;

partial class simple_edit : Form
{
    /// <summary>
    /// Runs skeletonization on whatever the current tool selects. Any exception from the steps
    /// below, not only a missing selection, is caught and reported with the same message box. If
    /// the form's Text matches none of the three titles, the handler does nothing.
    /// </summary>
    private void simple_skltn_Click(Object who, EventArgs e)
    {
        try
        {
            // Rectangular case: only the selected rectangle is filtered. output then receives the
            // tab's full image and the filtered piece, in that order. The combined bitmap is
            // converted to 24bpp again before its shrunk copy goes to the preview.
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                // Invalidate only requests a repaint of the tab's picture box; it does not change
                // the image.
                tabpage.pc.Invalidate();
                System.Drawing.Image picimage = tabpage.pc.Image;
                System.Drawing.Image image;
                image = rct_selection.selected_image();
                // Each click creates a new preview form and stores it in the shared previewForm
                // field. The checkbox and button handlers read that field, so they act on the most
                // recently opened preview.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // These handlers are attached to this instance only. The checkbox switches between
                // the two branches of simple_skltn_rect_CheckedChanged, and the button commits the
                // result.
                previewForm.checkbox1.CheckedChanged += new EventHandler(simple_skltn_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(simple_skltn_btn_Click);
                System.Drawing.Image bmp = image;
                Bitmap b = reform_24bppRgb(bmp);

                SimpleSkeletonization ss = new SimpleSkeletonization();
                Bitmap skeleton = ss.Apply(b);
                Bitmap output_img = output(tabpage.pc.Image, skeleton);
                System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
                previewForm.picture1.Image = pic_size_small(imgoutput);
                // Show is modeless, so the main form stays usable while the preview is open. The
                // handlers look up the selected tab when they fire, not when the preview was
                // opened.
                previewForm.Show();

            }
            // Free-form case: the filter runs over the whole tab image first. The selected area is
            // then cut from the filtered result using the stored selection points and a
            // transparent fill. output_free gets the unfiltered image first and that cut-out
            // second.
            if (this.Text == "Free Form Selection")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                System.Drawing.Image pimage = tabpage.pc.Image;
                Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(simple_skltn_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(simple_skltn_btn_Click);
                // This 24bpp copy is both the filter's source and the unfiltered base passed to
                // output_free.
                Bitmap bm = reform_24bppRgb(tabpage.pc.Image);
                SimpleSkeletonization ss = new SimpleSkeletonization();
                Bitmap skeleton = ss.Apply(reform_24bppRgb(bm));
                Bitmap sr = free_selection.GetSelectedAreaImage(skeleton, Color.Transparent, free_selection.points);
                Bitmap op = output_free(bm, sr);
                previewForm.picture1.Image = pic_size_small(op);
                previewForm.Show();
            }
            // Cursor case: there is no preview, and the filtered whole image replaces the tab
            // image at once.
            if (this.Text == "Cursor")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                Bitmap bmpo = reform_24bppRgb(tabpage.pc.Image);
                SimpleSkeletonization ss = new SimpleSkeletonization();
                // Apply returns a new bitmap, so the picture box is given a fresh image rather
                // than having its old one changed in place. Each click works on the current
                // picture, so repeated clicks compound.
                tabpage.pc.Image = ss.Apply(bmpo);
            }
        }
        catch (Exception )
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Rebuilds the free-form preview when its checkbox flips. Unchecked repeats the result of the
    /// initial click. Checked swaps the roles, passing the filtered whole image to output_free
    /// first and the unfiltered selected area second.
    /// </summary>
    private void simple_skltn_free_CheckedChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            tabpage.pc.Invalidate();
            Bitmap bmpo = reform_24bppRgb(tabpage.pc.Image);
            SimpleSkeletonization ss = new SimpleSkeletonization();
            Bitmap skeleton = ss.Apply(reform_24bppRgb(bmpo));
            Bitmap sr = free_selection.GetSelectedAreaImage(skeleton, Color.Transparent, free_selection.points);
            Bitmap op = output_free(bmpo, sr);
            previewForm.picture1.Image = pic_size_small(op);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            tabpage.pc.Invalidate();
            // This unfiltered area is cut from free_selection.Image, not from the tab's current
            // image.
            Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            SimpleSkeletonization ss = new SimpleSkeletonization();
            Bitmap skeleton = ss.Apply(reform_24bppRgb(tabpage.pc.Image));

            Bitmap op = output_free(skeleton, img);
            previewForm.picture1.Image = pic_size_small(op);
        }
    }

    /// <summary>
    /// Rebuilds the rectangular preview on a checkbox change. Unchecked filters the bitmap from
    /// rect_checkchange and passes the tab image to output first. Checked filters the freshly
    /// selected rectangle and reverses the argument order, filtered piece first and tab image
    /// second.
    /// </summary>
    private void simple_skltn_rect_CheckedChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            // rect_checkchange supplies the input here. The checked branch and the click handler
            // use rct_selection.selected_image() instead.
            Bitmap sb = rect_checkchange();
            SimpleSkeletonization ss = new SimpleSkeletonization();
            Bitmap tb = ss.Apply(sb);
            Bitmap output_img = output(tabpage.pc.Image, tb);
            System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
            previewForm.picture1.Image = pic_size_small(imgoutput);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            System.Drawing.Image pimage = tabpage.pc.Image;
            System.Drawing.Image image;
            image = rct_selection.selected_image();
            System.Drawing.Image bmpo = image;
            Bitmap b = reform_24bppRgb(bmpo);
            SimpleSkeletonization ss = new SimpleSkeletonization();
            Bitmap skeleton = ss.Apply(b);
            Bitmap output_img = output(skeleton, tabpage.pc.Image);
            System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
            previewForm.picture1.Image = pic_size_small(imgoutput);
        }
    }
    /// <summary>
    /// Commits the preview. The tab receives the Image stored in the preview picture's Tag, not the
    /// shrunk image on display. The cast throws if Tag holds another type, and a null Tag leaves
    /// the tab with no image.
    /// </summary>
    private void simple_skltn_btn_Click(Object who, EventArgs e)
    {
        ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
        tabpage.pc.Image = (Image)previewForm.picture1.Image.Tag;
        // Closing ends this preview; the next click builds a new PreviewForm with its own
        // handlers.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();

    }

    /// <summary>
    /// Opens a modal dialog for per-channel filtering. The preview starts with p_resize()'s image
    /// unchanged, because the sliders start at 255 and no filter runs until one moves.
    /// </summary>
    private void channel_filtering_Click(Object who, EventArgs e)
    {
        // The dialog and its controls are held in fields because the slider and Done handlers
        // reach them from other methods.
        frm_channel_filtering = new Form();
        // The 500×300 dialog keeps the sliders and button on the left and puts the 300×200 preview
        // from x 250.
        frm_channel_filtering.Size = new Size(500, 300);

        pic2_channel_filtering = new PictureBox();
        pic2_channel_filtering.Size = new Size(300, 200);
        pic2_channel_filtering.Location = new Point(250, 10);
        pic2_channel_filtering.BackColor = Color.Gray;
        pic2_channel_filtering.Image = p_resize();
        pic2_channel_filtering.Parent = frm_channel_filtering;

        //Upper Ends Of The Red, Green And Blue Ranges
        tb1_channel_filtering = filtering_trackbar(frm_channel_filtering, 10, tb_channel_filtering_ValueChanged);
        tb2_channel_filtering = filtering_trackbar(frm_channel_filtering, 60, tb_channel_filtering_ValueChanged);
        tb3_channel_filtering = filtering_trackbar(frm_channel_filtering, 110, tb_channel_filtering_ValueChanged);

        btn_scnd_frm_done_channel_filtering = new Button();
        btn_scnd_frm_done_channel_filtering.Location = new Point(10, 170);
        btn_scnd_frm_done_channel_filtering.Text = "Done";
        btn_scnd_frm_done_channel_filtering.Click += new EventHandler(btn_scnd_frm_done_channel_filtering_Click);
        btn_scnd_frm_done_channel_filtering.Parent = frm_channel_filtering;

        // ShowDialog blocks this handler until the dialog closes, which the Done button does after
        // writing the result.
        frm_channel_filtering.ShowDialog();
    }

    /// <summary>
    /// Re-filters the preview on any slider move. Each slider value v gives its channel the range
    /// 0..v. With red at 128, a red value of 200 lies outside its range while 100 lies inside.
    /// ChannelFiltering judges each channel on its own.
    /// </summary>
    private void tb_channel_filtering_ValueChanged(object who, EventArgs e)
    {
        // The ranges are kept in fields, so the last values chosen remain after the dialog closes.
        channelRangeFirst = new AForge.IntRange(0, tb1_channel_filtering.Value);
        channelRangeSecond = new AForge.IntRange(0, tb2_channel_filtering.Value);
        channelRangeThird = new AForge.IntRange(0, tb3_channel_filtering.Value);
        ChannelFiltering filter = new ChannelFiltering(channelRangeFirst, channelRangeSecond, channelRangeThird);
        // The filter starts from a fresh p_resize() result converted to 24bpp, never from the
        // current preview. Moving a slider back therefore undoes its effect instead of compounding
        // it.
        pic2_channel_filtering.Image = filter.Apply(reform_24bppRgb(p_resize()));
    }

    /// <summary>
    /// Applies the filtered preview to the selected tab. new Bitmap(image, size) redraws the
    /// preview at the tab image's size, so a 300×200 preview would be stretched to, say, 1200×800,
    /// and detail absent from the preview cannot return. If no slider moved, the unfiltered
    /// p_resize() image is the one scaled and applied.
    /// </summary>
    private void btn_scnd_frm_done_channel_filtering_Click(object who, EventArgs e)
    {
        ImageTab pic_view = (ImageTab)tab_control.SelectedTab;
        pic_view.pc.Image = new Bitmap(pic2_channel_filtering.Image, pic_view.pc.Image.Size);
        frm_channel_filtering.Close();
    }

    /// <summary>
    /// Same dialog layout and flow as channel filtering, but driven by ColorFiltering, which judges
    /// each pixel by all three channels together.
    /// </summary>
    private void color_filtering_Click(Object who, EventArgs e)
    {
        frm_color_filtering = new Form();
        frm_color_filtering.Size = new Size(500, 300);

        pic2_color_filtering = new PictureBox();
        pic2_color_filtering.Size = new Size(300, 200);
        pic2_color_filtering.Location = new Point(250, 10);
        pic2_color_filtering.BackColor = Color.Gray;
        pic2_color_filtering.Image = p_resize();
        pic2_color_filtering.Parent = frm_color_filtering;

        //Upper Ends Of The Red, Green And Blue Ranges
        tb1_color_filtering = filtering_trackbar(frm_color_filtering, 10, tb_color_filtering_ValueChanged);
        tb2_color_filtering = filtering_trackbar(frm_color_filtering, 60, tb_color_filtering_ValueChanged);
        tb3_color_filtering = filtering_trackbar(frm_color_filtering, 110, tb_color_filtering_ValueChanged);

        btn_scnd_frm_done_color_filtering = new Button();
        btn_scnd_frm_done_color_filtering.Location = new Point(10, 170);
        btn_scnd_frm_done_color_filtering.Text = "Done";
        btn_scnd_frm_done_color_filtering.Click += new EventHandler(btn_scnd_frm_done_color_filtering_Click);
        btn_scnd_frm_done_color_filtering.Parent = frm_color_filtering;

        frm_color_filtering.ShowDialog();
    }

    /// <summary>
    /// Each slider move builds a new ColorFiltering with the range 0..value for each channel. A
    /// pixel counts as inside only when red, green and blue all lie in their ranges. With sliders
    /// at 255, 255 and 50, a pixel with blue 80 is outside even though its red and green pass. The
    /// filter again runs on a fresh p_resize() copy.
    /// </summary>
    private void tb_color_filtering_ValueChanged(object who, EventArgs e)
    {
        ColorFiltering filter = new ColorFiltering(new AForge.IntRange(0, tb1_color_filtering.Value), new AForge.IntRange(0, tb2_color_filtering.Value), new AForge.IntRange(0, tb3_color_filtering.Value));
        pic2_color_filtering.Image = filter.Apply(reform_24bppRgb(p_resize()));
    }

    /// <summary>
    /// Scales the filtered preview to the tab image's size and applies it, then closes the dialog
    /// so that color_filtering_Click returns from ShowDialog.
    /// </summary>
    private void btn_scnd_frm_done_color_filtering_Click(object who, EventArgs e)
    {
        ImageTab pic_view = (ImageTab)tab_control.SelectedTab;
        pic_view.pc.Image = new Bitmap(pic2_color_filtering.Image, pic_view.pc.Image.Size);
        frm_color_filtering.Close();
    }

    /// <summary>
    /// Builds one 0–255 slider on frm at x 10 and the given y. Value is set to 255 before the
    /// handler is attached, so creating the slider fires no ValueChanged and nothing is filtered
    /// until the user moves it.
    /// </summary>
    private TrackBar filtering_trackbar(Form frm, int y, EventHandler changed)
    {
        TrackBar tb = new TrackBar();
        tb.Location = new Point(10, y);
        tb.Maximum = 255;
        tb.Value = 255;
        tb.ValueChanged += changed;
        tb.Parent = frm;
        return tb;
    }
    //bottom hat filtering

    private void bottom_hat_filtering_Click(Object who, EventArgs e)
    {
        // Bottom-hat version of the flow in simple_skltn_Click: the same title dispatch and
        // preview wiring, with any exception showing the same message.
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                System.Drawing.Image picimage = tabpage.pc.Image;
                System.Drawing.Image image;
                image = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(bottom_hat_filtering_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(bottom_hat_filtering_btn_Click);

                System.Drawing.Image bmp = image;
                Bitmap b = reform_24bppRgb(bmp);

                BottomHat bh = new BottomHat();
                Bitmap filtered = bh.Apply(b);

                // The tab image goes first and the filtered rectangle second, matching the
                // unchecked branch of bottom_hat_filtering_rect_CheckedChanged.
                Bitmap output_img = output(tabpage.pc.Image, filtered);
                System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
                previewForm.picture1.Image = pic_size_small(imgoutput);
                previewForm.Show();

            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                System.Drawing.Image pimage = tabpage.pc.Image;
                Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(bottom_hat_filtering_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(bottom_hat_filtering_btn_Click);
                Bitmap bm = reform_24bppRgb(tabpage.pc.Image);
                BottomHat bh = new BottomHat();
                // Within this block the local named output hides the output method, so the method
                // cannot be called by that name here; output_free is unaffected.
                Bitmap output = bh.Apply(reform_24bppRgb(bm));
                Bitmap sr = free_selection.GetSelectedAreaImage(output, Color.Transparent, free_selection.points);
                Bitmap op = output_free(bm, sr);
                previewForm.picture1.Image = pic_size_small(op);
                previewForm.Show();
            }

            // Cursor tool: the bottom-hat result replaces the whole tab image directly, and each
            // click works on the previous result.
            if (this.Text == "Cursor")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                Bitmap bmpo = reform_24bppRgb(tabpage.pc.Image);
                BottomHat bh = new BottomHat();
                tabpage.pc.Image = bh.Apply(bmpo);
            }

        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Same two branches as simple_skltn_free_CheckedChanged, with BottomHat as the filter. Checked
    /// passes the filtered whole image first and the unfiltered area second.
    /// </summary>
    private void bottom_hat_filtering_free_CheckedChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            tabpage.pc.Invalidate();
            Bitmap bmpo = reform_24bppRgb(tabpage.pc.Image);
            BottomHat bh = new BottomHat();
            Bitmap output = bh.Apply(reform_24bppRgb(bmpo));
            Bitmap sr = free_selection.GetSelectedAreaImage(output, Color.Transparent, free_selection.points);
            Bitmap op = output_free(bmpo, sr);
            previewForm.picture1.Image = pic_size_small(op);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            tabpage.pc.Invalidate();
            Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            BottomHat bh = new BottomHat();
            Bitmap output = bh.Apply(reform_24bppRgb(tabpage.pc.Image));

            Bitmap op = output_free(output, img);
            previewForm.picture1.Image = pic_size_small(op);
        }
    }

    /// <summary>
    /// Mirrors simple_skltn_rect_CheckedChanged with BottomHat: unchecked uses rect_checkchange
    /// with the tab image first, and checked uses the selected rectangle with the filtered piece
    /// first.
    /// </summary>
    private void bottom_hat_filtering_rect_CheckedChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            Bitmap sb = rect_checkchange();
            BottomHat bh = new BottomHat();
            Bitmap filtered = bh.Apply(sb);
            Bitmap output_img = output_img = output(tabpage.pc.Image, filtered);
            System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
            previewForm.picture1.Image = pic_size_small(imgoutput);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            System.Drawing.Image pimage = tabpage.pc.Image;
            System.Drawing.Image image;
            image = rct_selection.selected_image();
            System.Drawing.Image bmpo = image;
            Bitmap b = reform_24bppRgb(bmpo);
            BottomHat bh = new BottomHat();
            Bitmap filtered = bh.Apply(b);
            Bitmap output_img = output(filtered, tabpage.pc.Image);
            System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
            previewForm.picture1.Image = pic_size_small(imgoutput);
        }
    }

    /// <summary>
    /// Commits the bottom-hat preview from the preview picture's Tag, as simple_skltn_btn_Click
    /// does, and closes the preview.
    /// </summary>
    private void bottom_hat_filtering_btn_Click(Object who, EventArgs e)
    {
        ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
        tabpage.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();

    }

    // blur filter
    private void blur_Click(Object who, EventArgs e)
    {
        // Blur follows the same flow. Blur takes no arguments here, so there is no strength to
        // choose, unlike the Gaussian handlers below.
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                System.Drawing.Image picimage = tabpage.pc.Image;
                System.Drawing.Image image;
                image = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(blur_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(blur_btn_Click);

                System.Drawing.Image bmp = image;
                Bitmap b = reform_24bppRgb(bmp);

                Blur bh = new Blur();
                Bitmap filtered = bh.Apply(b);

                Bitmap output_img = output(tabpage.pc.Image, filtered);
                System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
                previewForm.picture1.Image = pic_size_small(imgoutput);
                previewForm.Show();

            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                System.Drawing.Image pimage = tabpage.pc.Image;
                Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(blur_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(blur_btn_Click);
                Bitmap bm = reform_24bppRgb(tabpage.pc.Image);
                Blur bh = new Blur();
                Bitmap output = bh.Apply(reform_24bppRgb(bm));
                Bitmap sr = free_selection.GetSelectedAreaImage(output, Color.Transparent, free_selection.points);
                Bitmap op = output_free(bm, sr);
                previewForm.picture1.Image = pic_size_small(op);
                previewForm.Show();
            }
            // Cursor tool: each click blurs the current whole image again, so repeated clicks blur
            // further.
            if (this.Text == "Cursor")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                Bitmap bmpo = reform_24bppRgb(tabpage.pc.Image);
                Blur bh = new Blur();
                tabpage.pc.Image = bh.Apply(bmpo);
            }
        }
        catch (Exception )
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form blur preview: unchecked filters the whole image and cuts the selected area from
    /// the result. Checked pairs the blurred whole image with the unblurred selected area.
    /// </summary>
    private void blur_free_CheckedChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            tabpage.pc.Invalidate();
            Bitmap bmpo = reform_24bppRgb(tabpage.pc.Image);
            Blur bh = new Blur();
            Bitmap output = bh.Apply(reform_24bppRgb(bmpo));
            Bitmap sr = free_selection.GetSelectedAreaImage(output, Color.Transparent, free_selection.points);
            Bitmap op = output_free(bmpo, sr);
            previewForm.picture1.Image = pic_size_small(op);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            tabpage.pc.Invalidate();
            Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Blur bh = new Blur();
            Bitmap output = bh.Apply(reform_24bppRgb(tabpage.pc.Image));

            Bitmap op = output_free(output, img);
            previewForm.picture1.Image = pic_size_small(op);
        }
    }

    /// <summary>
    /// Rectangular blur preview, with the same argument order per checkbox state as the other rect
    /// handlers.
    /// </summary>
    private void blur_rect_CheckedChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            Bitmap sb = rect_checkchange();
            Blur bh = new Blur();
            Bitmap filtered = bh.Apply(sb);
            Bitmap output_img = output_img = output(tabpage.pc.Image, filtered);
            System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
            previewForm.picture1.Image = pic_size_small(imgoutput);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            System.Drawing.Image pimage = tabpage.pc.Image;
            System.Drawing.Image image;
            image = rct_selection.selected_image();
            System.Drawing.Image bmpo = image;
            Bitmap b = reform_24bppRgb(bmpo);
            Blur bh = new Blur();
            Bitmap filtered = bh.Apply(b);
            Bitmap output_img = output(filtered, tabpage.pc.Image);
            System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
            previewForm.picture1.Image = pic_size_small(imgoutput);
        }
    }

    /// <summary>
    /// Commits the blurred image from the preview picture's Tag and closes the preview form.
    /// </summary>
    private void blur_btn_Click(Object who, EventArgs e)
    {
        ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
        tabpage.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();

    }

    // blur filter end
    //gausian_blur filter

    private void gausian_blur_Click(Object who, EventArgs e)
    {
        // Gaussian blur adds a strength slider. The first preview uses sigma 0.1 and size 1, and
        // the dialog is modal, so this handler waits in ShowDialog until the dialog closes.
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                System.Drawing.Image picimage = tabpage.pc.Image;
                System.Drawing.Image image;
                image = rct_selection.selected_image();
                // SelectionOptionsForm replaces PreviewForm here and is kept in previewDialog; the
                // checkbox and trackbar handlers below read that field.
                previewDialog = new SelectionOptionsForm(100, 1);
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += new EventHandler(gausian_blur_rect_CheckedChanged);
                previewDialog.button.Click += new EventHandler(gausian_blur_btn_Click);
                // Slider moves and checkbox flips both rebuild the preview. Each handler pair has
                // the same body, so every rebuild reads the current state of both controls.
                previewDialog.trackbar.ValueChanged += new EventHandler(gausian_blur_rect_ValueChanged);

                System.Drawing.Image bmp = image;
                Bitmap b = reform_24bppRgb(bmp);

                GaussianBlur gb = new GaussianBlur(0.1, 1);
                Bitmap filtered = gb.Apply(b);

                Bitmap output_img = output(tabpage.pc.Image, filtered);
                System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
                previewDialog.picture.Image = pic_size_small(imgoutput);
                previewDialog.ShowDialog();

            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                System.Drawing.Image pimage = tabpage.pc.Image;
                Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewDialog = new SelectionOptionsForm(100, 1);
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += new EventHandler(gausian_blur_free_CheckedChanged);
                previewDialog.button.Click += new EventHandler(gausian_blur_btn_Click);
                previewDialog.trackbar.ValueChanged += new EventHandler(gausian_blur_free_ValueChanged);
                Bitmap bm = reform_24bppRgb(tabpage.pc.Image);
                GaussianBlur gb = new GaussianBlur(0.1, 1);
                Bitmap output = gb.Apply(reform_24bppRgb(bm));
                Bitmap sr = free_selection.GetSelectedAreaImage(output, Color.Transparent, free_selection.points);
                Bitmap op = output_free(bm, sr);
                previewDialog.picture.Image = pic_size_small(op);
                previewDialog.ShowDialog();
            }
            // Cursor tool has no dialog; it blurs the whole image with the fixed sigma 0.1 and
            // size 1.
            if (this.Text == "Cursor")
            {
                ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
                tabpage.pc.Invalidate();
                Bitmap bmpo = reform_24bppRgb(tabpage.pc.Image);
                GaussianBlur gaussian = new GaussianBlur(0.1, 1);
                tabpage.pc.Image = gaussian.Apply(bmpo);
            }
        }
        catch (Exception )
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Rebuilds the free-form Gaussian preview from the slider. A value v gives sigma v/10 and size
    /// (int)(v/10). v = 25 gives sigma 2.5 and size 2, v = 7 gives sigma 0.7 and size 0, so the
    /// size changes only every ten steps.
    /// </summary>
    private void gausian_blur_free_ValueChanged(Object who, EventArgs e)
    {

        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {

            double radius = System.Convert.ToDouble(previewDialog.trackbar.Value);
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            tabpage.pc.Invalidate();
            Bitmap bmpo = reform_24bppRgb(tabpage.pc.Image);

            GaussianBlur gb = new GaussianBlur((radius / 10), (int)(radius / 10));

            Bitmap output = gb.Apply(reform_24bppRgb(bmpo));
            Bitmap sr = free_selection.GetSelectedAreaImage(output, Color.Transparent, free_selection.points);
            Bitmap op = output_free(bmpo, sr);

            previewDialog.picture.Image = pic_size_small(op);
        }
        // Checked: the blurred whole image goes to output_free first and the unblurred selected
        // area second, the reverse of the unchecked order.
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {

            double radius = System.Convert.ToDouble(previewDialog.trackbar.Value);
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            tabpage.pc.Invalidate();
            Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            GaussianBlur gb = new GaussianBlur((radius / 10), (int)(radius / 10));

            Bitmap output = gb.Apply(reform_24bppRgb(tabpage.pc.Image));
            Bitmap op = output_free(output, img);

            previewDialog.picture.Image = pic_size_small(op);
        }

    }

    /// <summary>
    /// Same body as gausian_blur_free_ValueChanged, so toggling the checkbox rebuilds the preview
    /// with the current slider value.
    /// </summary>
    private void gausian_blur_free_CheckedChanged(Object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {

            double radius = System.Convert.ToDouble(previewDialog.trackbar.Value);
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            tabpage.pc.Invalidate();
            Bitmap bmpo = reform_24bppRgb(tabpage.pc.Image);

            GaussianBlur gb = new GaussianBlur((radius / 10), (int)(radius / 10));

            Bitmap output = gb.Apply(reform_24bppRgb(bmpo));
            Bitmap sr = free_selection.GetSelectedAreaImage(output, Color.Transparent, free_selection.points);
            Bitmap op = output_free(bmpo, sr);

            previewDialog.picture.Image = pic_size_small(op);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {

            double radius = System.Convert.ToDouble(previewDialog.trackbar.Value);
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            tabpage.pc.Invalidate();
            Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            GaussianBlur gb = new GaussianBlur((radius / 10), (int)(radius / 10));

            Bitmap output = gb.Apply(reform_24bppRgb(tabpage.pc.Image));
            Bitmap op = output_free(output, img);

            previewDialog.picture.Image = pic_size_small(op);
        }

    }

    /// <summary>
    /// Rectangular counterpart. Unchecked blurs the rect_checkchange bitmap and passes the tab
    /// image to output first. Checked blurs the selected rectangle and passes it first. Sigma and
    /// size come from the slider as in the free-form handler.
    /// </summary>
    private void gausian_blur_rect_ValueChanged(Object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {

            double radius = System.Convert.ToDouble(previewDialog.trackbar.Value);
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            Bitmap sb = rect_checkchange();

            GaussianBlur gb = new GaussianBlur((radius / 10), (int)(radius / 10));

            Bitmap filtered = gb.Apply(sb);
            Bitmap output_img = output_img = output(tabpage.pc.Image, filtered);
            System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
            previewDialog.picture.Image = pic_size_small(imgoutput);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            double radius = System.Convert.ToDouble(previewDialog.trackbar.Value);
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            System.Drawing.Image pimage = tabpage.pc.Image;
            System.Drawing.Image image;
            image = rct_selection.selected_image();
            System.Drawing.Image bmpo = image;
            Bitmap b = reform_24bppRgb(bmpo);
            GaussianBlur gb = new GaussianBlur((radius / 10), (int)(radius / 10));

            Bitmap filtered = gb.Apply(b);
            Bitmap output_img = output(filtered, tabpage.pc.Image);
            System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
            previewDialog.picture.Image = pic_size_small(imgoutput);
        }
    }

    /// <summary>
    /// Same body as gausian_blur_rect_ValueChanged, so toggling the checkbox reuses the current
    /// slider value.
    /// </summary>
    private void gausian_blur_rect_CheckedChanged(Object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {

            double radius = System.Convert.ToDouble(previewDialog.trackbar.Value);
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            Bitmap sb = rect_checkchange();

            GaussianBlur gb = new GaussianBlur((radius / 10), (int)(radius / 10));

            Bitmap filtered = gb.Apply(sb);
            Bitmap output_img = output_img = output(tabpage.pc.Image, filtered);
            System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
            previewDialog.picture.Image = pic_size_small(imgoutput);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            double radius = System.Convert.ToDouble(previewDialog.trackbar.Value);
            ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
            System.Drawing.Image pimage = tabpage.pc.Image;
            System.Drawing.Image image;
            image = rct_selection.selected_image();
            System.Drawing.Image bmpo = image;
            Bitmap b = reform_24bppRgb(bmpo);
            GaussianBlur gb = new GaussianBlur((radius / 10), (int)(radius / 10));

            Bitmap filtered = gb.Apply(b);
            Bitmap output_img = output(filtered, tabpage.pc.Image);
            System.Drawing.Image imgoutput = reform_24bppRgb(output_img);
            previewDialog.picture.Image = pic_size_small(imgoutput);
        }
    }

    /// <summary>
    /// Commits the image held in the preview picture's Tag and closes the dialog, which lets
    /// ShowDialog in gausian_blur_Click return.
    /// </summary>
    private void gausian_blur_btn_Click(Object who, EventArgs e)
    {
        ImageTab tabpage = (ImageTab)tab_control.SelectedTab;
        tabpage.pc.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }
    // gausian_blur filters end
}
