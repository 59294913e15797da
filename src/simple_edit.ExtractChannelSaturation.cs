/*
 * Implements the image menu actions that pull out one colour channel (A, B, G or R) and that
 * correct saturation, each following the editing mode named by the form's title. In "Rectangular
 * Selection" and "Free Form Selection" modes a click handler filters the selection, merges it back
 * with the current tab image for a preview window, and hooks that window's checkbox, button and
 * (for saturation) trackbar to the handlers below. The checkbox handlers rebuild the preview from
 * the current tab image each time they fire, and the button handlers copy the preview's Tag image
 * into the tab. In "Cursor" mode the filter is applied at once to the whole image, with no
 * preview. Every preview handler reads the shared previewForm or previewDialog field, so it acts
 * on whichever window the last click handler created.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AForge.Imaging.Filters;
using System.Windows.Forms.VisualStyles;

partial class simple_edit : Form
{

	//extract channel A
	private void extract_channel_A_Click(object who, EventArgs e)
	{
		// The whole mode dispatch sits in this try; any exception from the tab cast, selection,
		// conversion, filter or preview steps is caught and answered with the same fixed message
		// box, so nothing propagates out of the click.
		try{

			// The mode is read from the form's title text; the three tests are separate ifs, and a
			// title matching none of them leaves the image unchanged.
			if (this.Text == "Rectangular Selection")
			{

				 // If no tab is selected the cast yields null and the later t.pc access throws,
				 // which the catch turns into the message box.
				 ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
				ImageTab t = (ImageTab) ttabb;
				t.pc.Invalidate();
				Image ab = t.pc.Image;
				Image m = rct_selection.selected_image();
				// The new window replaces the shared previewForm field; the handlers subscribed
				// next read that field rather than the sender, so they always see this latest
				// window.
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(extract_channel_A_rect_CheckedChanged);
				previewForm.button1.Click += new EventHandler(extract_channel_A_btn_Click);

				// The alpha path converts to 32bpp ARGB because only an image that carries an
				// alpha channel can give up channel A; the B, G and R paths use 24bpp instead.
				Bitmap bbb = reform_32bppArgb(m);
				// In AForge the channel indexes are RGB.R = 2, RGB.G = 1, RGB.B = 0 and RGB.A = 3,
				// so 3 selects alpha.
				ExtractChannel ee = new ExtractChannel(3);
				// ExtractChannel returns a new 8bpp grayscale bitmap whose pixel values are the
				// chosen channel's values, so a pixel of ARGB (128, 10, 20, 30) becomes gray level
				// 128 here.
				Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
				// output receives the full tab image first and the filtered selection second; the
				// checked-box path below passes them in the reverse order.
				Bitmap gg = output(t.pc.Image, ff);

				Image i = reform_24bppRgb(gg);
				// Show is modeless, so this handler returns while the preview stays open and its
				// checkbox and button events arrive later.
				previewForm.picture1.Image = pic_size_small(i);
				previewForm.Show();
			}
			// Free-form mode filters the whole image first and only then cuts the polygon out of
			// the filtered result.
			if (this.Text == "Free Form Selection")
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Image ab = t.pc.Image;
				free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
				
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(extract_channel_A_free_CheckedChanged);
				previewForm.button1.Click += new EventHandler(extract_channel_A_btn_Click);

				// bbb is the unfiltered 24bpp copy of the tab image, kept so output_free can
				// combine it with the filtered shape.
				Bitmap bbb = reform_24bppRgb(ab);
				ExtractChannel ee = new ExtractChannel(3);
				Bitmap ff = ee.Apply(reform_32bppArgb(bbb));
				// The stored free_selection.points outline is cut from the filtered bitmap, with
				// Color.Transparent passed for the area outside it.
				Bitmap gg = (Bitmap)free_selection.GetSelectedAreaImage((Bitmap)ff, Color.Transparent, free_selection.points);
				Bitmap hh = output_free(bbb, gg);
				previewForm.picture1.Image = pic_size_small(hh);
				previewForm.Show();
			}

			// Cursor mode skips preview and selection: the filtered whole image becomes the tab
			// image straight away, so every pixel turns into 8bpp grayscale.
			if (this.Text == "Cursor")
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap output0 = reform_32bppArgb(t.pc.Image);
				ExtractChannel filter001 = new ExtractChannel(3);
				t.pc.Image = (Bitmap)filter001.Apply(output0);
			}
		}
		catch(Exception ex)
		{
				// The exception object is not read; the same text is shown whatever went wrong.
				MessageBox.Show("No Region Selected");
		}
	}

	/// <summary>
	/// Recomputes the free-form preview from the tab's current image each time the checkbox
	/// changes, choosing the branch from the new check state.
	/// </summary>
	private void extract_channel_A_free_CheckedChanged(object who, EventArgs e)
		{
			// Unchecked rebuilds the same preview as the initial click: filtered shape merged onto
			// the unfiltered image.
			if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap bbb = reform_24bppRgb(t.pc.Image);
				ExtractChannel ee = new ExtractChannel(3);
				Bitmap ff = ee.Apply(reform_32bppArgb(bbb));
				Bitmap gg = (Bitmap)free_selection.GetSelectedAreaImage((Bitmap)ff, Color.Transparent, free_selection.points);
				Bitmap hh = output_free(bbb, gg);
				previewForm.picture1.Image = pic_size_small(hh);
			}
			// Checked swaps the roles: the whole tab image is filtered and passed first, and the
			// unfiltered shape cut from free_selection.Image is passed second to output_free.
			if(previewForm.checkbox1.CheckState == CheckState.Checked)
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				// The source here is free_selection.Image, not the tab image used in the unchecked
				// branch.
				Bitmap bbb = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
				ExtractChannel ee = new ExtractChannel(3);
				Bitmap ff = ee.Apply(reform_32bppArgb(t.pc.Image));
				Bitmap gg = output_free(ff, bbb);

				previewForm.picture1.Image = pic_size_small(gg);

			}
		}

	/// <summary>
	/// Rectangle variant of the checkbox handler; like the free-form one it rebuilds the preview
	/// from scratch on every toggle.
	/// </summary>
	private void extract_channel_A_rect_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
			ImageTab t = (ImageTab) ttabb;
			// The unchecked branch takes its region from rect_checkchange() instead of
			// rct_selection.selected_image(), which the initial click and the checked branch use.
			Image m = rect_checkchange();
			Bitmap bbb = reform_32bppArgb(m);
			ExtractChannel ee = new ExtractChannel(3);
			Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
			Bitmap gg = output(t.pc.Image, ff);

			Image i = reform_24bppRgb(gg);
			previewForm.picture1.Image = pic_size_small(i);
		}
		if(previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
			ImageTab t = (ImageTab) ttabb;
			// Checked filters the selected region and passes it first to output, with the tab
			// image second, the reverse of the unchecked order.
			Image mask = rct_selection.selected_image();

			Bitmap bbb = reform_32bppArgb(mask);
			ExtractChannel ee = new ExtractChannel(3);
			Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
			Bitmap gg = output(ff, t.pc.Image);

			Image i = reform_24bppRgb(gg);
			previewForm.picture1.Image = pic_size_small(i);
		}
	}

	/// <summary>
	/// Commits the previewed result to the selected tab and closes the preview window.
	/// </summary>
	private void extract_channel_A_btn_Click(object who, EventArgs e)
	{
		ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
		ImageTab t = (ImageTab) ttabb;
		// The applied image is the Tag of the preview picture's image, not the reduced picture
		// itself; the cast needs that Tag to hold an Image.
		t.pc.Image = (Image)previewForm.picture1.Image.Tag;
		// button1 lives on previewForm, so FindForm on it returns the same preview window that the
		// next line closes.
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}



	//extract channel B
	private void extract_channel_B_Click(object who, EventArgs e)
	{
	// Same dispatch and catch as the alpha handler, with channel index 0 (RGB.B) throughout.
	try{
			if (this.Text == "Rectangular Selection")
			{

				 ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
				ImageTab t = (ImageTab) ttabb;
				t.pc.Invalidate();
				Image ab = t.pc.Image;
				Image m = rct_selection.selected_image();
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(extract_channel_B_rect_CheckedChanged);
				previewForm.button1.Click += new EventHandler(extract_channel_B_btn_Click);

				// Blue needs no alpha, so the selection is converted to 24bpp RGB rather than
				// 32bpp ARGB.
				Bitmap bbb = reform_24bppRgb(m);
				ExtractChannel ee = new ExtractChannel(0);
				Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
				Bitmap gg = output(t.pc.Image, ff);

				Image i = reform_24bppRgb(gg);
				previewForm.picture1.Image = pic_size_small(i);
				previewForm.Show();
			}
			if (this.Text == "Free Form Selection")
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Image ab = t.pc.Image;
				free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
				
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(extract_channel_B_free_CheckedChanged);
				previewForm.button1.Click += new EventHandler(extract_channel_B_btn_Click);

				Bitmap bbb = reform_24bppRgb(ab);
				ExtractChannel ee = new ExtractChannel(0);
				// The 24bpp copy is converted to 24bpp again before filtering, mirroring the alpha
				// path's conversion step.
				Bitmap ff = ee.Apply(reform_24bppRgb(bbb));
				Bitmap gg = (Bitmap)free_selection.GetSelectedAreaImage((Bitmap)ff, Color.Transparent, free_selection.points);
				Bitmap hh = output_free(bbb, gg);
				previewForm.picture1.Image = pic_size_small(hh);
				previewForm.Show();
			}

			if (this.Text == "Cursor")
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				// Cursor mode converts the whole image to 24bpp and replaces it with its blue
				// channel as grayscale.
				Bitmap output0 = reform_24bppRgb(t.pc.Image);
				ExtractChannel filter001 = new ExtractChannel(0);
				t.pc.Image = (Bitmap)filter001.Apply(output0);
			}
		}
		catch(Exception ex)
		{
				MessageBox.Show("No Region Selected");
		}
	}

	/// <summary>
	/// Free-form checkbox handler for blue; same branch logic as the alpha version, with 24bpp
	/// conversions.
	/// </summary>
	private void extract_channel_B_free_CheckedChanged(object who, EventArgs e)
		{
			if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap bbb = reform_24bppRgb(t.pc.Image);
				ExtractChannel ee = new ExtractChannel(0);
				Bitmap ff = ee.Apply(reform_24bppRgb(bbb));
				Bitmap gg = (Bitmap)free_selection.GetSelectedAreaImage((Bitmap)ff, Color.Transparent, free_selection.points);
				Bitmap hh = output_free(bbb, gg);
				previewForm.picture1.Image = pic_size_small(hh);
			}
			if(previewForm.checkbox1.CheckState == CheckState.Checked)
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap bbb = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
				ExtractChannel ee = new ExtractChannel(0);
				Bitmap ff = ee.Apply(reform_24bppRgb(t.pc.Image));
				Bitmap gg = output_free(ff, bbb);

				previewForm.picture1.Image = pic_size_small(gg);

			}
		}


	

	/// <summary>
	/// Rectangle checkbox handler for blue; region sources and argument order match the alpha
	/// version.
	/// </summary>
	private void extract_channel_B_rect_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
			ImageTab t = (ImageTab) ttabb;
			Image m = rect_checkchange();
			// This branch casts the rect_checkchange() image straight to Bitmap with no format
			// conversion, so the filter gets whatever pixel format that image already has.
			Bitmap bbb = (Bitmap) m;
			ExtractChannel ee = new ExtractChannel(0);
			Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
			Bitmap gg = output(t.pc.Image, ff);

			Image i = reform_24bppRgb(gg);
			previewForm.picture1.Image = pic_size_small(i);
		}
		if(previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
			ImageTab t = (ImageTab) ttabb;
			Image mask = rct_selection.selected_image();

			Bitmap bbb = reform_24bppRgb(mask);
			ExtractChannel ee = new ExtractChannel(0);
			Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
			Bitmap gg = output(ff, t.pc.Image);

			Image i = reform_24bppRgb(gg);
			previewForm.picture1.Image = pic_size_small(i);
		}
	}



	/// <summary>
	/// Commits the blue preview exactly as the alpha button does, using the Tag of the preview
	/// image.
	/// </summary>
	private void extract_channel_B_btn_Click(object who, EventArgs e)
	{
		ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
		ImageTab t = (ImageTab) ttabb;
		t.pc.Image = (Image)previewForm.picture1.Image.Tag;
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}



	//extract channel G
	private void extract_channel_G_Click(object who, EventArgs e)
	{
		// Green channel: same three modes and catch, with ExtractChannel index 1.
		try{
			if (this.Text == "Rectangular Selection")
			{

				 ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
				ImageTab t = (ImageTab) ttabb;
				t.pc.Invalidate();
				Image ab = t.pc.Image;
				Image m = rct_selection.selected_image();
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(extract_channel_G_rect_CheckedChanged);
				previewForm.button1.Click += new EventHandler(extract_channel_G_btn_Click);

				Bitmap bbb = reform_24bppRgb(m);
				// Index 1 is RGB.G, so a 24bpp pixel (R 10, G 200, B 30) becomes gray level 200.
				ExtractChannel ee = new ExtractChannel(1);
				Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
				Bitmap gg = output(t.pc.Image, ff);

				Image i = reform_24bppRgb(gg);
				previewForm.picture1.Image = pic_size_small(i);
				previewForm.Show();
			}
			if (this.Text == "Free Form Selection")
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Image ab = t.pc.Image;
				free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
				
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(extract_channel_G_free_CheckedChanged);
				previewForm.button1.Click += new EventHandler(extract_channel_G_btn_Click);

				Bitmap bbb = reform_24bppRgb(ab);
				ExtractChannel ee = new ExtractChannel(1);
				Bitmap ff = ee.Apply(reform_24bppRgb(bbb));
				Bitmap gg = (Bitmap)free_selection.GetSelectedAreaImage((Bitmap)ff, Color.Transparent, free_selection.points);
				Bitmap hh = output_free(bbb, gg);
				previewForm.picture1.Image = pic_size_small(hh);
				previewForm.Show();
			}

			if (this.Text == "Cursor")
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap output0 = reform_24bppRgb(t.pc.Image);
				// Cursor mode replaces the whole tab image with its green channel at once.
				ExtractChannel filter001 = new ExtractChannel(1);
				t.pc.Image = (Bitmap)filter001.Apply(output0);
			}
		}
		catch(Exception ex)
		{
				MessageBox.Show("No Region Selected");
		}
	}

	/// <summary>
	/// Free-form checkbox handler for green; the checked branch filters the whole image and passes
	/// the unfiltered shape second.
	/// </summary>
	private void extract_channel_G_free_CheckedChanged(object who, EventArgs e)
		{
			if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap bbb = reform_24bppRgb(t.pc.Image);
				ExtractChannel ee = new ExtractChannel(1);
				Bitmap ff = ee.Apply(reform_24bppRgb(bbb));
				Bitmap gg = (Bitmap)free_selection.GetSelectedAreaImage((Bitmap)ff, Color.Transparent, free_selection.points);
				Bitmap hh = output_free(bbb, gg);
				previewForm.picture1.Image = pic_size_small(hh);
			}
			if(previewForm.checkbox1.CheckState == CheckState.Checked)
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap bbb = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
				ExtractChannel ee = new ExtractChannel(1);
				Bitmap ff = ee.Apply(reform_24bppRgb(t.pc.Image));
				Bitmap gg = output_free(ff, bbb);

				previewForm.picture1.Image = pic_size_small(gg);

			}
		}


	

	/// <summary>
	/// Rectangle checkbox handler for green; the unchecked branch feeds the rect_checkchange()
	/// image to the filter without converting it.
	/// </summary>
	private void extract_channel_G_rect_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
			ImageTab t = (ImageTab) ttabb;
			Image m = rect_checkchange();
			Bitmap bbb = (Bitmap) m;
			ExtractChannel ee = new ExtractChannel(1);
			Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
			Bitmap gg = output(t.pc.Image, ff);

			Image i = reform_24bppRgb(gg);
			previewForm.picture1.Image = pic_size_small(i);
		}
		if(previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
			ImageTab t = (ImageTab) ttabb;
			Image mask = rct_selection.selected_image();

			Bitmap bbb = reform_24bppRgb(mask);
			ExtractChannel ee = new ExtractChannel(1);
			Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
			Bitmap gg = output(ff, t.pc.Image);

			Image i = reform_24bppRgb(gg);
			previewForm.picture1.Image = pic_size_small(i);
		}
	}

	/// <summary>
	/// Applies the green preview's Tag image to the tab and closes the preview.
	/// </summary>
	private void extract_channel_G_btn_Click(object who, EventArgs e)
	{
		ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
		ImageTab t = (ImageTab) ttabb;
		t.pc.Image = (Image)previewForm.picture1.Image.Tag;
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}



	//extract channel R
	private void extract_channel_R_Click(object who, EventArgs e)
	{
			// Red channel: same three modes and catch, with ExtractChannel index 2.
			try{
			if (this.Text == "Rectangular Selection")
			{

				 ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
				ImageTab t = (ImageTab) ttabb;
				t.pc.Invalidate();
				Image ab = t.pc.Image;
				Image m = rct_selection.selected_image();
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(extract_channel_R_rect_CheckedChanged);
				previewForm.button1.Click += new EventHandler(extract_channel_R_btn_Click);

				Bitmap bbb = reform_24bppRgb(m);
				// Index 2 is RGB.R, so a 24bpp pixel (R 10, G 200, B 30) becomes gray level 10.
				ExtractChannel ee = new ExtractChannel(2);
				Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
				Bitmap gg = output(t.pc.Image, ff);

				Image i = reform_24bppRgb(gg);
				previewForm.picture1.Image = pic_size_small(i);
				previewForm.Show();
			}
			if (this.Text == "Free Form Selection")
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Image ab = t.pc.Image;
				free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
				
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(extract_channel_R_free_CheckedChanged);
				previewForm.button1.Click += new EventHandler(extract_channel_R_btn_Click);

				Bitmap bbb = reform_24bppRgb(ab);
				ExtractChannel ee = new ExtractChannel(2);
				Bitmap ff = ee.Apply(reform_24bppRgb(bbb));
				Bitmap gg = (Bitmap)free_selection.GetSelectedAreaImage((Bitmap)ff, Color.Transparent, free_selection.points);
				Bitmap hh = output_free(bbb, gg);
				previewForm.picture1.Image = pic_size_small(hh);
				previewForm.Show();
			}

			if (this.Text == "Cursor")
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap output0 = reform_24bppRgb(t.pc.Image);
				// Cursor mode replaces the whole tab image with its red channel at once.
				ExtractChannel filter001 = new ExtractChannel(2);
				t.pc.Image = (Bitmap)filter001.Apply(output0);
			}
		}
		catch(Exception ex)
		{
				MessageBox.Show("No Region Selected");
		}
	}

	/// <summary>
	/// Free-form checkbox handler for red, built like the other channels' versions.
	/// </summary>
	private void extract_channel_R_free_CheckedChanged(object who, EventArgs e)
		{
			if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap bbb = reform_24bppRgb(t.pc.Image);
				ExtractChannel ee = new ExtractChannel(2);
				Bitmap ff = ee.Apply(reform_24bppRgb(bbb));
				Bitmap gg = (Bitmap)free_selection.GetSelectedAreaImage((Bitmap)ff, Color.Transparent, free_selection.points);
				Bitmap hh = output_free(bbb, gg);
				previewForm.picture1.Image = pic_size_small(hh);
			}
			if(previewForm.checkbox1.CheckState == CheckState.Checked)
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap bbb = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
				ExtractChannel ee = new ExtractChannel(2);
				Bitmap ff = ee.Apply(reform_24bppRgb(t.pc.Image));
				Bitmap gg = output_free(ff, bbb);

				previewForm.picture1.Image = pic_size_small(gg);

			}
		}


	

	/// <summary>
	/// Rectangle checkbox handler for red, built like the other channels' versions.
	/// </summary>
	private void extract_channel_R_rect_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
			ImageTab t = (ImageTab) ttabb;
			Image m = rect_checkchange();
			Bitmap bbb = (Bitmap) m;
			ExtractChannel ee = new ExtractChannel(2);
			Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
			Bitmap gg = output(t.pc.Image, ff);

			Image i = reform_24bppRgb(gg);
			previewForm.picture1.Image = pic_size_small(i);
		}
		if(previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
			ImageTab t = (ImageTab) ttabb;
			Image mask = rct_selection.selected_image();

			Bitmap bbb = reform_24bppRgb(mask);
			ExtractChannel ee = new ExtractChannel(2);
			Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
			Bitmap gg = output(ff, t.pc.Image);

			Image i = reform_24bppRgb(gg);
			previewForm.picture1.Image = pic_size_small(i);
		}
	}

	/// <summary>
	/// Applies the red preview's Tag image to the tab and closes the preview.
	/// </summary>
	private void extract_channel_R_btn_Click(object who, EventArgs e)
	{
		ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
		ImageTab t = (ImageTab) ttabb;
		t.pc.Image = (Image)previewForm.picture1.Image.Tag;
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}


	//saturation correction
	private void saturation_correction_Click(object who, EventArgs e)
	{
		// Saturation has the same mode dispatch and catch, but its preview is a
		// SelectionOptionsForm with a trackbar stored in previewDialog.
		try{
			if (this.Text == "Rectangular Selection")
			{

				ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
				ImageTab t = (ImageTab) ttabb;
				t.pc.Invalidate();
				Image ab = t.pc.Image;
				Image m = rct_selection.selected_image();
				// The two constructor arguments differ between the rectangle branch (50, -50) and
				// the free-form branch (100, 1).
				previewDialog = new SelectionOptionsForm(50, -50);
				previewDialog.ShowInTaskbar = false;
				previewDialog.checkbox.CheckedChanged += new EventHandler(saturation_correction_rect_CheckedChanged);
				previewDialog.button.Click += new EventHandler(saturation_correction_btn_Click); //saturation correction 
				// Moving the trackbar fires a handler that rebuilds the preview with an adjust
				// value derived from the trackbar position.
				previewDialog.trackbar.ValueChanged += new EventHandler(saturation_correction_rect_ValueChanged);

				Bitmap bbb = reform_24bppRgb(m);
				// The first preview always uses the literal adjust value 0.1, whatever the
				// trackbar's starting position.
				SaturationCorrection ee = new SaturationCorrection(0.1);
				Bitmap ff = (Bitmap) ee.Apply((Bitmap) bbb);
				Bitmap gg = output(t.pc.Image, ff);

				Image i = reform_24bppRgb(gg);
				previewDialog.picture.Image = pic_size_small(i);
				// ShowDialog is modal, so unlike the channel previews this handler does not return
				// until the dialog closes; the checkbox, button and trackbar events arrive while
				// it waits.
				previewDialog.ShowDialog();
			}
			if (this.Text == "Free Form Selection")
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Image ab = t.pc.Image;
				free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
				
				previewDialog = new SelectionOptionsForm(100, 1);
				previewDialog.ShowInTaskbar = false;
				previewDialog.checkbox.CheckedChanged += new EventHandler(saturation_correction_free_CheckedChanged);
				previewDialog.button.Click += new EventHandler(saturation_correction_btn_Click);
				previewDialog.trackbar.ValueChanged += new EventHandler(saturation_correction_free_ValueChanged);

				Bitmap bbb = reform_24bppRgb(ab);
				// 0.10 is the same starting adjust value the rectangle branch uses.
				SaturationCorrection ee = new SaturationCorrection(0.10);
				Bitmap ff = ee.Apply(reform_24bppRgb(bbb));
				Bitmap gg = (Bitmap)free_selection.GetSelectedAreaImage((Bitmap)ff, Color.Transparent, free_selection.points);
				Bitmap hh = output_free(bbb, gg);
				previewDialog.picture.Image = pic_size_small(hh);
				previewDialog.ShowDialog();
			}

			if (this.Text == "Cursor")
			{
				ImageTab ttabb = (ImageTab)tab_control.SelectedTab;
				ImageTab t = (ImageTab)ttabb;
				t.pc.Invalidate();
				Bitmap output0 = reform_24bppRgb(t.pc.Image);
				// Cursor mode applies the fixed 0.1 correction to the whole image with no dialog.
				SaturationCorrection filter001 = new SaturationCorrection(0.1);
				t.pc.Image = (Bitmap)filter001.Apply(output0);
			}
		}
		catch(Exception ex)
		{
				// As in the channel handlers, every exception is reported with this one message.
				MessageBox.Show("No Region Selected");
		}
	}

	/// <summary>
	/// Rebuilds the free-form saturation preview from the trackbar position each time it changes,
	/// branching on the checkbox state.
	/// </summary>
	private void saturation_correction_free_ValueChanged(object who, EventArgs e)
	{
		if(previewDialog.checkbox.CheckState == CheckState.Unchecked)
		{
			// The value is turned into a double before dividing, so a position of 3 gives 3.0 / 10
			// = 0.3; integer division would give 0 and no change.
			double bbb = Convert.ToDouble(previewDialog.trackbar.Value);
			ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
			ImageTab t = (ImageTab) ttabb;
			t.pc.Invalidate();

			Bitmap aaa = reform_24bppRgb(t.pc.Image);
			// The adjust value is one tenth of the trackbar position, so position -5 gives -0.5
			// and position 10 gives 1.0.
			SaturationCorrection ee = new SaturationCorrection(bbb/10);
			Bitmap ccc = ee.Apply(reform_24bppRgb(aaa));
			Bitmap ddd = (Bitmap) free_selection.GetSelectedAreaImage((Bitmap) ccc, Color.Transparent, free_selection.points);
			Bitmap eee = output_free(aaa, ddd);
			previewDialog.picture.Image = pic_size_small(eee);
				
		}
		// Checked swaps roles as in the channel handlers: the corrected whole image goes first to
		// output_free, and the uncorrected shape from free_selection.Image goes second.
		if(previewDialog.checkbox.CheckState == CheckState.Checked)
		{
			double bbb = Convert.ToDouble(previewDialog.trackbar.Value);
			ImageTab ttabb = (ImageTab) tab_control.SelectedTab;
			ImageTab t = (ImageTab) ttabb;
			t.pc.Invalidate();
			Bitmap aaa = (Bitmap) free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			SaturationCorrection ee = new SaturationCorrection(bbb/10);
			// The correction here is applied to a 24bpp copy of the tab image, not to the selected
			// shape.
			Bitmap ccc = ee.Apply(reform_24bppRgb(t.pc.Image));
			Bitmap ddd = output_free(ccc, aaa);

			previewDialog.picture.Image = pic_size_small(ddd);
		}
	}
}
