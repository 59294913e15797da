/*
 * Applies AForge effects to the image in the selected tab: histogram equalization, saturation
 * correction, posterization, salt-and-pepper noise and grayscale, each blended through a generated
 * texture. Each menu Click handler branches on the form's Text, which names the current selection
 * tool. For a rectangular or free-form selection it creates a new PreviewForm, wires that form's
 * checkbox and button to the matching handlers, renders a reduced preview and shows it. For the
 * cursor it filters the whole image in place with no preview. The checkbox handlers rebuild the
 * preview from the shared previewForm, rct_selection and free_selection fields, and the button
 * handlers commit the image held in the preview picture's Tag; a Click handler must run first,
 * since the others dereference previewForm.
 */
using AForge;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
using AForge.Math;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

partial class simple_edit : Form
{
	/// <summary>
	/// Rebuilds the rectangular-selection preview for cloud-textured histogram equalization when
	/// the preview checkbox toggles. Both branches read the previewForm field, so it must hold the
	/// form this handler was wired to; an indeterminate check state matches neither branch and
	/// leaves the preview as it was.
	/// </summary>
	private void cld_historigrame_rect_CheckedChanged(object who, EventArgs e) 
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			// Unchecked: the region comes from rect_checkchange, and output later receives the tab
			// image first and the filtered region second.
			Bitmap regon = rect_checkchange();
			
			HistogramEqualization filter = new HistogramEqualization(); 
			// TexturedFilter mixes the filtered result with the unfiltered pixels, weighted per
			// pixel by the texture, so the effect shows in cloud-shaped patches rather than
			// evenly; a new CloudsTexture generator is built on every call.
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(regon);
			
			Bitmap final = output(imf.pc.Image,filtered);
			
			Image change = reform_24bppRgb(final);
			
