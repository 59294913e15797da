/*
 * Applies textured AForge effects to the image in the selected tab: salt-and-pepper noise through
 * a labyrinth texture, and grayscale, brightness and contrast through a marble texture. Each
 * effect's Click handler branches on the form's Text. In the rectangular and free-form selection
 * modes it filters, composes the result with output or output_free and shows it in a new
 * PreviewForm. In Cursor mode it filters the whole image and writes it straight back. The checkbox
 * handlers rebuild the preview with the composition arguments in the other order, and the button
 * handlers copy the Image held in the preview picture's Tag into the tab. All of them act on the
 * shared previewForm field, which only the Click handlers assign.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using mshtml;
using System.Drawing.Imaging;

using AForge;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
using AForge.Math;

partial class simple_edit : Form
{

    #region EDIT_Filter_Noise

    /// <summary>
    /// Entry point for the noise effect. The three branches are separate ifs, not else-ifs, but
    /// they test exact and distinct strings, so at most one runs. A Text matching none of them does
    /// nothing at all.
    /// </summary>
    void lbr_salt_pepper_noise_Click(object who, EventArgs e)
    {
        try
        {
            // The form's title text doubles as the current tool mode, so this string must match
            // exactly what the selection tool writes into Text.
            if (this.Text == "Rectangular Selection")
            {
                // The cast assumes every tab in tab_control is an ImageTabPage; any other page
                // type throws and lands in the catch below.
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                // Invalidate only queues a repaint of the picture box and does not change its
                // image; the filtering below reads tb.Picture.Image directly.
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Image selected_img = rct_selection.selected_image();

                // A fresh preview form is built on every click, and previewForm is overwritten.
                // The checkbox and button handlers read this field rather than their sender, so
                // they always work on the most recently opened preview.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // The rectangular variant of the checkbox handler is wired here. The free-form
                // branch wires its own, so each preview toggles with the same selection kind that
                // opened it.
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_salt_pepper_noise_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_salt_pepper_noise_btn_Click);

                Image source_to_edit = selected_img;
                // Only the selected rectangle is filtered here, not the whole tab image, so the
                // filter's work scales with the selection size.
                Bitmap source_resize = reform_24bppRgb(source_to_edit);

                // TexturedFilter runs the inner filter and then blends it with the source using
                // the texture as a per-pixel mask. With the library defaults, a pixel where the
                // texture is 0.25 becomes 0.25 of the filtered value plus 0.75 of the source. For
                // example, a filtered 0 and a source 200 give 150. SaltAndPepperNoise chooses
                // pixels at random, so each call gives a different pattern.
                TexturedFilter textured_filters = new TexturedFilter(new LabyrinthTexture(), new SaltAndPepperNoise());
                Bitmap image_p = textured_filters.Apply(source_resize);
                // The full tab image comes first and the filtered rectangle second. The checkbox
                // handler's Checked branch passes the two in the opposite order.
                Bitmap new_im = output(tb.Picture.Image, image_p);

                Image done = reform_24bppRgb(new_im);
                // Only the value returned by pic_size_small is shown. The button handler later
                // applies whatever Image that value carries in its Tag, not a recomputed result.
                previewForm.picture1.Image = pic_size_small(done);
                previewForm.Show();
            }

            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                // GetSelectedAreaImage takes the source image, a fill colour for pixels outside
                // the polygon and the polygon's points. Transparent is passed as that colour.
                Image selected_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_salt_pepper_noise_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_salt_pepper_noise_btn_Click);

                // Unlike the rectangular branch, free-form mode filters the entire tab image. The
                // polygon is cut out afterwards, so the texture is laid out over the full image
                // size.
                Bitmap source_to_edit = reform_24bppRgb(tb.Picture.Image);
                
                TexturedFilter textured_filters = new TexturedFilter(new LabyrinthTexture(), new SaltAndPepperNoise());
                // reform_24bppRgb is applied a second time to a result that already came from it;
                // the filter input is whatever that call returns.
                Bitmap image_free = textured_filters.Apply(reform_24bppRgb(source_to_edit));

                // The polygon is cut from the filtered image, so only pixels inside
                // free_selection.points carry the effect into the composition step.
                Bitmap preview_free_selected_img = free_selection.GetSelectedAreaImage(image_free, Color.Transparent, free_selection.points);

                // The unfiltered full image comes first and the filtered polygon second. The free
                // checkbox handler's Checked branch passes a filtered full image first and the
                // unfiltered polygon second.
                Bitmap new_free = output_free(source_to_edit, preview_free_selected_img);
                
                previewForm.picture1.Image = pic_size_small(new_free);
                previewForm.Show();
            }

            // Cursor mode has no preview. The filtered image replaces the tab image immediately,
            // and no PreviewForm or handler is created.
            if (this.Text == "Cursor")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Bitmap source_begin = reform_24bppRgb(fromimage);

                TexturedFilter textured_filters = new TexturedFilter(new LabyrinthTexture(), new SaltAndPepperNoise());
                Bitmap new_im = textured_filters.Apply(source_begin);

                // The previous tab image object is simply replaced here; this method keeps no
                // other reference to it.
                tb.Picture.Image = new_im;
            }
        }
        catch (Exception)
        {
            // Any exception from any branch shows this same message, whether or not a missing
            // selection caused it, and the tab image is left as it was before the failing step.
            MessageBox.Show("No Region Selected");
        }

    }

    /// <summary>
    /// Handles the preview checkbox for the free-form noise effect. Unchecked rebuilds the normal
    /// preview, and Checked composes in the opposite order. An Indeterminate state matches neither
    /// branch and leaves the preview unchanged. The handler has no try/catch, so failures propagate
    /// to the caller of the event.
    /// </summary>
    void lbr_salt_pepper_noise_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            // Reads the current tab image at toggle time, not at the moment the preview opened, so
            // edits made in between show up in the rebuilt preview.
            Bitmap source_begin = reform_24bppRgb(tb.Picture.Image);

            // Both the noise and, through the new texture object, the textured mask are recomputed
            // here, so the preview usually differs from the one shown before the toggle.
            TexturedFilter textured_filters = new TexturedFilter(new LabyrinthTexture(), new SaltAndPepperNoise());
            Bitmap image_free = textured_filters.Apply(reform_24bppRgb(source_begin));

            Bitmap preview_free_selected_img = free_selection.GetSelectedAreaImage(image_free, Color.Transparent, free_selection.points);

            // Same argument order as the Click handler's free-form branch: the untouched image
            // first, then the filtered polygon.
            Bitmap new_free = output_free(source_begin, preview_free_selected_img);
            previewForm.picture1.Image = pic_size_small(new_free);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            // This call reads the polygon from free_selection.Image, while the Unchecked branch
            // cuts it from the freshly filtered tab image. The two sources can differ if
            // free_selection.Image is not the tab image.
            Bitmap selected_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter textured_filters = new TexturedFilter(new LabyrinthTexture(), new SaltAndPepperNoise());
            Bitmap image_free = textured_filters.Apply(reform_24bppRgb(tb.Picture.Image));

            // The arguments are in the opposite order from the Unchecked branch: the whole
            // filtered image comes first and the unfiltered polygon second.
            Bitmap new_im = output_free(image_free, selected_img);
            previewForm.picture1.Image = pic_size_small(new_im);


        }
    }

    /// <summary>
    /// Checkbox handler for the rectangular noise preview. As in the free-form version, only
    /// Unchecked and Checked are handled, and the handler reads the shared previewForm.
    /// </summary>
    void lbr_salt_pepper_noise_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;

            // The Unchecked branch takes its source from rect_checkchange, while the Checked
            // branch and the Click handler use rct_selection.selected_image.
            Bitmap source_resize = rect_checkchange();

            TexturedFilter textured_filters = new TexturedFilter(new LabyrinthTexture(), new SaltAndPepperNoise());
            Bitmap image_p = textured_filters.Apply(source_resize);
            // With the full image first and the filtered rectangle second, this matches the
            // argument order used when the preview first opened.
            Bitmap new_im = output(tb.Picture.Image, image_p);

            Image done = reform_24bppRgb(new_im);
            previewForm.picture1.Image = pic_size_small(done);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            Image fromimage = tb.Picture.Image;
            Image selected_img = rct_selection.selected_image();

            Image source_to_edit = selected_img;
            Bitmap source_resize = reform_24bppRgb(source_to_edit);

            TexturedFilter textured_filters = new TexturedFilter(new LabyrinthTexture(), new SaltAndPepperNoise());
            Bitmap image_p = textured_filters.Apply(source_resize);
            // The order is reversed relative to the Unchecked branch: the filtered rectangle comes
            // first and the full tab image second.
            Bitmap new_im = output(image_p, tb.Picture.Image);

            Image done = reform_24bppRgb(new_im);
            previewForm.picture1.Image = pic_size_small(done);
        }

    }

    /// <summary>
    /// Applies the previewed noise result to the tab and then closes the preview. Both selection
    /// branches end by assigning the preview picture's Tag, so the applied image is the one
    /// prepared for the preview. Cursor mode has no branch here because it never opens a preview.
    /// </summary>
    void lbr_salt_pepper_noise_btn_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                Image fromimage = tb.Picture.Image;
                Image selected_img = rct_selection.selected_image();

                Image source_to_edit = selected_img;
                Bitmap source_resize = reform_24bppRgb(source_to_edit);

                TexturedFilter textured_filters = new TexturedFilter(new LabyrinthTexture(), new SaltAndPepperNoise());
                Bitmap image_p = textured_filters.Apply(source_resize);
                Bitmap new_im = output(tb.Picture.Image, image_p);

                Image done = reform_24bppRgb(new_im);
                // The cast to Image succeeds for a null Tag and would then set the tab's image to
                // null. Any non-Image Tag throws and is swallowed by the empty catch.
                tb.Picture.Image = (Image)previewForm.picture1.Image.Tag;
            }

            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Bitmap selected_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);


                TexturedFilter textured_filters = new TexturedFilter(new LabyrinthTexture(), new SaltAndPepperNoise());
                Bitmap image_free = textured_filters.Apply(reform_24bppRgb(tb.Picture.Image));


                // output_free receives tb.Picture.Image directly here, not the value returned by
                // reform_24bppRgb.
                Bitmap new_free = output_free(tb.Picture.Image, free_selection.GetSelectedAreaImage(image_free, Color.Transparent, free_selection.points));
                tb.Picture.Image = (Image)previewForm.picture1.Image.Tag;

            }
        }

        catch (Exception)
        {
        }
        // The close calls sit outside the try, so the preview closes even when applying failed and
        // the catch hid the error. button1.FindForm() returns the form that holds the button.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    #endregion


    #region EDIT_Grayscale

    /// <summary>
    /// Grayscale effect entry point. It follows the same mode dispatch, preview wiring and
    /// composition as the noise handler, but uses a marble texture as the mask.
    /// </summary>
    void mbl_gray_scale_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Image selected_img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_gray_scale_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_gray_scale_btn_Click);

                Image source_to_edit = selected_img;
                Bitmap source_resize = reform_24bppRgb(source_to_edit);

                // The weights are 1/6, 1/3 and 1/2 for red, green and blue, and they sum to
                // exactly 1, so white stays 255. For example, the pixel (120, 60, 30) gives 20 +
                // 20 + 15 = 55. The marble texture then blends that gray into the original pixel
                // by pixel.
                TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
                Bitmap image_p = textured_filters.Apply(source_resize);
                Bitmap new_im = output(tb.Picture.Image, image_p);

                Image done = reform_24bppRgb(new_im);
                previewForm.picture1.Image = pic_size_small(done);
                previewForm.Show();
            }

            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Image selected_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_gray_scale_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_gray_scale_btn_Click);

                // As with noise, free-form mode grays the whole image first and cuts the polygon
                // out afterwards.
                Bitmap source_to_edit = reform_24bppRgb(tb.Picture.Image);

                TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
                Bitmap image_free = textured_filters.Apply(reform_24bppRgb(source_to_edit));

                Bitmap preview_free_selected_img = free_selection.GetSelectedAreaImage(image_free, Color.Transparent, free_selection.points);

                Bitmap new_free = output_free(source_to_edit, preview_free_selected_img);

                previewForm.picture1.Image = pic_size_small(new_free);
                previewForm.Show();
            }

            // Cursor mode applies the textured grayscale to the whole image with no preview or
            // undo path in this handler.
            if (this.Text == "Cursor")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Bitmap source_begin = reform_24bppRgb(fromimage);

                TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
                Bitmap new_im = textured_filters.Apply(source_begin);

                tb.Picture.Image = new_im;
            }
        }
        catch (Exception)
        {
            // Every failure in the grayscale click shows this one message, regardless of its
            // actual cause.
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form grayscale checkbox handler. Its two branches mirror the noise version, with the
    /// same swapped output_free arguments in the Checked state.
    /// </summary>
    void mbl_gray_scale_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap source_begin = reform_24bppRgb(tb.Picture.Image);

            // The coefficient expressions here must stay identical to the Click handler's, or
            // toggling the checkbox would preview a different gray mix from the first one shown.
            TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap image_free = textured_filters.Apply(reform_24bppRgb(source_begin));

            Bitmap preview_free_selected_img = free_selection.GetSelectedAreaImage(image_free, Color.Transparent, free_selection.points);

            Bitmap new_free = output_free(source_begin, preview_free_selected_img);
            previewForm.picture1.Image = pic_size_small(new_free);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap selected_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap image_free = textured_filters.Apply(reform_24bppRgb(tb.Picture.Image));

            // The filtered whole image comes first and the unfiltered polygon cut from
            // free_selection.Image second.
            Bitmap new_im = output_free(image_free, selected_img);
            previewForm.picture1.Image = pic_size_small(new_im);


        }
    }

    /// <summary>
    /// Rectangular grayscale checkbox handler. Unchecked takes its source from rect_checkchange,
    /// and Checked takes it from rct_selection.
    /// </summary>
    void mbl_gray_scale_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;

            Bitmap source_resize = rect_checkchange();

            TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap image_p = textured_filters.Apply(source_resize);
            // The full image comes first and the filtered rectangle second, the same order as when
            // the preview opened.
            Bitmap new_im = output(tb.Picture.Image, image_p);

            Image done = reform_24bppRgb(new_im);
            previewForm.picture1.Image = pic_size_small(done);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            Image fromimage = tb.Picture.Image;
            Image selected_img = rct_selection.selected_image();

            Image source_to_edit = selected_img;
            Bitmap source_resize = reform_24bppRgb(source_to_edit);

            TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap image_p = textured_filters.Apply(source_resize);
            // The filtered rectangle comes first and the full image second, the reverse of the
            // Unchecked branch.
            Bitmap new_im = output(image_p, tb.Picture.Image);

            Image done = reform_24bppRgb(new_im);
            previewForm.picture1.Image = pic_size_small(done);
        }

    }

    /// <summary>
    /// Shared by both grayscale preview modes. Unlike the noise button handler, there is no
    /// try/catch, so a null preview image throws to the caller and the preview stays open.
    /// </summary>
    void mbl_gray_scale_btn_Click(object who, EventArgs e)
    {

        ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
        // The tab receives the Image stored in the preview picture's Tag; a null Tag passes the
        // cast and sets the tab image to null.
        tb.Picture.Image = (Image)previewForm.picture1.Image.Tag;

        // Both calls resolve to the preview form that holds button1, so the preview is closed once
        // the image is applied.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    #endregion

    #region EDIT_Brightness

    /// <summary>
    /// Brightness entry point, following the same three-mode dispatch. The factor 0.5 is repeated
    /// on every path so that preview, toggle and Cursor mode all use the same setting.
    /// </summary>
    void mbl_brightness_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Image selected_img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_brightness_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_brightness_btn_Click);

                Image source_to_edit = selected_img;
                Bitmap source_resize = reform_24bppRgb(source_to_edit);

                // BrightnessCorrection with factor 0.5 is masked by a marble texture, so the
                // change is fully applied only where the texture reaches 1 and fades where it
                // falls toward 0.
                TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new BrightnessCorrection(0.5));
                Bitmap image_p = textured_filters.Apply(source_resize);
                Bitmap new_im = output(tb.Picture.Image, image_p);

                Image done = reform_24bppRgb(new_im);
                previewForm.picture1.Image = pic_size_small(done);
                previewForm.Show();
            }

            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Image selected_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_brightness_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_brightness_btn_Click);

                // Free-form mode brightens the whole image and keeps only the polygon through
                // output_free.
                Bitmap source_to_edit = reform_24bppRgb(tb.Picture.Image);

                TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new BrightnessCorrection(0.5));
                Bitmap image_free = textured_filters.Apply(reform_24bppRgb(source_to_edit));

                Bitmap preview_free_selected_img = free_selection.GetSelectedAreaImage(image_free, Color.Transparent, free_selection.points);

                Bitmap new_free = output_free(source_to_edit, preview_free_selected_img);

                previewForm.picture1.Image = pic_size_small(new_free);
                previewForm.Show();
            }

            if (this.Text == "Cursor")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Bitmap source_begin = reform_24bppRgb(fromimage);

                TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new BrightnessCorrection(0.5));
                Bitmap new_im = textured_filters.Apply(source_begin);

                // Cursor mode commits immediately, so no preview form is created and the button
                // handler is not involved.
                tb.Picture.Image = new_im;
            }
        }
        catch (Exception)
        {
            // Any failure, including a missing selection, ends here with the same message, and no
            // preview is shown.
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form brightness checkbox handler. Only the Unchecked and Checked states rebuild the
    /// preview, and it has no exception handling.
    /// </summary>
    void mbl_brightness_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap source_begin = reform_24bppRgb(tb.Picture.Image);

            TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new BrightnessCorrection(0.5));
            Bitmap image_free = textured_filters.Apply(reform_24bppRgb(source_begin));

            Bitmap preview_free_selected_img = free_selection.GetSelectedAreaImage(image_free, Color.Transparent, free_selection.points);

            // The unfiltered image comes first and the brightened polygon second, matching the
            // initial preview.
            Bitmap new_free = output_free(source_begin, preview_free_selected_img);
            previewForm.picture1.Image = pic_size_small(new_free);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap selected_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new BrightnessCorrection(0.5));
            Bitmap image_free = textured_filters.Apply(reform_24bppRgb(tb.Picture.Image));

            // The brightened whole image comes first and the unfiltered polygon second, the
            // reverse of the Unchecked branch.
            Bitmap new_im = output_free(image_free, selected_img);
            previewForm.picture1.Image = pic_size_small(new_im);


        }
    }

    /// <summary>
    /// Rectangular brightness checkbox handler. The rect_checkchange versus rct_selection sources
    /// split the same way as in the noise and grayscale versions.
    /// </summary>
    void mbl_brightness_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;

            Bitmap source_resize = rect_checkchange();

            TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new BrightnessCorrection(0.5));
            Bitmap image_p = textured_filters.Apply(source_resize);
            // The full image comes first and the brightened rectangle second.
            Bitmap new_im = output(tb.Picture.Image, image_p);

            Image done = reform_24bppRgb(new_im);
            previewForm.picture1.Image = pic_size_small(done);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            Image fromimage = tb.Picture.Image;
            Image selected_img = rct_selection.selected_image();

            Image source_to_edit = selected_img;
            Bitmap source_resize = reform_24bppRgb(source_to_edit);

            TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new BrightnessCorrection(0.5));
            Bitmap image_p = textured_filters.Apply(source_resize);
            // The brightened rectangle comes first and the full image second, the reverse of the
            // Unchecked branch.
            Bitmap new_im = output(image_p, tb.Picture.Image);

            Image done = reform_24bppRgb(new_im);
            previewForm.picture1.Image = pic_size_small(done);
        }

    }

    /// <summary>
    /// Commits the brightness preview by copying the preview picture's Tag into the tab and then
    /// closing the preview. There is no try/catch, so a failure leaves the preview open.
    /// </summary>
    void mbl_brightness_btn_Click(object who, EventArgs e)
    {

        ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
        tb.Picture.Image = (Image)previewForm.picture1.Image.Tag;

        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    #endregion

    #region EDIT_Contrast

    /// <summary>
    /// Contrast entry point. It uses the same dispatch as brightness, with ContrastCorrection at
    /// 0.5 masked by a marble texture.
    /// </summary>
    void mbl_contrast_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Image selected_img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_contrast_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_contrast_btn_Click);

                Image source_to_edit = selected_img;
                Bitmap source_resize = reform_24bppRgb(source_to_edit);

                // The contrast factor 0.5 is fixed here and repeated on every path, so the preview
                // and the checkbox rebuild use the same strength.
                TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new ContrastCorrection(0.5));
                Bitmap image_p = textured_filters.Apply(source_resize);
                Bitmap new_im = output(tb.Picture.Image, image_p);

                Image done = reform_24bppRgb(new_im);
                previewForm.picture1.Image = pic_size_small(done);
                previewForm.Show();
            }

            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Image selected_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_contrast_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_contrast_btn_Click);

                // Free-form mode applies contrast to the whole image and composes only the polygon
                // with output_free.
                Bitmap source_to_edit = reform_24bppRgb(tb.Picture.Image);

                TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new ContrastCorrection(0.5));
                Bitmap image_free = textured_filters.Apply(reform_24bppRgb(source_to_edit));

                Bitmap preview_free_selected_img = free_selection.GetSelectedAreaImage(image_free, Color.Transparent, free_selection.points);

                Bitmap new_free = output_free(source_to_edit, preview_free_selected_img);

                previewForm.picture1.Image = pic_size_small(new_free);
                previewForm.Show();
            }

            if (this.Text == "Cursor")
            {
                ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
                tb.Picture.Invalidate();
                Image fromimage = tb.Picture.Image;
                Bitmap source_begin = reform_24bppRgb(fromimage);

                TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new ContrastCorrection(0.5));
                Bitmap new_im = textured_filters.Apply(source_begin);

                // Cursor mode writes the textured contrast result straight into the tab without a
                // preview.
                tb.Picture.Image = new_im;
            }
        }
        catch (Exception)
        {
            // Every failure shows the same message, and the tab image keeps whatever value it had
            // before the failing step.
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form contrast checkbox handler. It mirrors the other free-form handlers, rebuilding the
    /// preview for Unchecked and Checked only.
    /// </summary>
    void mbl_contrast_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap source_begin = reform_24bppRgb(tb.Picture.Image);

            TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new ContrastCorrection(0.5));
            Bitmap image_free = textured_filters.Apply(reform_24bppRgb(source_begin));

            Bitmap preview_free_selected_img = free_selection.GetSelectedAreaImage(image_free, Color.Transparent, free_selection.points);

            // The unfiltered image comes first and the contrast-adjusted polygon second, the same
            // order as in the Click handler's preview.
            Bitmap new_free = output_free(source_begin, preview_free_selected_img);
            previewForm.picture1.Image = pic_size_small(new_free);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tb = (ImageTabPage)tab_control.SelectedTab;
            tb.Picture.Invalidate();
            Bitmap selected_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter textured_filters = new TexturedFilter(new MarbleTexture(), new ContrastCorrection(0.5));
            Bitmap image_free = textured_filters.Apply(reform_24bppRgb(tb.Picture.Image));

            // The contrast-adjusted whole image comes first and the unfiltered polygon second, the
            // reverse of the Unchecked branch.
            Bitmap new_im = output_free(image_free, selected_img);
            previewForm.picture1.Image = pic_size_small(new_im);


        }
    }
    #endregion
}
