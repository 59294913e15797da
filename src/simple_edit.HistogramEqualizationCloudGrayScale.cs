/*
 * Builds preview-and-apply pipelines for four image effects on the selected tab's picture: Stucki
 * dithering over a weighted grayscale, histogram equalization, a cloud-textured grayscale and a
 * cloud-textured brightness change. A menu click reads the form's Text to pick a rectangular,
 * free-form or cursor mode. In the two selection modes it creates a new PreviewForm, wires its
 * checkbox (and apply button) to matching handlers, and shows a scaled preview. Each checkbox
 * handler rebuilds the preview with the filtered and unfiltered images swapped between the two
 * compose arguments. The apply handlers copy the preview picture's Tag back into the tab and close
 * the preview window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using AForge.Imaging.Filters;

using AForge.Imaging.Textures;

using AForge.Imaging;


internal partial class simple_edit : System.Windows.Forms.Form {
 
    /// <summary>
    /// Rebuilds the Stucki preview for a free-form selection whenever the trackbar moves; its body
    /// matches stucki_dithering_free_CheckedChanged, so both controls give the same picture for the
    /// same state.
    /// </summary>
    private void stucki_dithering_free_ValueChanged(object who, EventArgs e)
    {
        // The two branches are separate if statements rather than if/else, so an Indeterminate
        // check state runs neither branch and leaves the preview unchanged.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double n = System.Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tb = tab_control.SelectedTab as ImageTab;
            tb.pc.Invalidate();
            Bitmap bme1 = reform_24bppRgb(tb.pc.Image);
            // The trackbar value sets all three channel weights equally; for example a value of
            // 100 gives 100/300 ≈ 0.333 per channel, so each gray level is roughly the plain
            // average of red, green and blue.
            Grayscale gr = new Grayscale(n / 300, n / 300, n / 300);
            Bitmap bmg = gr.Apply(bme1);
            StuckiDithering deno = new StuckiDithering();
            Bitmap ped1 = (Bitmap)deno.Apply(bmg);
            // Unchecked branch: the whole image is filtered first, then only the free-form region
            // is cut out of the filtered result, with transparency outside the outline.
            Bitmap bmw = free_selection.GetSelectedAreaImage(ped1, Color.Transparent, free_selection.points);
            // The unfiltered tab image is passed as the first argument and the filtered region as
            // the second.
            Bitmap ped2 = output_free(tb.pc.Image, bmw);
            previewForm.picture1.Image = pic_size_small(ped2);
        }

         // Checked branch: the region is cut from the unfiltered image instead, and the compose
         // arguments are reversed compared with the unchecked branch.
         if (previewForm.checkbox1.CheckState == CheckState.Checked)
         {
             double n = System.Convert.ToDouble(previewForm.trackbar1.Value);
             ImageTab tb = tab_control.SelectedTab as ImageTab;
             tb.pc.Invalidate();
             Bitmap bmw = free_selection.GetSelectedAreaImage(tb.pc.Image,
             Color.Transparent, free_selection.points);
             Bitmap bme1 = reform_24bppRgb(tb.pc.Image);
             Grayscale gr = new Grayscale(n / 300, n / 300, n / 300);
             Bitmap bmg = gr.Apply(bme1);
             StuckiDithering h = new StuckiDithering();
             Bitmap ad = (Bitmap)h.Apply(bmg);
             // The dithered whole image goes first here and the unfiltered region second, so the
             // base and overlay roles are the opposite of the unchecked branch.
             Bitmap combined = output_free(ad, bmw);
             previewForm.picture1.Image = pic_size_small(combined);
         }
     }
    

    /// <summary>
    /// Same pipeline as the ValueChanged handler, re-run when the checkbox toggles so the preview
    /// follows the current trackbar value and the chosen compose order.
    /// </summary>
    private void stucki_dithering_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double n = System.Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tb = tab_control.SelectedTab as ImageTab;
            tb.pc.Invalidate();
            Bitmap bme1 = reform_24bppRgb(tb.pc.Image);
            Grayscale gr = new Grayscale(n / 300, n / 300, n / 300);
            Bitmap bmg = gr.Apply(bme1);
            StuckiDithering deno = new StuckiDithering();
            Bitmap ped1 = (Bitmap)deno.Apply(bmg);
            Bitmap bmw = free_selection.GetSelectedAreaImage(ped1, Color.Transparent, free_selection.points);
            Bitmap ped2 = output_free(tb.pc.Image, bmw);
            previewForm.picture1.Image = pic_size_small(ped2);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double n = System.Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tb = tab_control.SelectedTab as ImageTab;
            tb.pc.Invalidate();
            Bitmap bmw = free_selection.GetSelectedAreaImage(tb.pc.Image,
            Color.Transparent, free_selection.points);
            Bitmap bme1 = reform_24bppRgb(tb.pc.Image);
            Grayscale gr = new Grayscale(n / 300, n / 300, n / 300);
            Bitmap bmg = gr.Apply(bme1);
            StuckiDithering h = new StuckiDithering();
            Bitmap ad = (Bitmap)h.Apply(bmg);
            Bitmap combined = output_free(ad, bmw);
            previewForm.picture1.Image = pic_size_small(combined);
        }
    }

    /// <summary>
    /// Rectangular-selection version of the Stucki preview. Each call builds a new Grayscale and
    /// StuckiDithering from the current trackbar value rather than reusing earlier filter objects.
    /// </summary>
    private void stucki_dithering_rect_ValueChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double n = System.Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tb1 = tab_control.SelectedTab as ImageTab;
            // rect_checkchange supplies the source bitmap for the unchecked case, so the grayscale
            // and dithering run on that bitmap and not directly on the tab image.
            Bitmap bme = rect_checkchange();
            Grayscale gr = new Grayscale(n / 300, n / 300, n / 300);
            Bitmap bmg = gr.Apply(bme);
            StuckiDithering rf = new StuckiDithering();
            Bitmap bj = (Bitmap)rf.Apply(bmg);
            // Unchecked order: the original tab image is the first argument to output and the
            // dithered bitmap the second.
            Bitmap b1 = output(tb1.pc.Image, bj);
            // The composed result goes through reform_24bppRgb again before it is scaled for the
            // preview.
            Image result = reform_24bppRgb(b1);
            previewForm.picture1.Image = pic_size_small(result);
        }


        // Checked order: the selection image from rct_selection is filtered and passed to output
        // as the first argument, with the full tab image second, reversing the unchecked order.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            double n = System.Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tb1 = tab_control.SelectedTab as ImageTab;
            Image adg1 = tb1.pc.Image;
            // The image actually used is the rectangular selection returned by rct_selection; the
            // tab image read on the line before is replaced here.
            adg1 = rct_selection.selected_image();
            Image adg11 = adg1;
            Bitmap bme1 = reform_24bppRgb(adg11);
            Grayscale gr = new Grayscale(n / 300, n / 300, n / 300);
            Bitmap bmg = gr.Apply(bme1);
            StuckiDithering rf = new StuckiDithering();
            Bitmap bj = (Bitmap)rf.Apply(bmg);
            Bitmap b = output(bj, tb1.pc.Image);
            Image ac = reform_24bppRgb(b);
            previewForm.picture1.Image = pic_size_small(ac);
        }

    }


    /// <summary>
    /// Same as stucki_dithering_rect_ValueChanged, triggered by the checkbox so toggling redraws
    /// with the current trackbar value.
    /// </summary>
    private void stucki_dithering_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double n = System.Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tb1 = tab_control.SelectedTab as ImageTab;
            Bitmap bme = rect_checkchange();
            Grayscale gr = new Grayscale(n / 300, n / 300, n / 300);
            Bitmap bmg = gr.Apply(bme);
            StuckiDithering rf = new StuckiDithering();
            Bitmap bj = (Bitmap)rf.Apply(bmg);
            Bitmap b1 = output(tb1.pc.Image, bj);
            Image result = reform_24bppRgb(b1);
            previewForm.picture1.Image = pic_size_small(result);
        }


        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double n = System.Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tb1 = tab_control.SelectedTab as ImageTab;
            Image adg1 = tb1.pc.Image;
            adg1 = rct_selection.selected_image();
            Image adg11 = adg1;
            Bitmap bme1 = reform_24bppRgb(adg11);
            Grayscale gr = new Grayscale(n / 300, n / 300, n / 300);
            Bitmap bmg = gr.Apply(bme1);
            StuckiDithering rf = new StuckiDithering();
            Bitmap bj = (Bitmap)rf.Apply(bmg);
            Bitmap b = output(bj, tb1.pc.Image);
            Image ac = reform_24bppRgb(b);
            previewForm.picture1.Image = pic_size_small(ac);
        }
    }

    
    /// <summary>
    /// Commits the Stucki result: the tab receives the image held in the preview picture's Tag, not
    /// the scaled preview bitmap that is on screen.
    /// </summary>
    private void stucki_dithering_btn_Click(object who, EventArgs e)
    {
        ImageTab tb3 = tab_control.SelectedTab as ImageTab;
        // Casting a null Tag gives null, so the tab's picture would be cleared if no full-size
        // image was stored there.
        tb3.pc.Image = (Image)previewForm.picture1.Image.Tag;
        // Both calls resolve the window that hosts the preview controls, so the preview form is
        // closed after the image is copied.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Entry point for histogram equalization. The form's Text picks the mode; a Text that matches
    /// none of the three strings does nothing.
    /// </summary>
    private void historigrame_equilization_Click(object who, EventArgs e)
    {
        // Any exception in the chosen branch, including a missing selection, a failed cast or a
        // filter error, ends in the same "No Region Selected" message box.
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tb1 = tab_control.SelectedTab as ImageTab;
                tb1.pc.Invalidate();
                Image adg1 = rct_selection.selected_image();
                // A new preview form replaces the shared previewForm field on every click, so the
                // checkbox and button handlers are wired onto this fresh instance only. No
                // trackbar handler is attached for this effect.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(historigrame_equilization_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(historigrame_equilization_btn_Click);
                Image adg11 = adg1;
                Bitmap bme = reform_24bppRgb(adg11);
                HistogramEqualization hst = new HistogramEqualization();
                Bitmap bj = (Bitmap)hst.Apply(bme);
                // Composes the equalized selection with the original tab image for the first
                // preview, in the same argument order as the unchecked checkbox branch.
                Bitmap fmg = output(tb1.pc.Image, bj);
                Image ad1 = reform_24bppRgb(fmg);
                previewForm.picture1.Image = pic_size_small(ad1);
                previewForm.Show();
            }
            // Free-form mode equalizes the whole image and then masks the result to the polygon in
            // free_selection.points, so the histogram is computed from every pixel and not only
            // from the selected ones.
            if (this.Text == "Free Form Selection")
            {
                ImageTab tb1 = tab_control.SelectedTab as ImageTab;
                tb1.pc.Invalidate();
                Bitmap bmap = tb1.pc.Image as Bitmap;
                Bitmap selected = free_selection.GetSelectedAreaImage(free_selection.Image,
                 Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(historigrame_equilization_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(historigrame_equilization_btn_Click);
                // Converts to 24bpp RGB before equalizing; fimg is also used as the unfiltered
                // base when the filtered region is composed back.
                Bitmap fimg = reform_24bppRgb(tb1.pc.Image);
                HistogramEqualization hst = new HistogramEqualization();
                Bitmap bj = (Bitmap)hst.Apply(reform_24bppRgb(fimg));
                // Cuts the equalized pixels inside the free-form outline, with transparency
                // outside it, ready to overlay on fimg.
                Bitmap selected_filtered = free_selection.GetSelectedAreaImage(bj, Color.Transparent, free_selection.points);
                Bitmap fmr = output_free(fimg, selected_filtered);
                previewForm.picture1.Image = pic_size_small(fmr);
                previewForm.Show();
            }
            // Cursor mode has no preview: the equalized image replaces the tab image at once.
            if (this.Text == "Cursor")
            {
                ImageTab tb1 = tab_control.SelectedTab as ImageTab;
                tb1.pc.Invalidate();
                Bitmap bg = reform_24bppRgb(tb1.pc.Image);
                HistogramEqualization fil = new HistogramEqualization();
                tb1.pc.Image = fil.Apply(bg);
            }
        }
        catch (Exception)
        { MessageBox.Show("No Region Selected"); }
    }

    /// <summary>
    /// Free-form checkbox handler for histogram equalization. Unchecked puts the equalized region
    /// over the original; checked swaps the roles of the two images in the output_free call.
    /// </summary>
    private void historigrame_equilization_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = tab_control.SelectedTab as ImageTab;
            tb.pc.Invalidate();
            Bitmap bme1 = reform_24bppRgb(tb.pc.Image);
            HistogramEqualization filter = new HistogramEqualization();
            Bitmap bmg = filter.Apply(reform_24bppRgb(bme1));
            Bitmap bmw = free_selection.GetSelectedAreaImage(bmg, Color.Transparent, free_selection.points);
            Bitmap ped2 = output_free(bme1, bmw);
            previewForm.picture1.Image = pic_size_small(ped2);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = tab_control.SelectedTab as ImageTab;
            tb.pc.Invalidate();
            // The region here is cut from free_selection.Image rather than from the tab image, so
            // the two handlers take their unfiltered pixels from different sources.
            Bitmap bmw = free_selection.GetSelectedAreaImage(free_selection.Image,
            Color.Transparent, free_selection.points);
            HistogramEqualization filter = new HistogramEqualization();
            Bitmap bmg = filter.Apply(reform_24bppRgb(tb.pc.Image));
            Bitmap combined = output_free(bmg, bmw);
            previewForm.picture1.Image = pic_size_small(combined);
        }
    }

    /// <summary>
    /// Rectangular checkbox handler for equalization. It follows the same two compose orders as the
    /// Stucki rectangle handlers, minus the trackbar-driven grayscale step.
    /// </summary>
    private void historigrame_equilization_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb1 = tab_control.SelectedTab as ImageTab;
            // Unlike the checked branch, this input is not passed through reform_24bppRgb before
            // filtering, so it depends on the format returned by rect_checkchange.
            Bitmap bme = rect_checkchange();
            HistogramEqualization filter = new HistogramEqualization();
            Bitmap bmg = filter.Apply(bme);
            Bitmap b1 = output(tb1.pc.Image, bmg);
            Image result = reform_24bppRgb(b1);
            previewForm.picture1.Image = pic_size_small(result);
        }


        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tb1 = tab_control.SelectedTab as ImageTab;
            Image adg1 = tb1.pc.Image;
            adg1 = rct_selection.selected_image();
            Image adg = adg1;
            Bitmap amg = reform_24bppRgb(adg);
            HistogramEqualization filter = new HistogramEqualization();
            Bitmap bmg = filter.Apply(amg);
            // The equalized selection goes first and the whole tab image second, the reverse of
            // the unchecked branch.
            Bitmap b = output(bmg, tb1.pc.Image);
            Image ac = reform_24bppRgb(b);
            previewForm.picture1.Image = pic_size_small(ac);
        }


    }

    /// <summary>
    /// Commits the equalized image by copying the preview picture's Tag into the selected tab, then
    /// closes the preview window.
    /// </summary>
    private void historigrame_equilization_btn_Click(object who, EventArgs e)
    {
        ImageTab tb3 = tab_control.SelectedTab as ImageTab;
        tb3.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Cloud-textured grayscale effect. TexturedFilter applies the grayscale filter and uses a
    /// generated clouds texture to vary how strongly it shows across the image.
    /// </summary>
    private void cld_gray_scale_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tb1 = tab_control.SelectedTab as ImageTab;
                tb1.pc.Invalidate();
                Image adg1 = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_gray_scale_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_gray_scale_btn_Click);
                Image adg11 = adg1;
                Bitmap bme = reform_24bppRgb(adg11);
                // The weights 0.2/1.2, 0.4/1.2 and 0.6/1.2 come to about 0.167, 0.333 and 0.5 and
                // add up to 1.0, giving blue the most weight and red the least.
                TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));

                Bitmap bj = filter.Apply(bme);
                Bitmap fmg = output(tb1.pc.Image, bj);
                Image ad1 = reform_24bppRgb(fmg);
                previewForm.picture1.Image = pic_size_small(ad1);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tb1 = tab_control.SelectedTab as ImageTab;
                tb1.pc.Invalidate();
                Bitmap bmap = tb1.pc.Image as Bitmap;
                Bitmap selected = free_selection.GetSelectedAreaImage(free_selection.Image,
                 Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_gray_scale_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(gray_scale_btn_Click);
                Bitmap fimg = reform_24bppRgb(tb1.pc.Image);
                TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));

                Bitmap bj = filter.Apply(reform_24bppRgb(fimg));
                Bitmap selected_filtered = free_selection.GetSelectedAreaImage(bj, Color.Transparent, free_selection.points);
                Bitmap fmr = output_free(fimg, selected_filtered);
                previewForm.picture1.Image = pic_size_small(fmr);
                previewForm.Show();
            }
            // Cursor mode filters the whole tab image directly and skips the preview.
            if (this.Text == "Cursor")
            {
                ImageTab tb1 = tab_control.SelectedTab as ImageTab;
                tb1.pc.Invalidate();
                Bitmap bme = reform_24bppRgb (tb1.pc.Image);
                TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
                tb1.pc.Image = filter.Apply(bme);
            }
        }
        catch (Exception)
        { MessageBox.Show("No Region Selected"); }
    }

    /// <summary>
    /// Free-form checkbox handler for the cloud grayscale. A new CloudsTexture is built on every
    /// call rather than reused from the first preview.
    /// </summary>
    private void cld_gray_scale_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = tab_control.SelectedTab as ImageTab;
            tb.pc.Invalidate();
            Bitmap bme1 = reform_24bppRgb(tb.pc.Image);
            TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap bmg = filter.Apply(reform_24bppRgb(bme1));
            Bitmap bmw = free_selection.GetSelectedAreaImage(bmg, Color.Transparent, free_selection.points);
            Bitmap ped2 = output_free(bme1, bmw);
            previewForm.picture1.Image = pic_size_small(ped2);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = tab_control.SelectedTab as ImageTab;
            tb.pc.Invalidate();
            // As in the histogram handler, the unfiltered region for the checked case comes from
            // free_selection.Image.
            Bitmap bmw = free_selection.GetSelectedAreaImage(free_selection.Image,
            Color.Transparent, free_selection.points); 
            TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap bmg = filter.Apply(reform_24bppRgb(tb.pc.Image));
            Bitmap combined = output_free(bmg, bmw);
            previewForm.picture1.Image = pic_size_small(combined);
        }
    }

    /// <summary>
    /// Rectangular checkbox handler for the cloud grayscale; unchecked composes the original with
    /// the filtered rect_checkchange image, and checked composes the filtered selection with the
    /// original.
    /// </summary>
    private void cld_gray_scale_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb1 = tab_control.SelectedTab as ImageTab;
            Bitmap bme = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap bmg = filter.Apply(bme);
            Bitmap b1 = output(tb1.pc.Image, bmg);
            Image result = reform_24bppRgb(b1);
            previewForm.picture1.Image = pic_size_small(result);
        }


        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tb1 = tab_control.SelectedTab as ImageTab;
            Image adg1 = tb1.pc.Image;
            adg1 = rct_selection.selected_image();
            Image adg = adg1;
            Bitmap amg = reform_24bppRgb(adg);
            TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap bmg = filter.Apply(amg);
            Bitmap b = output(bmg, tb1.pc.Image);
            Image ac = reform_24bppRgb(b);
            previewForm.picture1.Image = pic_size_small(ac);
        }
    }

    /// <summary>
    /// Copies the stored full image from the preview picture's Tag into the tab and closes the
    /// preview.
    /// </summary>
    private void cld_gray_scale_btn_Click(object who, EventArgs e)
    {
        ImageTab tb3 = tab_control.SelectedTab as ImageTab;
        tb3.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Cloud-textured brightness effect, with the same three-mode flow as cld_gray_scale_Click but
    /// using a fixed BrightnessCorrection of 0.5 as the textured filter.
    /// </summary>
    private void cld_brightness_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tb1 = tab_control.SelectedTab as ImageTab;
                tb1.pc.Invalidate();
                Image adg1 = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_brightness_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_brightness_btn_Click);
                Image adg11 = adg1;
                Bitmap bme = reform_24bppRgb(adg11);
                // The brightness amount is fixed at 0.5 and this effect has no trackbar handler,
                // so the preview changes only through the checkbox.
                TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new BrightnessCorrection(0.5));
                 
                Bitmap bj = filter.Apply(bme);
                Bitmap fmg = output(tb1.pc.Image, bj);
                Image ad1 = reform_24bppRgb(fmg);
                previewForm.picture1.Image = pic_size_small(ad1);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tb1 = tab_control.SelectedTab as ImageTab;
                tb1.pc.Invalidate();
                Bitmap bmap = tb1.pc.Image as Bitmap;
                Bitmap selected = free_selection.GetSelectedAreaImage(free_selection.Image,
                 Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_brightness_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_brightness_btn_Click);
                Bitmap fimg = reform_24bppRgb(tb1.pc.Image);
                TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new BrightnessCorrection(0.5));

                Bitmap bj = filter.Apply(reform_24bppRgb(fimg));
                Bitmap selected_filtered = free_selection.GetSelectedAreaImage(bj, Color.Transparent, free_selection.points);
                Bitmap fmr = output_free(fimg, selected_filtered);
                previewForm.picture1.Image = pic_size_small(fmr);
                previewForm.Show();
            }
            // Cursor mode writes the cloud-brightened image straight into the tab without a
            // preview.
            if (this.Text == "Cursor")
            {
                ImageTab tb1 = tab_control.SelectedTab as ImageTab;
                tb1.pc.Invalidate();
                Bitmap bg = reform_24bppRgb (tb1.pc.Image);
                TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new BrightnessCorrection(0.5));
                tb1.pc.Image = filter.Apply(bg);
            }
        }
        catch (Exception)
        { MessageBox.Show("No Region Selected"); }
    }

    /// <summary>
    /// Free-form checkbox handler for the cloud brightness effect, with the same two compose orders
    /// as the other free-form handlers here.
    /// </summary>
    private void cld_brightness_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = tab_control.SelectedTab as ImageTab;
            tb.pc.Invalidate();
            Bitmap bme1 = reform_24bppRgb(tb.pc.Image);
            TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new BrightnessCorrection(0.5));
            Bitmap bmg = filter.Apply(reform_24bppRgb(bme1));
            Bitmap bmw = free_selection.GetSelectedAreaImage(bmg, Color.Transparent, free_selection.points);
            Bitmap ped2 = output_free(bme1, bmw);
            previewForm.picture1.Image = pic_size_small(ped2);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb = tab_control.SelectedTab as ImageTab;
            tb.pc.Invalidate();
            Bitmap bmw = free_selection.GetSelectedAreaImage(free_selection.Image,
            Color.Transparent, free_selection.points);
            // Each call builds a new TexturedFilter and CloudsTexture, so no texture object is
            // shared between toggles.
            TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new BrightnessCorrection(0.5));
            Bitmap bmg = filter.Apply(reform_24bppRgb(tb.pc.Image));
            Bitmap combined = output_free(bmg, bmw);
            previewForm.picture1.Image = pic_size_small(combined);
        }
    }

    /// <summary>
    /// Rectangular checkbox handler for the cloud brightness effect. The unchecked branch filters
    /// the rect_checkchange bitmap; the checked branch filters the 24bpp copy of the rct_selection
    /// image.
    /// </summary>
    private void cld_brightness_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb1 = tab_control.SelectedTab as ImageTab;
            Bitmap bme = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new BrightnessCorrection(0.5));
            Bitmap bmg = filter.Apply(bme);
            Bitmap b1 = output(tb1.pc.Image, bmg);
            Image result = reform_24bppRgb(b1);
            previewForm.picture1.Image = pic_size_small(result);
        }


        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tb1 = tab_control.SelectedTab as ImageTab;
            Image adg1 = tb1.pc.Image;
            adg1 = rct_selection.selected_image();
            Image adg = adg1;
            Bitmap amg = reform_24bppRgb(adg);
            TexturedFilter filter = new TexturedFilter(new CloudsTexture(), new BrightnessCorrection(0.5));
            Bitmap bmg = filter.Apply(amg);
            // The filtered selection is the first argument and the full tab image the second,
            // mirroring the other rectangular checked branches before the 24bpp conversion and
            // scaling.
            Bitmap b = output(bmg, tb1.pc.Image);
            Image ac = reform_24bppRgb(b);
            previewForm.picture1.Image = pic_size_small(ac);
        }


    }
}
