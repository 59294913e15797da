/*
 * Applies four AForge filters to the active tab's picture: channel rotation, a slight Gaussian
 * blur, channel extraction and histogram equalization. Each filter is wrapped in a TexturedFilter
 * with a marble texture, so the filtered and unfiltered pixels are mixed in marble-like streaks.
 * For each filter, a menu click handler picks a path from the form's title. In rectangular or
 * free-form selection mode it opens a preview window; in cursor mode it replaces the tab image at
 * once. The preview's checkbox handler rebuilds the preview, swapping which image the compositing
 * helper gets as base, and the preview's button handler commits the result, all through the shared
 * previewForm field.
 */
using System;
using System.Windows.Forms;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
using System.Drawing.Imaging;
using System.Drawing;

internal partial class simple_edit : System.Windows.Forms.Form
{
    /// <summary>
    /// Picks the mode by comparing the form's Text with three fixed titles. The tests are separate
    /// ifs, so a title matching none of them does nothing at all. Every exception in any branch is
    /// caught and reported with the same message, not only a missing selection.
    /// </summary>
    private void mbl_rotate_channel_Click(object who, EventArgs e)
    {
        try
        {
            // Rectangle mode filters only the area returned by rct_selection, composites it back
            // onto the full tab image with output, and shows a scaled copy in a new preview window
            // kept off the taskbar.
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();

                Image original_image_s1 = tab.Picture.Image;
                Image i = rct_selection.selected_image();

                // Each click makes a new PreviewForm and overwrites the shared field. The checkbox
                // and button handlers read that field, so they always act on the newest preview.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;

                // The checkbox handler wired here must match the selection mode, because the rect
                // and free variants rebuild the preview from different selection objects.
                previewForm.checkbox1.CheckedChanged += new
                   System.EventHandler(mbl_rotate_channel_rect_CheckedChanged);
                previewForm.button1.Click += new
                  System.EventHandler(mbl_rotate_channel_btn_Click);
                Image source = i;
                Bitmap destination = reform_24bppRgb(source);

                // TexturedFilter runs RotateChannels over the whole bitmap, moving red into green,
                // green into blue and blue into red. It then mixes each rotated pixel with its
                // unrotated original in proportion to the marble texture's value at that pixel, so
                // the swap shows in streaks rather than evenly.
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new RotateChannels());
                var mb = texturebrightness.Apply(destination);


                // output gets the full tab image first and the filtered rectangle second. The
                // checked branch of the rect checkbox handler passes them in the opposite order.
                Bitmap mg = output(tab.Picture.Image, (Bitmap)mb);

                // The composite is converted to 24bpp again before pic_size_small scales it for
                // the preview box.
                Image p = reform_24bppRgb(mg);

                previewForm.picture1.Image = pic_size_small(p);


                previewForm.Show();
            }
            // Free-form mode filters the whole tab image, then cuts the polygon given by
            // free_selection.points out of the filtered result. It lays that cut-out over the
            // unfiltered original through output_free.
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Image original_image_s1 = tab.Picture.Image;
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;

                previewForm.checkbox1.CheckedChanged += new
                  System.EventHandler(mbl_rotate_channel_free_CheckedChanged);
                previewForm.button1.Click += new
                  System.EventHandler(mbl_rotate_channel_btn_Click);

