/*
 * Applies AForge filters (oil painting, pixellate, channel rotation, Gaussian blur and channel
 * extraction) through a TexturedFilter built on a TextileTexture, so each filtered image is
 * blended with its unfiltered input, weighted by a generated textile pattern. Each menu handler
 * shown here branches on the form's Text. In "Cursor" mode it replaces the whole tab image at
 * once. In "Rectangular Selection" or "Free Form Selection" mode it creates a new PreviewForm in
 * the shared previewForm field and shows a small preview. The checkbox handler it wires recomputes
 * that preview with an alternative composition, and the button handler commits the Image held in
 * the preview's Tag to the selected tab. A menu handler must run first, because it creates
 * previewForm and wires both handlers to it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
partial class simple_edit : Form
{
    /// <summary>
    /// Recomputes the oil-painting preview for a rectangular selection each time the preview
    /// checkbox changes. It reads the previewForm field and rct_selection, so it only makes sense
    /// once a preview window exists and is wired to it. Unchecked filters the bitmap from
    /// rect_checkchange and passes the tab image first to output. Checked filters rct_selection's
    /// selected image and passes it first, with the tab image second. No try/catch surrounds this
    /// handler, so any failure propagates out of the event.
    /// </summary>
    private void ttl_oil_painting_rect_CheckedChanged(object who, EventArgs e)
    {
        // The two ifs test opposite states; CheckState.Indeterminate matches neither, and the
        // preview is then left as it was.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Bitmap image1 = rect_checkchange();
            // A new TexturedFilter and TextileTexture are built on every toggle. With a single
            // inner filter, AForge blends the oil-painted image with the unfiltered input, using
            // the texture values as per-pixel weights.
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new OilPainting());
            Bitmap txt_region = region_filter.Apply(image1);
            // The full tab image is the first argument and the filtered region the second; the
            // checked branch below swaps this order.
            Bitmap outimg = output(tb.Picture.Image, txt_region);
            Image img = reform_24bppRgb(outimg);
            // Only the downsized result of pic_size_small is displayed; the apply button later
            // commits whatever Image that result's Tag holds.
            previewForm.picture1.Image = pic_size_small(img);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Image img = tb.Picture.Image;
            // The checked variant starts from the rectangle's selected image instead of the bitmap
            // from rect_checkchange.
            Image img2 = rct_selection.selected_image();
            Image prv = img2;
            Bitmap inpt = reform_24bppRgb(prv);
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new OilPainting());
            Bitmap imgs = region_filter.Apply(inpt);
            // The filtered selection goes first and the unmodified tab image second, the reverse
            // of the unchecked branch.
            Bitmap outimg = output(imgs, tb.Picture.Image);
            Image rsz = reform_24bppRgb(outimg);
            previewForm.picture1.Image = pic_size_small(rsz);
        }
    }
    /// <summary>
    /// Commits the oil-painting preview. The tab's image becomes the Image stored in the preview
    /// picture's Tag, not the downsized picture on screen. If the Tag holds a non-Image object, the
    /// cast throws before either Close call runs, and the window stays open.
    /// </summary>
    private void ttl_oil_painting_btn_Click(object who, EventArgs e)
    {
        ImageTab tb = (ImageTab)this.tab_control.SelectedTab;
        tb.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    /// <summary>
    /// Entry point for the pixellate effect. The form's Text acts as the current tool mode and
    /// selects one of three paths; any other Text value does nothing. An exception thrown anywhere
    /// in these paths is caught, and only a fixed message is shown.
    /// </summary>
    private void ttl_pixelate_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                // Invalidate only queues a repaint of the picture box; it doesn't redraw
                // synchronously.
                tb.Picture.Invalidate();
                Image imgg = tb.Picture.Image;
                Image image1 = rct_selection.selected_image();

                // The new PreviewForm replaces whatever the shared previewForm field held. The
                // handlers wired next read that field, so they always act on the most recently
                // opened preview.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // The checkbox is bound to the rectangle variant and the button to the pixellate
                // apply handler, which ties this preview window to the pixellate effect.
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_pixelate_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_pixelate_btn_Click);
                Image ss = image1;
                Bitmap inpt = reform_24bppRgb(ss);
                // The whole selected image is pixellated, then blended back with its own
                // unfiltered pixels through the textile texture weights.
                TexturedFilter texFilter = new TexturedFilter(new TextileTexture(), new AForge.Imaging.Filters.Pixellate());
                Bitmap imgs = texFilter.Apply(inpt);
                // The tab image comes first and the filtered selection second, the same order the
                // unchecked branch of ttl_pixelate_rect_CheckedChanged uses.
                Bitmap outimg = output(tb.Picture.Image, imgs);
                Image rsz = reform_24bppRgb(outimg);
                previewForm.picture1.Image = pic_size_small(rsz);
                // Show is modeless, so this handler returns at once while the preview stays open
                // and the main form remains usable.
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.Picture.Invalidate();

                Image image = tb.Picture.Image;
                Image image2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_pixelate_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_pixelate_btn_Click);
                // Free-form mode filters the entire tab image, not just the selection; the polygon
                // in free_selection.points is applied afterwards to the filtered copy.
                Bitmap imgg = reform_24bppRgb(tb.Picture.Image);
                TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new Pixellate());
                // imgg is converted again before filtering, and it stays unfiltered so that it can
                // serve as the base passed to output_free.
                Bitmap img1 = region_filter.Apply(reform_24bppRgb(imgg));
                // The polygon is taken from the filtered image img1, with Color.Transparent as the
                // colour argument.
                Bitmap img2 = free_selection.GetSelectedAreaImage(img1, Color.Transparent, free_selection.points);
                Bitmap outimg = output_free(imgg, img2);
                // Unlike the rectangle path, this composite goes to pic_size_small without a
                // further 24bpp conversion.
                previewForm.picture1.Image = pic_size_small(outimg);
                previewForm.Show();
            }
            // Cursor mode opens no preview: the whole image is converted, filtered and written
            // back to the tab immediately.
            if (this.Text == "Cursor")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Bitmap inpt = reform_24bppRgb(tb.Picture.Image);
                TexturedFilter texFilter = new TexturedFilter(new TextileTexture(), new Pixellate());
                // The textured result replaces the tab image directly, so this mode has no
                // checkbox or apply step.
                tb.Picture.Image = texFilter.Apply(inpt);
            }
        }
        catch (Exception error)
        {
            // The caught exception's details are not shown; every failure in all three paths
            // produces this same text.
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Free-form toggle for pixellate. Unchecked rebuilds the same composite the menu handler
    /// makes: it filters the whole image, cuts the polygon from the filtered copy, and passes the
    /// unfiltered image to output_free as the base. Checked swaps these roles: it cuts the polygon
    /// from free_selection.Image, which is unfiltered, and passes the filtered full image as the
    /// base. Exceptions here are not caught.
    /// </summary>
    private void ttl_pixelate_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap imgg = reform_24bppRgb(tb.Picture.Image);
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new Pixellate());
            Bitmap img1 = region_filter.Apply(reform_24bppRgb(imgg));
            Bitmap img2 = free_selection.GetSelectedAreaImage(img1, Color.Transparent, free_selection.points);
            Bitmap outimg = output_free(imgg, img2);
            previewForm.picture1.Image = pic_size_small(outimg);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            // The cutout source here is free_selection.Image, not the tab picture that the
            // unchecked branch uses.
            Bitmap img2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new Pixellate());
            // The filter is applied to the whole tab picture, and its result becomes the first
            // argument to output_free.
            Bitmap imgg = region_filter.Apply(reform_24bppRgb(tb.Picture.Image));

            Bitmap outimg = output_free(imgg, img2);
            previewForm.picture1.Image = pic_size_small(outimg);
        }
    }
    /// <summary>
    /// Rectangle toggle for pixellate. It has the same two-branch structure and argument order as
    /// the oil-painting toggle, with Pixellate as the inner filter.
    /// </summary>
    private void ttl_pixelate_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Bitmap image1 = rect_checkchange();
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new Pixellate());
            Bitmap txt_region = region_filter.Apply(image1);
            Bitmap outimg = output(tb.Picture.Image, txt_region);
            Image img = reform_24bppRgb(outimg);
            previewForm.picture1.Image = pic_size_small(img);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Image img = tb.Picture.Image;
            Image img2 = rct_selection.selected_image();
            Image prv = img2;
            Bitmap inpt = reform_24bppRgb(prv);
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new Pixellate());
            Bitmap imgs = region_filter.Apply(inpt);
            Bitmap outimg = output(imgs, tb.Picture.Image);
            Image rsz = reform_24bppRgb(outimg);
            previewForm.picture1.Image = pic_size_small(rsz);
        }
    }
    /// <summary>
    /// Commits the pixellate preview. SelectedTab is read at click time, so if the user switches
    /// tabs while the preview is open, the result lands on the newly selected tab.
    /// </summary>
    private void ttl_pixelate_btn_Click(object who, EventArgs e)
    {
        ImageTab tb = (ImageTab)this.tab_control.SelectedTab;
        tb.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    /// <summary>
    /// Entry point for channel rotation, with the same three modes and error handling as the
    /// pixellate handler. RotateChannels cycles the red, green and blue channels, and the textile
    /// texture sets, pixel by pixel, how much of the rotated colour is mixed with the original.
    /// </summary>
    private void ttl_rotate_channel_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;

                tb.Picture.Invalidate();

                Image imgg = tb.Picture.Image;
                Image image1 = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // This wires the rotate-channel rectangle toggle and apply handler to the new
                // preview window.
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_rotate_channel_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_rotate_channel_btn_Click);
                Image ss = image1;
                Bitmap inpt = reform_24bppRgb(ss);
                TexturedFilter texFilter = new TexturedFilter(new TextileTexture(), new RotateChannels());
                // TexturedFilter.Apply returns a new bitmap, so inpt stays unrotated.
                Bitmap imgs = texFilter.Apply(inpt);
                Bitmap outimg = output(tb.Picture.Image, imgs);
                Image rsz = reform_24bppRgb(outimg);
                previewForm.picture1.Image = pic_size_small(rsz);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.Picture.Invalidate();

                Image image = tb.Picture.Image;
                Image image2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // The free-form variant of the toggle is wired here, so the checkbox switches
                // between the two free-form compositions.
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_rotate_channel_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_rotate_channel_btn_Click);
                Bitmap imgg = reform_24bppRgb(tb.Picture.Image);
                TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new RotateChannels());
                Bitmap img1 = region_filter.Apply(reform_24bppRgb(imgg));
                Bitmap img2 = free_selection.GetSelectedAreaImage(img1, Color.Transparent, free_selection.points);
                Bitmap outimg = output_free(imgg, img2);
                previewForm.picture1.Image = pic_size_small(outimg);
                previewForm.Show();
            }
            // In Cursor mode the rotation covers the whole picture, because no selection is
            // consulted.
            if (this.Text == "Cursor")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Bitmap inpt = reform_24bppRgb(tb.Picture.Image);
                TexturedFilter texFilter = new TexturedFilter(new TextileTexture(), new RotateChannels());
                tb.Picture.Image = texFilter.Apply(inpt);
            }
        }
        catch (Exception error)
        {
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Free-form toggle for channel rotation. Its branches mirror ttl_pixelate_free_CheckedChanged
    /// with RotateChannels as the inner filter, including the swap of which image is filtered and
    /// which is cut out.
    /// </summary>
    private void ttl_rotate_channel_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap imgg = reform_24bppRgb(tb.Picture.Image);
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new RotateChannels());
            Bitmap img1 = region_filter.Apply(reform_24bppRgb(imgg));
            Bitmap img2 = free_selection.GetSelectedAreaImage(img1, Color.Transparent, free_selection.points);
            Bitmap outimg = output_free(imgg, img2);
            previewForm.picture1.Image = pic_size_small(outimg);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap img2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new RotateChannels());
            Bitmap imgg = region_filter.Apply(reform_24bppRgb(tb.Picture.Image));

            Bitmap outimg = output_free(imgg, img2);
            previewForm.picture1.Image = pic_size_small(outimg);
        }
    }
    /// <summary>
    /// Rectangle toggle for channel rotation. Unchecked starts from rect_checkchange; checked
    /// starts from rct_selection's selected image and passes the filtered result first to output.
    /// </summary>
    private void ttl_rotate_channel_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Bitmap image1 = rect_checkchange();
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new RotateChannels());
            Bitmap txt_region = region_filter.Apply(image1);
            Bitmap outimg = output(tb.Picture.Image, txt_region);
            Image img = reform_24bppRgb(outimg);
            previewForm.picture1.Image = pic_size_small(img);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Image img = tb.Picture.Image;
            Image img2 = rct_selection.selected_image();
            Image prv = img2;
            Bitmap inpt = reform_24bppRgb(prv);
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new RotateChannels());
            Bitmap imgs = region_filter.Apply(inpt);
            Bitmap outimg = output(imgs, tb.Picture.Image);
            Image rsz = reform_24bppRgb(outimg);
            previewForm.picture1.Image = pic_size_small(rsz);
        }
    }
    /// <summary>
    /// Commits the rotate-channel preview by taking the full-size Image from the preview picture's
    /// Tag, then closes the preview window.
    /// </summary>
    private void ttl_rotate_channel_btn_Click(object who, EventArgs e)
    {
        ImageTab tb = (ImageTab)this.tab_control.SelectedTab;
        tb.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Entry point for the textured Gaussian blur. GaussianBlur(0.5) uses a sigma of 0.5, a light
    /// blur. The same value is repeated in every path here and in both toggle handlers, so changing
    /// the strength means editing each constructor.
    /// </summary>
    private void ttl_gaussian_blur_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image imgg = tb.Picture.Image;
                Image image1 = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_gaussian_blur_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_gaussian_blur_btn_Click);
                Image ss = image1;
                Bitmap inpt = reform_24bppRgb(ss);
                // The blur runs over the whole selected bitmap; the texture then decides per pixel
                // how much blurred versus original colour survives.
                TexturedFilter texFilter = new TexturedFilter(new TextileTexture(), new AForge.Imaging.Filters.GaussianBlur(0.5));
                Bitmap imgs = texFilter.Apply(inpt);
                Bitmap outimg = output(tb.Picture.Image, imgs);
                Image rsz = reform_24bppRgb(outimg);
                previewForm.picture1.Image = pic_size_small(rsz);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.Picture.Invalidate();

                Image image = tb.Picture.Image;
                Image image2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_gaussian_blur_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_gaussian_blur_btn_Click);

                Bitmap imgg = reform_24bppRgb(tb.Picture.Image);
                // In the free-form path the whole image is blurred before the polygon is cut out,
                // so pixels near the polygon edge are blurred with neighbours from outside it.
                TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new GaussianBlur(0.5));
                Bitmap img1 = region_filter.Apply(reform_24bppRgb(imgg));
                Bitmap img2 = free_selection.GetSelectedAreaImage(img1, Color.Transparent, free_selection.points);
                Bitmap outimg = output_free(imgg, img2);

                previewForm.picture1.Image = pic_size_small(outimg);
                previewForm.Show();
            }
            if (this.Text == "Cursor")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Bitmap inpt = reform_24bppRgb(tb.Picture.Image);
                // Cursor mode blurs and textures the entire image in one step, with no preview.
                TexturedFilter texFilter = new TexturedFilter(new TextileTexture(), new GaussianBlur(0.5));
                tb.Picture.Image = texFilter.Apply(inpt);
            }
        }
        catch (Exception error)
        {
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Free-form toggle for the Gaussian blur, built like the pixellate and rotate versions. Each
    /// toggle creates a new TexturedFilter and TextileTexture and reruns the blur over the full
    /// image.
    /// </summary>
    private void ttl_gaussian_blur_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap imgg = reform_24bppRgb(tb.Picture.Image);
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new GaussianBlur(0.5));
            Bitmap img1 = region_filter.Apply(reform_24bppRgb(imgg));
            Bitmap img2 = free_selection.GetSelectedAreaImage(img1, Color.Transparent, free_selection.points);
            Bitmap outimg = output_free(imgg, img2);
            previewForm.picture1.Image = pic_size_small(outimg);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap img2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new GaussianBlur(0.5));
            Bitmap imgg = region_filter.Apply(reform_24bppRgb(tb.Picture.Image));

            Bitmap outimg = output_free(imgg, img2);
            previewForm.picture1.Image = pic_size_small(outimg);
        }
    }
    /// <summary>
    /// Rectangle toggle for the Gaussian blur. It keeps the sigma of 0.5 used by the menu handler,
    /// so both checkbox states differ only in their composition, not in blur strength.
    /// </summary>
    private void ttl_gaussian_blur_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Bitmap image1 = rect_checkchange();
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new GaussianBlur(0.5));
            Bitmap txt_region = region_filter.Apply(image1);
            Bitmap outimg = output(tb.Picture.Image, txt_region);
            Image img = reform_24bppRgb(outimg);
            previewForm.picture1.Image = pic_size_small(img);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Image img = tb.Picture.Image;
            Image img2 = rct_selection.selected_image();
            Image prv = img2;
            Bitmap inpt = reform_24bppRgb(prv);
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new GaussianBlur(0.5));
            Bitmap imgs = region_filter.Apply(inpt);
            Bitmap outimg = output(imgs, tb.Picture.Image);
            Image rsz = reform_24bppRgb(outimg);
            previewForm.picture1.Image = pic_size_small(rsz);
        }
    }
    /// <summary>
    /// Commits the blurred preview from the preview picture's Tag to the selected tab, then closes
    /// the preview window.
    /// </summary>
    private void ttl_gaussian_blur_btn_Click(object who, EventArgs e)
    {
        ImageTab tb = (ImageTab)this.tab_control.SelectedTab;
        tb.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    /// <summary>
    /// Entry point for textured channel extraction. AForge's ExtractChannel with no arguments
    /// extracts the red channel and returns an 8 bpp grayscale image, while the other filters here
    /// return 24 bpp colour. Mode selection and error handling match the other menu handlers.
    /// </summary>
    private void ttl_extract_channel_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.Picture.Invalidate();

                Image imgg = tb.Picture.Image;
                Image image1 = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // These wire the extract-channel rectangle toggle and apply handler to the new
                // preview.
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_extract_channel_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_extract_channel_btn_Click);
                Image ss = image1;
                Bitmap inpt = reform_24bppRgb(ss);
                TexturedFilter texFilter = new TexturedFilter(new TextileTexture(), new AForge.Imaging.Filters.ExtractChannel());
                Bitmap imgs = texFilter.Apply(inpt);
                Bitmap outimg = output(tb.Picture.Image, imgs);
                Image rsz = reform_24bppRgb(outimg);
                previewForm.picture1.Image = pic_size_small(rsz);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.Picture.Invalidate();

                Image image = tb.Picture.Image;
                Image image2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_extract_channel_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_extract_channel_btn_Click);

                Bitmap imgg = reform_24bppRgb(tb.Picture.Image);
                TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new ExtractChannel());
                // The extraction runs on the full converted image; the free-form cutout and
                // composition follow the same steps as the other effects.
                Bitmap img1 = region_filter.Apply(reform_24bppRgb(imgg));
                Bitmap img2 = free_selection.GetSelectedAreaImage(img1, Color.Transparent, free_selection.points);
                Bitmap outimg = output_free(imgg, img2);

                previewForm.picture1.Image = pic_size_small(outimg);
                previewForm.Show();
            }
            if (this.Text == "Cursor")
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Bitmap inpt = reform_24bppRgb(tb.Picture.Image);
                TexturedFilter texFilter = new TexturedFilter(new TextileTexture(), new ExtractChannel());
                // In Cursor mode the whole tab image is replaced by the textured extraction
                // result.
                tb.Picture.Image = texFilter.Apply(inpt);
            }
        }
        catch (Exception error)
        {
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Free-form toggle for channel extraction. Unchecked cuts the polygon from the filtered image
    /// and composes it over the unfiltered one. Checked cuts it from free_selection.Image and
    /// composes it over the filtered full image. Exceptions here are not caught.
    /// </summary>
    private void ttl_extract_channel_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap imgg = reform_24bppRgb(tb.Picture.Image);
            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new ExtractChannel());
            Bitmap img1 = region_filter.Apply(reform_24bppRgb(imgg));
            Bitmap img2 = free_selection.GetSelectedAreaImage(img1, Color.Transparent, free_selection.points);
            Bitmap outimg = output_free(imgg, img2);
            previewForm.picture1.Image = pic_size_small(outimg);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap img2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter region_filter = new TexturedFilter(new TextileTexture(), new ExtractChannel());
            Bitmap imgg = region_filter.Apply(reform_24bppRgb(tb.Picture.Image));

            Bitmap outimg = output_free(imgg, img2);
            previewForm.picture1.Image = pic_size_small(outimg);
        }
    }
}
