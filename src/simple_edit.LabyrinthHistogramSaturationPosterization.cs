/*
 * Previews and applies four AForge effects (channel extraction, histogram equalization, saturation
 * correction and simple posterization), each wrapped in a TexturedFilter with a LabyrinthTexture
 * so the filtered and original pixels are mixed following a maze-like pattern. For histogram,
 * saturation and posterization, a *_Click handler reads this.Text to choose rectangular selection,
 * free-form selection or whole-image Cursor mode. In the two selection modes it creates a new
 * PreviewForm, stores it in the shared previewForm field, wires that form's checkbox and button to
 * the matching handlers and shows a small preview. The checkbox handlers rebuild the preview with
 * the roles of filtered and unfiltered images swapped, and the button handlers copy the preview
 * image's Tag into the selected tab's picture and close the preview. Because those handlers
 * dereference previewForm, they can only run after a preview has been created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using mshtml;
using System.Drawing.Imaging;
using AForge.Imaging;
using AForge.Math;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;

internal partial class simple_edit : Form
{
    #region core_logic_extract_channel

    /// <summary>
    /// Rebuilds the free-form channel-extraction preview when the preview checkbox changes.
    /// Unchecked passes output_free the unfiltered picture plus a cut-out of the filtered one.
    /// Checked passes the filtered picture plus a cut-out of the unfiltered free_selection.Image.
    /// An Indeterminate checkbox (value 2) matches neither test, so the preview is then left as it
    /// was.
    /// </summary>
    private void lbr_extract_channel_free_CheckedChanged(object who, EventArgs e)
    {
        // CheckState.Unchecked converts to 0, so this test is the same as comparing with
        // CheckState.Unchecked.
        if (Convert.ToInt32(previewForm.checkbox1.CheckState) == 0)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            cs.Picture.Invalidate();
            // img3 is the 24bpp RGB copy that is filtered below and is also passed unfiltered to
            // output_free as its first argument.
            Bitmap img3 = (Bitmap)(reform_24bppRgb(cs.Picture.Image));
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ExtractChannel());
            Bitmap tx = filter.Apply((Bitmap)reform_24bppRgb(img3));
            // Cuts the polygon in free_selection.points out of the filtered image, passing
            // Color.Transparent as the colour argument.
            Bitmap bm_cut_out = free_selection.GetSelectedAreaImage(tx, Color.Transparent, free_selection.points);
            Bitmap final_image = output_free(img3, bm_cut_out);
            // The preview box gets the shrunk result; the accept handlers later read
            // picture1.Image.Tag rather than this image's pixels.
            previewForm.picture1.Image = pic_size_small(final_image);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            cs.Picture.Invalidate();
            // The cut-out here comes from free_selection.Image before any filtering, while the
            // full image passed first to output_free below is the filtered one.
            Bitmap bm_cut_out = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ExtractChannel());
            Bitmap tx2 = filter.Apply(reform_24bppRgb(cs.Picture.Image));
            Bitmap final_image = output_free(tx2, bm_cut_out);
            previewForm.picture1.Image = pic_size_small(final_image);
        }
    }
    /// <summary>
    /// Rectangular counterpart. Unchecked filters the image from rect_checkchange and passes it to
    /// output second, after the current picture. Checked filters the rectangle from
    /// rct_selection.selected_image and passes it to output first, before the current picture.
    /// Either result is converted to 24bpp RGB before being shrunk for the preview.
    /// </summary>
    private void lbr_extract_channel_rect_CheckedChanged(object who, EventArgs e)
    {
        if (Convert.ToInt32(previewForm.checkbox1.CheckState) == 0)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            Bitmap new_image = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ExtractChannel());
            // filter.Apply returns a new bitmap, so new_image itself is left unmodified.
            Bitmap tx = filter.Apply(new_image);
            Bitmap final_image = output(cs.Picture.Image, tx);
            Image im = reform_24bppRgb(final_image);
            previewForm.picture1.Image = pic_size_small(im);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            // The checked branch reads the current rectangle directly from rct_selection and does
            // not call rect_checkchange.
            Image img = rct_selection.selected_image();
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ExtractChannel());
            Bitmap tx2 = filter.Apply(reform_24bppRgb(img));

            Bitmap final_image = output(tx2, cs.Picture.Image);
            Image im = reform_24bppRgb(final_image);
            previewForm.picture1.Image = pic_size_small(im);
        }
    }
    /// <summary>
    /// Commits the preview by assigning the object in the preview image's Tag, cast to Image, to
    /// the selected tab's picture. No handler here assigns that Tag, so it must already hold the
    /// image to commit. If picture1.Image is null, reading Tag throws before anything is closed.
    /// </summary>
    private void lbr_extract_channel_btn_Click(object who, EventArgs e)
    {
        ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
        cs.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        // Closes the form that owns button1, then previewForm itself.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();


    }
    /// <summary>
    /// Histogram-equalization entry point. The mode comes from this.Text, so only the three exact
    /// strings tested below do anything; any other title leaves the image untouched. The selection
    /// modes show a preview and wait for the checkbox or button, while Cursor mode writes the
    /// result straight into the picture.
    /// </summary>
    private void lbr_historigrame_Click(object who, EventArgs e)
    {
        // Every exception from the branches below is caught and reported with the same No Region
        // Selected message, whatever step actually failed.
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
                cs.Picture.Invalidate();
                Image img1 = rct_selection.selected_image();
                // Each call replaces the previewForm field with a new form, and the checkbox and
                // button handlers read that field, so they act on the most recently created
                // preview.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_historigrame_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_historigrame_btn_Click);

                Image img = img1;
                Bitmap img3 = (Bitmap)reform_24bppRgb(img);

                // TexturedFilter runs HistogramEqualization and then mixes filtered and original
                // pixels in proportions taken from a LabyrinthTexture generated at the image's
                // size, so the strength of the effect varies across the maze pattern.
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new HistogramEqualization());
                Bitmap img4 = filter.Apply(img3);
                // output receives the current picture first and the filtered selection second; the
                // checked branch of the checkbox handler reverses this order.
                Bitmap final_image = output(cs.Picture.Image, img4);
                Image im = reform_24bppRgb(final_image);
                previewForm.picture1.Image = pic_size_small(im);
                previewForm.Show();
            }
            // Free-form mode filters the whole picture, cuts the polygon out of the filtered
            // result and hands that cut-out, with the unfiltered picture, to output_free.
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
                cs.Picture.Invalidate();
                Bitmap bm_image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_historigrame_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_historigrame_btn_Click);

                // img3 is kept unfiltered for output_free; the filter below works on a further
                // 24bpp conversion of it.
                Bitmap img3 = (Bitmap)reform_24bppRgb(cs.Picture.Image);

                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new HistogramEqualization());
                Bitmap img4 = filter.Apply((Bitmap)reform_24bppRgb(img3));
                // Only the filtered pixels inside free_selection.points end up in bm_image2.
                Bitmap bm_image2 = free_selection.GetSelectedAreaImage(img4, Color.Transparent, free_selection.points);
                Bitmap final_image = output_free(img3, bm_image2);
                previewForm.picture1.Image = pic_size_small(final_image);
                previewForm.Show();
            }
            // Cursor mode needs no selection. It filters the whole picture and assigns the result
            // immediately, with no preview, checkbox or accept step.
            if (this.Text == "Cursor")
            {
                ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
                cs.Picture.Invalidate();
                Bitmap img3 = (Bitmap)reform_24bppRgb(cs.Picture.Image);

                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new HistogramEqualization());
                cs.Picture.Image = filter.Apply(img3);
            }
        }
        catch (Exception e1) { MessageBox.Show("No Region Selected"); }
    }
    /// <summary>
    /// Same checkbox logic as the free-form channel-extraction handler, with HistogramEqualization
    /// as the wrapped filter. Unchecked puts the unfiltered picture first; checked puts the
    /// filtered picture first and an unfiltered cut-out second.
    /// </summary>
    private void lbr_historigrame_free_CheckedChanged(object who, EventArgs e)
    {
        if (Convert.ToInt32(previewForm.checkbox1.CheckState) == 0)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            cs.Picture.Invalidate();
            Bitmap img3 = (Bitmap)reform_24bppRgb(cs.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new HistogramEqualization());
            Bitmap tx = filter.Apply((Bitmap)reform_24bppRgb(img3));
            Bitmap bm_cut_out = free_selection.GetSelectedAreaImage(tx, Color.Transparent, free_selection.points);
            Bitmap final_image = output_free(img3, bm_cut_out);
            previewForm.picture1.Image = pic_size_small(final_image);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            cs.Picture.Invalidate();
            Bitmap bm_cut_out = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new HistogramEqualization());
            Bitmap tx2 = filter.Apply((Bitmap)reform_24bppRgb(cs.Picture.Image));
            Bitmap final_image = output_free(tx2, bm_cut_out);
            previewForm.picture1.Image = pic_size_small(final_image);
        }
    }
    /// <summary>
    /// Rectangular histogram preview refresh. Both branches rely on previewForm having been set by
    /// lbr_historigrame_Click.
    /// </summary>
    private void lbr_historigrame_rect_CheckedChanged(object who, EventArgs e)
    {
        if (Convert.ToInt32(previewForm.checkbox1.CheckState) == 0)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            // In the unchecked case, the image that is filtered comes from rect_checkchange; the
            // checked case below uses rct_selection.selected_image instead.
            Bitmap new_image = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new HistogramEqualization());
            Bitmap tx = filter.Apply(new_image);
            Bitmap final_image = output(cs.Picture.Image, tx);
            Image im = reform_24bppRgb(final_image);
            previewForm.picture1.Image = pic_size_small(im);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            Image img = rct_selection.selected_image();

            Image img1 = img;
            Bitmap img3 = (Bitmap)reform_24bppRgb(img1);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new HistogramEqualization());
            Bitmap tx2 = filter.Apply(img3);

            // Argument order is the reverse of the unchecked branch: the filtered selection comes
            // first and the current picture second.
            Bitmap final_image = output(tx2, cs.Picture.Image);
            Image im = reform_24bppRgb(final_image);
            previewForm.picture1.Image = pic_size_small(im);
        }
    }
    /// <summary>
    /// Accept step for both histogram preview modes. It ignores the checkbox state and commits
    /// whatever the preview image's Tag holds.
    /// </summary>
    private void lbr_historigrame_btn_Click(object who, EventArgs e)
    {
        ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
        cs.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Saturation entry point. It is structured like lbr_historigrame_Click, with
    /// SaturationCorrection(0.5) in place of histogram equalization.
    /// </summary>
    private void lbr_saturation_Click(Object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
                cs.Picture.Invalidate();
                Image img1 = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_saturation_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_saturation_btn_Click);

                Image img = img1;
                Bitmap img3 = (Bitmap)reform_24bppRgb(img);

                // SaturationCorrection takes an adjustment in the range -1 to 1. A value of 0.5
                // raises saturation, and the labyrinth texture then decides how much of that
                // change reaches each pixel.
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SaturationCorrection(0.5));

                Bitmap img4 = filter.Apply(img3);
                Bitmap final_image = output(cs.Picture.Image, img4);

                Image im = reform_24bppRgb(final_image);
                previewForm.picture1.Image = pic_size_small(im);
                previewForm.Show();
            }

            if (this.Text == "Free Form Selection")
            {
                ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
                cs.Picture.Invalidate();
                Bitmap bm_image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_saturation_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_saturation_btn_Click);

                Bitmap img3 = (Bitmap)reform_24bppRgb(cs.Picture.Image);

                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SaturationCorrection(0.5));
                Bitmap img4 = filter.Apply((Bitmap)reform_24bppRgb(img3));
                Bitmap bm_image2 = free_selection.GetSelectedAreaImage(img4, Color.Transparent, free_selection.points);
                Bitmap final_image = output_free(img3, bm_image2);
                previewForm.picture1.Image = pic_size_small(final_image);
                previewForm.Show();
            }
            // The same 0.5 strength is repeated in every saturation handler here, so changing it
            // means changing each constructor call.
            if (this.Text == "Cursor")
            {
                ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
                cs.Picture.Invalidate();
                Bitmap img3 = (Bitmap)reform_24bppRgb(cs.Picture.Image);

                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SaturationCorrection(0.5));
                cs.Picture.Image = filter.Apply(img3);
            }

        }
        catch (Exception e1) { MessageBox.Show("No Region Selected"); }
    }
    /// <summary>
    /// Free-form saturation preview. The checked branch takes its cut-out from
    /// free_selection.Image, so it depends on that image existing as well as on
    /// free_selection.points.
    /// </summary>
    private void lbr_saturation_free_CheckedChanged(object who, EventArgs e)
    {
        if (Convert.ToInt32(previewForm.checkbox1.CheckState) == 0)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            cs.Picture.Invalidate();
            Bitmap img3 = (Bitmap)reform_24bppRgb(cs.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SaturationCorrection(0.5));
            Bitmap tx = filter.Apply((Bitmap)reform_24bppRgb(img3));
            Bitmap bm_cut_out = free_selection.GetSelectedAreaImage(tx, Color.Transparent, free_selection.points);
            Bitmap final_image = output_free(img3, bm_cut_out);
            previewForm.picture1.Image = pic_size_small(final_image);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            cs.Picture.Invalidate();
            Bitmap bm_cut_out = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SaturationCorrection(0.5));
            Bitmap tx2 = filter.Apply((Bitmap)reform_24bppRgb(cs.Picture.Image));
            Bitmap final_image = output_free(tx2, bm_cut_out);
            previewForm.picture1.Image = pic_size_small(final_image);
        }
    }
    /// <summary>
    /// Rectangular saturation preview. Every checkbox change builds a new TexturedFilter with a new
    /// LabyrinthTexture before filtering.
    /// </summary>
    private void lbr_saturation_rect_CheckedChanged(object who, EventArgs e)
    {
        if (Convert.ToInt32(previewForm.checkbox1.CheckState) == 0)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            Bitmap new_image = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SaturationCorrection(0.5));
            Bitmap tx = filter.Apply(new_image);

            Bitmap final_image = output(cs.Picture.Image, tx);
            Image im = reform_24bppRgb(final_image);
            previewForm.picture1.Image = pic_size_small(im);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            Image img = rct_selection.selected_image();

            Image img1 = img;
            Bitmap img3 = (Bitmap)reform_24bppRgb(img1);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SaturationCorrection(0.5));
            Bitmap tx2 = filter.Apply(img3);

            Bitmap final_image = output(tx2, cs.Picture.Image);
            Image im = reform_24bppRgb(final_image);
            previewForm.picture1.Image = pic_size_small(im);
        }
    }
    /// <summary>
    /// Accept step for saturation; it works the same way as the histogram accept handler.
    /// </summary>
    private void lbr_saturation_btn_Click(object who, EventArgs e)
    {
        ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
        cs.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Posterization entry point. Rectangular mode wires the accept button to
    /// cld_postarization_btn_Click, while free-form mode wires it to lbr_postarization_btn_Click.
    /// </summary>
    private void lbr_postarization_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
                cs.Picture.Invalidate();
                Image img1 = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_postarization_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.cld_postarization_btn_Click);

                Image img = img1;
                Bitmap img3 = (Bitmap)reform_24bppRgb(img);
                // SimplePosterization is built with its parameterless constructor, so its interval
                // and fill settings are the library defaults.
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SimplePosterization());
                Bitmap img4 = filter.Apply(img3);

                Bitmap final_image = output(cs.Picture.Image, img4);
                Image im = reform_24bppRgb(final_image);
                previewForm.picture1.Image = pic_size_small(im);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
                cs.Picture.Invalidate();
                Bitmap bm_image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_postarization_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_postarization_btn_Click);

                Bitmap img3 = (Bitmap)reform_24bppRgb(cs.Picture.Image);

                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SimplePosterization());
                Bitmap img4 = filter.Apply((Bitmap)reform_24bppRgb(img3));
                Bitmap bm_image2 = free_selection.GetSelectedAreaImage(img4, Color.Transparent, free_selection.points);
                Bitmap final_image = output_free(img3, bm_image2);
                previewForm.picture1.Image = pic_size_small(final_image);
                previewForm.Show();
            }
            // As in the other effects, Cursor mode skips the preview and writes the posterized
            // whole image back at once.
            if (this.Text == "Cursor")
            {
                ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
                cs.Picture.Invalidate();
                Bitmap img3 = (Bitmap)reform_24bppRgb(cs.Picture.Image);

                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SimplePosterization());
                cs.Picture.Image = filter.Apply(img3);
            }


        }
        catch (Exception e1) { MessageBox.Show("No Region Selected"); }

    }
    /// <summary>
    /// Free-form posterization preview, with the same branch structure as the other free-form
    /// checkbox handlers.
    /// </summary>
    private void lbr_postarization_free_CheckedChanged(object who, EventArgs e)
    {
        if (Convert.ToInt32(previewForm.checkbox1.CheckState) == 0)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            cs.Picture.Invalidate();
            Bitmap img3 = (Bitmap)reform_24bppRgb(cs.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SimplePosterization());
            Bitmap tx = filter.Apply((Bitmap)reform_24bppRgb(img3));
            Bitmap bm_cut_out = free_selection.GetSelectedAreaImage(tx, Color.Transparent, free_selection.points);
            Bitmap final_image = output_free(img3, bm_cut_out);
            previewForm.picture1.Image = pic_size_small(final_image);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            cs.Picture.Invalidate();
            Bitmap bm_cut_out = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SimplePosterization());
            Bitmap tx2 = filter.Apply((Bitmap)reform_24bppRgb(cs.Picture.Image));
            Bitmap final_image = output_free(tx2, bm_cut_out);
            previewForm.picture1.Image = pic_size_small(final_image);
        }
    }
    /// <summary>
    /// Rectangular posterization preview. Its output is converted to 24bpp RGB before shrinking, as
    /// in the other rectangular handlers.
    /// </summary>
    private void lbr_postarization_rect_CheckedChanged(object who, EventArgs e)
    {
        if (Convert.ToInt32(previewForm.checkbox1.CheckState) == 0)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            Bitmap new_image = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SimplePosterization());
            Bitmap tx = filter.Apply(new_image);
            Bitmap final_image = output(cs.Picture.Image, tx);
            Image im = reform_24bppRgb(final_image);
            previewForm.picture1.Image = pic_size_small(im);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
            Image img = rct_selection.selected_image();

            Image img1 = img;
            Bitmap img3 = (Bitmap)reform_24bppRgb(img1);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SimplePosterization());
            Bitmap tx2 = filter.Apply(img3);

            Bitmap final_image = output(tx2, cs.Picture.Image);
            Image im = reform_24bppRgb(final_image);
            previewForm.picture1.Image = pic_size_small(im);
        }
    }
    /// <summary>
    /// Accept handler for free-form posterization. The try runs the rectangular pipeline first; if
    /// any step throws, the catch runs the free-form pipeline instead. Both paths end by assigning
    /// the preview image's Tag to the picture.
    /// </summary>
    private void lbr_postarization_btn_Click(object who, EventArgs e)
    {
        ImageTabPage cs = (ImageTabPage)tab_control.SelectedTab;
        Size img_size = cs.Picture.Image.Size;

        try
        {
            Bitmap new_image = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SimplePosterization());
            Bitmap tx = filter.Apply(new_image);
            Bitmap final_image = output(cs.Picture.Image, tx);
            Image im = reform_24bppRgb(final_image);
            cs.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        }
        catch (System.Exception eX)
        {
            // Free-form path: filter the whole picture, cut the polygon out of the filtered copy
            // and combine it with the unfiltered picture through output_free.
            Bitmap img3 = (Bitmap)reform_24bppRgb(cs.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new SimplePosterization());
            Bitmap tx2 = filter.Apply((Bitmap)reform_24bppRgb(img3));
            Bitmap bm_cut_out = free_selection.GetSelectedAreaImage(tx2, Color.Transparent, free_selection.points);
            Bitmap final_image = output_free(img3, bm_cut_out);
            cs.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        }
        // Closing comes after the try/catch, so it runs on both paths; an exception thrown inside
        // the catch would skip it and propagate to the caller.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    #endregion core_logic_extract_channel
}
