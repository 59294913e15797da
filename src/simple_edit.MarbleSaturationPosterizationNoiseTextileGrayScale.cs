/*
 * Applies four textured AForge effects to the picture in the selected tab: marble-textured
 * saturation, marble-textured posterization, marble-textured salt-and-pepper noise, and
 * textile-textured grayscale. Each effect has four handlers that work as a set. The Click handler
 * branches on the form's Text: rectangular and free-form modes open a PreviewForm and wire its
 * checkbox and button, while Cursor mode filters the whole image in place. The CheckedChanged
 * handler rebuilds the preview with the selection's role swapped. The button handler copies the
 * preview image's Tag back into the tab and closes the preview. All handlers share the previewForm
 * field.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;

partial class simple_edit : Form
{
    #region Rectan_Color_Tools


    /// <summary>
    /// Marble-textured saturation entry point. The mode comes only from this.Text, so if the title
    /// matches none of the three strings nothing happens. The three ifs are independent, but the
    /// title can equal only one string, so at most one branch runs.
    /// </summary>
    void mbl_saturation_Click(object who, EventArgs e)
    {
       
        // Any exception from any branch, including one thrown by the filters or by the
        // conversions, ends in the same message box.
        try
        {
            // Rectangular mode filters only the cut-out region and then lets output combine it
            // with the full tab image for the preview.
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();
                Image bpy = tabt.Picture.Image;
                Image sImg = rct_selection.selected_image();

                // The new form replaces the shared previewForm field. The checkbox and button
                // handlers reach the preview through this field, not through their sender, so they
                // always act on the most recently opened preview.
                previewForm = new PreviewForm(); previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_saturation_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_saturation_btn_Click);

                // The cut-out is converted to 24bpp RGB before filtering, which is a color format
                // the AForge color filters accept.
                Bitmap sourceImage_rct = reform_24bppRgb(sImg);

                // TexturedFilter mixes the saturation result with the source pixel by pixel,
                // weighted by the generated marble texture. This makes the effect patchy rather
                // than uniform. SaturationCorrection takes a value in -1..1, and 0.5 raises
                // saturation.
                TexturedFilter filter_rct = new TexturedFilter(new MarbleTexture(),
                    new SaturationCorrection(0.5));
                Bitmap filteredImage_rct = filter_rct.Apply(sourceImage_rct);
                // Here the full tab image is the first argument and the filtered region is the
                // second. The checkbox handler's Checked branch passes them in the opposite order.
                Bitmap shanpshot_rct = output(tabt.Picture.Image, filteredImage_rct);

                Image bp_rct = reform_24bppRgb(shanpshot_rct);
                previewForm.picture1.Image = pic_size_small(bp_rct);
                previewForm.Show();
            
            }
            // Free-form mode filters the whole picture first and only then cuts the polygon out of
            // the result. The rectangular path does the reverse and filters just the cut region.
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();
                Image bpy = tabt.Picture.Image;
                Bitmap sImg = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(); previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_saturation_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_saturation_btn_Click);

                Bitmap sourceImage_Free = reform_24bppRgb(tabt.Picture.Image);

                TexturedFilter filter_Free = new TexturedFilter(new MarbleTexture(),
                    new SaturationCorrection(0.5));
                Bitmap filteredImage_Free = filter_Free.Apply(reform_24bppRgb(sourceImage_Free));
                // Cuts the free-form polygon from the filtered bitmap and fills the outside with
                // Color.Transparent. output_free then lays this cut over the unfiltered source.
                Bitmap Border_Free = free_selection.GetSelectedAreaImage(filteredImage_Free, Color.Transparent, free_selection.points);
                Bitmap shanpshot_Free = output_free(sourceImage_Free, Border_Free);

                Bitmap bp_Free = reform_24bppRgb(shanpshot_Free);
                previewForm.picture1.Image = pic_size_small(bp_Free);               
                previewForm.Show();

            }
            // Cursor mode has no preview: the filtered whole image replaces the tab's picture at
            // once, and there is no confirm step.
            if (this.Text == "Cursor")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();

                Bitmap bp_fte = reform_24bppRgb(tabt.Picture.Image);

                TexturedFilter filter_fte = new TexturedFilter(new MarbleTexture(),
                    new SaturationCorrection(0.5));

                tabt.Picture.Image = filter_fte.Apply((bp_fte));

            }
        }
        catch (Exception ex)
        {
            // The exception itself is discarded, so the message is the only feedback.
            MessageBox.Show("No Region Selected");
        }

    }

    /// <summary>
    /// Rebuilds the free-form preview whenever the checkbox changes. If the state is Indeterminate,
    /// neither branch runs and the preview stays as it was.
    /// </summary>
    void mbl_saturation_free_CheckedChanged(object who, EventArgs e)
    {
        // Unchecked gives the same composition as the initial free-form preview: the filtered
        // polygon laid over the unfiltered image.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
            tabt.Picture.Invalidate();
            Bitmap filter_ready = reform_24bppRgb(tabt.Picture.Image);
            TexturedFilter filter_fte = new TexturedFilter(new MarbleTexture(),
                new SaturationCorrection(0.5));
            Bitmap filteredImage_Free = filter_fte.Apply(reform_24bppRgb(filter_ready));
            // The filter runs on the whole image so that the polygon can be cut from its result at
            // the same coordinates as in the source.
            Bitmap Border_Free = free_selection.GetSelectedAreaImage(filteredImage_Free, Color.Transparent, free_selection.points);
            Bitmap shanpshot_Free = output_free(filter_ready, Border_Free);
            previewForm.picture1.Image = pic_size_small(shanpshot_Free);
        }
        // Checked swaps the roles. The filtered whole image goes first, and the polygon is cut
        // from free_selection.Image without filtering.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
            tabt.Picture.Invalidate();
            Bitmap sImg = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter filter_Free = new TexturedFilter(new MarbleTexture(),
                new SaturationCorrection(0.5));
            Bitmap filteredImage_Free = filter_Free.Apply(reform_24bppRgb(tabt.Picture.Image));
            Bitmap shanpshot_Free = output_free(filteredImage_Free, sImg);

            previewForm.picture1.Image = pic_size_small(shanpshot_Free);
        }
    }

    /// <summary>
    /// Rect counterpart of the free-form checkbox handler. Unchecked filters the region returned by
    /// rect_checkchange; Checked filters the current selection.
    /// </summary>
    void mbl_saturation_rect_CheckedChanged(object who, EventArgs e)
    {

        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

            // Unlike the Click handler, the Unchecked branch takes its region from
            // rect_checkchange rather than from rct_selection.selected_image().
            Bitmap sImg = rect_checkchange();

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(),
                new SaturationCorrection(0.5));
            Bitmap filteredImage = filter.Apply(sImg);

            Bitmap shanpshot = output(tabt.Picture.Image, filteredImage);

            Image bp = reform_24bppRgb(shanpshot);
            previewForm.picture1.Image = pic_size_small(bp);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

            Image sImg1 = tabt.Picture.Image;
            Image sImg = rct_selection.selected_image();

            Bitmap bm = reform_24bppRgb(sImg);

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(),
                new SaturationCorrection(0.5));
            Bitmap filteredImage = filter.Apply(bm);
            // The filtered region is now the first argument and the full tab image the second,
            // which reverses the order used in the Unchecked branch.
            Bitmap shanpshot = output(filteredImage, tabt.Picture.Image);

            Image bp = reform_24bppRgb(shanpshot);
            previewForm.picture1.Image = pic_size_small(bp);

        }

    }

    /// <summary>
    /// Confirms the preview. The tab receives the preview image's Tag, not the small displayed
    /// image, so the result depends on that Tag holding the full-size Image when the preview was
    /// built.
    /// </summary>
    void mbl_saturation_btn_Click(object who, EventArgs e)
    {
        ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

        // If the Tag is not an Image, this cast throws, and no try/catch surrounds it.
        tabt.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        // FindForm returns the form that contains the control, so both Close calls are aimed at
        // the preview window.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();

    }



    /// <summary>
    /// Same flow as the saturation handler, but the marble texture modulates SimplePosterization
    /// with its default settings. The preview, checkbox and confirm wiring use the posterization
    /// handlers.
    /// </summary>
    void mbl_postarization_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();
                Image bpy = tabt.Picture.Image;
                Image sImg = rct_selection.selected_image();

                previewForm = new PreviewForm(); previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_postarization_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_postarization_btn_Click);

                Bitmap sourceImage_rct = reform_24bppRgb(sImg);

                // The posterization result is blended with the source according to the marble
                // texture. Colors are reduced only where the texture is strong.
                TexturedFilter filter_rct = new TexturedFilter(new MarbleTexture(),
                    new SimplePosterization());
                Bitmap filteredImage_rct = filter_rct.Apply(sourceImage_rct);
                Bitmap shanpshot_rct = output(tabt.Picture.Image, filteredImage_rct);

                Image bp_rct = reform_24bppRgb(shanpshot_rct);
                previewForm.picture1.Image = pic_size_small(bp_rct);
                previewForm.Show();

            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();
                Image bpy = tabt.Picture.Image;
                Bitmap sImg = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(); previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_postarization_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_postarization_btn_Click);

                Bitmap sourceImage_Free = reform_24bppRgb(tabt.Picture.Image);

                TexturedFilter filter_Free = new TexturedFilter(new MarbleTexture(),
                    new SimplePosterization());
                Bitmap filteredImage_Free = filter_Free.Apply(reform_24bppRgb(sourceImage_Free));
                Bitmap Border_Free = free_selection.GetSelectedAreaImage(filteredImage_Free, Color.Transparent, free_selection.points);
                Bitmap shanpshot_Free = output_free(sourceImage_Free, Border_Free);

                Bitmap bp_Free = reform_24bppRgb(shanpshot_Free);
                previewForm.picture1.Image = pic_size_small(bp_Free);
                previewForm.Show();

            }
            // Cursor mode posterizes the whole image straight into the tab, with no preview.
            if (this.Text == "Cursor")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();

                Bitmap bp_fte = reform_24bppRgb(tabt.Picture.Image);

                TexturedFilter filter_fte = new TexturedFilter(new MarbleTexture(),
                  new SimplePosterization());

                tabt.Picture.Image = filter_fte.Apply((bp_fte));

            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("No Region Selected");
        }

    }

    /// <summary>
    /// Free-form checkbox handler for posterization. Unchecked lays the filtered polygon over the
    /// original image; Checked lays the unfiltered polygon over the filtered image.
    /// </summary>
    void mbl_postarization_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
            tabt.Picture.Invalidate();
            Bitmap filter_ready = reform_24bppRgb(tabt.Picture.Image);
            TexturedFilter filter_fte = new TexturedFilter(new MarbleTexture(),
                new SimplePosterization());
            Bitmap filteredImage_Free = filter_fte.Apply(reform_24bppRgb(filter_ready));
            Bitmap Border_Free = free_selection.GetSelectedAreaImage(filteredImage_Free, Color.Transparent, free_selection.points);
            Bitmap shanpshot_Free = output_free(filter_ready, Border_Free);
            previewForm.picture1.Image = pic_size_small(shanpshot_Free);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
            tabt.Picture.Invalidate();
            Bitmap sImg = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter filter_Free = new TexturedFilter(new MarbleTexture(),
                new SimplePosterization());
            Bitmap filteredImage_Free = filter_Free.Apply(reform_24bppRgb(tabt.Picture.Image));
            // The filtered image is the first argument and the unfiltered polygon the second, the
            // reverse of the Unchecked branch.
            Bitmap shanpshot_Free = output_free(filteredImage_Free, sImg);

            previewForm.picture1.Image = pic_size_small(shanpshot_Free);
        }
    }

    /// <summary>
    /// Rect checkbox handler for posterization. It follows the saturation version step for step,
    /// with only the inner filter changed.
    /// </summary>
    void mbl_postarization_rect_CheckedChanged(object who, EventArgs e)
    {

        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

            Bitmap sImg = rect_checkchange();

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(),
                new SimplePosterization());
            Bitmap filteredImage = filter.Apply(sImg);

            Bitmap shanpshot = output(tabt.Picture.Image, filteredImage);

            Image bp = reform_24bppRgb(shanpshot);
            previewForm.picture1.Image = pic_size_small(bp);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

            Image sImg1 = tabt.Picture.Image;
            Image sImg = rct_selection.selected_image();

            Bitmap bm = reform_24bppRgb(sImg);

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(),
                new SimplePosterization());
            Bitmap filteredImage = filter.Apply(bm);
            // The argument order is reversed relative to the Unchecked branch, so the two checkbox
            // states give different compositions.
            Bitmap shanpshot = output(filteredImage, tabt.Picture.Image);

            Image bp = reform_24bppRgb(shanpshot);
            previewForm.picture1.Image = pic_size_small(bp);

        }

    }

    /// <summary>
    /// Writes the preview's Tag image into the selected tab, then closes the preview through both
    /// FindForm calls.
    /// </summary>
    void mbl_postarization_btn_Click(object who, EventArgs e)
    {
        ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

        tabt.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();

    }





    /// <summary>
    /// Salt-and-pepper variant: a default SaltAndPepperNoise is wrapped in the marble
    /// TexturedFilter and applied with the same three-mode routing.
    /// </summary>
    void mbl_salt_pepper_noise_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();
                Image bpy = tabt.Picture.Image;
                Image sImg = rct_selection.selected_image();

                previewForm = new PreviewForm(); previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_salt_pepper_noise_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_salt_pepper_noise_btn_Click);

                Bitmap sourceImage_rct = reform_24bppRgb(sImg);

                // Each call builds a new MarbleTexture and noise filter. Nothing is cached between
                // the preview, the checkbox rebuilds and the Cursor path.
                TexturedFilter filter_rct = new TexturedFilter(new MarbleTexture(),
                    new SaltAndPepperNoise());
                Bitmap filteredImage_rct = filter_rct.Apply(sourceImage_rct);
                Bitmap shanpshot_rct = output(tabt.Picture.Image, filteredImage_rct);

                Image bp_rct = reform_24bppRgb(shanpshot_rct);
                previewForm.picture1.Image = pic_size_small(bp_rct);
                previewForm.Show();

            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();
                Image bpy = tabt.Picture.Image;
                Bitmap sImg = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(); previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_salt_pepper_noise_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_salt_pepper_noise_btn_Click);

                Bitmap sourceImage_Free = reform_24bppRgb(tabt.Picture.Image);

                TexturedFilter filter_Free = new TexturedFilter(new MarbleTexture(),
                    new SaltAndPepperNoise());
                Bitmap filteredImage_Free = filter_Free.Apply(reform_24bppRgb(sourceImage_Free));
                Bitmap Border_Free = free_selection.GetSelectedAreaImage(filteredImage_Free, Color.Transparent, free_selection.points);
                Bitmap shanpshot_Free = output_free(sourceImage_Free, Border_Free);

                Bitmap bp_Free = reform_24bppRgb(shanpshot_Free);
                previewForm.picture1.Image = pic_size_small(bp_Free);
                previewForm.Show();

            }
            if (this.Text == "Cursor")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();

                Bitmap bp_fte = reform_24bppRgb(tabt.Picture.Image);

                TexturedFilter filter_fte = new TexturedFilter(new MarbleTexture(),
                 new SaltAndPepperNoise());

                // Cursor mode writes the noisy whole image straight to the tab.
                tabt.Picture.Image = filter_fte.Apply((bp_fte));

            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form checkbox handler for noise. It recomputes the filter from the current tab image on
    /// every state change.
    /// </summary>
    void mbl_salt_pepper_noise_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
            tabt.Picture.Invalidate();
            Bitmap filter_ready = reform_24bppRgb(tabt.Picture.Image);
            TexturedFilter filter_fte = new TexturedFilter(new MarbleTexture(),
                new SaltAndPepperNoise());
            Bitmap filteredImage_Free = filter_fte.Apply(reform_24bppRgb(filter_ready));
            Bitmap Border_Free = free_selection.GetSelectedAreaImage(filteredImage_Free, Color.Transparent, free_selection.points);
            Bitmap shanpshot_Free = output_free(filter_ready, Border_Free);
            previewForm.picture1.Image = pic_size_small(shanpshot_Free);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
            tabt.Picture.Invalidate();
            // The cut comes from free_selection.Image, not from the tab picture, so this branch
            // relies on that image matching what the tab shows.
            Bitmap sImg = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter filter_Free = new TexturedFilter(new MarbleTexture(),
                new SaltAndPepperNoise());
            Bitmap filteredImage_Free = filter_Free.Apply(reform_24bppRgb(tabt.Picture.Image));
            Bitmap shanpshot_Free = output_free(filteredImage_Free, sImg);

            previewForm.picture1.Image = pic_size_small(shanpshot_Free);
        }
    }

    /// <summary>
    /// Rect checkbox handler for noise. Unchecked composites with output(tab image, filtered);
    /// Checked uses output(filtered, tab image).
    /// </summary>
    void mbl_salt_pepper_noise_rect_CheckedChanged(object who, EventArgs e)
    {

        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

            Bitmap sImg = rect_checkchange();

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(),
                new SaltAndPepperNoise());
            Bitmap filteredImage = filter.Apply(sImg);

            Bitmap shanpshot = output(tabt.Picture.Image, filteredImage);

            Image bp = reform_24bppRgb(shanpshot);
            previewForm.picture1.Image = pic_size_small(bp);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

            Image sImg1 = tabt.Picture.Image;
            Image sImg = rct_selection.selected_image();

            Bitmap bm = reform_24bppRgb(sImg);

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(),
                new SaltAndPepperNoise());
            Bitmap filteredImage = filter.Apply(bm);
            Bitmap shanpshot = output(filteredImage, tabt.Picture.Image);

            Image bp = reform_24bppRgb(shanpshot);
            previewForm.picture1.Image = pic_size_small(bp);

        }

    }

    /// <summary>
    /// Applies the preview's Tag image to the tab and closes the noise preview.
    /// </summary>
    void mbl_salt_pepper_noise_btn_Click(object who, EventArgs e)
    {
        ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

        tabt.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();

    }

    /// <summary>
    /// Grayscale variant. It uses a TextileTexture instead of marble, with the same three-mode
    /// routing and preview wiring.
    /// </summary>
    void ttl_gray_scale_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();
                Image bpy = tabt.Picture.Image;
                Image sImg = rct_selection.selected_image();

                previewForm = new PreviewForm(); previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_gray_scale_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_gray_scale_btn_Click);

                Bitmap sourceImage_rct = reform_24bppRgb(sImg);

                // The weights 0.2/1.2, 0.4/1.2 and 0.6/1.2 come to about 0.167, 0.333 and 0.5 and
                // add up to 1, so the gray value stays within 0..255. For example, RGB (120, 60,
                // 30) gives 20 + 20 + 15 = 55, and white (255, 255, 255) stays 255.
                TexturedFilter filter_rct = new TexturedFilter(new TextileTexture(),
                    new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
                Bitmap filteredImage_rct = filter_rct.Apply(sourceImage_rct);
                Bitmap shanpshot_rct = output(tabt.Picture.Image, filteredImage_rct);

                Image bp_rct = reform_24bppRgb(shanpshot_rct);
                previewForm.picture1.Image = pic_size_small(bp_rct);
                previewForm.Show();
            }
            // Free-form path: the whole image is filtered, the polygon is cut from the result, and
            // output_free pastes it over the unfiltered source.
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();
                Image bpy = tabt.Picture.Image;
                Bitmap sImg = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(); previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_gray_scale_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_gray_scale_btn_Click);

                Bitmap sourceImage_Free = reform_24bppRgb(tabt.Picture.Image);

                TexturedFilter filter_Free = new TexturedFilter(new TextileTexture(),
                    new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
                Bitmap filteredImage_Free = filter_Free.Apply(reform_24bppRgb(sourceImage_Free));
                Bitmap Border_Free = free_selection.GetSelectedAreaImage(filteredImage_Free, Color.Transparent, free_selection.points);
                Bitmap shanpshot_Free = output_free(sourceImage_Free, Border_Free);

                Bitmap bp_Free = reform_24bppRgb(shanpshot_Free);
                previewForm.picture1.Image = pic_size_small(bp_Free);
                previewForm.Show();

            }
            if (this.Text == "Cursor")
            {
                ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
                tabt.Picture.Invalidate();

                Bitmap bp_fte = reform_24bppRgb(tabt.Picture.Image);

                TexturedFilter filter_fte = new TexturedFilter(new TextileTexture(),
                 new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));

                // Cursor mode writes the textile-gray whole image directly into the tab.
                tabt.Picture.Image = filter_fte.Apply((bp_fte));

            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("No Region Selected");
        }

    }

    /// <summary>
    /// Free-form checkbox handler for grayscale. Its swap logic is identical to the other free-form
    /// handlers, with only the texture and filter changed.
    /// </summary>
    void ttl_gray_scale_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
            tabt.Picture.Invalidate();
            Bitmap filter_ready = reform_24bppRgb(tabt.Picture.Image);
            TexturedFilter filter_fte = new TexturedFilter(new TextileTexture(),
                new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap filteredImage_Free = filter_fte.Apply(reform_24bppRgb(filter_ready));
            Bitmap Border_Free = free_selection.GetSelectedAreaImage(filteredImage_Free, Color.Transparent, free_selection.points);
            Bitmap shanpshot_Free = output_free(filter_ready, Border_Free);
            previewForm.picture1.Image = pic_size_small(shanpshot_Free);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;
            tabt.Picture.Invalidate();
            Bitmap sImg = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter filter_Free = new TexturedFilter(new TextileTexture(),
                new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap filteredImage_Free = filter_Free.Apply(reform_24bppRgb(tabt.Picture.Image));
            Bitmap shanpshot_Free = output_free(filteredImage_Free, sImg);

            previewForm.picture1.Image = pic_size_small(shanpshot_Free);
        }
    }

    /// <summary>
    /// Rect checkbox handler for grayscale. Each state change rebuilds the texture, the filter and
    /// the composite from scratch.
    /// </summary>
    void ttl_gray_scale_rect_CheckedChanged(object who, EventArgs e)
    {

        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

            Bitmap sImg = rect_checkchange();

            TexturedFilter filter = new TexturedFilter(new TextileTexture(),
                new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap filteredImage = filter.Apply(sImg);

            Bitmap shanpshot = output(tabt.Picture.Image, filteredImage);

            Image bp = reform_24bppRgb(shanpshot);
            previewForm.picture1.Image = pic_size_small(bp);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

            Image sImg1 = tabt.Picture.Image;
            Image sImg = rct_selection.selected_image();

            Bitmap bm = reform_24bppRgb(sImg);

            TexturedFilter filter = new TexturedFilter(new TextileTexture(),
                new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap filteredImage = filter.Apply(bm);
            // As in the other rect handlers, the Checked branch passes the filtered region first
            // and the tab image second.
            Bitmap shanpshot = output(filteredImage, tabt.Picture.Image);

            Image bp = reform_24bppRgb(shanpshot);
            previewForm.picture1.Image = pic_size_small(bp);

        }

    }

    /// <summary>
    /// Confirms the grayscale preview by copying the Tag image of picture1 into the selected tab,
    /// then closes the preview.
    /// </summary>
    void ttl_gray_scale_btn_Click(object who, EventArgs e)
    {
        ImageTabPage tabt = (ImageTabPage)tab_control.SelectedTab;

        tabt.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();

    }
    #endregion
}