			// The shrunken image is only for display; the accept handler later reads this image's
			// Tag, so whatever pic_size_small stores there is what gets committed.
			previewForm.picture1.Image = pic_size_small(change); 
		}
		
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			Image change1 = imf.pc.Image;
			
			// Checked: the region is read from rct_selection instead, and output is called with
			// the filtered region first and the tab image second, the reverse of the unchecked
			// branch.
			Image selected = rct_selection.selected_image();
			
			Image convert = selected;
			
			Bitmap result = reform_24bppRgb(convert);
			
			HistogramEqualization filter = new HistogramEqualization(); 
			
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(result);
			
			
			Bitmap final = output(filtered,imf.pc.Image);
			
			Image change = reform_24bppRgb(final);
			
			previewForm.picture1.Image = pic_size_small(change); 
			
		}
		
	}
	
	/// <summary>
	/// Commits the histogram preview by replacing the tab image with the preview image's Tag, then
	/// closes the preview window. No try block surrounds this, so a preview with no image throws
	/// here, and a null Tag leaves the tab with no image.
	/// </summary>
	private void cld_historigrame_btn_Click(object who, EventArgs e) 
	{
		ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
		
		imf.pc.Image = (Image)previewForm.picture1.Image.Tag;

		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	
	/// <summary>
	/// Entry point for cloud-textured saturation correction. The three Text checks are independent
	/// ifs, and a Text that matches none of them does nothing. Any exception in any branch, such as
	/// a missing selection or a filter rejecting the pixel format, produces the same "No Region
	/// Selected" message.
	/// </summary>
	private void cld_saturation_Click(object who, EventArgs e) // Selection conditions changes here
    {
		try
		{
			if (this.Text == "Rectangular Selection")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				// Invalidate only queues a repaint of the tab's picture control; it does not alter
				// the image read below.
				imf.pc.Invalidate();

			
				Image seslected = imf.pc.Image;
				
				Image selected = rct_selection.selected_image();
				
				// Each click replaces the previewForm field with a new window, and the handlers
				// subscribed next act on this instance through the field.
				previewForm = new PreviewForm();
				
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += cld_saturation_rect_CheckedChanged;
				previewForm.button1.Click += cld_saturation_btn_Click;
				
				Image convert = selected;
				
				// The selected region is converted before filtering, since AForge filters accept
				// only certain pixel formats and throw on others.
				Bitmap result = reform_24bppRgb(convert);
				
				// The adjust value lies on AForge's -1 to 1 scale, and the positive 0.5 increases
				// saturation.
				SaturationCorrection filter = new SaturationCorrection(0.5); 
				TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
				Bitmap filtered = texturedfilter.Apply(result);
				
				Bitmap final = output(imf.pc.Image,filtered);
				
				Image change = reform_24bppRgb(final);
				
				previewForm.picture1.Image = pic_size_small(change);
				
				// Show is modeless, so this handler returns at once and later work happens in the
				// checkbox and button handlers.
				previewForm.Show();
			}
			
			if (this.Text == "Free Form Selection")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();

			
				// Free-form branch: the selected area is defined by the polygon in
				// free_selection.points, with pixels outside it made transparent.
				Bitmap regon  = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			
				Image seslected = imf.pc.Image;
				
				previewForm = new PreviewForm();
				
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += cld_saturation_free_CheckedChanged;
				previewForm.button1.Click += cld_saturation_btn_Click;
				
				Bitmap result = reform_24bppRgb(imf.pc.Image);
				
				SaturationCorrection filter = new SaturationCorrection(0.5); 

				TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
				// The whole tab image is filtered rather than only the selected area, so texture
				// coordinates match the full image before the polygon is cut out.
				Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(result));
				
				// The polygon is cut from the filtered image, and output_free receives the
				// unfiltered image first and the filtered cut-out second.
				Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
				
				Bitmap final = output_free(result,selected);
				
				previewForm.picture1.Image = pic_size_small(final);
				previewForm.Show();
			}
			
			// Cursor tool: with no selection there is no preview; the filtered whole image
			// replaces the tab image at once and cannot be cancelled here.
			if (this.Text == "Cursor")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();
			
				Bitmap result = reform_24bppRgb(imf.pc.Image);
					
				SaturationCorrection filter = new SaturationCorrection(0.5); 
				TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
				imf.pc.Image =  texturedfilter.Apply(result);
			}	
		}
		catch (Exception)
		{
			// The message is the same whatever the exception, so a filter or conversion failure
			// also reads as a missing selection.
			MessageBox.Show("No Region Selected");
		}
	}
	
	/// <summary>
	/// Rebuilds the free-form saturation preview on a checkbox toggle. Unchecked cuts the polygon
	/// from the filtered image and passes the unfiltered image first; checked cuts it from the
	/// unfiltered free_selection.Image and passes the filtered full image first, so the two states
	/// swap the roles of filtered and unfiltered pixels in output_free.
	/// </summary>
	private void cld_saturation_free_CheckedChanged(object who, EventArgs e) 
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			imf.pc.Invalidate();
			
			Bitmap regon = reform_24bppRgb(imf.pc.Image);
			
			SaturationCorrection filter = new SaturationCorrection(0.5); 
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			// The image is converted again before filtering even though regon was already
			// converted.
			Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(regon));
			
			Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
			
			Bitmap final = output_free(regon,selected);
			
			previewForm.picture1.Image = pic_size_small(final); 
		}
		
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			imf.pc.Invalidate();
			
			// free_selection.Image is used as the unfiltered source here, while the filter below
			// runs on the tab image; the two must be the same size for the cut-out to line up.
			Bitmap selected = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			
			SaturationCorrection filter = new SaturationCorrection(0.5); 
			
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(imf.pc.Image));
			
			Bitmap final = output_free(filtered,selected);
			
			previewForm.picture1.Image = pic_size_small(final); 
			
		}
	}
	
	/// <summary>
	/// Rectangular counterpart of the free-form toggle handler for saturation; the unchecked branch
	/// takes the region from rect_checkchange and passes the tab image first, while the checked
	/// branch takes it from rct_selection and passes the filtered region first.
	/// </summary>
	private void cld_saturation_rect_CheckedChanged(object who, EventArgs e) 
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			Bitmap regon = rect_checkchange();
			
			SaturationCorrection filter = new SaturationCorrection(0.5); 
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(regon);
			Bitmap final = output(imf.pc.Image,filtered);
			
			Image change = reform_24bppRgb(final);
			
			previewForm.picture1.Image = pic_size_small(change); 
		}
		
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			Image change1 = imf.pc.Image;
			
			Image selected = rct_selection.selected_image();
			
			Image convert = selected;
			
			Bitmap result = reform_24bppRgb(convert);
			
			SaturationCorrection filter = new SaturationCorrection(0.5); 
			
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(result);
			
			Bitmap final = output(filtered,imf.pc.Image);
			
			Image change = reform_24bppRgb(final);
			
			previewForm.picture1.Image = pic_size_small(change); 
			
		}
	}
	
	/// <summary>
	/// Commits the saturation preview from the preview image's Tag and closes the window; a preview
	/// without an image throws here with no handler.
	/// </summary>
	private void cld_saturation_btn_Click(object who, EventArgs e) 
	{
		ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
		
		imf.pc.Image = (Image)previewForm.picture1.Image.Tag;

		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	
	/// <summary>
	/// Same flow as the saturation entry point, with SimplePosterization in place of saturation
	/// correction.
	/// </summary>
	private void cld_postarization_Click(object who, EventArgs e) // Selection conditions changes here
    {
		try
		{
			if (this.Text == "Rectangular Selection")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();

			
				Image seslected = imf.pc.Image;
				
				Image selected = rct_selection.selected_image();
				
				previewForm = new PreviewForm();
				
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += cld_postarization_rect_CheckedChanged;
				previewForm.button1.Click += cld_postarization_btn_Click;
				
				Image convert = selected;
				
				Bitmap result = reform_24bppRgb(convert);
				
				// With default settings the filter splits each channel into bands 64 wide, four
				// per channel; a value of 150 falls in the 128 to 191 band and is replaced by a
				// single value for that band.
				SimplePosterization filter = new SimplePosterization(); 
				TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
				Bitmap filtered = texturedfilter.Apply(result);
				
				Bitmap final = output(imf.pc.Image,filtered);
				
				Image change = reform_24bppRgb(final);
				
				previewForm.picture1.Image = pic_size_small(change);
				
				previewForm.Show();
			}
			
			if (this.Text == "Free Form Selection")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();

			
				Bitmap regon  = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			
				Image seslected = imf.pc.Image;
				
				previewForm = new PreviewForm();
				
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += cld_postarization_free_CheckedChanged;
				previewForm.button1.Click += cld_postarization_btn_Click;
				
				// The whole image is filtered, and the free-form polygon is cut from the result
				// before output_free combines it with the unfiltered image.
				Bitmap result = reform_24bppRgb(imf.pc.Image);
				
				SimplePosterization filter = new SimplePosterization(); 

				TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
				Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(result));
				
				Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
				
				Bitmap final = output_free(result,selected);
				
				previewForm.picture1.Image = pic_size_small(final);
				previewForm.Show();
			}
			
			if (this.Text == "Cursor")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();
			
				Bitmap result = reform_24bppRgb(imf.pc.Image);
					
				// Cursor tool: the posterized whole image replaces the tab image directly, without
				// a preview.
				SimplePosterization filter = new SimplePosterization(); 
				TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
				imf.pc.Image =  texturedfilter.Apply(result);
			}	
		}
		catch (Exception)
		{
			MessageBox.Show("No Region Selected");
		}
	}
	
	/// <summary>
	/// Free-form posterization toggle; the checked state swaps the filtered and unfiltered roles
	/// passed to output_free, as in the saturation version.
	/// </summary>
	private void cld_postarization_free_CheckedChanged(object who, EventArgs e) 
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			imf.pc.Invalidate();
			
			Bitmap regon = reform_24bppRgb(imf.pc.Image);
			
			SimplePosterization filter = new SimplePosterization(); 
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(regon));
			
			Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
			
			Bitmap final = output_free(regon,selected);
			
			previewForm.picture1.Image = pic_size_small(final); 
		}
		
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			imf.pc.Invalidate();
			
			Bitmap selected = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			
			SimplePosterization filter = new SimplePosterization(); 
			
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(imf.pc.Image));
			
			Bitmap final = output_free(filtered,selected);
			
			previewForm.picture1.Image = pic_size_small(final); 
			
		}
	}
	
	/// <summary>
	/// Rectangular posterization toggle; the two states differ in the region source and in the
	/// argument order given to output.
	/// </summary>
	private void cld_postarization_rect_CheckedChanged(object who, EventArgs e) 
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			Bitmap regon = rect_checkchange();
			
			SimplePosterization filter = new SimplePosterization(); 
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(regon);
			Bitmap final = output(imf.pc.Image,filtered);
			
			Image change = reform_24bppRgb(final);
			
			previewForm.picture1.Image = pic_size_small(change); 
		}
		
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			Image change1 = imf.pc.Image;
			
			Image selected = rct_selection.selected_image();
			
			Image convert = selected;
			
			Bitmap result = reform_24bppRgb(convert);
			
			SimplePosterization filter = new SimplePosterization(); 
			
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(result);
			
			Bitmap final = output(filtered,imf.pc.Image);
			
			Image change = reform_24bppRgb(final);
			
			previewForm.picture1.Image = pic_size_small(change); 
			
		}
	}
	
	/// <summary>
	/// Commits the posterization preview stored in the preview image's Tag and closes the window.
	/// </summary>
	private void cld_postarization_btn_Click(object who, EventArgs e) 
	{
		ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
		
		imf.pc.Image = (Image)previewForm.picture1.Image.Tag;

		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	
	/// <summary>
	/// Same flow as the other entry points, with SaltAndPepperNoise blended through a clouds
	/// texture.
	/// </summary>
	private void cld_salt_pepper_noise_Click(object who, EventArgs e) // Selection conditions changes here
    {
		try
		{
			if (this.Text == "Rectangular Selection")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();

			
				Image seslected = imf.pc.Image;
				
				Image selected = rct_selection.selected_image();
				
				previewForm = new PreviewForm();
				
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += cld_salt_pepper_noise_rect_CheckedChanged;
				previewForm.button1.Click += cld_salt_pepper_noise_btn_Click;
				
				Image convert = selected;
				
				Bitmap result = reform_24bppRgb(convert);
				
				// The default noise amount is a percentage of pixels set to black or white at
				// random positions; because both the noise and the texture are random, every
				// rebuild of the preview differs, including one made by toggling the checkbox.
				SaltAndPepperNoise filter = new SaltAndPepperNoise(); 
				TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
				Bitmap filtered = texturedfilter.Apply(result);
				
				Bitmap final = output(imf.pc.Image,filtered);
				
				Image change = reform_24bppRgb(final);
				
				previewForm.picture1.Image = pic_size_small(change);
				
				previewForm.Show();
			}
			
			if (this.Text == "Free Form Selection")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();

			
				Bitmap regon  = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			
				Image seslected = imf.pc.Image;
				
				previewForm = new PreviewForm();
				
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += cld_salt_pepper_noise_free_CheckedChanged;
				previewForm.button1.Click += cld_salt_pepper_noise_btn_Click;
				
				// The unfiltered full image is the first argument to output_free, and the noisy
				// polygon cut-out is the second.
				Bitmap result = reform_24bppRgb(imf.pc.Image);
				
				SaltAndPepperNoise filter = new SaltAndPepperNoise(); 

				TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
				Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(result));
				
				Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
				
				Bitmap final = output_free(result,selected);
				
				previewForm.picture1.Image = pic_size_small(final);
				previewForm.Show();
			}
			
			if (this.Text == "Cursor")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();
			
				// Cursor tool: noise is applied across the whole image and written straight back
				// to the tab.
				Bitmap result = reform_24bppRgb(imf.pc.Image);
					
				SaltAndPepperNoise filter = new SaltAndPepperNoise(); 
				TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
				imf.pc.Image =  texturedfilter.Apply(result);
			}	
		}
		catch (Exception)
		{
			MessageBox.Show("No Region Selected");
		}
	}
	
	/// <summary>
	/// Free-form noise toggle; each run draws new noise, so toggling back does not restore the
	/// earlier preview.
	/// </summary>
	private void cld_salt_pepper_noise_free_CheckedChanged(object who, EventArgs e) 
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			imf.pc.Invalidate();
			
			Bitmap regon = reform_24bppRgb(imf.pc.Image);
			
			SaltAndPepperNoise filter = new SaltAndPepperNoise(); 
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(regon));
			
			Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
			
			Bitmap final = output_free(regon,selected);
			
			previewForm.picture1.Image = pic_size_small(final); 
		}
		
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			imf.pc.Invalidate();
			
			Bitmap selected = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			
			SaltAndPepperNoise filter = new SaltAndPepperNoise(); 
			
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(imf.pc.Image));
			
			Bitmap final = output_free(filtered,selected);
			
			previewForm.picture1.Image = pic_size_small(final); 
			
		}
	}
	
	/// <summary>
	/// Rectangular noise toggle, following the same two-branch pattern as the saturation and
	/// posterization handlers.
	/// </summary>
	private void cld_salt_pepper_noise_rect_CheckedChanged(object who, EventArgs e) 
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			Bitmap regon = rect_checkchange();
			
			SaltAndPepperNoise filter = new SaltAndPepperNoise(); 
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(regon);
			Bitmap final = output(imf.pc.Image,filtered);
			
			Image change = reform_24bppRgb(final);
			
			previewForm.picture1.Image = pic_size_small(change); 
		}
		
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			Image change1 = imf.pc.Image;
			
			Image selected = rct_selection.selected_image();
			
			Image convert = selected;
			
			Bitmap result = reform_24bppRgb(convert);
			
			SaltAndPepperNoise filter = new SaltAndPepperNoise(); 
			
			TexturedFilter texturedfilter = new TexturedFilter(new CloudsTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(result);
			
			Bitmap final = output(filtered,imf.pc.Image);
			
			Image change = reform_24bppRgb(final);
			
			previewForm.picture1.Image = pic_size_small(change); 
			
		}
	}
	
	/// <summary>
	/// Commits the noise preview shown last, which is the one stored in the Tag, and closes the
	/// window.
	/// </summary>
	private void cld_salt_pepper_noise_btn_Click(object who, EventArgs e) 
	{
		ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
		
		imf.pc.Image = (Image)previewForm.picture1.Image.Tag;

		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	
	/// <summary>
	/// Grayscale entry point; unlike the others it blends through a labyrinth texture rather than
	/// clouds.
	/// </summary>
	private void lbr_gray_scale_Click(object who, EventArgs e) // Selection conditions changes here
    {
		try
		{
			if (this.Text == "Rectangular Selection")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();

			
				Image seslected = imf.pc.Image;
				
				Image selected = rct_selection.selected_image();
				
				previewForm = new PreviewForm();
				
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += lbr_gray_scale_rect_CheckedChanged;
				previewForm.button1.Click += lbr_gray_scale_btn_Click;
				
				Image convert = selected;
				
				Bitmap result = reform_24bppRgb(convert);
				
				// The coefficients for red, green and blue are 1/6, 1/3 and 1/2 and sum to 1, so
				// gray stays within 0 to 255; a pixel (120, 60, 240) becomes 20 + 20 + 120 = 160.
				Grayscale filter = new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2); 
				// LabyrinthTexture weights the mix, so gray appears along maze-like paths while
				// the rest keeps its color.
				TexturedFilter texturedfilter = new TexturedFilter(new LabyrinthTexture(),filter);
				Bitmap filtered = texturedfilter.Apply(result);
				
				Bitmap final = output(imf.pc.Image,filtered);
				
				Image change = reform_24bppRgb(final);
				
				previewForm.picture1.Image = pic_size_small(change);
				
				previewForm.Show();
			}
			
			if (this.Text == "Free Form Selection")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();

			
				Bitmap regon  = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			
				Image seslected = imf.pc.Image;
				
				previewForm = new PreviewForm();
				
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += lbr_gray_scale_free_CheckedChanged;
				previewForm.button1.Click += lbr_gray_scale_btn_Click;
				
				Bitmap result = reform_24bppRgb(imf.pc.Image);
				
				Grayscale filter = new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2); 

				TexturedFilter texturedfilter = new TexturedFilter(new LabyrinthTexture(),filter);
				// The full image is converted and grayed before the polygon is cut from it.
				Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(result));
				
				Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
				
				Bitmap final = output_free(result,selected);
				
				previewForm.picture1.Image = pic_size_small(final);
				previewForm.Show();
			}
			
			if (this.Text == "Cursor")
			{
				ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
				
				imf.pc.Invalidate();
			
				Bitmap result = reform_24bppRgb(imf.pc.Image);
					
				// Cursor tool: the textured grayscale result replaces the whole tab image with no
				// preview.
				Grayscale filter = new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2); 
				TexturedFilter texturedfilter = new TexturedFilter(new LabyrinthTexture(),filter);
				imf.pc.Image =  texturedfilter.Apply(result);
			}	
		}
		catch (Exception)
		{
			MessageBox.Show("No Region Selected");
		}
	}
	
	/// <summary>
	/// Free-form grayscale toggle. Unchecked passes the unfiltered image and the grayed cut-out;
	/// checked passes the grayed full image and the unfiltered cut-out from free_selection.Image.
	/// </summary>
	private void lbr_gray_scale_free_CheckedChanged(object who, EventArgs e) 
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			imf.pc.Invalidate();
			
			Bitmap regon = reform_24bppRgb(imf.pc.Image);
			
			Grayscale filter = new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2); 
			TexturedFilter texturedfilter = new TexturedFilter(new LabyrinthTexture(),filter);
			Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(regon));
			
			Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
			
			Bitmap final = output_free(regon,selected);
			
			previewForm.picture1.Image = pic_size_small(final); 
		}
		
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab imf = (ImageTab) tab_control.SelectedTab;   // point to currently selected tab
			
			imf.pc.Invalidate();
			
			Bitmap selected = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			
			Grayscale filter = new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2); 
			
			TexturedFilter texturedfilter = new TexturedFilter(new LabyrinthTexture(),filter);
			// The filter runs on the tab image, while the cut-out above comes from
			// free_selection.Image, so both images must share dimensions.
			Bitmap filtered = texturedfilter.Apply(reform_24bppRgb(imf.pc.Image));
			
			Bitmap final = output_free(filtered,selected);
			
			previewForm.picture1.Image = pic_size_small(final); 
			
		}
	}
}
