/*
 * Adds five effects to the image editor, each run through AForge's TexturedFilter with a
 * TextileTexture so that it is mixed into the picture in a woven pattern: channel extraction,
 * histogram equalization, a saturation boost, posterization and salt-and-pepper noise. The Click
 * handlers read the form's title to choose a mode. A rectangular or free-form selection builds a
 * preview in a new PreviewForm and wires up its checkbox and button, while Cursor mode filters the
 * whole picture in place. The checkbox handlers rebuild the preview when it is toggled. The button
 * handlers write the image held in the preview's Tag back to the active tab and close the preview.
 * Every handler reads the shared previewForm field, so it acts on the preview opened most
 * recently.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Math;

partial class simple_edit : Form
{
    /// <summary>
    /// Rebuilds the rectangular preview for textile-masked channel extraction when the preview's
    /// checkbox changes. Both branches filter a 24bpp image, merge it with the active tab's picture
    /// through output, convert the result to 24bpp and show a shrunken copy. They differ in where
    /// the crop comes from and in the order that output receives its two images.
    /// </summary>
    private void ttl_extract_channel_rect_CheckedChanged(object who, EventArgs e)
    {
        // Unchecked takes the crop from rect_checkchange and passes the tab's full image to output
        // first and the filtered crop second, the same order the Click handlers use.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            Bitmap image_select = rect_checkchange();

            // ExtractChannel runs with its default settings. TexturedFilter then blends filtered
            // and original pixels by the texture value at each pixel. A new TextileTexture
            // instance is built on every toggle.
            Bitmap sourcesss = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.ExtractChannel()).Apply(image_select);
            Bitmap temp9 = output(tab_Active.Picture.Image, sourcesss);
            Image image4 = reform_24bppRgb(temp9);
            previewForm.picture1.Image = pic_size_small(image4);
        }
        // Checked reads the crop again from rct_selection and gives output the filtered crop first
        // and the tab's image second, the reverse of the unchecked branch.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            Image image2 = tab_Active.Picture.Image;
            Image image1 = rct_selection.selected_image();
            Image new_image = image1;
            // The conversion comes before filtering because TexturedFilter accepts only 8bpp
            // grayscale or 24bpp RGB input.
            Bitmap tem = reform_24bppRgb(new_image);
            Bitmap newbit = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.ExtractChannel()).Apply(tem);
            Bitmap temp = output(newbit, tab_Active.Picture.Image);
            Image image4 = reform_24bppRgb(temp);
            previewForm.picture1.Image = pic_size_small(image4);
        }
    }
    /// <summary>
    /// Commits the channel-extraction preview. The image written to the tab is the one stored in
    /// the preview picture's Tag, not the displayed thumbnail. If Tag holds something other than an
    /// Image the cast throws, and if Tag is null the tab's picture is cleared.
    /// </summary>
    private void ttl_extract_channel_btn_Click(object who, EventArgs e)
    {
        ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
        tab_Active.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        // The preview was opened with Show, so it is modeless; closing it here returns control to
        // the editor, and nothing waits on it.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Applies textile-masked histogram equalization in the mode named by the form's title. The
    /// three checks are separate ifs, but the title can equal only one of these exact,
    /// case-sensitive strings, so at most one branch runs and any other title does nothing. Every
    /// exception thrown inside, whatever its cause, is reported only as the "No Region Selected"
    /// message.
    /// </summary>
    private void ttl_historigrame_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                // Rectangular mode filters only the cropped selection. The equalization histogram
                // is therefore built from the selected pixels alone before output sets the result
                // against the full picture.
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Image image1 = tab_Active.Picture.Image;
                Image image_select = rct_selection.selected_image();
                // A new preview replaces the shared previewForm field. The handlers attached below
                // read that field when they fire, so they always act on this newest preview.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_historigrame_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_historigrame_btn_Click);
                Image new_image = image_select;
                // The crop goes through reform_24bppRgb because TexturedFilter accepts only 8bpp
                // or 24bpp images.
                Bitmap temp = reform_24bppRgb(new_image);
                Bitmap sourcesss = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.HistogramEqualization()).Apply(temp);
                Bitmap temp9 = output(tab_Active.Picture.Image, sourcesss);
                Image image4 = reform_24bppRgb(temp9);
                previewForm.picture1.Image = pic_size_small(image4);
                // Show is modeless. The editor stays usable while the preview is open, and this
                // method returns at once without waiting for the user's choice.
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                // Free-form mode filters the whole picture first and only then cuts out the
                // selected polygon from free_selection.points, with Color.Transparent outside it.
                // The equalization statistics therefore come from the entire picture, unlike the
                // rectangular branch.
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Image image1 = tab_Active.Picture.Image;
                Image img_select = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_historigrame_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_historigrame_btn_Click);
                // real_image stays unfiltered and becomes the base image passed first to
                // output_free. The transparent-backed filtered cut-out is passed second.
                Bitmap real_image = reform_24bppRgb(tab_Active.Picture.Image);
                Bitmap filtered = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.HistogramEqualization()).Apply(reform_24bppRgb(real_image));
                Bitmap sourcesss = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
                Bitmap temp9 = output_free(real_image, sourcesss);
                previewForm.picture1.Image = pic_size_small(temp9);
                previewForm.Show();
            }
            // Cursor mode has no selection and no preview step: the filtered whole picture is
            // written straight to the tab.
            if (this.Text == "Cursor")
            {
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Bitmap image_active = reform_24bppRgb(tab_Active.Picture.Image);
                // This is the only branch here that changes the tab's image directly; the other
                // two wait for the preview's button.
                tab_Active.Picture.Image = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.HistogramEqualization()).Apply(image_active);
            }
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Rebuilds the free-form histogram preview when the checkbox toggles.
    /// </summary>
    private void ttl_historigrame_free_CheckedChanged(object who, EventArgs e)
    {
        // Unchecked repeats the Click handler's construction: the unfiltered picture is passed
        // first as the base and the filtered cut-out second.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            tab_Active.Picture.Invalidate();
            Bitmap image_active = reform_24bppRgb(tab_Active.Picture.Image);
            Bitmap temp = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.HistogramEqualization()).Apply(reform_24bppRgb(image_active));
            Bitmap img_select = free_selection.GetSelectedAreaImage(temp, Color.Transparent, free_selection.points);
            Bitmap temp9 = output_free(image_active, img_select);
            previewForm.picture1.Image = pic_size_small(temp9);
        }
        // Checked swaps the roles. The filtered whole picture is passed first and the unfiltered
        // cut-out, taken from free_selection.Image, is passed second. The filter runs again with a
        // fresh texture object, so the preview is rebuilt rather than reused.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            
            tab_Active.Picture.Invalidate();
            Bitmap img_select = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Bitmap temp = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.HistogramEqualization()).Apply(reform_24bppRgb(tab_Active.Picture.Image));
            Bitmap temp9 = output_free(temp, img_select);
            previewForm.picture1.Image = pic_size_small(temp9);
        }
    }
    /// <summary>
    /// Same two-way rebuild as the channel-extraction version, with HistogramEqualization as the
    /// inner filter. Each branch equalizes only its crop, so the result depends on the pixels that
    /// rect_checkchange or selected_image return.
    /// </summary>
    private void ttl_historigrame_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            Bitmap image_select = rect_checkchange();

            Bitmap sourcesss = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.HistogramEqualization()).Apply(image_select);
            Bitmap temp9 = output(tab_Active.Picture.Image, sourcesss);
            Image image4 = reform_24bppRgb(temp9);
            previewForm.picture1.Image = pic_size_small(image4);
        }
        // Checked passes the filtered crop to output first and the tab's full image second, the
        // opposite order from the unchecked branch above.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            Image image2 = tab_Active.Picture.Image;
            Image image1 = rct_selection.selected_image();
            Image new_image = image1;
            Bitmap tem = reform_24bppRgb(new_image);
            Bitmap newbit = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.HistogramEqualization()).Apply(tem);
            Bitmap temp = output(newbit, tab_Active.Picture.Image);
            Image image4 = reform_24bppRgb(temp);
            previewForm.picture1.Image = pic_size_small(image4);
        }
    }
    /// <summary>
    /// Commit step for the histogram preview. It copies the Tag image to the active tab and closes
    /// the preview, with the same cast and null behaviour as the other button handlers.
    /// </summary>
    private void ttl_historigrame_btn_Click(object who, EventArgs e)
    {
        ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
        tab_Active.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Same mode dispatch as the histogram handler, with SaturationCorrection(0.5) as the inner
    /// filter. Its catch also turns any failure into the single "No Region Selected" message.
    /// </summary>
    private void ttl_saturation_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Image image1 = tab_Active.Picture.Image;
                Image image_select = rct_selection.selected_image();
                // Each click opens a new preview and overwrites previewForm, so handlers already
                // wired to an earlier preview now read this one.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_saturation_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_saturation_btn_Click);
                Image new_image = image_select;
                Bitmap temp = reform_24bppRgb(new_image);
                // SaturationCorrection(0.5) raises HSL saturation by 0.5 and caps it at 1. For
                // example, 0.3 becomes 0.8 and 0.7 becomes 1.0. The textile blend then lets only
                // part of that change through where the texture value is low.
                Bitmap sourcesss = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaturationCorrection(0.5)).Apply(temp);
                Bitmap temp9 = output(tab_Active.Picture.Image, sourcesss);
                Image image4 = reform_24bppRgb(temp9);
                previewForm.picture1.Image = pic_size_small(image4);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Image image1 = tab_Active.Picture.Image;
                // img_select is built here but the preview below is computed from the filtered
                // whole image instead.
                Image img_select = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_saturation_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_saturation_btn_Click);
                Bitmap real_image = reform_24bppRgb(tab_Active.Picture.Image);
                // As in the histogram case, the whole picture is filtered and the selection is cut
                // out afterwards. For saturation, each pixel's change depends only on that pixel.
                Bitmap filtered = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaturationCorrection(0.5)).Apply(reform_24bppRgb(real_image));
                Bitmap sourcesss = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
                Bitmap temp9 = output_free(real_image, sourcesss);
                previewForm.picture1.Image = pic_size_small(temp9);
                previewForm.Show();

            }
            // Cursor mode boosts saturation across the whole picture at once, with no preview.
            if (this.Text == "Cursor")
            {
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Bitmap image_active = reform_24bppRgb(tab_Active.Picture.Image);
                tab_Active.Picture.Image = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaturationCorrection(0.5)).Apply(image_active);
            }
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }

    }
    /// <summary>
    /// Rebuilds the free-form saturation preview on each checkbox change.
    /// </summary>
    private void ttl_saturation_free_CheckedChanged(object who, EventArgs e)
    {
        // Unchecked puts the unfiltered picture first as the base and the saturated cut-out
        // second, matching the Click handler.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            tab_Active.Picture.Invalidate();
            Bitmap image_active = reform_24bppRgb(tab_Active.Picture.Image);
            Bitmap temp = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaturationCorrection(0.5)).Apply(reform_24bppRgb(image_active));
            Bitmap img_select = free_selection.GetSelectedAreaImage(temp, Color.Transparent, free_selection.points);
            Bitmap temp9 = output_free(image_active, img_select);
            previewForm.picture1.Image = pic_size_small(temp9);
        }
        // Checked reverses the roles: the saturated whole picture is passed first and the
        // unsaturated cut-out from free_selection.Image second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);


            tab_Active.Picture.Invalidate();
            
            
            Bitmap img_select = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Bitmap temp = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaturationCorrection(0.5)).Apply(reform_24bppRgb(tab_Active.Picture.Image));
            Bitmap temp9 = output_free(temp, img_select);
            previewForm.picture1.Image = pic_size_small(temp9);
        }
    }
    /// <summary>
    /// Rectangular saturation preview rebuild. Unchecked uses rect_checkchange and passes the tab
    /// image first. Checked uses rct_selection and passes the filtered crop first.
    /// </summary>
    private void ttl_saturation_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            Bitmap image_select = rect_checkchange();

            Bitmap sourcesss = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaturationCorrection(0.5)).Apply(image_select);
            Bitmap temp9 = output(tab_Active.Picture.Image, sourcesss);
            Image image4 = reform_24bppRgb(temp9);
            previewForm.picture1.Image = pic_size_small(image4);
        }
        // Checked branch: output receives the saturated crop first and the tab's image second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            Image image2 = tab_Active.Picture.Image;
            Image image1 = rct_selection.selected_image();
            Image new_image = image1;
            Bitmap tem = reform_24bppRgb(new_image);
            Bitmap newbit = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaturationCorrection(0.5)).Apply(tem);
            Bitmap temp = output(newbit, tab_Active.Picture.Image);
            Image image4 = reform_24bppRgb(temp);
            previewForm.picture1.Image = pic_size_small(image4);
        }
    }
    /// <summary>
    /// Commit step for the saturation preview. Tag supplies the image and both Close calls target
    /// the preview window.
    /// </summary>
    private void ttl_saturation_btn_Click(object who, EventArgs e)
    {
        ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
        tab_Active.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Same mode dispatch as the other effects, with SimplePosterization at its default settings.
    /// Posterization reduces each channel to a few levels, and the texture decides how much of that
    /// change each pixel takes.
    /// </summary>
    private void ttl_postarization_Click(object who, EventArgs e)
    {
        try
        {

            if (this.Text == "Rectangular Selection")
            {
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Image image1 = tab_Active.Picture.Image;
                Image image_select = rct_selection.selected_image();
                // A fresh preview is assigned to the shared field before its events are wired, so
                // the handlers find the preview they belong to.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_postarization_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_postarization_btn_Click);
                Image new_image = image_select;
                Bitmap temp = reform_24bppRgb(new_image);
                // The crop is converted to 24bpp and posterized inside the textile blend, and
                // output then places it against the full image.
                Bitmap sourcesss = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SimplePosterization()).Apply(temp);
                Bitmap temp9 = output(tab_Active.Picture.Image, sourcesss);
                Image image4 = reform_24bppRgb(temp9);
                previewForm.picture1.Image = pic_size_small(image4);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Image image1 = tab_Active.Picture.Image;
                Image img_select = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_postarization_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_postarization_btn_Click);
                Bitmap real_image = reform_24bppRgb(tab_Active.Picture.Image);
                // Free-form posterization filters the whole converted picture. The later cut-out
                // keeps only the polygon, and the area outside it is transparent.
                Bitmap filtered = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SimplePosterization()).Apply(reform_24bppRgb(real_image));
                Bitmap sourcesss = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
                Bitmap temp9 = output_free(real_image, sourcesss);
                previewForm.picture1.Image = pic_size_small(temp9);
                previewForm.Show();

            }
            
            // Cursor mode posterizes the whole picture and stores it immediately.
            if (this.Text == "Cursor")
            {
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Bitmap image_active = reform_24bppRgb(tab_Active.Picture.Image);
                tab_Active.Picture.Image = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SimplePosterization()).Apply(image_active);
            }
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Rebuilds the free-form posterization preview when the checkbox changes.
    /// </summary>
    private void ttl_postarization_free_CheckedChanged(object who, EventArgs e)
    {
        // Unchecked passes the unfiltered picture first and the posterized cut-out second.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            tab_Active.Picture.Invalidate();
            Bitmap image_active = reform_24bppRgb(tab_Active.Picture.Image);
            Bitmap temp = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SimplePosterization()).Apply(reform_24bppRgb(image_active));
            Bitmap img_select = free_selection.GetSelectedAreaImage(temp, Color.Transparent, free_selection.points);
            Bitmap temp9 = output_free(image_active, img_select);
            previewForm.picture1.Image = pic_size_small(temp9);
        }
        // Checked passes the posterized whole picture first and the unfiltered cut-out second, the
        // reverse of the unchecked branch.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
           
            
            tab_Active.Picture.Invalidate();
            
            
            Bitmap img_select = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Bitmap temp = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SimplePosterization()).Apply(reform_24bppRgb(tab_Active.Picture.Image));
            Bitmap temp9 = output_free(temp, img_select);
            previewForm.picture1.Image = pic_size_small(temp9);
        }
    }
    /// <summary>
    /// Rectangular posterization rebuild. The two branches differ in the crop source and in which
    /// image output receives first.
    /// </summary>
    private void ttl_postarization_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            Bitmap image_select = rect_checkchange();

            Bitmap sourcesss = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SimplePosterization()).Apply(image_select);
            Bitmap temp9 = output(tab_Active.Picture.Image, sourcesss);
            Image image4 = reform_24bppRgb(temp9);
            previewForm.picture1.Image = pic_size_small(image4);
        }
        // Checked branch: output gets the posterized crop first and the tab's image second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            Image image2 = tab_Active.Picture.Image;
            Image image1 = rct_selection.selected_image();
            Image new_image = image1;
            Bitmap tem = reform_24bppRgb(new_image);
            Bitmap newbit = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SimplePosterization()).Apply(tem);
            Bitmap temp = output(newbit, tab_Active.Picture.Image);
            Image image4 = reform_24bppRgb(temp);
            previewForm.picture1.Image = pic_size_small(image4);
        }
    }
    /// <summary>
    /// Commit step for the posterization preview. A non-Image Tag makes the cast throw, and a null
    /// Tag clears the picture.
    /// </summary>
    private void ttl_postarization_btn_Click(object who, EventArgs e)
    {
        ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
        tab_Active.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Same mode dispatch, with SaltAndPepperNoise at its default amount. The noise picks random
    /// pixels, so each run gives a different pattern. Committing reads the image stored with the
    /// preview rather than running the filter again.
    /// </summary>
    private void ttl_salt_pepper_noise_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Image image1 = tab_Active.Picture.Image;
                Image image_select = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_salt_pepper_noise_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_salt_pepper_noise_btn_Click);
                Image new_image = image_select;
                Bitmap temp = reform_24bppRgb(new_image);
                // Noise is added only to the converted crop. The textile blend then weakens it
                // wherever the texture value is low.
                Bitmap sourcesss = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaltAndPepperNoise()).Apply(temp);
                Bitmap temp9 = output(tab_Active.Picture.Image, sourcesss);
                Image image4 = reform_24bppRgb(temp9);
                previewForm.picture1.Image = pic_size_small(image4);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Image image1 = tab_Active.Picture.Image;
                Image img_select = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_salt_pepper_noise_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_salt_pepper_noise_btn_Click);
                Bitmap real_image = reform_24bppRgb(tab_Active.Picture.Image);
                // The whole picture receives noise before the polygon is cut out. Only noise that
                // falls inside the selection reaches the cut-out passed to output_free.
                Bitmap filtered = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaltAndPepperNoise()).Apply(reform_24bppRgb(real_image));
                Bitmap sourcesss = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
                Bitmap temp9 = output_free(real_image, sourcesss);
                previewForm.picture1.Image = pic_size_small(temp9);
                previewForm.Show();

            }
            
            // Cursor mode adds noise to the whole picture and writes it straight to the tab.
            if (this.Text == "Cursor")
            {
                ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
                tab_Active.Picture.Invalidate();
                Bitmap image_active = reform_24bppRgb(tab_Active.Picture.Image);
                tab_Active.Picture.Image = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaltAndPepperNoise()).Apply(image_active);
            }
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Rebuilds the free-form noise preview. Every toggle draws new random noise and a new texture,
    /// so the preview changes each time.
    /// </summary>
    private void ttl_salt_pepper_noise_free_CheckedChanged(object who, EventArgs e)
    {
        // Unchecked passes the clean picture first and the noisy cut-out second, matching the
        // Click handler.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            tab_Active.Picture.Invalidate();
            Bitmap image_active = reform_24bppRgb(tab_Active.Picture.Image);
            Bitmap temp = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaltAndPepperNoise()).Apply(reform_24bppRgb(image_active));
            Bitmap img_select = free_selection.GetSelectedAreaImage(temp, Color.Transparent, free_selection.points);
            Bitmap temp9 = output_free(image_active, img_select);
            previewForm.picture1.Image = pic_size_small(temp9);
        }
        // Checked passes the noisy whole picture first and the clean cut-out from
        // free_selection.Image second, the reverse of the unchecked branch.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab_Active = (ImageTab)(tab_control.SelectedTab);
            
            tab_Active.Picture.Invalidate();
            
            
            Bitmap img_select = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Bitmap temp = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.TextileTexture(), new AForge.Imaging.Filters.SaltAndPepperNoise()).Apply(reform_24bppRgb(tab_Active.Picture.Image));
            Bitmap temp9 = output_free(temp, img_select);
            previewForm.picture1.Image = pic_size_small(temp9);
        }
    }
}
