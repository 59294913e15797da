/*
 * Applies four AForge effects to the image on the selected tab: brightness correction, contrast
 * correction, sharpening and sepia. Each effect is wrapped in a TexturedFilter over a
 * TextileTexture, so the filtered pixels are mixed with the originals by the texture's per-pixel
 * weights. Every effect has the same four handlers: a menu click that branches on the form title,
 * a rectangular and a free-form CheckedChanged handler that rebuild the preview when the preview's
 * checkbox flips, and an apply button handler. The click handler must run first, because it
 * creates the shared previewForm and wires the other three handlers to it. In "Cursor" mode the
 * whole image is filtered in place with no preview.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using mshtml;
using System.Xml.Serialization;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
using AForge.Math;

partial class simple_edit : System.Windows.Forms.Form {

	/// <summary>
	/// Runs the brightness effect for whichever mode the form title names. The three title checks
	/// are independent, exact and case-sensitive, so a title that matches none of them does
	/// nothing. Any exception from any branch is caught and reported as "No Region Selected",
	/// including failures that have nothing to do with the selection.
	/// </summary>
	void ttl_brightness_Click(object who, EventArgs e)
	{
		try{
			// Rectangular mode filters only the image returned by rct_selection.selected_image().
			// It then passes the full tab image first and the filtered piece second to output,
			// which builds the preview.
			if (this.Text =="Rectangular Selection")
			{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Image p1 = tab.Picture.Image;
			Image p2 = rct_selection.selected_image();
	
			// Replaces the shared previewForm field. The checkbox and apply handlers read this
			// field, not the form that raised the event. An older preview still left open would
			// therefore update or apply through this newest form.
			previewForm = new PreviewForm();
			previewForm.ShowInTaskbar = false;
			previewForm.checkbox1.CheckedChanged += new System.EventHandler(ttl_brightness_rect_CheckedChanged);
			previewForm.button1.Click += new System.EventHandler(ttl_brightness_btn_Click);
	
			
			Image p5 = p2;
			Bitmap b1 = this.reform_24bppRgb(p5);
			// TexturedFilter runs BrightnessCorrection(0.5) and then blends its result with the
			// unfiltered pixels by the texture's values, so the brightening is uneven across the
			// area rather than uniform.
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new BrightnessCorrection(0.5));
			
			Bitmap new1 = filter.Apply(b1);
			Bitmap bm4 = this.output(tab.Picture.Image, new1);
			Image image = reform_24bppRgb(bm4);
			// The preview box gets the result of pic_size_small. The apply handler later reads
			// this Image's Tag, so that Tag is what will actually be committed.
			previewForm.picture1.Image = pic_size_small(image);
			previewForm.Show();
			}			
			
			// Free-form mode filters the whole tab image first and only then cuts the outline out
			// of the filtered copy, with Color.Transparent outside free_selection.points. The cut
			// piece therefore has the full image's coordinates when output_free combines it with
			// the unfiltered input.
			if (this.Text =="Free Form Selection")
			{
				ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
				tab.Picture.Invalidate();
				Image p1 = tab.Picture.Image;
				free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
				
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new System.EventHandler(ttl_brightness_free_CheckedChanged);
				previewForm.button1.Click += new System.EventHandler(ttl_brightness_btn_Click);
			
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new BrightnessCorrection(0.5));
			Bitmap input_brightness = filter.Apply(reform_24bppRgb(input));
			
			Bitmap s = free_selection.GetSelectedAreaImage(input_brightness,Color.Transparent,free_selection.points);
			Bitmap bm5 = this.output_free(input,s);

			Image field2 =  pic_size_small(bm5);
				this.previewForm.picture1.Image = field2;
				this.previewForm.Show();
			}
			
			// Cursor mode uses no selection. The full image is filtered and assigned straight back
			// to the tab, with no preview window and no confirm step.
			if (this.Text =="Cursor")
			{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
			tab.Picture.Invalidate();
			
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new BrightnessCorrection(0.5));
			
			Bitmap output = filter.Apply(input);
			tab.Picture.Image = output;
			}	
		}
		catch(Exception)
		{System.Windows.Forms.MessageBox.Show("No Region Selected");}
	}
	
	 /// <summary>
	 /// Rebuilds the free-form brightness preview each time the checkbox changes state. Unchecked
	 /// repeats the click handler's composition. Checked swaps the roles: the selection is cut from
	 /// the unfiltered free_selection.Image, and the fully filtered tab image becomes output_free's
	 /// first argument. An Indeterminate state matches neither branch and leaves the preview
	 /// unchanged.
	 /// </summary>
	 void ttl_brightness_free_CheckedChanged(object who, EventArgs e)
	{
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Unchecked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new BrightnessCorrection(0.5));
			Bitmap output = filter.Apply(reform_24bppRgb(input));
			
			Bitmap s = free_selection.GetSelectedAreaImage(output,Color.Transparent,free_selection.points);
			
			Bitmap bm5 = this.output_free(input,s);
			Image field2 =  pic_size_small(bm5);
			this.previewForm.picture1.Image = field2;
		}
		
		// Both branches read the tab that is selected now, not the one selected when the preview
		// opened.
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Bitmap c = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new BrightnessCorrection(0.5));
			
			Bitmap output = filter.Apply(reform_24bppRgb(tab.Picture.Image));
			Bitmap bm5 = this.output_free(output,c);
			Image field2 =  pic_size_small(bm5);
			this.previewForm.picture1.Image = field2;
		}
		
	}
	
	
	/// <summary>
	/// Unchecked filters the bitmap from rect_checkchange and calls output with the tab image
	/// first, as the click handler does. Checked filters rct_selection.selected_image() and calls
	/// output with the filtered bitmap first and the tab image second.
	/// </summary>
	void ttl_brightness_rect_CheckedChanged(object who, EventArgs e)
	{
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Unchecked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
			Bitmap input = this.rect_checkchange();
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new BrightnessCorrection(0.5));
			
			// Each toggle filters from an unchanged source, because the tab's picture is only
			// replaced on apply, so toggling back and forth never stacks the effect.
			Bitmap output = filter.Apply(input);
			Bitmap bm2 = this.output(tab.Picture.Image, output);
			Image field = this.reform_24bppRgb(bm2);
			Image field2 =  pic_size_small(field);
			this.previewForm.picture1.Image = field2;
		}
		
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			Image p1 = tab.Picture.Image;
			Image p2 = rct_selection.selected_image();
			Image p5 = p2;
			Bitmap bm1 = this.reform_24bppRgb(p5);
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new BrightnessCorrection(0.5));
			
			Bitmap bm3 = filter.Apply(bm1);
			Bitmap bm4 = this.output(bm3, tab.Picture.Image);
			Image image = reform_24bppRgb(bm4);
			previewForm.picture1.Image = pic_size_small(image);			 
		}
	}

	/// <summary>
	/// Commits the preview by giving the tab the Image stored in the preview image's Tag, not the
	/// thumbnail on screen. This runs outside any try block, so a null preview image throws. A Tag
	/// holding a non-Image fails the cast, and a null Tag clears the tab's picture.
	/// </summary>
	void ttl_brightness_btn_Click(object who, EventArgs e)
	{
		ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
		tab.Picture.Image = (Image)previewForm.picture1.Image.Tag;
		
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	
	
	/// <summary>
	/// Same three-mode flow as the brightness click handler, with ContrastCorrection(0.5) as the
	/// inner filter. Each branch wires the contrast checkbox and apply handlers to the new preview,
	/// so contrast previews never reach brightness code.
	/// </summary>
	void ttl_contrast_Click(object who, EventArgs e)
	{
		try{
			if (this.Text =="Rectangular Selection")
			{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Image p1 = tab.Picture.Image;
			Image p2 = rct_selection.selected_image();
	
			previewForm = new PreviewForm();
			previewForm.ShowInTaskbar = false;
			previewForm.checkbox1.CheckedChanged += new System.EventHandler(ttl_contrast_rect_CheckedChanged);
			previewForm.button1.Click += new System.EventHandler(ttl_contrast_btn_Click);
	
			
			Image p5 = p2;
			Bitmap b1 = this.reform_24bppRgb(p5);
			// The 0.5 factor is written out separately in every contrast handler. Changing the
			// strength in only one place would make the first preview disagree with the
			// checkbox-rebuilt preview.
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new ContrastCorrection(0.5));
			
			Bitmap new1 = filter.Apply(b1);
			Bitmap bm4 = this.output(tab.Picture.Image, new1);
			Image image = reform_24bppRgb(bm4);
			previewForm.picture1.Image = pic_size_small(image);
			previewForm.Show();
			}			
			
			if (this.Text =="Free Form Selection")
			{
				ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
				tab.Picture.Invalidate();
				Image p1 = tab.Picture.Image;
				free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
				
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				// Only this branch wires the free-form checkbox handler. The checkbox behaviour is
				// fixed by the mode at click time, even if the form title changes while the
				// preview is open.
				previewForm.checkbox1.CheckedChanged += new System.EventHandler(ttl_contrast_free_CheckedChanged);
				previewForm.button1.Click += new System.EventHandler(ttl_contrast_btn_Click);
			
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new ContrastCorrection(0.5));
			// Despite its name, input_brightness holds the contrast-filtered image here.
			Bitmap input_brightness = filter.Apply(reform_24bppRgb(input));
			
			Bitmap s = free_selection.GetSelectedAreaImage(input_brightness,Color.Transparent,free_selection.points);
			Bitmap bm5 = this.output_free(input,s);

			Image field2 =  pic_size_small(bm5);
				this.previewForm.picture1.Image = field2;
				this.previewForm.Show();
			}
			
			// As with brightness, the contrast result replaces the tab image immediately, with
			// nothing kept to restore the previous picture.
			if (this.Text =="Cursor")
			{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
			tab.Picture.Invalidate();
			
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new ContrastCorrection(0.5));
			
			Bitmap output = filter.Apply(input);
			tab.Picture.Image = output;
			}	
		}
		catch(Exception)
		{System.Windows.Forms.MessageBox.Show("No Region Selected");}
	}
	
	 /// <summary>
	 /// Contrast counterpart of the free-form checkbox handler. Every toggle refilters the whole
	 /// current tab image from scratch, so the cost grows with image size, not with selection size.
	 /// </summary>
	 void ttl_contrast_free_CheckedChanged(object who, EventArgs e)
	{
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Unchecked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new ContrastCorrection(0.5));
			Bitmap output = filter.Apply(reform_24bppRgb(input));
			
			Bitmap s = free_selection.GetSelectedAreaImage(output,Color.Transparent,free_selection.points);
			
			Bitmap bm5 = this.output_free(input,s);
			Image field2 =  pic_size_small(bm5);
			this.previewForm.picture1.Image = field2;
		}
		
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Bitmap c = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(),new ContrastCorrection(0.5));
			
			Bitmap output = filter.Apply(reform_24bppRgb(tab.Picture.Image));
			Bitmap bm5 = this.output_free(output,c);
			Image field2 =  pic_size_small(bm5);
			this.previewForm.picture1.Image = field2;
		}
		
	}
	
	
	/// <summary>
	/// In the unchecked branch the source is rect_checkchange. In the checked branch it is
	/// rct_selection.selected_image(), the same source the click handler filtered.
	/// </summary>
	void ttl_contrast_rect_CheckedChanged(object who, EventArgs e)
	{
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Unchecked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
			Bitmap input = this.rect_checkchange();
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new ContrastCorrection(0.5));
			
			Bitmap output = filter.Apply(input);
			Bitmap bm2 = this.output(tab.Picture.Image, output);
			Image field = this.reform_24bppRgb(bm2);
			Image field2 =  pic_size_small(field);
			this.previewForm.picture1.Image = field2;
		}
		
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			Image p1 = tab.Picture.Image;
			Image p2 = rct_selection.selected_image();
			Image p5 = p2;
			Bitmap bm1 = this.reform_24bppRgb(p5);
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new ContrastCorrection(0.5));
			
			Bitmap bm3 = filter.Apply(bm1);
			Bitmap bm4 = this.output(bm3, tab.Picture.Image);
			Image image = reform_24bppRgb(bm4);
			previewForm.picture1.Image = pic_size_small(image);			 
		}
	}

	/// <summary>
	/// Applies the contrast preview the same way the brightness apply handler does, copying the
	/// preview image's Tag into the tab.
	/// </summary>
	void ttl_contrast_btn_Click(object who, EventArgs e)
	{
		ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
		tab.Picture.Image = (Image)previewForm.picture1.Image.Tag;
		
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	/// <summary>
	/// Sharpen variant of the same flow. AForge's Sharpen is a fixed convolution that takes no
	/// strength argument, so this effect has no factor to tune.
	/// </summary>
	void ttl_sharpen_Click(object who, EventArgs e)
	{
		try{
			if (this.Text =="Rectangular Selection")
			{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Image p1 = tab.Picture.Image;
			Image p2 = rct_selection.selected_image();
	
			previewForm = new PreviewForm();
			previewForm.ShowInTaskbar = false;
			previewForm.checkbox1.CheckedChanged += new System.EventHandler(ttl_sharpen_rect_CheckedChanged);
			previewForm.button1.Click += new System.EventHandler(ttl_sharpen_btn_Click);
	
			
			Image p5 = p2;
			Bitmap b1 = this.reform_24bppRgb(p5);
			// Only the cut rectangle is sharpened here. The convolution sees neighbours inside
			// that rectangle only, so pixels along its edges are not computed from their true
			// neighbours in the full image.
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sharpen());
			
			Bitmap new1 = filter.Apply(b1);
			Bitmap bm4 = this.output(tab.Picture.Image, new1);
			Image image = reform_24bppRgb(bm4);
			previewForm.picture1.Image = pic_size_small(image);
			previewForm.Show();
			}			
			
			if (this.Text =="Free Form Selection")
			{
				ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
				tab.Picture.Invalidate();
				Image p1 = tab.Picture.Image;
				free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
				
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new System.EventHandler(ttl_sharpen_free_CheckedChanged);
				previewForm.button1.Click += new System.EventHandler(ttl_sharpen_btn_Click);
			
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			// Here the whole image is sharpened before the outline is cut. Pixels on the free-form
			// border are computed from their real neighbours, unlike in the rectangular branch.
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sharpen());
			Bitmap input_brightness = filter.Apply(reform_24bppRgb(input));
			
			Bitmap s = free_selection.GetSelectedAreaImage(input_brightness,Color.Transparent,free_selection.points);
			Bitmap bm5 = this.output_free(input,s);

			Image field2 =  pic_size_small(bm5);
				this.previewForm.picture1.Image = field2;
				this.previewForm.Show();
			}
			
			// Cursor mode sharpens every pixel of the image at once and writes it back without a
			// preview.
			if (this.Text =="Cursor")
			{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
			tab.Picture.Invalidate();
			
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sharpen());
			
			Bitmap output = filter.Apply(input);
			tab.Picture.Image = output;
			}	
		}
		catch(Exception)
		{System.Windows.Forms.MessageBox.Show("No Region Selected");}
	}
	
	 /// <summary>
	 /// Sharpen counterpart of the free-form checkbox handler. Both branches sharpen the entire tab
	 /// image and differ only in which image supplies the cut selection.
	 /// </summary>
	 void ttl_sharpen_free_CheckedChanged(object who, EventArgs e)
	{
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Unchecked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sharpen());
			Bitmap output = filter.Apply(reform_24bppRgb(input));
			
			Bitmap s = free_selection.GetSelectedAreaImage(output,Color.Transparent,free_selection.points);
			
			Bitmap bm5 = this.output_free(input,s);
			Image field2 =  pic_size_small(bm5);
			this.previewForm.picture1.Image = field2;
		}
		
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			// The selection is cut from free_selection.Image, not from the tab's picture, before
			// the whole image is sharpened.
			Bitmap c = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(),new Sharpen());
			
			Bitmap output = filter.Apply(reform_24bppRgb(tab.Picture.Image));
			Bitmap bm5 = this.output_free(output,c);
			Image field2 =  pic_size_small(bm5);
			this.previewForm.picture1.Image = field2;
		}
		
	}
	
	
	/// <summary>
	/// Rectangular sharpen preview rebuild. As in the click handler, both branches sharpen only the
	/// selected bitmap, so its edge pixels see only neighbours inside it.
	/// </summary>
	void ttl_sharpen_rect_CheckedChanged(object who, EventArgs e)
	{
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Unchecked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
			Bitmap input = this.rect_checkchange();
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sharpen());
			
			Bitmap output = filter.Apply(input);
			Bitmap bm2 = this.output(tab.Picture.Image, output);
			Image field = this.reform_24bppRgb(bm2);
			Image field2 =  pic_size_small(field);
			this.previewForm.picture1.Image = field2;
		}
		
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			Image p1 = tab.Picture.Image;
			Image p2 = rct_selection.selected_image();
			Image p5 = p2;
			Bitmap bm1 = this.reform_24bppRgb(p5);
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sharpen());
			
			Bitmap bm3 = filter.Apply(bm1);
			Bitmap bm4 = this.output(bm3, tab.Picture.Image);
			Image image = reform_24bppRgb(bm4);
			previewForm.picture1.Image = pic_size_small(image);			 
		}
	}

	/// <summary>
	/// Commits the sharpened preview by copying the preview image's Tag into the selected tab, then
	/// closes the preview.
	/// </summary>
	void ttl_sharpen_btn_Click(object who, EventArgs e)
	{
		ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
		tab.Picture.Image = (Image)previewForm.picture1.Image.Tag;
		
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	/// <summary>
	/// Sepia variant. AForge's Sepia recolours each pixel toward brown tones, and the textile
	/// texture decides how much of that recolouring each pixel keeps.
	/// </summary>
	void ttl_sepia_Click(object who, EventArgs e)
	{
		try{
			if (this.Text =="Rectangular Selection")
			{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Image p1 = tab.Picture.Image;
			Image p2 = rct_selection.selected_image();
	
			previewForm = new PreviewForm();
			previewForm.ShowInTaskbar = false;
			previewForm.checkbox1.CheckedChanged += new System.EventHandler(ttl_sepia_rect_CheckedChanged);
			previewForm.button1.Click += new System.EventHandler(ttl_sepia_btn_Click);
	
			
			Image p5 = p2;
			Bitmap b1 = this.reform_24bppRgb(p5);
			// Sepia works pixel by pixel, so filtering just the cut rectangle gives the same
			// pixels as filtering the whole image and cutting afterwards, apart from the texture
			// pattern's placement.
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sepia());
			
			Bitmap new1 = filter.Apply(b1);
			Bitmap bm4 = this.output(tab.Picture.Image, new1);
			Image image = reform_24bppRgb(bm4);
			previewForm.picture1.Image = pic_size_small(image);
			previewForm.Show();
			}			
			
			if (this.Text =="Free Form Selection")
			{
				ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
				tab.Picture.Invalidate();
				Image p1 = tab.Picture.Image;
				free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
				
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new System.EventHandler(ttl_sepia_free_CheckedChanged);
				previewForm.button1.Click += new System.EventHandler(ttl_sepia_btn_Click);
			
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sepia());
			// The texture is laid over the whole image here, but over the cut rectangle alone in
			// the rectangular branch, so the two modes place the pattern differently.
			Bitmap input_brightness = filter.Apply(reform_24bppRgb(input));
			
			Bitmap s = free_selection.GetSelectedAreaImage(input_brightness,Color.Transparent,free_selection.points);
			Bitmap bm5 = this.output_free(input,s);

			Image field2 =  pic_size_small(bm5);
				this.previewForm.picture1.Image = field2;
				this.previewForm.Show();
			}
			
			// Cursor mode tints the whole image at once.
			if (this.Text =="Cursor")
			{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
			tab.Picture.Invalidate();
			
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sepia());
			
			Bitmap output = filter.Apply(input);
			tab.Picture.Image = output;
			}	
		}
		catch(Exception)
		{System.Windows.Forms.MessageBox.Show("No Region Selected");}
	}
	
	 /// <summary>
	 /// Sepia counterpart of the free-form checkbox handler. Unchecked puts the tinted selection
	 /// onto the untinted image. Checked passes the tinted full image with the untinted cut-out.
	 /// </summary>
	 void ttl_sepia_free_CheckedChanged(object who, EventArgs e)
	{
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Unchecked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Bitmap input = reform_24bppRgb(tab.Picture.Image);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sepia());
			Bitmap output = filter.Apply(reform_24bppRgb(input));
			
			Bitmap s = free_selection.GetSelectedAreaImage(output,Color.Transparent,free_selection.points);
			
			Bitmap bm5 = this.output_free(input,s);
			Image field2 =  pic_size_small(bm5);
			this.previewForm.picture1.Image = field2;
		}
		
		// If checkbox1 were ThreeState, the Indeterminate value would match neither branch here.
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			tab.Picture.Invalidate();
			Bitmap c = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(),new Sepia());
			
			Bitmap output = filter.Apply(reform_24bppRgb(tab.Picture.Image));
			Bitmap bm5 = this.output_free(output,c);
			Image field2 =  pic_size_small(bm5);
			this.previewForm.picture1.Image = field2;
		}
		
	}
	
	
	/// <summary>
	/// Rectangular sepia preview rebuild. The output argument order flips between the two branches,
	/// as in the other effects' rectangular handlers.
	/// </summary>
	void ttl_sepia_rect_CheckedChanged(object who, EventArgs e)
	{
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Unchecked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			
			Bitmap input = this.rect_checkchange();
			
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sepia());
			
			Bitmap output = filter.Apply(input);
			Bitmap bm2 = this.output(tab.Picture.Image, output);
			Image field = this.reform_24bppRgb(bm2);
			Image field2 =  pic_size_small(field);
			this.previewForm.picture1.Image = field2;
		}
		
		if (this.previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
		{
			ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
			Image p1 = tab.Picture.Image;
			Image p2 = rct_selection.selected_image();
			Image p5 = p2;
			Bitmap bm1 = this.reform_24bppRgb(p5);
			TexturedFilter filter = new TexturedFilter(new TextileTexture(), new Sepia());
			
			Bitmap bm3 = filter.Apply(bm1);
			Bitmap bm4 = this.output(bm3, tab.Picture.Image);
			Image image = reform_24bppRgb(bm4);
			previewForm.picture1.Image = pic_size_small(image);			 
		}
	}

	/// <summary>
	/// Commits the sepia preview from the preview image's Tag. Like the other apply handlers, it
	/// relies on previewForm still being the form that was opened for sepia.
	/// </summary>
	void ttl_sepia_btn_Click(object who, EventArgs e)
	{
		ImageTabPage tab = (ImageTabPage)tab_control.SelectedTab;
		tab.Picture.Image = (Image)previewForm.picture1.Image.Tag;
		
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
}
