/*
 * Builds previews for salt-and-pepper noise, Bayer dithering and Burkes dithering applied to a
 * rectangular or free-form selection, then commits the result to the active tab. A dithering click
 * handler picks its path from the form's Text. In a selection mode it creates a PreviewForm,
 * subscribes the matching checkbox, trackbar and button handlers, renders a first preview and
 * shows the window; in "Cursor" mode it dithers the whole image directly. Every later checkbox or
 * trackbar event rebuilds the preview from the tab's current image, so previews never stack. The
 * apply button copies the preview image's Tag onto the tab and closes the preview.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Microsoft.Win32;

partial class simple_edit : Form {

	/// <summary>
	/// Rebuilds the free-form noise preview. The trackbar value is divided by 10 to give the noise
	/// amount, so a trackbar at 50 gives 5.0. Because the noise is random, each call gives a
	/// different pattern. If the checkbox is Indeterminate, neither branch runs and the preview
	/// stays as it was.
	/// </summary>
	private void salt_pepper_noise_free_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
			// Unchecked branch: noise is added to the whole image, and only the part inside the
			// free-form points is cut out of the noisy copy.
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Bitmap bmp_1 = reform_24bppRgb(tab.Picture.Image);
			AForge.Imaging.Filters.SaltAndPepperNoise filter = new AForge.Imaging.Filters.SaltAndPepperNoise((value / 10));
			Bitmap bm_1n1 = filter.Apply(reform_24bppRgb(bmp_1));

			// Pixels outside the selection polygon are filled with Color.Transparent, so only the
			// noisy selected region is carried into output_free.
			Bitmap bmp_fr = free_selection.GetSelectedAreaImage(bm_1n1, Color.Transparent, free_selection.points);
			// The undisturbed image is the first argument and the noisy cut-out the second.
			Bitmap bmp_f_1 = output_free(bmp_1, bmp_fr);
			previewForm.picture1.Image = pic_size_small(bmp_f_1);
		}
	

		// Checked branch: the roles are reversed. The selection is cut from free_selection.Image
		// before any filtering, the noisy full image goes first to output_free, and the clean
		// cut-out goes second.
		if (previewForm.checkbox1.CheckState == CheckState.Checked) {
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();

			Bitmap bmp_fr = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			AForge.Imaging.Filters.SaltAndPepperNoise filter = new AForge.Imaging.Filters.SaltAndPepperNoise((value / 10));

			Bitmap bm_1n1 = filter.Apply(reform_24bppRgb(tab.Picture.Image));
			Bitmap bmp_f_1 = output_free(bm_1n1, bmp_fr);
			previewForm.picture1.Image = pic_size_small(bmp_f_1);
		}
	}




	/// <summary>
	/// Rebuilds the rectangular noise preview from scratch on each trackbar move, using the same
	/// value/10 noise amount as the free-form handler.
	/// </summary>
	private void salt_pepper_noise_rect_ValueChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

			// The unchecked branch takes its source region from rect_checkchange and noises only
			// that region before compositing it onto the tab image.
			Bitmap bmp_fr = rect_checkchange();

			AForge.Imaging.Filters.SaltAndPepperNoise filter = new AForge.Imaging.Filters.SaltAndPepperNoise((value / 10));

			Bitmap bm_1n1 = filter.Apply(bmp_fr);
			// The tab image is the first argument to output and the filtered region the second.
			// The merged result is passed through reform_24bppRgb again before it is shrunk for
			// display.
			Bitmap bmp_f_1 = output(tab.Picture.Image, bm_1n1);



			Image bm_1n2 = reform_24bppRgb(bmp_f_1);
			previewForm.picture1.Image = pic_size_small(bm_1n2);
		}
		// Checked branch: the selected rectangle comes from rct_selection.selected_image instead.
		// After filtering, it is passed first to output, with the full tab image second, which is
		// the reverse argument order of the unchecked branch.
		if (previewForm.checkbox1.CheckState == CheckState.Checked) {
			double value =  Convert.ToDouble(previewForm.trackbar1.Value);

			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;


			Image bmp_fr = tab.Picture.Image;





			Image bmp_2n = rct_selection.selected_image();

			Image bmp_fr_rec = bmp_2n;
			Bitmap bmp_re44 = reform_24bppRgb(bmp_fr_rec);
			AForge.Imaging.Filters.SaltAndPepperNoise filter = new AForge.Imaging.Filters.SaltAndPepperNoise((value / 10));
			Bitmap bm_1n11 = filter.Apply(bmp_re44);
			Bitmap bmp_f_11 = output(bm_1n11, bmp_fr);

			Image bm_111 = reform_24bppRgb(bmp_f_11);
			previewForm.picture1.Image = pic_size_small(bm_111);
		}
	}





	/// <summary>
	/// Same pipeline as the trackbar handler above, run when the checkbox toggles, so switching
	/// modes redraws at once without moving the slider.
	/// </summary>
	private void salt_pepper_noise_rect_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

			Bitmap bmp_fr = rect_checkchange();

			AForge.Imaging.Filters.SaltAndPepperNoise filter = new AForge.Imaging.Filters.SaltAndPepperNoise((value / 10));
			Bitmap bm_1n1 = filter.Apply(bmp_fr);

			Bitmap bmp_f_1 = output(tab.Picture.Image, bm_1n1);



			Image bm_1n2 = reform_24bppRgb(bmp_f_1);
			previewForm.picture1.Image = pic_size_small(bm_1n2);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked) {
			double value =  Convert.ToDouble(previewForm.trackbar1.Value);

			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;


			Image bmp_fr = tab.Picture.Image;





			Image bmp_2n = rct_selection.selected_image();

			Image bmp_fr_rec = bmp_2n;
			Bitmap bmp_re44 = reform_24bppRgb(bmp_fr_rec);
			AForge.Imaging.Filters.SaltAndPepperNoise filter = new AForge.Imaging.Filters.SaltAndPepperNoise((value / 10));
			Bitmap bm_1n11 = filter.Apply(bmp_re44);
			Bitmap bmp_f_11 = output(bm_1n11, bmp_fr);

			Image bm_111 = reform_24bppRgb(bmp_f_11);
			previewForm.picture1.Image = pic_size_small(bm_111);
		}
	}



	/// <summary>
	/// Commits the noise preview. The tab receives the object stored in the preview image's Tag,
	/// not the reduced image shown in picture1.
	/// </summary>
	private void salt_pepper_noise_btn_Click(object who, EventArgs e)
	{
		ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

		// If picture1.Image or its Tag is null, this line throws, because nothing here catches the
		// exception.
		tab.Picture.Image = (Image)previewForm.picture1.Image.Tag;
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}


	/// <summary>
	/// Entry point for Bayer dithering. The three mode strings are tested as separate if
	/// statements, so a Text value matching none of them does nothing. Any exception in any branch
	/// is caught and reported as "No Region Selected".
	/// </summary>
	private void bayer_dithering_Click(object who, EventArgs e)
	{
        try
        {
            // Text is this form's own Text property, and it doubles as the current tool mode.
            if (Text == "Rectangular Selection")
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

					tab.Picture.Invalidate();

					Image bmp_2n = rct_selection.selected_image();

					// A new PreviewForm replaces the shared previewForm field. The handlers below
					// read that field, so they always act on the most recently opened preview.
					previewForm = new PreviewForm(100, 1);
					previewForm.ShowInTaskbar = false;

					// The rectangular variants are subscribed here, so checkbox and trackbar
					// events on this preview rebuild only the rectangle path.
					previewForm.checkbox1.CheckedChanged += new EventHandler(bayer_dithering_rect_CheckedChanged);
					previewForm.button1.Click += new EventHandler(bayer_dithering_btn_Click);

					previewForm.trackbar1.ValueChanged += new EventHandler(bayer_dithering_rect_ValueChanged);

					Image bmp_fr = bmp_2n;
					Bitmap bmp_rec2 = reform_24bppRgb(bmp_fr);

					// The first preview uses fixed grayscale weights of 0.1 for each channel. The
					// trackbar handlers use value/300 instead, so a trackbar at 30 reproduces this
					// same image. AForge's Grayscale yields an 8bpp grayscale bitmap, the input
					// the dithering filters require, so grayscale must come before dithering.
					AForge.Imaging.Filters.Grayscale gs2 = new AForge.Imaging.Filters.Grayscale(0.1, 0.1, 0.1);
					Bitmap bmp2 = gs2.Apply(bmp_rec2);
                    
					// BayerDithering thresholds each gray pixel against an ordered matrix,
					// producing a black-and-white result that is identical for identical input.
					AForge.Imaging.Filters.BayerDithering bd2 = new AForge.Imaging.Filters.BayerDithering();

					Bitmap bm_1n1 = bd2.Apply(bmp2);

					// The dithered rectangle is the second argument to output, and the full tab
					// image the first, matching the unchecked handler path.
					Bitmap bmp_f_1 = output(tab.Picture.Image, bm_1n1);


					Image bmp_tbp = reform_24bppRgb(bmp_f_1);
					// Only a reduced copy, returned by pic_size_small, is shown in the preview.
					previewForm.picture1.Image = pic_size_small(bmp_tbp);

					previewForm.Show();
		}
		// Free-form path: the whole image is dithered, then the polygon in free_selection.points
		// is cut out of the dithered copy with a transparent fill.
		if (Text == "Free Form Selection")
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

				tab.Picture.Invalidate();



				Bitmap bmp_fr = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

				previewForm = new PreviewForm(100, 1);
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged += new EventHandler(bayer_dithering_free_CheckedChanged);
				previewForm.button1.Click += new EventHandler(bayer_dithering_btn_Click);

				previewForm.trackbar1.ValueChanged += new EventHandler(bayer_dithering_free_ValueChanged);


				// The tab's full image is converted and dithered, not just the selected area, so
				// the polygon's coordinates stay aligned with the image.
				Bitmap bmp_rec2 = reform_24bppRgb(tab.Picture.Image);

				AForge.Imaging.Filters.Grayscale gs2 = new AForge.Imaging.Filters.Grayscale(0.1, 0.1, 0.1);
				Bitmap bmp2 = gs2.Apply(bmp_rec2);

				AForge.Imaging.Filters.BayerDithering bd2 = new AForge.Imaging.Filters.BayerDithering();

				Bitmap bm_1n1 = bd2.Apply(bmp2);

				// The transparent fill outside the polygon lets output_free place only the
				// dithered shape over the original.
				Bitmap bmp_fr2 = free_selection.GetSelectedAreaImage(bm_1n1, Color.Transparent, free_selection.points);
				Bitmap bmp_f_1 = output_free(tab.Picture.Image, bmp_fr2);


				previewForm.picture1.Image = pic_size_small(bmp_f_1);

				previewForm.Show();
		}
		// Cursor mode skips the preview and overwrites the tab image immediately, using the same
		// 0.1 weights and the same Bayer filter.
		if (Text == "Cursor")
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

				tab.Picture.Invalidate();
				Bitmap bmp_equal = reform_24bppRgb(tab.Picture.Image);
				AForge.Imaging.Filters.Grayscale gs2 = new AForge.Imaging.Filters.Grayscale(0.1, 0.1, 0.1);
				Bitmap bmp2 = gs2.Apply(bmp_equal);
				AForge.Imaging.Filters.BayerDithering histogram_equal = new AForge.Imaging.Filters.BayerDithering();
				tab.Picture.Image = histogram_equal.Apply(bmp2);
		}
        }

        catch (Exception)
        {
            // Reached for any exception in the three branches, not only for a missing selection.
            MessageBox.Show("No Region Selected");
        }
	}

    /// <summary>
    /// Free-form Bayer preview driven by the trackbar. All three grayscale weights equal value/300.
    /// For example, at 90 each weight is 0.3, so a white pixel becomes roughly 0.9 × 255 ≈ 229 gray
    /// before dithering. Lower values darken the image, so more pixels dither to black.
    /// </summary>
    private void bayer_dithering_free_ValueChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();

			Bitmap bmp_1 = reform_24bppRgb(tab.Picture.Image);
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_1);

			AForge.Imaging.Filters.BayerDithering bd1 = new AForge.Imaging.Filters.BayerDithering();

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			// Unchecked: dither the whole image, then keep only the polygon from the dithered
			// result.
			Bitmap bmp_fr = free_selection.GetSelectedAreaImage(bm_1n1, Color.Transparent, free_selection.points);
			Bitmap bmp_f_1 = output_free(tab.Picture.Image, bmp_fr);


			previewForm.picture1.Image = pic_size_small(bmp_f_1);
		}
		// Checked: the polygon is cut from the undithered tab image first. The dithered whole
		// image then goes first to output_free and that clean cut-out goes second.
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            // This cut must happen before the tab image is converted and filtered, so the cut-out
            // holds the original pixels.
            Bitmap bmp_a_lu = free_selection.GetSelectedAreaImage(tab.Picture.Image, Color.Transparent, free_selection.points);
            Bitmap bmp_1 = reform_24bppRgb(tab.Picture.Image);
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_1);

			AForge.Imaging.Filters.BayerDithering bd1 = new AForge.Imaging.Filters.BayerDithering();

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			Bitmap bmp_f_1 = output_free(bm_1n1, bmp_a_lu);


			previewForm.picture1.Image = pic_size_small(bmp_f_1);
		}
	}



    /// <summary>
    /// Identical to the free-form trackbar handler, triggered by the checkbox so the mode switch
    /// redraws at once.
    /// </summary>
    private void bayer_dithering_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();

			Bitmap bmp_1 = reform_24bppRgb(tab.Picture.Image);
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_1);

			AForge.Imaging.Filters.BayerDithering bd1 = new AForge.Imaging.Filters.BayerDithering();

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			Bitmap bmp_fr = free_selection.GetSelectedAreaImage(bm_1n1, Color.Transparent, free_selection.points);
			Bitmap bmp_f_1 = output_free(tab.Picture.Image, bmp_fr);


			previewForm.picture1.Image = pic_size_small(bmp_f_1);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap bmp_a_lu = free_selection.GetSelectedAreaImage(tab.Picture.Image, Color.Transparent, free_selection.points);
            Bitmap bmp_1 = reform_24bppRgb(tab.Picture.Image);
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_1);

			AForge.Imaging.Filters.BayerDithering bd1 = new AForge.Imaging.Filters.BayerDithering();

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			Bitmap bmp_f_1 = output_free(bm_1n1, bmp_a_lu);


			previewForm.picture1.Image = pic_size_small(bmp_f_1);
		}
	}

	/// <summary>
	/// Rectangular Bayer preview driven by the trackbar. The unchecked branch dithers the
	/// rect_checkchange region, and the checked branch dithers rct_selection.selected_image. Both
	/// use value/300 weights; at 60, for example, each weight is 0.2.
	/// </summary>
	private void bayer_dithering_rect_ValueChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
            Bitmap bmp_fr = rect_checkchange();
			// The grayscale filter is applied straight to the rect_checkchange result, with no
			// reform_24bppRgb conversion, unlike the checked branch.
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_fr);

			AForge.Imaging.Filters.BayerDithering bd1 = new AForge.Imaging.Filters.BayerDithering();

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			// The merged image is converted again with reform_24bppRgb before being shrunk for
			// display.
			Bitmap bmp_f_1 = output(tab.Picture.Image, bm_1n1);


			Image bmp_tbp = reform_24bppRgb(bmp_f_1);
			previewForm.picture1.Image = pic_size_small(bmp_tbp);
		}

		// Checked: the dithered rectangle goes first to output and the untouched tab image second.
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			Image bmp_fr = tab.Picture.Image;






			Image bmp_2n = rct_selection.selected_image();

            Image bmp_fr_rec = bmp_2n;
			Bitmap bmp_re = reform_24bppRgb(bmp_fr_rec);

			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_re);

			AForge.Imaging.Filters.BayerDithering bd1 = new AForge.Imaging.Filters.BayerDithering();

			Bitmap bm_1n11 = bd1.Apply(bmp1);

			Bitmap bmp_f_11 = output(bm_1n11, bmp_fr);


			Image bm_111 = reform_24bppRgb(bmp_f_11);
			previewForm.picture1.Image = pic_size_small(bm_111);
		}
	}






	/// <summary>
	/// Checkbox counterpart of the rectangular Bayer trackbar handler, with the same two branches
	/// and argument orders.
	/// </summary>
	private void bayer_dithering_rect_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
            Bitmap bmp_fr = rect_checkchange();
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_fr);

			AForge.Imaging.Filters.BayerDithering bd1 = new AForge.Imaging.Filters.BayerDithering();

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			Bitmap bmp_f_1 = output(tab.Picture.Image, bm_1n1);


			Image bmp_tbp = reform_24bppRgb(bmp_f_1);
			previewForm.picture1.Image = pic_size_small(bmp_tbp);
		}

		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			Image bmp_fr = tab.Picture.Image;






			Image bmp_2n = rct_selection.selected_image();

            Image bmp_fr_rec = bmp_2n;
			Bitmap bmp_re = reform_24bppRgb(bmp_fr_rec);

			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_re);

			AForge.Imaging.Filters.BayerDithering bd1 = new AForge.Imaging.Filters.BayerDithering();

			Bitmap bm_1n11 = bd1.Apply(bmp1);

			Bitmap bmp_f_11 = output(bm_1n11, bmp_fr);


			Image bm_111 = reform_24bppRgb(bmp_f_11);
			previewForm.picture1.Image = pic_size_small(bm_111);
		}
	}


	/// <summary>
	/// Commits the Bayer preview the same way the noise button does, by copying the Tag of
	/// picture1's image into the selected tab.
	/// </summary>
	private void bayer_dithering_btn_Click(object who, EventArgs e)
	{
		ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

		tab.Picture.Image = (Image)previewForm.picture1.Image.Tag;
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}

	/// <summary>
	/// Burkes counterpart of the Bayer click handler: same mode strings, same PreviewForm setup,
	/// same fixed 0.1 grayscale weights, and the same catch-all "No Region Selected" message.
	/// </summary>
	private void burkes_dithering_Click(object who, EventArgs e)
	{
        try
        {


        if (Text == "Rectangular Selection")
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;


				tab.Picture.Invalidate();

				Image bmp_2n = rct_selection.selected_image();

				previewForm = new PreviewForm(100, 1);
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged += new EventHandler(burkes_dithering_rect_CheckedChanged);
				previewForm.button1.Click += new EventHandler(burkes_dithering_btn_Click);

				previewForm.trackbar1.ValueChanged += new EventHandler(burkes_dithering_rect_ValueChanged);

				Image bmp_fr = bmp_2n;
				Bitmap bmp_rec2 = reform_24bppRgb(bmp_fr);

				// The fixed 0.1 weights match a trackbar value of 30 in the Burkes trackbar
				// handlers (30/300 = 0.1).
				AForge.Imaging.Filters.Grayscale gs2 = new AForge.Imaging.Filters.Grayscale(0.1, 0.1, 0.1);
				Bitmap bmp2 = gs2.Apply(bmp_rec2);

				// BurkesDithering diffuses each pixel's quantisation error to nearby pixels, so
				// the result depends on the scan order rather than on a fixed matrix.
				AForge.Imaging.Filters.BurkesDithering bd2 = new AForge.Imaging.Filters.BurkesDithering();

				Bitmap bm_1n1 = bd2.Apply(bmp2);

				// The same output argument order as the unchecked rectangular handler: full image
				// first, dithered region second.
				Bitmap bmp_f_1 = output(tab.Picture.Image, bm_1n1);


				Image bmp_tbp = reform_24bppRgb(bmp_f_1);
				previewForm.picture1.Image = pic_size_small(bmp_tbp);

				previewForm.Show();
		}
		// Free-form Burkes path: the whole image is dithered, the polygon is cut from the dithered
		// copy, and that cut-out is laid over the original with output_free.
		if (Text == "Free Form Selection")
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

				tab.Picture.Invalidate();



				Bitmap bmp_fr = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

				previewForm = new PreviewForm(100, 1);
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged += new EventHandler(burkes_dithering_free_CheckedChanged);
				previewForm.button1.Click += new EventHandler(burkes_dithering_btn_Click);

				previewForm.trackbar1.ValueChanged += new EventHandler(burkes_dithering_free_ValueChanged);


				Bitmap bmp_rec2 = reform_24bppRgb(tab.Picture.Image);

				AForge.Imaging.Filters.Grayscale gs2 = new AForge.Imaging.Filters.Grayscale(0.1, 0.1, 0.1);
				Bitmap bmp2 = gs2.Apply(bmp_rec2);

				AForge.Imaging.Filters.BurkesDithering bd2 = new AForge.Imaging.Filters.BurkesDithering();

				Bitmap bm_1n1 = bd2.Apply(bmp2);

				// The transparent fill outside free_selection.points keeps the undithered pixels
				// visible after output_free.
				Bitmap bmp_fr2 = free_selection.GetSelectedAreaImage(bm_1n1, Color.Transparent, free_selection.points);
				Bitmap bmp_f_1 = output_free(tab.Picture.Image, bmp_fr2);


				previewForm.picture1.Image = pic_size_small(bmp_f_1);

				previewForm.Show();
		}
		// Cursor mode dithers and replaces the entire tab image at once, with no preview and no
		// undo path shown here.
		if (Text == "Cursor")
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;

				tab.Picture.Invalidate();
				Bitmap bmp_equal = reform_24bppRgb(tab.Picture.Image);
				AForge.Imaging.Filters.Grayscale gs2 = new AForge.Imaging.Filters.Grayscale(0.1, 0.1, 0.1);
				Bitmap bmp2 = gs2.Apply(bmp_equal);
				AForge.Imaging.Filters.BurkesDithering histogram_equal = new AForge.Imaging.Filters.BurkesDithering();
				tab.Picture.Image = histogram_equal.Apply(bmp2);
		}
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
	}


    /// <summary>
    /// Free-form Burkes preview driven by the trackbar, with value/300 grayscale weights. At 150,
    /// each weight is 0.5, so a channel sum above 170 already saturates at white before dithering.
    /// </summary>
    private void burkes_dithering_free_ValueChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();

			Bitmap bmp_1 = reform_24bppRgb(tab.Picture.Image);
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_1);

			AForge.Imaging.Filters.BurkesDithering bd1 = new AForge.Imaging.Filters.BurkesDithering();

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			Bitmap bmp_fr = free_selection.GetSelectedAreaImage(bm_1n1, Color.Transparent, free_selection.points);
			Bitmap bmp_f_1 = output_free(tab.Picture.Image, bmp_fr);


			previewForm.picture1.Image = pic_size_small(bmp_f_1);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap bmp_a_lu = free_selection.GetSelectedAreaImage(tab.Picture.Image, Color.Transparent, free_selection.points);
            Bitmap bmp_1 = reform_24bppRgb(tab.Picture.Image);
			// The equal weights mean only the sum of the channels matters; the colour balance does
			// not affect the gray level.
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_1);

			AForge.Imaging.Filters.BurkesDithering bd1 = new AForge.Imaging.Filters.BurkesDithering();

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			// Checked branch: the dithered full image goes first and the undithered polygon
			// cut-out second, the reverse of the unchecked branch.
			Bitmap bmp_f_1 = output_free(bm_1n1, bmp_a_lu);


			previewForm.picture1.Image = pic_size_small(bmp_f_1);
		}
	}



    /// <summary>
    /// Checkbox counterpart of the free-form Burkes trackbar handler, so toggling redraws the
    /// preview with the current slider value.
    /// </summary>
    private void burkes_dithering_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();

			Bitmap bmp_1 = reform_24bppRgb(tab.Picture.Image);
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_1);

			AForge.Imaging.Filters.BurkesDithering bd1 = new AForge.Imaging.Filters.BurkesDithering();

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			Bitmap bmp_fr = free_selection.GetSelectedAreaImage(bm_1n1, Color.Transparent, free_selection.points);
			Bitmap bmp_f_1 = output_free(tab.Picture.Image, bmp_fr);


			previewForm.picture1.Image = pic_size_small(bmp_f_1);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap bmp_a_lu = free_selection.GetSelectedAreaImage(tab.Picture.Image, Color.Transparent, free_selection.points);
            Bitmap bmp_1 = reform_24bppRgb(tab.Picture.Image);
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_1);

			AForge.Imaging.Filters.BurkesDithering bd1 = new AForge.Imaging.Filters.BurkesDithering();

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			Bitmap bmp_f_1 = output_free(bm_1n1, bmp_a_lu);


			previewForm.picture1.Image = pic_size_small(bmp_f_1);
		}
	}


	/// <summary>
	/// Rectangular Burkes preview driven by the trackbar, with the same structure as the Bayer
	/// rectangular handler but using Burkes error diffusion.
	/// </summary>
	private void burkes_dithering_rect_ValueChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
			Bitmap bmp_fr = rect_checkchange();
			// The grayscale filter runs directly on rect_checkchange's bitmap, so that bitmap must
			// already be in a format AForge's Grayscale accepts.
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_fr);

			AForge.Imaging.Filters.BurkesDithering bd1 = new AForge.Imaging.Filters.BurkesDithering(); 

			Bitmap bm_1n1 = bd1.Apply(bmp1);

			Bitmap bmp_f_1 = output(tab.Picture.Image, bm_1n1);


			Image bmp_tbp = reform_24bppRgb(bmp_f_1);
			previewForm.picture1.Image = pic_size_small(bmp_tbp);
		}

		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			double value = Convert.ToDouble(previewForm.trackbar1.Value);
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			Image bmp_fr = tab.Picture.Image;






			Image bmp_2n = rct_selection.selected_image();

			Image bmp_fr_rec = bmp_2n;
			Bitmap bmp_re = reform_24bppRgb(bmp_fr_rec);
			AForge.Imaging.Filters.Grayscale gs1 = new AForge.Imaging.Filters.Grayscale((value / 300), (value / 300), (value / 300));
			Bitmap bmp1 = gs1.Apply(bmp_re);

			AForge.Imaging.Filters.BurkesDithering bd1 = new AForge.Imaging.Filters.BurkesDithering();

			Bitmap bm_1n11 = bd1.Apply(bmp1);

			// The dithered rectangle is passed first and the unchanged tab image second; the
			// result is converted again before being shrunk for the preview.
			Bitmap bmp_f_11 = output(bm_1n11, bmp_fr);


			Image bm_111 = reform_24bppRgb(bmp_f_11);
			previewForm.picture1.Image = pic_size_small(bm_111);
		}
	}

}