                Bitmap original = reform_24bppRgb(tab.Picture.Image);
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new RotateChannels());
                // Apply returns a new bitmap, so original stays unfiltered and can serve as the
                // base that output_free draws onto.
                Bitmap destination = texturebrightness.Apply(reform_24bppRgb(original));

                // Color.Transparent fills everything outside the polygon, so only the selected
                // part of the filtered image is left to cover the original.
                Bitmap destination2 = free_selection.GetSelectedAreaImage(destination, Color.Transparent, free_selection.points);
                Bitmap destination3 = output_free((Bitmap)original, (Bitmap)destination2);

                previewForm.picture1.Image = pic_size_small(destination3);

                previewForm.Show();
            }

            // Cursor mode has no preview and no confirm step: the filtered bitmap replaces the tab
            // image as soon as the menu item is clicked.
            if (this.Text == "Cursor")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();

                Bitmap bitmap2 = reform_24bppRgb(tab.Picture.Image);
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new RotateChannels());

                tab.Picture.Image = texturebrightness.Apply(bitmap2);
            }
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Rebuilds the free-form preview when the preview's checkbox toggles. An Indeterminate state
    /// matches neither test and leaves the preview as it was. There is no try/catch here, so an
    /// exception escapes into the WinForms event dispatch instead of showing the click handler's
    /// message.
    /// </summary>
    private void mbl_rotate_channel_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            // The unchecked branch repeats the click handler's composite exactly: the filtered
            // polygon laid over the unfiltered image.
            Bitmap original = reform_24bppRgb(tab.Picture.Image);
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new RotateChannels());
            Bitmap destination = texturebrightness.Apply(reform_24bppRgb(original));
            Bitmap destination2 = free_selection.GetSelectedAreaImage(destination, Color.Transparent, free_selection.points);
            Bitmap destination3 = output_free((Bitmap)original, (Bitmap)destination2);

            previewForm.picture1.Image = pic_size_small(destination3);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            // X is cut from free_selection.Image rather than from the tab image, so the unfiltered
            // patch comes from the selection object's own image.
            Image X = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new RotateChannels());
            Bitmap destination = texturebrightness.Apply(reform_24bppRgb(tab.Picture.Image));
            // The arguments are the reverse of the unchecked branch: the fully filtered image is
            // the base and the unfiltered polygon is passed second. This swaps the roles of
            // filtered and unfiltered pixels.
            Bitmap destination3 = output_free(destination, (Bitmap)X);

            previewForm.picture1.Image = pic_size_small(destination3);

        }
    }

    /// <summary>
    /// Rebuilds the rectangle preview on a checkbox toggle; as in the free-form handler,
    /// Indeterminate changes nothing and nothing is caught.
    /// </summary>
    private void mbl_rotate_channel_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

            // The unchecked branch takes its rectangle from rect_checkchange, not from
            // rct_selection.selected_image. It filters that rectangle and composites it onto the
            // tab image with the same argument order as the click handler.
            Bitmap X = rect_checkchange();
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new RotateChannels());
            var mb = texturebrightness.Apply(X);


            Bitmap mg = output(tab.Picture.Image, (Bitmap)mb);

            Image p = reform_24bppRgb(mg);

            previewForm.picture1.Image = pic_size_small(p);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

            Image original_image_s1 = tab.Picture.Image;
            Image i = rct_selection.selected_image();


            Image source = i;
            Bitmap destination = reform_24bppRgb(source);

            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new RotateChannels());
            var mb = texturebrightness.Apply(destination);

            // The checked branch filters the selected rectangle, then passes it to output first
            // and the tab image second, the reverse of the unchecked branch.
            Bitmap mg = output((Bitmap)mb, tab.Picture.Image);
            Image p = reform_24bppRgb(mg);
            previewForm.picture1.Image = pic_size_small(p);
        }
    }

    /// <summary>
    /// Commits the preview by setting the tab image to whatever Image is stored in the Tag of the
    /// preview picture's image. The scaled picture on screen is never written back. A Tag holding
    /// anything other than an Image throws InvalidCastException here, and there is no try/catch to
    /// stop it.
    /// </summary>
    private void mbl_rotate_channel_btn_Click(object who, EventArgs e)
    {
        ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

        tab.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        // Closes the preview, so the next filter click starts from a new PreviewForm with freshly
        // wired handlers.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Follows the same three-mode flow as the channel-rotation handler, with GaussianBlur(0.5) as
    /// the filter inside the texture.
    /// </summary>
    private void mbl_gaussian_blur_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();

                Image original_image_s1 = tab.Picture.Image;
                Image i = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;

                previewForm.checkbox1.CheckedChanged += new
                   System.EventHandler(mbl_gaussian_blur_rect_CheckedChanged);
                previewForm.button1.Click += new
                  System.EventHandler(mbl_gaussian_blur_btn_Click);
                Image source = i;
                Bitmap destination = reform_24bppRgb(source);

                // Sigma 0.5 puts very little weight on neighbours. The Gaussian weights
                // exp(-x²/0.5) come to 1, 0.135 and 0.0003 for offsets 0, 1 and 2, so after
                // normalizing, the centre pixel keeps about 79% in each direction. Texture
                // blending then weakens the softening further.
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new GaussianBlur(0.5));
                var mb = texturebrightness.Apply(destination);


                // As in the rotation flow, the filtered rectangle is passed to output second, with
                // the full tab image as the base.
                Bitmap mg = output(tab.Picture.Image, (Bitmap)mb);

                Image p = reform_24bppRgb(mg);

                previewForm.picture1.Image = pic_size_small(p);


                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Image original_image_s1 = tab.Picture.Image;
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;

                previewForm.checkbox1.CheckedChanged += new
                  System.EventHandler(mbl_gaussian_blur_free_CheckedChanged);
                previewForm.button1.Click += new
                  System.EventHandler(mbl_gaussian_blur_btn_Click);

                Bitmap original = reform_24bppRgb(tab.Picture.Image);
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new GaussianBlur(0.5));
                // Here the blur reads pixels across the whole image, so pixels just inside the
                // polygon can take in colour from just outside it before the cut-out is made.
                Bitmap destination = texturebrightness.Apply(reform_24bppRgb(original));

                Bitmap destination2 = free_selection.GetSelectedAreaImage(destination, Color.Transparent, free_selection.points);
                Bitmap destination3 = output_free((Bitmap)original, (Bitmap)destination2);

                previewForm.picture1.Image = pic_size_small(destination3);

                previewForm.Show();
            }

            // The cursor path blurs the entire image and replaces the tab image immediately, with
            // no preview.
            if (this.Text == "Cursor")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();

                Bitmap bitmap2 = reform_24bppRgb(tab.Picture.Image);
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new GaussianBlur(0.5));

                tab.Picture.Image = texturebrightness.Apply(bitmap2);
            }
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form checkbox handler for the blur. The logic matches the rotation version, and only
    /// the inner filter differs.
    /// </summary>
    private void mbl_gaussian_blur_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap original = reform_24bppRgb(tab.Picture.Image);
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new GaussianBlur(0.5));
            Bitmap destination = texturebrightness.Apply(reform_24bppRgb(original));
            Bitmap destination2 = free_selection.GetSelectedAreaImage(destination, Color.Transparent, free_selection.points);
            Bitmap destination3 = output_free((Bitmap)original, (Bitmap)destination2);

            previewForm.picture1.Image = pic_size_small(destination3);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Image X = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new GaussianBlur(0.5));
            Bitmap destination = texturebrightness.Apply(reform_24bppRgb(tab.Picture.Image));
            // The blurred full image is the base and the unblurred polygon goes on top, reversing
            // the unchecked branch.
            Bitmap destination3 = output_free(destination, (Bitmap)X);

            previewForm.picture1.Image = pic_size_small(destination3);

        }
    }

    /// <summary>
    /// Rectangle checkbox handler for the blur. Unchecked uses rect_checkchange; checked uses
    /// rct_selection and passes output's arguments in reverse order.
    /// </summary>
    private void mbl_gaussian_blur_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

            Bitmap X = rect_checkchange();
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new GaussianBlur(0.5));
            // In the unchecked branch only the rectangle is blurred, so the blur never reads
            // pixels outside its edges.
            var mb = texturebrightness.Apply(X);


            Bitmap mg = output(tab.Picture.Image, (Bitmap)mb);

            Image p = reform_24bppRgb(mg);

            previewForm.picture1.Image = pic_size_small(p);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

            Image original_image_s1 = tab.Picture.Image;
            Image i = rct_selection.selected_image();


            Image source = i;
            Bitmap destination = reform_24bppRgb(source);

            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new GaussianBlur(0.5));
            var mb = texturebrightness.Apply(destination);

            Bitmap mg = output((Bitmap)mb, tab.Picture.Image);
            Image p = reform_24bppRgb(mg);
            previewForm.picture1.Image = pic_size_small(p);
        }
    }

    /// <summary>
    /// Commits the blur preview from the Tag of the preview image and closes the preview, as the
    /// rotation commit handler does.
    /// </summary>
    private void mbl_gaussian_blur_btn_Click(object who, EventArgs e)
    {
        ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

        tab.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    /// <summary>
    /// Same three-mode flow with ExtractChannel as the filter inside the texture. Any exception
    /// raised while building or filtering falls into the catch below and shows the same message.
    /// </summary>
    private void mbl_extract_channel_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();

                Image original_image_s1 = tab.Picture.Image;
                Image i = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;

                previewForm.checkbox1.CheckedChanged += new
                   System.EventHandler(mbl_extract_channel_rect_CheckedChanged);
                previewForm.button1.Click += new
                  System.EventHandler(mbl_extract_channel_btn_Click);
                Image source = i;
                Bitmap destination = reform_24bppRgb(source);

                // ExtractChannel is built with no arguments, so the library's default channel is
                // the one extracted.
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new ExtractChannel());
                var mb = texturebrightness.Apply(destination);


                Bitmap mg = output(tab.Picture.Image, (Bitmap)mb);

                Image p = reform_24bppRgb(mg);

                previewForm.picture1.Image = pic_size_small(p);


                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Image original_image_s1 = tab.Picture.Image;
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;

                previewForm.checkbox1.CheckedChanged += new
                  System.EventHandler(mbl_extract_channel_free_CheckedChanged);
                previewForm.button1.Click += new
                  System.EventHandler(mbl_extract_channel_btn_Click);

                Bitmap original = reform_24bppRgb(tab.Picture.Image);
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new ExtractChannel());
                Bitmap destination = texturebrightness.Apply(reform_24bppRgb(original));

                // The transparent fill outside the polygon keeps the extracted-channel result only
                // inside the free-form selection.
                Bitmap destination2 = free_selection.GetSelectedAreaImage(destination, Color.Transparent, free_selection.points);
                Bitmap destination3 = output_free((Bitmap)original, (Bitmap)destination2);

                previewForm.picture1.Image = pic_size_small(destination3);

                previewForm.Show();
            }

            // Cursor mode applies the textured channel extraction straight to the tab image.
            if (this.Text == "Cursor")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();

                Bitmap bitmap2 = reform_24bppRgb(tab.Picture.Image);
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new ExtractChannel());

                tab.Picture.Image = texturebrightness.Apply(bitmap2);
            }
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form checkbox handler for channel extraction. Unchecked lays the filtered polygon over
    /// the original; checked uses the filtered image as the base.
    /// </summary>
    private void mbl_extract_channel_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap original = reform_24bppRgb(tab.Picture.Image);
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new ExtractChannel());
            Bitmap destination = texturebrightness.Apply(reform_24bppRgb(original));
            Bitmap destination2 = free_selection.GetSelectedAreaImage(destination, Color.Transparent, free_selection.points);
            Bitmap destination3 = output_free((Bitmap)original, (Bitmap)destination2);

            previewForm.picture1.Image = pic_size_small(destination3);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Image X = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new ExtractChannel());
            Bitmap destination = texturebrightness.Apply(reform_24bppRgb(tab.Picture.Image));
            Bitmap destination3 = output_free(destination, (Bitmap)X);

            previewForm.picture1.Image = pic_size_small(destination3);

        }
    }

    /// <summary>
    /// Rectangle checkbox handler for channel extraction, with the same source and argument-order
    /// rules as the rotation version.
    /// </summary>
    private void mbl_extract_channel_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

            Bitmap X = rect_checkchange();
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new ExtractChannel());
            var mb = texturebrightness.Apply(X);


            Bitmap mg = output(tab.Picture.Image, (Bitmap)mb);

            Image p = reform_24bppRgb(mg);

            previewForm.picture1.Image = pic_size_small(p);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

            Image original_image_s1 = tab.Picture.Image;
            Image i = rct_selection.selected_image();


            Image source = i;
            Bitmap destination = reform_24bppRgb(source);

            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new ExtractChannel());
            var mb = texturebrightness.Apply(destination);

            Bitmap mg = output((Bitmap)mb, tab.Picture.Image);
            Image p = reform_24bppRgb(mg);
            previewForm.picture1.Image = pic_size_small(p);
        }
    }

    /// <summary>
    /// Commits the channel-extraction preview from the Tag of the preview image and closes the
    /// preview window.
    /// </summary>
    private void mbl_extract_channel_btn_Click(object who, EventArgs e)
    {
        ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

        tab.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    /// <summary>
    /// Same three-mode flow with HistogramEqualization as the filter inside the texture.
    /// </summary>
    private void mbl_historigrame_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();

                Image original_image_s1 = tab.Picture.Image;
                Image i = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;

                previewForm.checkbox1.CheckedChanged += new
                   System.EventHandler(mbl_historigrame_rect_CheckedChanged);
                previewForm.button1.Click += new
                  System.EventHandler(mbl_historigrame_btn_Click);
                Image source = i;
                Bitmap destination = reform_24bppRgb(source);

                // Equalization remaps each channel through its cumulative histogram, spreading the
                // values over the full 0 to 255 range. For example, a channel whose values all
                // fall between 100 and 150 is stretched to span roughly 0 to 255. Here the
                // histogram comes from the selected rectangle alone.
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new HistogramEqualization());
                var mb = texturebrightness.Apply(destination);


                Bitmap mg = output(tab.Picture.Image, (Bitmap)mb);

                Image p = reform_24bppRgb(mg);

                previewForm.picture1.Image = pic_size_small(p);


                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Image original_image_s1 = tab.Picture.Image;
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;

                previewForm.checkbox1.CheckedChanged += new
                  System.EventHandler(mbl_historigrame_free_CheckedChanged);
                previewForm.button1.Click += new
                  System.EventHandler(mbl_historigrame_btn_Click);

                Bitmap original = reform_24bppRgb(tab.Picture.Image);
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new HistogramEqualization());
                // In free-form mode the histogram is computed over the whole image before the
                // polygon is cut out. The same selection can therefore come out differently than
                // in rectangle mode.
                Bitmap destination = texturebrightness.Apply(reform_24bppRgb(original));

                Bitmap destination2 = free_selection.GetSelectedAreaImage(destination, Color.Transparent, free_selection.points);
                Bitmap destination3 = output_free((Bitmap)original, (Bitmap)destination2);

                previewForm.picture1.Image = pic_size_small(destination3);

                previewForm.Show();
            }

            if (this.Text == "Cursor")
            {
                ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();

                Bitmap bitmap2 = reform_24bppRgb(tab.Picture.Image);
                var texturebrightness = new TexturedFilter(new MarbleTexture(),
                  new HistogramEqualization());

                // Cursor mode equalizes against the whole image's histogram and writes the result
                // straight to the tab.
                tab.Picture.Image = texturebrightness.Apply(bitmap2);
            }
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form checkbox handler for equalization. Both branches equalize the whole image, and
    /// only the compositing order differs.
    /// </summary>
    private void mbl_historigrame_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap original = reform_24bppRgb(tab.Picture.Image);
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new HistogramEqualization());
            Bitmap destination = texturebrightness.Apply(reform_24bppRgb(original));
            Bitmap destination2 = free_selection.GetSelectedAreaImage(destination, Color.Transparent, free_selection.points);
            Bitmap destination3 = output_free((Bitmap)original, (Bitmap)destination2);

            previewForm.picture1.Image = pic_size_small(destination3);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Image X = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new HistogramEqualization());
            Bitmap destination = texturebrightness.Apply(reform_24bppRgb(tab.Picture.Image));
            Bitmap destination3 = output_free(destination, (Bitmap)X);

            previewForm.picture1.Image = pic_size_small(destination3);

        }
    }

    /// <summary>
    /// Rectangle checkbox handler for equalization. The unchecked branch builds its histogram from
    /// the rect_checkchange bitmap; the checked branch builds it from rct_selection's rectangle.
    /// </summary>
    private void mbl_historigrame_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

            Bitmap X = rect_checkchange();
            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new HistogramEqualization());
            var mb = texturebrightness.Apply(X);


            Bitmap mg = output(tab.Picture.Image, (Bitmap)mb);

            Image p = reform_24bppRgb(mg);

            previewForm.picture1.Image = pic_size_small(p);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

            Image original_image_s1 = tab.Picture.Image;
            Image i = rct_selection.selected_image();


            Image source = i;
            Bitmap destination = reform_24bppRgb(source);

            var texturebrightness = new TexturedFilter(new MarbleTexture(),
              new HistogramEqualization());
            var mb = texturebrightness.Apply(destination);

            // The equalized rectangle is the first argument and the tab image the second, the
            // reverse of the unchecked branch.
            Bitmap mg = output((Bitmap)mb, tab.Picture.Image);
            Image p = reform_24bppRgb(mg);
            previewForm.picture1.Image = pic_size_small(p);
        }
    }

    /// <summary>
    /// Commits the equalization preview from the Tag of the preview image and closes the preview
    /// window.
    /// </summary>
    private void mbl_historigrame_btn_Click(object who, EventArgs e)
    {
        ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

        tab.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
}
