/*
 * Builds previews of AForge effects (gamma correction, invert, jitter, mirror and oil painting)
 * masked through a labyrinth texture, and applies them to the image in the selected tab. The
 * form's title picks the mode: rectangular selection, free-form selection or the whole image
 * ("Cursor"). In the two selection modes a Click handler creates a PreviewForm and stores it in
 * the shared previewForm field. It then wires that form's checkbox and button to the matching
 * CheckedChanged and btn_Click handlers and shows a scaled preview. The checkbox handlers rebuild
 * the preview with the filtered and unfiltered images swapped, and the button handler writes the
 * preview image's Tag back to the tab. Cursor mode skips the preview and replaces the tab's image
 * at once.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;
using AForge;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Math;

partial class simple_edit : Form {

    /// <summary>
    /// Rebuilds the gamma preview for a free-form selection whenever the preview checkbox changes.
    /// It reads previewForm, so it assumes a preview form was already created and wired. An
    /// Indeterminate checkbox state matches neither branch and leaves the preview unchanged.
    /// </summary>
    private void lbr_gama_correction_free_CheckedChanged(object who, EventArgs e) {
        // Unchecked: gamma-correct the whole page, cut the free-form region out of the result and
        // pass it to output_free after the unfiltered page.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            page.Picture.Invalidate();
            // img1 is both the filter input and the first argument to output_free, so the same
            // converted page image serves as the base.
            Bitmap img1 = reform_24bppRgb(page.Picture.Image);
            // TexturedFilter runs GammaCorrection(0.5) on the whole image, then weights each pixel
            // between the corrected and original values by the labyrinth texture, so the effect
            // appears in a maze pattern.
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new GammaCorrection(0.5));
            Bitmap img2 = filter.Apply(reform_24bppRgb(img1));
            // Pixels outside free_selection.points become Color.Transparent, so only the selected
            // shape of the filtered image is carried forward.
            Bitmap img3 = free_selection.GetSelectedAreaImage(img2, Color.Transparent, free_selection.points);
            Bitmap img4 = output_free(img1, img3);
            // The preview box gets a smaller copy from pic_size_small; the Apply button later
            // reads picture1.Image.Tag instead of this scaled bitmap.
            previewForm.picture1.Image = pic_size_small(img4);
        }
        // Checked: the roles swap. The unfiltered selection comes from free_selection.Image and
        // the filtered whole page becomes output_free's first argument.
        if (previewForm.checkbox1.CheckState == CheckState.Checked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            page.Picture.Invalidate();
            // The cut-out is taken from free_selection.Image, not from page.Picture.Image, so it
            // depends on whatever image the selection object holds.
            Bitmap img1 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new GammaCorrection(0.5));
            Bitmap img2 = filter.Apply(reform_24bppRgb(page.Picture.Image));
            // The argument order is the reverse of the unchecked branch: filtered base first,
            // unfiltered selection second.
            Bitmap img3 = output_free(img2, img1);
            previewForm.picture1.Image = pic_size_small(img3);
        }
    }	
    /// <summary>
    /// Rebuilds the gamma preview for a rectangular selection when the preview checkbox changes.
    /// The unchecked branch gets its source from rect_checkchange; the checked branch uses
    /// rct_selection.selected_image.
    /// </summary>
    private void lbr_gama_correction_rect_CheckedChanged(object who, EventArgs e) {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            // The rectangle source here is rect_checkchange(), not rct_selection.selected_image()
            // as in the Click handlers and the checked branch.
            Bitmap img1 = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new GammaCorrection(0.5));
            Bitmap img2 = filter.Apply(img1);
            // output takes the full page first and the filtered rectangle second; the result goes
            // through reform_24bppRgb before scaling.
            Bitmap img3 = output(page.Picture.Image, img2);
            Image img4 = reform_24bppRgb(img3);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        // Checked: the filtered rectangle goes first to output and the unfiltered page second, the
        // swap of the unchecked order.
        if (previewForm.checkbox1.CheckState == CheckState.Checked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            Image img = page.Picture.Image;
            Image img1 = rct_selection.selected_image();
            Image img2 = img1;
            // The selected rectangle is passed through reform_24bppRgb before
            // TexturedFilter.Apply, which returns a new bitmap and leaves img3 unchanged.
            Bitmap img3 = reform_24bppRgb(img2);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new GammaCorrection(0.5));
            Bitmap img4 = filter.Apply(img3);
            Bitmap img5 = output(img4, page.Picture.Image);
            Image img6 = reform_24bppRgb(img5);
            previewForm.picture1.Image = pic_size_small(img6);
        }
    }
    /// <summary>
    /// Applies the gamma preview to the current tab and closes the preview window.
    /// </summary>
    private void lbr_gama_correction_btn_Click(object who, EventArgs e) {
        ImageTab page = (ImageTab)tab_control.SelectedTab;
        // The committed image is the preview's Tag, not the scaled bitmap in picture1. The cast
        // needs the Tag to hold an Image or null, or it throws InvalidCastException; a null
        // picture1.Image throws NullReferenceException.
        page.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        // Closes the form that hosts button1, then the form previewForm reports through FindForm.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

	/// <summary>
	/// Starts the labyrinth-textured invert effect in whichever mode the form title names. The
	/// three ifs compare this.Text to exact strings, so any other title does nothing.
	/// </summary>
	private void lbr_invert_Click(object who, EventArgs e) {
        try {
            // Rectangular mode: builds a preview from the selected rectangle and wires the invert
            // preview handlers to a new PreviewForm.
            if (this.Text == "Rectangular Selection") {
                ImageTab page = (ImageTab)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Image img = page.Picture.Image;
                Image img1 = rct_selection.selected_image();
                // A fresh PreviewForm per click replaces the shared previewForm field. The
                // checkbox and button handlers always read that field, so they act on the most
                // recently opened preview.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // The checkbox is wired to the rectangular invert handler, so toggling it rebuilds
                // this preview with the opposite argument order.
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_invert_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_invert_btn_Click);
                Image img2 = img1;
                Bitmap img3 = reform_24bppRgb(img2);
                // Invert is the inner filter; the labyrinth texture decides, per pixel, how much
                // of the inverted value replaces the original.
                AForge.Imaging.Filters.TexturedFilter filter_in = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(),new AForge.Imaging.Filters.Invert());					
                Bitmap img4 = filter_in.Apply(img3);
                // The first preview uses the unchecked order: page image first, filtered rectangle
                // second, as in lbr_invert_rect_CheckedChanged.
                Bitmap img5 = output(page.Picture.Image, img4);
                Image img6 = reform_24bppRgb(img5);
				previewForm.picture1.Image = pic_size_small(img6);
			    // Show is modeless and returns at once, so the remaining work happens in the wired
			    // handlers after the user acts.
			    previewForm.Show();		
            }
            // Free-form mode: the whole page is filtered, then reduced to the polygon given by
            // free_selection.points.
            if (this.Text == "Free Form Selection") {
                ImageTab page = (ImageTab)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Image img = page.Picture.Image;
                Bitmap sl_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // Wires the free-form invert handler so the checkbox can swap filtered and
                // unfiltered roles.
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_invert_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_invert_btn_Click);
                Bitmap img1 = reform_24bppRgb(page.Picture.Image);
                TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Invert());
                // img1 is converted again before filtering, so the filter works on a separate
                // converted bitmap while img1 stays as the base.
                Bitmap apply_img = filter.Apply(reform_24bppRgb(img1));
                Bitmap img2 = free_selection.GetSelectedAreaImage(apply_img, Color.Transparent, free_selection.points);
                // output_free gets the unfiltered page first and the filtered selection second,
                // matching the unchecked checkbox branch.
                Bitmap img3 = output_free(img1, img2);
                previewForm.picture1.Image = pic_size_small(img3);
			    previewForm.Show();				
                }
            // Cursor mode: no preview form; the textured invert is written straight into the tab's
            // image.
            if (this.Text == "Cursor") {
                ImageTab page = (ImageTab)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Bitmap im1 = reform_24bppRgb(page.Picture.Image);
                AForge.Imaging.Filters.TexturedFilter filter_in = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(),new AForge.Imaging.Filters.Invert());
                // Replaces page.Picture.Image with the new bitmap from Apply; nothing here keeps
                // the previous image.
                page.Picture.Image = filter_in.Apply(im1);                
                }
            }
        catch (Exception) {
            // Any exception in any mode, not only a missing selection, ends here and shows this
            // one message; the preview may be partly set up.
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Free-form invert preview refresh on checkbox change, the same as the gamma version except
    /// for the inner Invert filter.
    /// </summary>
    private void lbr_invert_free_CheckedChanged(object who, EventArgs e) {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            page.Picture.Invalidate();
            Bitmap img1 = reform_24bppRgb(page.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new Invert());
            Bitmap img2 = filter.Apply(reform_24bppRgb(img1));
            // The filtered page is masked to the free-form shape, with everything outside set
            // transparent.
            Bitmap img3 = free_selection.GetSelectedAreaImage(img2, Color.Transparent, free_selection.points);
            Bitmap img4 = output_free(img1, img3);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        // Checked: the filtered page becomes the base and the unfiltered selection the overlay
        // argument.
        if (previewForm.checkbox1.CheckState == CheckState.Checked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            page.Picture.Invalidate();
            Bitmap img1 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new Invert());
            Bitmap img2 = filter.Apply(reform_24bppRgb(page.Picture.Image));
            Bitmap img3 = output_free(img2, img1);
            previewForm.picture1.Image = pic_size_small(img3);
        }
    }
    /// <summary>
    /// Rectangular invert preview refresh; the unchecked branch reads rect_checkchange, the checked
    /// branch rct_selection.selected_image.
    /// </summary>
    private void lbr_invert_rect_CheckedChanged(object who, EventArgs e) {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            Bitmap img1 = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new Invert());
            Bitmap img2 = filter.Apply(img1);
            // Unchecked order for output: unfiltered page first, inverted rectangle second.
            Bitmap img3 = output(page.Picture.Image, img2);
            Image img4 = reform_24bppRgb(img3);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            Image img = page.Picture.Image;
            Image img1 = rct_selection.selected_image();
            Image img2 = img1;
            Bitmap img3 = reform_24bppRgb(img2);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new Invert());
            Bitmap img4 = filter.Apply(img3);
            // Checked order: inverted rectangle first, page image second.
            Bitmap img5 = output(img4, page.Picture.Image);
            Image img6 = reform_24bppRgb(img5);
            previewForm.picture1.Image = pic_size_small(img6);
        }
    }
    /// <summary>
    /// Commits the invert preview: the Tag of the preview image becomes the tab's image, then the
    /// preview window closes.
    /// </summary>
    private void lbr_invert_btn_Click(object who, EventArgs e) {
        ImageTab page = (ImageTab)tab_control.SelectedTab;
        page.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

	/// <summary>
	/// Starts the labyrinth-textured jitter effect, with the same three title-selected modes as the
	/// invert handler.
	/// </summary>
	private void lbr_jitter_Click(object who, EventArgs e) {
        try {
            if (this.Text == "Rectangular Selection") {
                ImageTab page = (ImageTab)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Image img = page.Picture.Image;
                Image img1 = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_jitter_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_jitter_btn_Click);
                Image img2 = img1;
                Bitmap img3 = reform_24bppRgb(img2);
                // Jitter(10) moves pixels randomly within a radius of 10. Because the result is
                // random, each rebuild from the checkbox handlers gives a different pattern than
                // the first preview.
                TexturedFilter filter_in = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(),new AForge.Imaging.Filters.Jitter(10));
                Bitmap img4 = filter_in.Apply(img3);
                Bitmap img5 = output(page.Picture.Image, img4);
                Image img6 = reform_24bppRgb(img5);
			    previewForm.picture1.Image = pic_size_small(img6);
                previewForm.Show();
                }
                
              	// Free-form jitter: filter the whole page, keep only the free-form shape, and
              	// preview the result passed to output_free.
              	if (this.Text == "Free Form Selection") {
            	ImageTab page = (ImageTab)tab_control.SelectedTab;
            	page.Picture.Invalidate();
            	Image img = page.Picture.Image;
            	Bitmap sl_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            	previewForm = new PreviewForm();
            	previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_jitter_free_CheckedChanged);
            	previewForm.button1.Click += new EventHandler(lbr_jitter_btn_Click);
            	Bitmap img1 = reform_24bppRgb(page.Picture.Image);
                TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Jitter(10));
                Bitmap apply_img = filter.Apply(reform_24bppRgb(img1));
                Bitmap img2 = free_selection.GetSelectedAreaImage(apply_img, Color.Transparent, free_selection.points);
                // output_free gets the unfiltered page as base and the jittered, masked selection
                // second.
                Bitmap img3 = output_free(img1, img2);
                previewForm.picture1.Image = pic_size_small(img3);
			    previewForm.Show();				
                }
        		
          		// Cursor jitter writes the textured result straight to the tab with no preview or
          		// confirm step.
          		if (this.Text == "Cursor") {
            	ImageTab page = (ImageTab)tab_control.SelectedTab;
            	page.Picture.Invalidate();
            	Bitmap im1 = reform_24bppRgb(page.Picture.Image);
                TexturedFilter filter_in = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(),new AForge.Imaging.Filters.Jitter(10));
                page.Picture.Image = filter_in.Apply(im1);
                
                }
            }
        catch (Exception) {
            // Any exception in the jitter paths shows the same "No Region Selected" message.
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Rebuilds the free-form jitter preview on checkbox change; the jitter is random, so the new
    /// preview does not reproduce the earlier one.
    /// </summary>
    private void lbr_jitter_free_CheckedChanged(object who, EventArgs e) {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            page.Picture.Invalidate();
            Bitmap img1 = reform_24bppRgb(page.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Jitter(10));
            Bitmap img2 = filter.Apply(reform_24bppRgb(img1));
            Bitmap img3 = free_selection.GetSelectedAreaImage(img2, Color.Transparent, free_selection.points);
            Bitmap img4 = output_free(img1, img3);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        // Checked: the jittered page becomes output_free's first argument and the unfiltered
        // selection from free_selection.Image the second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            page.Picture.Invalidate();
            Bitmap img1 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Jitter(10));
            Bitmap img2 = filter.Apply(reform_24bppRgb(page.Picture.Image));
            Bitmap img3 = output_free(img2, img1);
            previewForm.picture1.Image = pic_size_small(img3);
        }
    }
     /// <summary>
     /// Rectangular jitter preview refresh. It has the same structure as the invert and gamma
     /// versions, with Jitter(10) as the inner filter.
     /// </summary>
     private void lbr_jitter_rect_CheckedChanged(object who, EventArgs e) {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            Bitmap img1 = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Jitter(10));
            Bitmap img2 = filter.Apply(img1);
            // Unfiltered page first, jittered rectangle second: the unchecked order.
            Bitmap img3 = output(page.Picture.Image, img2);
            Image img4 = reform_24bppRgb(img3);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            Image img = page.Picture.Image;
            Image img1 = rct_selection.selected_image();
            Image img2 = img1;
            Bitmap img3 = reform_24bppRgb(img2);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Jitter(10));
            Bitmap img4 = filter.Apply(img3);
            // Swapped order for the checked state: jittered rectangle first, page image second.
            Bitmap img5 = output(img4, page.Picture.Image);
            Image img6 = reform_24bppRgb(img5);
            previewForm.picture1.Image = pic_size_small(img6);
        }
    }

    /// <summary>
    /// Commits the jitter preview by copying the preview image's Tag into the tab, then closes the
    /// preview.
    /// </summary>
    private void lbr_jitter_btn_Click(object who, EventArgs e) {
        ImageTab page = (ImageTab)tab_control.SelectedTab;
        page.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }   
	
	/// <summary>
	/// Starts the labyrinth-textured mirror effect in rectangular, free-form or direct ("Cursor")
	/// mode, chosen by the form title.
	/// </summary>
	private void lbr_mirror_Click(object who, EventArgs e) {
        try {
            if (this.Text == "Rectangular Selection") {
                ImageTab page = (ImageTab)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Image img = page.Picture.Image;
                Image img1 = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_mirror_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_mirror_btn_Click);
                Image img2 = img1;
                Bitmap img3 = reform_24bppRgb(img2);
                // Mirror(false, true) sets only its second flag, so it flips along one axis; the
                // labyrinth texture then blends the flipped and original pixels.
                TexturedFilter filter_in = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(),new AForge.Imaging.Filters.Mirror(false, true));
                Bitmap img4 = filter_in.Apply(img3);
                // The first preview uses the unchecked order: page image, then the mirrored
                // rectangle.
                Bitmap img5 = output(page.Picture.Image, img4);
                Image img6 = reform_24bppRgb(img5);
			    previewForm.picture1.Image = pic_size_small(img6);                
                previewForm.Show();
                }
                
               	// Free-form mirror: the mirror runs over the whole page before masking, so the
               	// pixels inside the shape come from the flipped full image, not from a flip of the
               	// shape alone.
               	if (this.Text == "Free Form Selection") {
                    ImageTab page = (ImageTab)tab_control.SelectedTab;
            		page.Picture.Invalidate();
            		Image img = page.Picture.Image;
            		Bitmap sl_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            		previewForm = new PreviewForm();
            		previewForm.ShowInTaskbar = false;
            		previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_mirror_free_CheckedChanged);
            		previewForm.button1.Click += new EventHandler(lbr_mirror_btn_Click);
            		Bitmap img1 = reform_24bppRgb(page.Picture.Image);
            		TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Mirror(false, true));
            		Bitmap apply_img = filter.Apply(reform_24bppRgb(img1));
            		Bitmap img2 = free_selection.GetSelectedAreaImage(apply_img, Color.Transparent, free_selection.points);
            		// The unfiltered page is the base and the masked mirrored page is the second
            		// argument.
            		Bitmap img3 = output_free(img1, img2);
            		previewForm.picture1.Image = pic_size_small(img3);
					previewForm.Show();
				}
        		
				// Cursor mirror: the textured mirror of the whole image replaces the tab image at
				// once.
				if (this.Text == "Cursor") {
            	ImageTab page = (ImageTab)tab_control.SelectedTab;
            	page.Picture.Invalidate();
            	Bitmap im1 = reform_24bppRgb(page.Picture.Image);
            	TexturedFilter filter_in = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(),new AForge.Imaging.Filters.Mirror(false, true));
            	page.Picture.Image = filter_in.Apply(im1);
                
                }
            }
        catch (Exception) {
            // Any failure in the mirror paths ends up in this one message box.
            MessageBox.Show("No Region Selected");
        }
    }
     /// <summary>
     /// Rebuilds the free-form mirror preview on checkbox change; the two branches pass filtered
     /// and unfiltered images to output_free in opposite orders.
     /// </summary>
     private void lbr_mirror_free_CheckedChanged(object who, EventArgs e) {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            page.Picture.Invalidate();
            Bitmap img1 = reform_24bppRgb(page.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Mirror(false, true));
            Bitmap img2 = filter.Apply(reform_24bppRgb(img1));
            Bitmap img3 = free_selection.GetSelectedAreaImage(img2, Color.Transparent, free_selection.points);
            Bitmap img4 = output_free(img1, img3);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            page.Picture.Invalidate();
            Bitmap img1 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Mirror(false, true));
            Bitmap img2 = filter.Apply(reform_24bppRgb(page.Picture.Image));
            // Checked order: mirrored full page as base, unfiltered free-form cut-out second.
            Bitmap img3 = output_free(img2, img1);
            previewForm.picture1.Image = pic_size_small(img3);
        }
    }
     /// <summary>
     /// Rectangular mirror preview refresh; the unchecked branch starts from rect_checkchange, the
     /// checked branch from the selected rectangle.
     /// </summary>
     private void lbr_mirror_rect_CheckedChanged(object who, EventArgs e) {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            Bitmap img1 = rect_checkchange();
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Mirror(false, true));
            Bitmap img2 = filter.Apply(img1);
            Bitmap img3 = output(page.Picture.Image, img2);
            Image img4 = reform_24bppRgb(img3);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked) {
            ImageTab page = (ImageTab)tab_control.SelectedTab;
            Image img = page.Picture.Image;
            Image img1 = rct_selection.selected_image();
            Image img2 = img1;
            Bitmap img3 = reform_24bppRgb(img2);
            TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new AForge.Imaging.Filters.Mirror(false, true));
            Bitmap img4 = filter.Apply(img3);
            Bitmap img5 = output(img4, page.Picture.Image);
            Image img6 = reform_24bppRgb(img5);
            previewForm.picture1.Image = pic_size_small(img6);
        }
    }
    /// <summary>
    /// Commits the mirror preview: the Tag of the preview image becomes the tab's image and the
    /// preview closes.
    /// </summary>
    private void lbr_mirror_btn_Click(object who, EventArgs e) {
        ImageTab page = (ImageTab)tab_control.SelectedTab;
        page.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
	
	/// <summary>
	/// Starts the labyrinth-textured oil painting effect in the mode named by the form title. The
	/// rectangular and free-form paths wire the oil-painting handlers to a new PreviewForm.
	/// </summary>
	private void lbr_oil_painting_Click(object who, EventArgs e) {
        try {
            if (this.Text == "Rectangular Selection") {
                ImageTab page = (ImageTab)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Image img = page.Picture.Image;
                Image img1 = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_oil_painting_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_oil_painting_btn_Click);
                Image img2 = img1;
                Bitmap img3 = reform_24bppRgb(img2);
                // OilPainting is built with its default settings; the labyrinth texture then
                // blends its output with the original image.
                TexturedFilter filter_in = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(),new OilPainting());
                Bitmap img4 = filter_in.Apply(img3);
                Bitmap img5 = output(page.Picture.Image, img4);
                Image img6 = reform_24bppRgb(img5);
				previewForm.picture1.Image = pic_size_small(img6);
			    previewForm.Show();				
                }
                
              	// Free-form oil painting: paint the whole page, mask it to the free-form points,
              	// and preview it passed to output_free after the unfiltered page.
              	if (this.Text == "Free Form Selection") {
            	ImageTab page = (ImageTab)tab_control.SelectedTab;
            	page.Picture.Invalidate();
            	Image img = page.Picture.Image;
            	Bitmap sl_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            	previewForm = new PreviewForm();
            	previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_oil_painting_free_CheckedChanged);
            	previewForm.button1.Click += new EventHandler(lbr_oil_painting_btn_Click);
            	Bitmap img1 = reform_24bppRgb(page.Picture.Image);
                TexturedFilter filter = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(), new OilPainting());
                Bitmap apply_img = filter.Apply(reform_24bppRgb(img1));
                Bitmap img2 = free_selection.GetSelectedAreaImage(apply_img, Color.Transparent, free_selection.points);
                // Same argument order as the other free-form first previews: unfiltered page, then
                // the painted selection.
                Bitmap img3 = output_free(img1, img2);
                previewForm.picture1.Image = pic_size_small(img3);
			    previewForm.Show();				
                }
        		
          		// Cursor oil painting applies the textured filter directly to the tab image
          		// without a preview.
          		if (this.Text == "Cursor") {
            	ImageTab page = (ImageTab)tab_control.SelectedTab;
            	page.Picture.Invalidate();
            	Bitmap im1 = reform_24bppRgb(page.Picture.Image);
                TexturedFilter filter_in = new TexturedFilter(new AForge.Imaging.Textures.LabyrinthTexture(),new OilPainting());
                page.Picture.Image = filter_in.Apply(im1);
                
                }
            }
        catch (Exception) {
            // Any exception in the oil painting paths shows this single message.
            MessageBox.Show("No Region Selected");
        }
    }
}
