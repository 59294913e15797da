/*
 * Previews and applies AForge image filters to the picture in the selected ImageTab: saturation
 * correction, simple posterization in Max, Average and Min filling modes, and conservative
 * smoothing. The form's Text chooses the mode. In rectangular or free-form selection mode, a click
 * builds a non-modal PreviewForm, wires its checkbox and button to the matching handlers and shows
 * a reduced preview. In Cursor mode the filter goes straight onto the whole tab image. Checkbox
 * handlers rebuild the preview from the current tab image, and the check state decides the order
 * in which the filtered and unfiltered images reach output or output_free. Button handlers copy
 * the image held in the preview picture's Tag into the tab and close the preview window.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using AForge.Imaging.Filters;


partial class simple_edit: Form
{
    /// <summary>
    /// Rebuilds the saturation preview for a free-form selection. The strength is read from
    /// previewDialog's trackbar on every call, so the preview follows the trackbar's current
    /// position rather than a stored value.
    /// </summary>
    void saturation_correction_free_CheckedChanged(object who, EventArgs e)
    {
        // Only Unchecked and Checked are handled, as two separate ifs; an Indeterminate checkbox
        // leaves the preview as it was. The branches do not change the state, so at most one runs
        // per call.
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            // The trackbar integer is divided by ten before it reaches SaturationCorrection: a
            // value of 5 becomes 0.5, and 10 becomes 1.0.
            double sat; sat = Convert.ToDouble((previewDialog.trackbar.Value));
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            // Only requests a repaint of the tab picture; this handler writes to
            // previewDialog.picture, never to the tab image.
            tabb.Picture.Invalidate();

            Bitmap img3 = reform_24bppRgb(tabb.Picture.Image);
            SaturationCorrection filter = new SaturationCorrection(sat / 10);     
            // AForge's Apply returns a new bitmap, so img3 keeps the unfiltered pixels that
            // output_free receives as its first argument below.
            Bitmap new_image = filter.Apply(reform_24bppRgb(img3));
            Bitmap new_image1 = free_selection.GetSelectedAreaImage(new_image, Color.Transparent, free_selection.points);
            // Unchecked order: unfiltered full image first, filtered image passed through
            // GetSelectedAreaImage second. The Checked branch reverses which of the two is
            // filtered.
            Bitmap new_image2 = output_free((img3), (new_image1));
            // The apply button later commits the Tag of this displayed image, so whatever
            // pic_size_small leaves on it decides what reaches the tab.
            previewDialog.picture.Image = pic_size_small(new_image2);
        }
        // Checked: the selected area comes from free_selection.Image without filtering, while the
        // filter runs on the whole current tab image.
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            double sat; sat = Convert.ToDouble((previewDialog.trackbar.Value) );
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            
            tabb.Picture.Invalidate();
            Bitmap img2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            SaturationCorrection filter = new SaturationCorrection(sat / 10);
            Bitmap new_image1 = filter.Apply(reform_24bppRgb(tabb.Picture.Image));
            // Reversed from the Unchecked branch: the filtered full image is the first argument
            // and the unfiltered selected area the second.
            Bitmap new_image2 = output_free((new_image1), (img2));
            previewDialog.picture.Image = pic_size_small(new_image2);
        }
    }

    /// <summary>
    /// Rebuilds the saturation preview for a rectangular selection. Its body matches
    /// saturation_correction_rect_CheckedChanged exactly, so a trackbar change and a checkbox
    /// toggle give the same preview for the same settings.
    /// </summary>
    void saturation_correction_rect_ValueChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            double sat; sat = Convert.ToDouble((previewDialog.trackbar.Value));
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;

            // Unchecked: rect_checkchange supplies the bitmap that is filtered. That result goes
            // second to output, after the full tab image.
            Bitmap img3 = rect_checkchange();
            SaturationCorrection filter = new SaturationCorrection(sat / 10);
            Bitmap new_image = filter.Apply(img3);
            Bitmap new_image1 = output(tabb.Picture.Image, (new_image));
            // The composite is passed through reform_24bppRgb once more before pic_size_small
            // scales it for display.
            Image new_image2 = reform_24bppRgb(new_image1);

            previewDialog.picture.Image = pic_size_small(new_image2);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            double sat; sat = Convert.ToDouble((previewDialog.trackbar.Value));
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            Bitmap img2 = (Bitmap)tabb.Picture.Image;
            // Checked: the region comes from rct_selection.selected_image instead. It goes through
            // reform_24bppRgb before filtering, because AForge filters throw on pixel formats they
            // do not support.
            Image img3 = rct_selection.selected_image();

            Bitmap img4 = reform_24bppRgb(img3);
            SaturationCorrection filter = new SaturationCorrection(sat / 10);
            Bitmap new_image = filter.Apply(img4);
            // Argument order is the reverse of the Unchecked branch: the filtered region comes
            // first and the full tab image second.
            Bitmap new_image1 = output((new_image), tabb.Picture.Image);
            Image new_image2 = reform_24bppRgb(new_image1);
            previewDialog.picture.Image = pic_size_small(new_image2);

        }

    }

    /// <summary>
    /// Same computation as saturation_correction_rect_ValueChanged, so changing either branch in
    /// one handler needs the same change in the other to keep the two events consistent.
    /// </summary>
    void saturation_correction_rect_CheckedChanged(object who, EventArgs e) 
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            double sat; sat = Convert.ToDouble((previewDialog.trackbar.Value));
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;

            Bitmap img3 = rect_checkchange();
            SaturationCorrection filter = new SaturationCorrection(sat / 10);
            Bitmap new_image = filter.Apply(img3);
            Bitmap new_image1 = output(tabb.Picture.Image, (new_image));
            Image new_image2 = reform_24bppRgb(new_image1);

            previewDialog.picture.Image = pic_size_small(new_image2);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            double sat; sat = Convert.ToDouble((previewDialog.trackbar.Value));
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            Bitmap img2 = (Bitmap)tabb.Picture.Image;
            Image img3 = rct_selection.selected_image();

            Bitmap img4 = reform_24bppRgb(img3);
            SaturationCorrection filter = new SaturationCorrection(sat / 10);
            Bitmap new_image = filter.Apply(img4);
            Bitmap new_image1 = output((new_image), tabb.Picture.Image);
            Image new_image2 = reform_24bppRgb(new_image1);
            previewDialog.picture.Image = pic_size_small(new_image2);

        }

    }

    /// <summary>
    /// Commits the saturation result by taking the Tag of the preview picture's image, not the
    /// reduced image shown. A null preview image throws here, and a null Tag passes through the
    /// cast as null.
    /// </summary>
    void saturation_correction_btn_Click(object who, EventArgs e) 
    {
        ImageTab tabb = (ImageTab)tab_control.SelectedTab;
        tabb.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        // FindForm returns the form that hosts the button, and that form is closed after the tab
        // image is replaced.
        previewDialog.button.FindForm().Close();
    }

    /// <summary>
    /// Starts simple posterization with the Max filling type. Each selection-mode run creates a new
    /// PreviewForm and stores it in the previewForm field, and the checkbox and button handlers
    /// read that field, so they act on the most recently opened preview.
    /// </summary>
    void simple_poster_max_Click(object who, EventArgs e)
    {
        // Any exception in any branch, such as a failed cast or a null selection, is reported only
        // as "No Region Selected", with no further detail.
        try
        {
            // The three mode checks are independent ifs on this.Text. A Text that matches none of
            // the strings exactly, case included, does nothing.
            if(this.Text == "Rectangular Selection")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();
                Bitmap img2 = (Bitmap)tabb.Picture.Image;
                Image img3 = rct_selection.selected_image();

                // Handlers are attached before the first preview is computed. If a later step
                // throws, the new form is stored and wired but never shown.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(simple_poster_max_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(simple_poster_max_btn_Click);

                Bitmap img4 = reform_24bppRgb(img3);
                SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Max);
                Bitmap new_image = filter.Apply(img4);
                // Full tab image first, filtered region second: the same order as the Unchecked
                // rectangular handler, except that the region here comes from selected_image
                // rather than rect_checkchange.
                Bitmap new_image1 = output((tabb.Picture.Image), new_image);
                Image new_image2 = reform_24bppRgb(new_image1);
                previewForm.picture1.Image = pic_size_small(new_image2);
                // Show is non-modal, so this method returns while the preview stays open, and the
                // checkbox handlers run later against the field set above.
                previewForm.Show();
            }

            if(this.Text == "Free Form Selection")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();
                Bitmap img2 = (Bitmap)tabb.Picture.Image;
                Bitmap img3 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(simple_poster_max_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(simple_poster_max_btn_Click);

                // The first free-form preview follows the Unchecked branch of
                // simple_poster_max_free_CheckedChanged: filter the whole image, pass it through
                // GetSelectedAreaImage, then hand it to output_free after the unfiltered image.
                Bitmap img4 = reform_24bppRgb(img2);
                SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Max);
                Bitmap img5 = filter.Apply(reform_24bppRgb(img4));
                Bitmap new_image = free_selection.GetSelectedAreaImage(img5, Color.Transparent, free_selection.points);
                Bitmap new_image1 = output_free((img4), (new_image));
                previewForm.picture1.Image = pic_size_small(new_image1);
                previewForm.Show();
            }

            // Cursor mode has no preview or checkbox: the filtered whole image replaces the tab
            // image at once.
            if (this.Text == "Cursor")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();

                Bitmap img2 = reform_24bppRgb(tabb.Picture.Image);
                SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Max);
                // Apply returns a new bitmap, so the tab's previous image object is replaced
                // rather than modified in place.
                tabb.Picture.Image = filter.Apply(img2);
            }
            
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }
    
    /// <summary>
    /// Rebuilds the Max posterization preview for a free-form selection when previewForm's checkbox
    /// changes. The branches match the free-form saturation handler, with SimplePosterization in
    /// place of SaturationCorrection.
    /// </summary>
    void simple_poster_max_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            tabb.Picture.Invalidate();

            Bitmap img3 = reform_24bppRgb(tabb.Picture.Image);
            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Max);
            Bitmap img4 = filter.Apply(reform_24bppRgb(img3));
            Bitmap new_image = free_selection.GetSelectedAreaImage(img4, Color.Transparent, free_selection.points);
            // Unchecked: unfiltered full image first and the filtered selected area second, the
            // same composite the click handler shows first.
            Bitmap new_image1 = output_free((img3), (new_image));
            previewForm.picture1.Image = pic_size_small(new_image1);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;

            tabb.Picture.Invalidate();
            Bitmap img2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Max);
            Bitmap new_image1 = filter.Apply(reform_24bppRgb(tabb.Picture.Image));
            // Checked: the filtered full image goes first and the unfiltered area from
            // free_selection.Image second, which reverses the Unchecked order.
            Bitmap new_image2 = output_free((new_image1), (img2));
            previewForm.picture1.Image = pic_size_small(new_image2);
        }
    }


    /// <summary>
    /// Rebuilds the Max posterization preview for a rectangular selection. Unchecked filters the
    /// rect_checkchange bitmap and places it second in output; Checked filters selected_image and
    /// places it first.
    /// </summary>
    void simple_poster_max_rect_CheckedChanged(object who, EventArgs e)
    {

        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;

            Bitmap img3 = rect_checkchange();
            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Max);
            Bitmap img4 = filter.Apply(img3);
            Bitmap new_image = output((tabb.Picture.Image), (img4));
            // Passed through reform_24bppRgb after compositing as well, in step with the Checked
            // branch below.
            Image new_image1 = reform_24bppRgb(new_image);
            previewForm.picture1.Image = pic_size_small(new_image1);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            Bitmap img2 = (Bitmap)tabb.Picture.Image;
            Image img3 = rct_selection.selected_image();

            Bitmap img4 = reform_24bppRgb(img3);
            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Max);
            Bitmap new_image = filter.Apply(img4);
            Bitmap new_image1 = output((new_image), tabb.Picture.Image);
            Image new_image2 = reform_24bppRgb(new_image1);
            previewForm.picture1.Image = pic_size_small(new_image2);
        }
    }

    /// <summary>
    /// Commits the image stored in the preview picture's Tag to the selected tab. It then calls
    /// Close on the form found from button1, and on previewForm.
    /// </summary>
    void simple_poster_max_btn_Click(object who, EventArgs e) 
    {
        
        ImageTab tabb = (ImageTab)tab_control.SelectedTab;
        tabb.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Same three-mode flow as simple_poster_max_Click but with the Average filling type. The
    /// preview it opens is wired to the Average handlers, so toggling and applying keep that type.
    /// </summary>
    void simple_poster_av_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();
                Bitmap img2 = (Bitmap)tabb.Picture.Image;
                Image img3 = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(simple_poster_av_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(simple_poster_av_btn_Click);

                Bitmap img4 = reform_24bppRgb(img3);
                // The filling type is fixed at construction, and each handler builds its own
                // filter, so every variant must pass the same type to stay consistent.
                SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Average );
                Bitmap new_image = filter.Apply(img4);
                Bitmap new_image1 = output((tabb.Picture.Image), new_image);
                Image new_image2 = reform_24bppRgb(new_image1);
                previewForm.picture1.Image = pic_size_small(new_image2);
                previewForm.Show();
            }

            if (this.Text == "Free Form Selection")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();
                Bitmap img2 = (Bitmap)tabb.Picture.Image;
                Bitmap img3 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(simple_poster_av_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(simple_poster_av_btn_Click);

                Bitmap img4 = reform_24bppRgb(img2);
                SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Average);
                Bitmap img5 = filter.Apply(reform_24bppRgb(img4));
                Bitmap new_image = free_selection.GetSelectedAreaImage(img5, Color.Transparent, free_selection.points);
                Bitmap new_image1 = output_free((img4), (new_image));
                previewForm.picture1.Image = pic_size_small(new_image1);
                previewForm.Show();
            }

            // Average in Cursor mode writes straight to the tab image with no preview, like the
            // Max variant.
            if (this.Text == "Cursor")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();

                Bitmap img2 = reform_24bppRgb(tabb.Picture.Image);
                SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Average);
                tabb.Picture.Image = filter.Apply(img2);
            }

        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form preview for Average posterization. Unchecked filters the whole tab image and
    /// places the selected part second; Checked places the filtered whole image first and the
    /// unfiltered free_selection area second.
    /// </summary>
    void simple_poster_av_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            tabb.Picture.Invalidate();

            Bitmap img3 = reform_24bppRgb(tabb.Picture.Image);
            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Average);
            Bitmap img4 = filter.Apply(reform_24bppRgb(img3));
            Bitmap new_image = free_selection.GetSelectedAreaImage(img4, Color.Transparent, free_selection.points);
            // img3 is reused as the unfiltered base because Apply returned a separate bitmap in
            // img4.
            Bitmap new_image1 = output_free((img3), (new_image));
            previewForm.picture1.Image = pic_size_small(new_image1);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;

            tabb.Picture.Invalidate();
            Bitmap img2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Average);
            Bitmap new_image1 = filter.Apply(reform_24bppRgb(tabb.Picture.Image));
            Bitmap new_image2 = output_free((new_image1), (img2));
            previewForm.picture1.Image = pic_size_small(new_image2);
        }
    }

    /// <summary>
    /// Rectangular preview for Average posterization, using the same branch order as the Max
    /// rectangular handler: rect_checkchange when Unchecked, selected_image when Checked.
    /// </summary>
    void simple_poster_av_rect_CheckedChanged(object who, EventArgs e)
    {

        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;

            Bitmap img3 = rect_checkchange();
            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Average);
            Bitmap img4 = filter.Apply(img3);
            Bitmap new_image = output((tabb.Picture.Image), (img4));
            Image new_image1 = reform_24bppRgb(new_image);
            previewForm.picture1.Image = pic_size_small(new_image1);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            Bitmap img2 = (Bitmap)tabb.Picture.Image;
            Image img3 = rct_selection.selected_image();

            Bitmap img4 = reform_24bppRgb(img3);
            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Average);
            Bitmap new_image = filter.Apply(img4);
            // Filtered region first, full tab image second: the reverse of the Unchecked branch.
            Bitmap new_image1 = output((new_image), tabb.Picture.Image);
            Image new_image2 = reform_24bppRgb(new_image1);
            previewForm.picture1.Image = pic_size_small(new_image2);
        }
    }

    /// <summary>
    /// Apply step for Average posterization: the Tag of the preview picture's image becomes the tab
    /// image, then the preview windows are closed.
    /// </summary>
    void simple_poster_av_btn_Click(object who, EventArgs e)
    {

        ImageTab tabb = (ImageTab)tab_control.SelectedTab;
        tabb.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    
    /// <summary>
    /// Same three-mode flow with the Min filling type. Exceptions from any mode end in the single
    /// "No Region Selected" message.
    /// </summary>
    void simple_poster_min_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();
                Bitmap img2 = (Bitmap)tabb.Picture.Image;
                Image img3 = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(simple_poster_min_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(simple_poster_min_btn_Click);

                Bitmap img4 = reform_24bppRgb(img3);
                SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Min);
                Bitmap new_image = filter.Apply(img4);
                Bitmap new_image1 = output((tabb.Picture.Image), new_image);
                Image new_image2 = reform_24bppRgb(new_image1);
                previewForm.picture1.Image = pic_size_small(new_image2);
                previewForm.Show();
            }

            if (this.Text == "Free Form Selection")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();
                Bitmap img2 = (Bitmap)tabb.Picture.Image;
                Bitmap img3 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(simple_poster_min_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(simple_poster_min_btn_Click);

                Bitmap img4 = reform_24bppRgb(img2);
                // The initial free-form preview filters the converted whole image, not just the
                // selection, and then limits it with GetSelectedAreaImage.
                SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Min );
                Bitmap img5 = filter.Apply(reform_24bppRgb(img4));
                Bitmap new_image = free_selection.GetSelectedAreaImage(img5, Color.Transparent, free_selection.points);
                Bitmap new_image1 = output_free((img4), (new_image));
                previewForm.picture1.Image = pic_size_small(new_image1);
                previewForm.Show();
            }

            if (this.Text == "Cursor")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();

                Bitmap img2 = reform_24bppRgb(tabb.Picture.Image);
                SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Min);
                // Cursor mode applies Min posterization immediately to the whole tab image.
                tabb.Picture.Image = filter.Apply(img2);
            }

        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form preview for Min posterization. Each branch reads the current tab image, so the
    /// preview is rebuilt from whatever the tab holds at that moment.
    /// </summary>
    void simple_poster_min_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            tabb.Picture.Invalidate();

            Bitmap img3 = reform_24bppRgb(tabb.Picture.Image);
            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Min);
            Bitmap img4 = filter.Apply(reform_24bppRgb(img3));
            Bitmap new_image = free_selection.GetSelectedAreaImage(img4, Color.Transparent, free_selection.points);
            Bitmap new_image1 = output_free((img3), (new_image));
            previewForm.picture1.Image = pic_size_small(new_image1);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;

            tabb.Picture.Invalidate();
            Bitmap img2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Min);
            Bitmap new_image1 = filter.Apply(reform_24bppRgb(tabb.Picture.Image));
            // Checked: filtered full image first and unfiltered selected area second.
            Bitmap new_image2 = output_free((new_image1), (img2));
            previewForm.picture1.Image = pic_size_small(new_image2);
        }
    }
    
    /// <summary>
    /// Rectangular preview for Min posterization. The region source depends on the check state:
    /// rect_checkchange when Unchecked, rct_selection.selected_image when Checked.
    /// </summary>
    void simple_poster_min_rect_CheckedChanged(object who, EventArgs e)
    {

        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;

            Bitmap img3 = rect_checkchange();
            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Min);
            Bitmap img4 = filter.Apply(img3);
            // Unchecked: full tab image first, filtered region second.
            Bitmap new_image = output((tabb.Picture.Image), (img4));
            Image new_image1 = reform_24bppRgb(new_image);
            previewForm.picture1.Image = pic_size_small(new_image1);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            Bitmap img2 = (Bitmap)tabb.Picture.Image;
            Image img3 = rct_selection.selected_image();

            Bitmap img4 = reform_24bppRgb(img3);
            SimplePosterization filter = new SimplePosterization(SimplePosterization.PosterizationFillingType.Min);
            Bitmap new_image = filter.Apply(img4);
            Bitmap new_image1 = output((new_image), tabb.Picture.Image);
            Image new_image2 = reform_24bppRgb(new_image1);
            previewForm.picture1.Image = pic_size_small(new_image2);
        }
    }

    /// <summary>
    /// Apply step for Min posterization: the image held in the preview picture's Tag replaces the
    /// tab image, then the windows are closed.
    /// </summary>
    void simple_poster_min_btn_Click(object who, EventArgs e)
    {

        ImageTab tabb = (ImageTab)tab_control.SelectedTab;
        tabb.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Same three-mode flow as the posterization clicks, using ConservativeSmoothing with its
    /// default settings. The preview's checkbox is wired to
    /// conservative_smoothing_rect_CheckedChanged or conservative_smoothing_free_CheckedChanged,
    /// and in both selection modes the button goes to conservative_smoothing_btn_Click.
    /// </summary>
    void conservative_smoothing_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();
                Bitmap img2 = (Bitmap)tabb.Picture.Image;
                Image img3 = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(conservative_smoothing_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(conservative_smoothing_btn_Click);

                Bitmap img4 = reform_24bppRgb(img3);
                ConservativeSmoothing filter = new ConservativeSmoothing();
                // Only the converted selected region is smoothed here; output then combines it
                // with the full tab image for display.
                Bitmap new_image = filter.Apply(img4);
                Bitmap new_image1 = output((tabb.Picture.Image), new_image);
                Image new_image2 = reform_24bppRgb(new_image1);
                previewForm.picture1.Image = pic_size_small(new_image2);
                previewForm.Show();
            }

            if (this.Text == "Free Form Selection")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();
                Bitmap img2 = (Bitmap)tabb.Picture.Image;
                Bitmap img3 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(conservative_smoothing_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(conservative_smoothing_btn_Click);

                Bitmap img4 = reform_24bppRgb(img2);
                ConservativeSmoothing filter = new ConservativeSmoothing();
                Bitmap img5 = filter.Apply(reform_24bppRgb(img4));
                Bitmap new_image = free_selection.GetSelectedAreaImage(img5, Color.Transparent, free_selection.points);
                Bitmap new_image1 = output_free((img4), (new_image));
                previewForm.picture1.Image = pic_size_small(new_image1);
                previewForm.Show();
            }

            if (this.Text == "Cursor")
            {
                ImageTab tabb = (ImageTab)tab_control.SelectedTab;
                tabb.Picture.Invalidate();

                Bitmap img2 = reform_24bppRgb(tabb.Picture.Image);
                ConservativeSmoothing filter = new ConservativeSmoothing();
                // Cursor mode smooths the whole image and replaces the tab image directly.
                tabb.Picture.Image = filter.Apply(img2);
            }

        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }

    }

    /// <summary>
    /// Free-form preview for conservative smoothing, built the same way as the posterization
    /// free-form handlers. The filter always runs on the whole tab image, and the check state picks
    /// which image is the first argument to output_free.
    /// </summary>
    void conservative_smoothing_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;
            tabb.Picture.Invalidate();

            Bitmap img3 = reform_24bppRgb(tabb.Picture.Image);
            ConservativeSmoothing filter = new ConservativeSmoothing();
            Bitmap img4 = filter.Apply(reform_24bppRgb(img3));
            Bitmap new_image = free_selection.GetSelectedAreaImage(img4, Color.Transparent, free_selection.points);
            // Unchecked: unfiltered full image first, smoothed selection second.
            Bitmap new_image1 = output_free((img3), (new_image));
            previewForm.picture1.Image = pic_size_small(new_image1);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tabb = (ImageTab)tab_control.SelectedTab;

            tabb.Picture.Invalidate();
            Bitmap img2 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            ConservativeSmoothing filter = new ConservativeSmoothing();
            Bitmap new_image1 = filter.Apply(reform_24bppRgb(tabb.Picture.Image));
            // Checked: smoothed full image first and the unfiltered selected area second, the
            // reverse of the Unchecked branch.
            Bitmap new_image2 = output_free((new_image1), (img2));
            previewForm.picture1.Image = pic_size_small(new_image2);
        }
    }


}
