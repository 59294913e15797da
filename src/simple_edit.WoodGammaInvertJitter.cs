/*
 * Click handlers for gamma correction, inversion, jitter and mirroring, plus preview handlers for
 * a 3x3 convolution and for the first three of those operations, all acting on the image of the
 * selected ImageTabPage. Every operation is wrapped in an AForge TexturedFilter with a wood
 * texture. Each Click handler tries the rectangle selection first, moves to the freehand selection
 * if that throws, and otherwise filters the whole image directly. The selection paths open a modal
 * SelectionOptionsForm stored in the shared previewDialog field. Its checkbox handler re-renders a
 * reduced preview, and its button handler copies the image in the preview's Tag back to the tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

partial class simple_edit : System.Windows.Forms.Form
{
    /// <summary>
    /// Freehand preview. Unchecked filters the whole image and cuts the polygon out of the filtered
    /// copy. Checked filters the whole image and cuts the polygon out of the unfiltered
    /// free_selection.Image. The two branches therefore pass filtered and unfiltered pixels to
    /// output_free in opposite roles.
    /// </summary>
    private void wd_convolution_free_CheckedChanged(object who, EventArgs e)
    {
        // CheckedChanged fires on every toggle, so exactly one of the two branches runs for
        // Checked or Unchecked; an Indeterminate state matches neither and leaves the preview
        // unchanged.
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            // The weights sum to 1 and the divisor is 5, so a flat area comes out at a fifth of
            // its value: a uniform 200 becomes (200 × 1) / 5 = 40. Differences along the diagonal
            // are pushed up or down by the opposing −2 and 2 corners.
            int[,] points2 = { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

            ImageTabPage k = (ImageTabPage)tab_control.SelectedTab;
            // Invalidate only queues a repaint of the tab's picture box; the tab's image is not
            // replaced until the button handler runs.
            k.Picture.Invalidate();

            // q stays unfiltered and later becomes the first argument of output_free, supplying
            // the pixels outside the selection.
            Bitmap q = reform_24bppRgb(k.Picture.Image);
            // TexturedFilter runs the convolution and then uses the wood texture, generated at the
            // image size, to weight per pixel how much of the filtered result replaces the source.
            AForge.Imaging.Filters.TexturedFilter filter_newImage = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Convolution(points2, 5));
            Bitmap s = filter_newImage.Apply(reform_24bppRgb(q));

            //选定区域的图像		
            Bitmap r = free_selection.GetSelectedAreaImage(s, System.Drawing.Color.Transparent, free_selection.points);

            Bitmap newdst;
            // The unfiltered image goes first and the transparent-outside cut of the filtered
            // image second, so only the polygon area differs from the original.
            newdst = output_free(q, r);
            // The button handler applies whatever the reduced image's Tag holds, so the preview
            // shown here and the applied result both come from this one newdst.
            previewDialog.picture.Image = pic_size_small(newdst);
        }

        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            int[,] points2 = { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };
            //将选定区域提取出来	
            ImageTabPage k = (ImageTabPage)tab_control.SelectedTab;
            k.Picture.Invalidate();
            //将选中的像素区域合并到原图像上
            Bitmap source = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);

            // In this branch the whole page image is filtered and goes first to output_free, while
            // the selection stays unfiltered because it is cut from free_selection.Image rather
            // than from the page.
            AForge.Imaging.Filters.TexturedFilter filter_newImage = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Convolution(points2, 5));
            Bitmap newbitmap = filter_newImage.Apply(reform_24bppRgb(k.Picture.Image));

            Bitmap newdst;
            newdst = output_free(newbitmap, source);
            previewDialog.picture.Image = pic_size_small(newdst);
        }
    }

    /// <summary>
    /// Rectangle preview. Unchecked filters the bitmap from rect_checkchange and passes it second
    /// to output, with the page image first. Checked filters only the rectangle's cropped image and
    /// passes it first, with the page image second.
    /// </summary>
    private void wd_convolution_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            int[,] points2 = { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

            ImageTabPage k = (ImageTabPage)tab_control.SelectedTab;

            // This input is filtered without a reform_24bppRgb step, so it must already be in a
            // pixel format the filter accepts; otherwise AForge's Apply throws.
            Bitmap m = rect_checkchange();
            AForge.Imaging.Filters.TexturedFilter filter_newImage = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Convolution(points2, 5));
            Bitmap q = filter_newImage.Apply(m);

            // Page image first, filtered bitmap second: the same order used for the first preview
            // in the Click launchers.
            Bitmap newdst = output(k.Picture.Image, q);
            Image q1 = reform_24bppRgb(newdst);
            previewDialog.picture.Image = pic_size_small(q1);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            int[,] points2 = { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };
            //将选定区域提取出来	
            ImageTabPage k = (ImageTabPage)tab_control.SelectedTab;
            Image q = k.Picture.Image;
            //将选中的像素区域合并到原图像上
            Image source = rct_selection.selected_image();
            Image q1 = source;
            // The cropped rectangle image is the filter input, so the wood texture and the
            // convolution cover only the rectangle's size, not the whole page.
            Bitmap q2 = reform_24bppRgb(q1);

            AForge.Imaging.Filters.TexturedFilter filter_newImage = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Convolution(points2, 5));
            Bitmap newbitmap = filter_newImage.Apply(q2);

            // The argument order is the reverse of the unchecked branch: the filtered rectangle
            // comes first and the page image second.
            Bitmap newdst = output(newbitmap, k.Picture.Image);
            Image q3 = reform_24bppRgb(newdst);
            previewDialog.picture.Image = pic_size_small(q3);
        }
    }

    /// <summary>
    /// Apply step. The image in the preview's Tag becomes the tab's image. The cast leaves the
    /// picture empty if Tag is null and throws InvalidCastException if Tag holds anything other
    /// than an Image.
    /// </summary>
    private void wd_convolution_btn_Click(object who, EventArgs e)
    {
        ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
        pag.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        // FindForm returns the dialog that contains the button, so closing it ends the ShowDialog
        // call in the launcher that opened it.
        previewDialog.button.FindForm().Close();
    }

    /// <summary>
    /// Gamma launcher with three stages. The first uses the rectangle selection with a preview. If
    /// that throws, the second uses the freehand selection with a preview. If that throws as well,
    /// the third filters the whole image with no preview.
    /// </summary>
    private void wd_gama_correction_Click(object who, EventArgs e)
    {
        // Any exception in this block sends control to the freehand attempt, not just failures of
        // the selection lookup.
        try
        {
            ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
            pag.Picture.Invalidate();
            Image p = pag.Picture.Image;

            // The cropped rectangle image is both the gate for the dialog and the input to the
            // filter below.
            Image source = rct_selection.selected_image();

            if ((source != null) || (source.Width > 0 || source.Height > 0))
            {
                // A fresh dialog is created on every launch and stored in the shared field. The
                // attached handlers read that field rather than their sender, so they act on
                // whichever dialog it currently holds.
                previewDialog = new SelectionOptionsForm();//实例化子窗口0
                previewDialog.ShowInTaskbar = false;
                // The rect variant is attached here, so later toggles re-render with the rectangle
                // logic rather than the freehand logic.
                previewDialog.checkbox.CheckedChanged += new System.EventHandler(this.wd_gama_correction_rect_CheckedChanged);
                previewDialog.button.Click += new System.EventHandler(this.wd_gama_correction_btn_Click);

                Image image;
                image = source;

                Bitmap temp2 = reform_24bppRgb(image);
                // AForge's GammaCorrection raises each normalized channel to the power 1/0.5 = 2.
                // A value of 128 gives (128/255)² × 255 ≈ 64, while 0 and 255 stay fixed, so
                // midtones darken before the wood-texture blend.
                AForge.Imaging.Filters.TexturedFilter filter_rect = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.GammaCorrection(0.5));
                Bitmap newsource2 = filter_rect.Apply(temp2);
                // The page image goes first and the filtered rectangle second, matching the
                // argument order of the rect handler's unchecked branch.
                Bitmap newdst = output(pag.Picture.Image, newsource2);

                Image result = reform_24bppRgb(newdst);
                previewDialog.picture.Image = pic_size_small(result);


                // ShowDialog blocks until the button handler closes the form; all rendering after
                // this first preview happens in the attached CheckedChanged handler.
                previewDialog.ShowDialog();
            }
        }
        catch (Exception e1)
        {
            // The freehand attempt has its own try, so a failure here falls through to the
            // whole-image stage.
            try
            {
                ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
                pag.Picture.Invalidate();
                Image p = pag.Picture.Image;
                // This cut-out serves only the condition below; the preview is rebuilt from a
                // freshly filtered copy of the whole image.
                Image source = free_selection.GetSelectedAreaImage(p, System.Drawing.Color.Transparent, free_selection.points);
                // The dialog opens if a cut-out was produced or if the bounding box of the
                // freehand point list has a positive width.
                if ((source != null) || (free_selection.GetPointListBounds(free_selection.points).Width > 0))
                {
                    previewDialog = new SelectionOptionsForm();//实例化子窗口0
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new System.EventHandler(this.wd_gama_correction_free_CheckedChanged);
                    previewDialog.button.Click += new System.EventHandler(this.wd_gama_correction_btn_Click);
                    // The whole page is converted and filtered, and the polygon is then cut from
                    // the filtered copy, so pixels outside the selection come from temp2
                    // unchanged.
                    Bitmap temp2 = reform_24bppRgb(pag.Picture.Image);

                    AForge.Imaging.Filters.TexturedFilter filter_free = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.GammaCorrection(0.5));
                    Bitmap newsource = filter_free.Apply(reform_24bppRgb(temp2));
                    Bitmap newsource2 = free_selection.GetSelectedAreaImage(newsource, System.Drawing.Color.Transparent, free_selection.points);

                    Bitmap newdst = output_free(temp2, newsource2);
                    previewDialog.picture.Image = pic_size_small(newdst);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception e2)
            {
                // Final stage: the filter is applied to the entire image and written straight to
                // the tab with no dialog, and an exception raised here is not caught in this
                // method.
                ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
                pag.Picture.Invalidate();
                Bitmap m = reform_24bppRgb(pag.Picture.Image);
                AForge.Imaging.Filters.TexturedFilter filter_newImage = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.GammaCorrection(0.5));

                pag.Picture.Image = filter_newImage.Apply(m);

            }
        }
    }

    /// <summary>
    /// Freehand gamma preview. Each toggle re-filters the full page image, because the
    /// inside/outside choice is made only by which image the polygon is cut from.
    /// </summary>
    private void wd_gama_correction_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            //将选定区域提取出来	
            ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
            pag.Picture.Invalidate();

            //将选中的像素区域合并到原图像上
            Bitmap newsource;
            Bitmap temp2 = reform_24bppRgb(pag.Picture.Image);

            AForge.Imaging.Filters.TexturedFilter filter_free = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.GammaCorrection(0.5));
            // temp2 is converted once more before Apply, so temp2 itself stays the unfiltered
            // background for output_free.
            newsource = filter_free.Apply(reform_24bppRgb(temp2));

            Bitmap source;
            //选定区域的图像		
            source = free_selection.GetSelectedAreaImage(newsource, System.Drawing.Color.Transparent, free_selection.points);

            Bitmap newdst;
            // The unfiltered image goes first and the filtered polygon second, so the gamma change
            // shows only inside the freehand shape.
            newdst = output_free(temp2, source);
            previewDialog.picture.Image = pic_size_small(newdst);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            //将选定区域提取出来	
            ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
            pag.Picture.Invalidate();

            // The selection comes from free_selection.Image, so it carries the pixels of the image
            // held by the freehand tool, not the filtered page.
            Bitmap source = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);

            AForge.Imaging.Filters.TexturedFilter filter_free = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.GammaCorrection(0.5));
            Bitmap newbitmap = filter_free.Apply(reform_24bppRgb(pag.Picture.Image));

            Bitmap newdst;
            // The filtered full image goes first and the unfiltered selection second, the reverse
            // of the unchecked branch.
            newdst = output_free(newbitmap, source);
            previewDialog.picture.Image = pic_size_small(newdst);
        }
    }

    /// <summary>
    /// Rectangle gamma preview, following the same two-branch pattern as the convolution rect
    /// handler but with GammaCorrection(0.5) as the inner filter.
    /// </summary>
    private void wd_gama_correction_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            ImageTabPage k = (ImageTabPage)tab_control.SelectedTab;
            Bitmap m = rect_checkchange();
            AForge.Imaging.Filters.TexturedFilter filter_floodfill = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.GammaCorrection(0.5));

            // The rect_checkchange bitmap is filtered without a 24bpp conversion step, unlike the
            // checked branch below.
            Bitmap temp_image = filter_floodfill.Apply(m);

            Bitmap newdst = output(k.Picture.Image, temp_image);
            Image result = reform_24bppRgb(newdst);
            previewDialog.picture.Image = pic_size_small(result);
        }

        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            ImageTabPage k = (ImageTabPage)tab_control.SelectedTab;
            Image q = k.Picture.Image;

            Image source = rct_selection.selected_image();
            Image q1 = source;

            Bitmap q2 = reform_24bppRgb(q1);
            AForge.Imaging.Filters.TexturedFilter filter_rect = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.GammaCorrection(0.5));

            // Only the cropped rectangle is darkened; the result is merged with the page image as
            // the second argument of output.
            Bitmap newsource2 = filter_rect.Apply(q2);
            Bitmap newdst = output(newsource2, k.Picture.Image);

            Image result = reform_24bppRgb(newdst);
            previewDialog.picture.Image = pic_size_small(result);
        }

    }

    /// <summary>
    /// The gamma dialog's button handler; it runs only after the launcher has set the preview
    /// image, whose Tag supplies the applied result.
    /// </summary>
    private void wd_gama_correction_btn_Click(object who, EventArgs e)
    {
        ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
        pag.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }

    /// <summary>
    /// Invert launcher, using the same three-stage fallback as the gamma launcher.
    /// </summary>
    private void wd_invert_Click(object who, EventArgs e)
    {
        try
        {
            ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
            pag.Picture.Invalidate();
            Image p = pag.Picture.Image;
            Image source = rct_selection.selected_image();


            if ((source != null) || (source.Width > 0 || source.Height > 0))
            {
                previewDialog = new SelectionOptionsForm();//实例化子窗口0
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += new System.EventHandler(this.wd_invert_rect_CheckedChanged);
                previewDialog.button.Click += new System.EventHandler(this.wd_invert_btn_Click);

                Image image;
                image = source;

                Bitmap temp2 = reform_24bppRgb(image);
                // Invert maps each channel v to 255 − v, so 30 becomes 225; the wood texture then
                // decides per pixel how much of the inversion shows.
                AForge.Imaging.Filters.TexturedFilter filter_rect = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Invert());
                Bitmap newsource2 = filter_rect.Apply(temp2);
                Bitmap newdst = output(pag.Picture.Image, newsource2);

                Image result = reform_24bppRgb(newdst);
                previewDialog.picture.Image = pic_size_small(result);


                previewDialog.ShowDialog();
            }
        }
        catch (Exception e1)
        {
            try
            {
                ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
                pag.Picture.Invalidate();
                Image p = pag.Picture.Image;
                // The cut-out is taken from the unfiltered page image and is used only to decide
                // whether the freehand dialog opens.
                Image source = free_selection.GetSelectedAreaImage(p, System.Drawing.Color.Transparent, free_selection.points);
                if ((source != null) || (free_selection.GetPointListBounds(free_selection.points).Width > 0))
                {
                    previewDialog = new SelectionOptionsForm();//实例化子窗口0
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new System.EventHandler(this.wd_invert_free_CheckedChanged);
                    previewDialog.button.Click += new System.EventHandler(this.wd_invert_btn_Click);
                    // The full image is inverted and the polygon is then cut from the inverted
                    // copy, so outside pixels keep their original values.
                    Bitmap temp2 = reform_24bppRgb(pag.Picture.Image);

                    AForge.Imaging.Filters.TexturedFilter filter_free = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Invert());
                    Bitmap newsource = filter_free.Apply(reform_24bppRgb(temp2));
                    Bitmap newsource2 = free_selection.GetSelectedAreaImage(newsource, System.Drawing.Color.Transparent, free_selection.points);

                    Bitmap newdst = output_free(temp2, newsource2);
                    previewDialog.picture.Image = pic_size_small(newdst);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception e2)
            {
                // With neither selection path usable, the whole image is inverted in place on the
                // tab without a dialog.
                ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
                pag.Picture.Invalidate();
                Bitmap m = reform_24bppRgb(pag.Picture.Image);
                AForge.Imaging.Filters.TexturedFilter filter_newImage = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Invert());

                pag.Picture.Image = filter_newImage.Apply(m);

            }
        }
    }

    /// <summary>
    /// Freehand invert preview. Unchecked shows inverted pixels inside the polygon. Checked cuts
    /// the polygon from free_selection.Image and merges it over the inverted full image.
    /// </summary>
    private void wd_invert_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            //将选定区域提取出来	
            ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
            pag.Picture.Invalidate();

            //将选中的像素区域合并到原图像上
            Bitmap newsource;
            Bitmap temp2 = reform_24bppRgb(pag.Picture.Image);

            AForge.Imaging.Filters.TexturedFilter filter_free = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Invert());
            // Inverting is its own inverse, but inverted pixels still differ from the input
            // wherever the texture weight is below full strength.
            newsource = filter_free.Apply(reform_24bppRgb(temp2));

            Bitmap source;
            //选定区域的图像		
            source = free_selection.GetSelectedAreaImage(newsource, System.Drawing.Color.Transparent, free_selection.points);

            Bitmap newdst;
            newdst = output_free(temp2, source);
            previewDialog.picture.Image = pic_size_small(newdst);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            //将选定区域提取出来	
            ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
            pag.Picture.Invalidate();

            // The selection must be cut before merging, because output_free receives it as the
            // second argument on top of the inverted full image.
            Bitmap source = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);

            AForge.Imaging.Filters.TexturedFilter filter_free = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Invert());
            Bitmap newbitmap = filter_free.Apply(reform_24bppRgb(pag.Picture.Image));

            Bitmap newdst;
            newdst = output_free(newbitmap, source);
            previewDialog.picture.Image = pic_size_small(newdst);
        }
    }

    /// <summary>
    /// Rectangle invert preview. Each toggle re-runs the filter from the page or rectangle image,
    /// not from the previous preview.
    /// </summary>
    private void wd_invert_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            ImageTabPage k = (ImageTabPage)tab_control.SelectedTab;
            Bitmap m = rect_checkchange();
            AForge.Imaging.Filters.TexturedFilter filter_floodfill = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Invert());

            // The rect_checkchange bitmap is inverted as returned, so its pixel format must
            // already suit the filter.
            Bitmap temp_image = filter_floodfill.Apply(m);

            Bitmap newdst = output(k.Picture.Image, temp_image);
            Image result = reform_24bppRgb(newdst);
            previewDialog.picture.Image = pic_size_small(result);
        }

        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            ImageTabPage k = (ImageTabPage)tab_control.SelectedTab;
            Image q = k.Picture.Image;

            Image source = rct_selection.selected_image();
            Image q1 = source;

            Bitmap q2 = reform_24bppRgb(q1);
            AForge.Imaging.Filters.TexturedFilter filter_rect = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Invert());

            Bitmap newsource2 = filter_rect.Apply(q2);
            // The inverted rectangle goes first and the page image second, the reverse of the
            // unchecked branch above.
            Bitmap newdst = output(newsource2, k.Picture.Image);

            Image result = reform_24bppRgb(newdst);
            previewDialog.picture.Image = pic_size_small(result);
        }
    }

    /// <summary>
    /// The invert dialog's button handler; it copies the preview image's Tag to the tab and closes
    /// the dialog via the button's form.
    /// </summary>
    private void wd_invert_btn_Click(object who, EventArgs e)
    {
        ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
        pag.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }

    /// <summary>
    /// Jitter launcher. Jitter moves each pixel to a random nearby position, so every render,
    /// including each preview toggle, gives a different result for the same input.
    /// </summary>
    private void wd_jitter_Click(object who, EventArgs e)
    {
        try
        {
            ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
            pag.Picture.Invalidate();
            Image p = pag.Picture.Image;
            Image source = rct_selection.selected_image();


            if ((source != null) || (source.Width > 0 || source.Height > 0))
            {
                previewDialog = new SelectionOptionsForm();//实例化子窗口0
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += new System.EventHandler(this.wd_jitter_rect_CheckedChanged);
                previewDialog.button.Click += new System.EventHandler(this.wd_jitter_btn_Click);

                Image image;
                image = source;

                Bitmap temp2 = reform_24bppRgb(image);
                // Jitter(10) limits each pixel's random move to a radius of 10 pixels.
                AForge.Imaging.Filters.TexturedFilter filter_rect = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Jitter(10));
                Bitmap newsource2 = filter_rect.Apply(temp2);
                Bitmap newdst = output(pag.Picture.Image, newsource2);

                Image result = reform_24bppRgb(newdst);
                previewDialog.picture.Image = pic_size_small(result);


                previewDialog.ShowDialog();
            }
        }
        catch (Exception e1)
        {
            try
            {
                ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
                pag.Picture.Invalidate();
                Image p = pag.Picture.Image;
                Image source = free_selection.GetSelectedAreaImage(p, System.Drawing.Color.Transparent, free_selection.points);
                if ((source != null) || (free_selection.GetPointListBounds(free_selection.points).Width > 0))
                {
                    previewDialog = new SelectionOptionsForm();//实例化子窗口0
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new System.EventHandler(this.wd_jitter_free_CheckedChanged);
                    previewDialog.button.Click += new System.EventHandler(this.wd_jitter_btn_Click);
                    Bitmap temp2 = reform_24bppRgb(pag.Picture.Image);

                    // This freehand path calls Jitter with no argument, so it uses the filter's
                    // default radius rather than the 10 passed in the rectangle path.
                    AForge.Imaging.Filters.TexturedFilter filter_free = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Jitter());
                    Bitmap newsource = filter_free.Apply(reform_24bppRgb(temp2));
                    Bitmap newsource2 = free_selection.GetSelectedAreaImage(newsource, System.Drawing.Color.Transparent, free_selection.points);

                    Bitmap newdst = output_free(temp2, newsource2);
                    previewDialog.picture.Image = pic_size_small(newdst);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception e2)
            {
                ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
                pag.Picture.Invalidate();
                Bitmap m = reform_24bppRgb(pag.Picture.Image);
                // The whole-image stage also uses the default radius, not 10.
                AForge.Imaging.Filters.TexturedFilter filter_newImage = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Jitter());

                pag.Picture.Image = filter_newImage.Apply(m);

            }
        }
    }

    /// <summary>
    /// Freehand jitter preview. The unchecked branch uses the default Jitter radius, while the
    /// checked branch passes 10.
    /// </summary>
    private void wd_jitter_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            //将选定区域提取出来	
            ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
            pag.Picture.Invalidate();

            //将选中的像素区域合并到原图像上
            Bitmap newsource;
            Bitmap temp2 = reform_24bppRgb(pag.Picture.Image);

            AForge.Imaging.Filters.TexturedFilter filter_free = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Jitter());
            // Because the jitter is random, this filtered image differs from the one produced by
            // the launcher's first preview.
            newsource = filter_free.Apply(reform_24bppRgb(temp2));

            Bitmap source;
            //选定区域的图像		
            source = free_selection.GetSelectedAreaImage(newsource, System.Drawing.Color.Transparent, free_selection.points);

            Bitmap newdst;
            newdst = output_free(temp2, source);
            previewDialog.picture.Image = pic_size_small(newdst);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            //将选定区域提取出来	
            ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
            pag.Picture.Invalidate();

            Bitmap source = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);

            // Radius 10 here, unlike the default used in the unchecked branch of this handler.
            AForge.Imaging.Filters.TexturedFilter filter_free = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Jitter(10));
            Bitmap newbitmap = filter_free.Apply(reform_24bppRgb(pag.Picture.Image));

            Bitmap newdst;
            newdst = output_free(newbitmap, source);
            previewDialog.picture.Image = pic_size_small(newdst);
        }
    }

    /// <summary>
    /// Rectangle jitter preview. Both branches use radius 10, differing only in the input image and
    /// in the argument order given to output.
    /// </summary>
    private void wd_jitter_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            ImageTabPage k = (ImageTabPage)tab_control.SelectedTab;
            Bitmap m = rect_checkchange();
            AForge.Imaging.Filters.TexturedFilter filter_floodfill = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Jitter(10));

            // The random displacement stays within the bounds of the rect_checkchange bitmap it is
            // applied to.
            Bitmap temp_image = filter_floodfill.Apply(m);

            Bitmap newdst = output(k.Picture.Image, temp_image);
            Image result = reform_24bppRgb(newdst);
            previewDialog.picture.Image = pic_size_small(result);
        }

        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            ImageTabPage k = (ImageTabPage)tab_control.SelectedTab;
            Image q = k.Picture.Image;

            Image source = rct_selection.selected_image();
            Image q1 = source;

            Bitmap q2 = reform_24bppRgb(q1);
            AForge.Imaging.Filters.TexturedFilter filter_rect = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Jitter(10));

            Bitmap newsource2 = filter_rect.Apply(q2);
            // The jittered rectangle goes first and the page image second, reversed from the
            // unchecked branch.
            Bitmap newdst = output(newsource2, k.Picture.Image);

            Image result = reform_24bppRgb(newdst);
            previewDialog.picture.Image = pic_size_small(result);
        }
    }

    /// <summary>
    /// The jitter dialog's button handler. The applied image is the one in the preview image's Tag,
    /// so rerunning the jitter does not change the result here.
    /// </summary>
    private void wd_jitter_btn_Click(object who, EventArgs e)
    {
        ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
        pag.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }

    /// <summary>
    /// Mirror launcher. It runs the same rectangle, freehand and whole-image sequence as the other
    /// launchers, with the mirror CheckedChanged and button handlers attached.
    /// </summary>
    private void wd_mirror_Click(object who, EventArgs e)
    {
        try
        {
            ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
            pag.Picture.Invalidate();
            Image p = pag.Picture.Image;
            Image source = rct_selection.selected_image();


            if ((source != null) || (source.Width > 0 || source.Height > 0))
            {
                previewDialog = new SelectionOptionsForm();//实例化子窗口0
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += new System.EventHandler(this.wd_mirror_rect_CheckedChanged);
                previewDialog.button.Click += new System.EventHandler(this.wd_mirror_btn_Click);

                Image image;
                image = source;

                Bitmap temp2 = reform_24bppRgb(image);
                // Mirror(false, true) flips along one axis only, and the wood texture blends the
                // flipped pixels with the unflipped ones at per-pixel weights.
                AForge.Imaging.Filters.TexturedFilter filter_rect = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Mirror(false, true));
                Bitmap newsource2 = filter_rect.Apply(temp2);
                Bitmap newdst = output(pag.Picture.Image, newsource2);

                Image result = reform_24bppRgb(newdst);
                previewDialog.picture.Image = pic_size_small(result);


                previewDialog.ShowDialog();
            }
        }
        catch (Exception e1)
        {
            try
            {
                ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
                pag.Picture.Invalidate();
                Image p = pag.Picture.Image;
                Image source = free_selection.GetSelectedAreaImage(p, System.Drawing.Color.Transparent, free_selection.points);
                if ((source != null) || (free_selection.GetPointListBounds(free_selection.points).Width > 0))
                {
                    previewDialog = new SelectionOptionsForm();//实例化子窗口0
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new System.EventHandler(this.wd_mirror_free_CheckedChanged);
                    previewDialog.button.Click += new System.EventHandler(this.wd_mirror_btn_Click);
                    Bitmap temp2 = reform_24bppRgb(pag.Picture.Image);

                    AForge.Imaging.Filters.TexturedFilter filter_free = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Mirror(false, true));
                    Bitmap newsource = filter_free.Apply(reform_24bppRgb(temp2));
                    // The polygon is cut from the mirrored full image, so its contents come from
                    // the opposite side of the picture, not from the selected area itself.
                    Bitmap newsource2 = free_selection.GetSelectedAreaImage(newsource, System.Drawing.Color.Transparent, free_selection.points);

                    Bitmap newdst = output_free(temp2, newsource2);
                    previewDialog.picture.Image = pic_size_small(newdst);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception e2)
            {
                ImageTabPage pag = (ImageTabPage)tab_control.SelectedTab;
                pag.Picture.Invalidate();
                Bitmap m = reform_24bppRgb(pag.Picture.Image);
                AForge.Imaging.Filters.TexturedFilter filter_newImage = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), new AForge.Imaging.Filters.Mirror(false, true));

                // Final stage: the mirror-with-texture result replaces the tab's image directly,
                // with no preview dialog.
                pag.Picture.Image = filter_newImage.Apply(m);

            }
        }
    }
}
