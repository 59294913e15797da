/*
 * Applies marble-textured versions of contrast, sharpen, sepia, hue and color-remapping effects to
 * the image in the selected tab. Each click handler picks its path from this window's Text. In
 * rectangular or free-form selection mode it creates a new preview window, attaches that window's
 * checkbox and apply button to the handlers for the same effect, and shows a reduced result. In
 * cursor mode it filters the whole image in place. The checkbox handlers rebuild the preview in
 * one of two ways, and the apply handlers copy the Image held in the preview picture's Tag into
 * the tab. Every handler reads the shared previewForm field, so all of them act on the most
 * recently created preview window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
using AForge.Imaging.ColorReduction;
using mshtml;

partial class simple_edit : Form
{
	/// <summary>
	/// Rebuilds the rectangular preview for the marble contrast effect whenever the preview
	/// checkbox changes. The two branches differ in source and in argument order. Unchecked filters
	/// the image from rect_checkchange and passes the tab image to output first. Checked filters
	/// the current rct_selection image and passes the filtered result first. An Indeterminate state
	/// matches neither test and leaves the preview as it was.
	/// </summary>
	private void mbl_contrast_rect_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
        	Bitmap s_img=(Bitmap) (rect_checkchange());

            // TexturedFilter mixes the ContrastCorrection result with the original pixels,
            // weighted by the marble texture, so the effect appears in veined patches rather than
            // evenly. A new MarbleTexture is built on every call, so the pattern can change each
            // time the preview is rebuilt.
            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new ContrastCorrection(0.5));
            Bitmap tmp = filter.Apply(s_img);

			Bitmap img=(Bitmap)output(current_tab.Picture.Image, tmp);
            
            // Converts the composite back to 24bpp RGB so that the image shrunk for display has
            // the same pixel format as the other branches produce.
            img=(Bitmap)reform_24bppRgb(img);
          	previewForm.picture1.Image = pic_size_small(img);
		}
		
		// This is a separate if, not an else, so each state is tested on its own; only one can
		// match for a given CheckState.
		if(previewForm.checkbox1.CheckState == CheckState.Checked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
            Image b=current_tab.Picture.Image;

            Image img=rct_selection.selected_image();

            // Converts the selection to 24bpp RGB before filtering, a pixel format that both the
            // texture filter and the inner filters accept.
            Bitmap tmp1=(Bitmap)reform_24bppRgb(img);

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new ContrastCorrection(0.5));
            Bitmap tmp = filter.Apply(tmp1);

			// The filtered selection comes first and the full tab image second, the reverse of the
			// unchecked branch above.
			Bitmap img2=(Bitmap)output(tmp,current_tab.Picture.Image);
            
            img2=(Bitmap)reform_24bppRgb(img2);
          	previewForm.picture1.Image = pic_size_small(img2);
		}
	}
	
	/// <summary>
	/// Applies the previewed result by writing the Image stored in the preview picture's Tag into
	/// the selected tab, then closes the preview window. A null Tag would set the tab image to
	/// null.
	/// </summary>
	private void mbl_contrast_btn_Click(object who, EventArgs e)
	{
		ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
		current_tab.Picture.Image=(Image)previewForm.picture1.Image.Tag;
		previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
	}
	
	/// <summary>
	/// Starts the marble sharpen effect in the mode named by this window's Text. A title that
	/// matches none of the three literals does nothing. Each selection mode replaces previewForm
	/// with a fresh window, and the handlers it attaches are specific to sharpening.
	/// </summary>
	private void mbl_sharpen_Click(object who, EventArgs e)
	{
       
        // Any exception from the chosen branch, whatever its cause, is reported to the user only
        // as "No Region Selected".
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Image b = current_tab.Picture.Image;
                Image img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // Wiring the rectangular checkbox handler means that toggling the checkbox
                // rebuilds this preview with the same sharpen filter.
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_sharpen_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_sharpen_btn_Click);

                Image temp = img;
                // The selection is converted to 24bpp RGB before Apply, so the filter always gets
                // a format it handles.
                Bitmap temp1 = (Bitmap)reform_24bppRgb(temp);
                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sharpen());
                Bitmap temp2 = filter.Apply(temp1);
                // Uses the same argument order as the unchecked branch of
                // mbl_sharpen_rect_CheckedChanged: tab image first, then the filtered selection.
                Bitmap temp3 = (Bitmap)output(current_tab.Picture.Image, temp2);
                Image temp4 = reform_24bppRgb(temp3);
                // Only a reduced copy is shown. The apply button later reads picture1's Tag rather
                // than this displayed image.
                previewForm.picture1.Image = pic_size_small(temp4);
                previewForm.Show();

            }
            // Free-form mode sharpens the whole tab image first. It then cuts the polygon
            // described by free_selection.points out of the filtered result, passing
            // Color.Transparent to GetSelectedAreaImage.
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Image b = current_tab.Picture.Image;

                #region image capturing
                Image img = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
                #endregion

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_sharpen_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_sharpen_btn_Click);

                Image temp = current_tab.Picture.Image;

                Bitmap temp2 = (Bitmap)reform_24bppRgb(temp);
                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sharpen());
                Bitmap temp3 = filter.Apply(reform_24bppRgb(temp2));

                // This cutout is taken from the filtered image, so it carries the sharpened pixels
                // inside the free-form outline.
                Bitmap temp4 = free_selection.GetSelectedAreaImage(temp3, System.Drawing.Color.Transparent, free_selection.points);

                // output_free receives the unfiltered full image first and the filtered cutout
                // second. The checked branch of mbl_sharpen_free_CheckedChanged swaps these roles.
                Bitmap temp5 = (Bitmap)output_free(temp2, temp4);

                previewForm.picture1.Image = pic_size_small(temp5);
                previewForm.Show();

            }
            // Cursor mode has no preview or apply step. The filtered whole image replaces the tab
            // image at once.
            if (this.Text == "Cursor")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Bitmap temp = (Bitmap)reform_24bppRgb(current_tab.Picture.Image);
                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sharpen());
                current_tab.Picture.Image = filter.Apply(temp);
            }
            
            
        }
        catch (Exception) 
        {
             MessageBox.Show("No Region Selected");   
        } 
	}
	
	/// <summary>
	/// Rebuilds the free-form sharpen preview. Unchecked repeats the click path: unfiltered full
	/// image plus a cutout of the filtered image. Checked cuts the outline from the unfiltered
	/// free_selection.Image and pairs it with the filtered full image, so filtered and unfiltered
	/// data trade places between the two states.
	/// </summary>
	private void mbl_sharpen_free_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
            current_tab.Picture.Invalidate();

            Bitmap temp = (Bitmap)reform_24bppRgb(current_tab.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sharpen());
            
            Bitmap temp1 = filter.Apply(reform_24bppRgb(temp));
            
            Bitmap temp2 = free_selection.GetSelectedAreaImage(temp1, System.Drawing.Color.Transparent, free_selection.points);

            Bitmap temp3 = (Bitmap)output_free(temp, temp2);

            previewForm.picture1.Image = pic_size_small(temp3);
		}

        if (previewForm.checkbox1.CheckState == CheckState.Checked) 
        {
            ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
            current_tab.Picture.Invalidate();

            // Here the cutout comes from free_selection.Image before any filtering, unlike the
            // unchecked branch, which cuts from the filtered image.
            Bitmap temp = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sharpen());
            Bitmap temp1 = filter.Apply(reform_24bppRgb(current_tab.Picture.Image));

            // The filtered full image is passed first, the reverse of the order used in the
            // unchecked branch and in mbl_sharpen_Click.
            Bitmap temp2 = (Bitmap)output_free(temp1, temp);

            previewForm.picture1.Image = pic_size_small(temp2);
 
        }
	}
	
	/// <summary>
	/// Same two-branch scheme as mbl_contrast_rect_CheckedChanged, with Sharpen as the inner
	/// filter. Unchecked starts from rect_checkchange, checked starts from
	/// rct_selection.selected_image, and the arguments to output are swapped between them.
	/// </summary>
	private void mbl_sharpen_rect_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
        	Bitmap s_img=(Bitmap) (rect_checkchange());

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sharpen());
            Bitmap tmp = filter.Apply(s_img);

			Bitmap img=(Bitmap)output(current_tab.Picture.Image,tmp);
            
            img=(Bitmap)reform_24bppRgb(img);
          	previewForm.picture1.Image = pic_size_small(img);
		}
		
		if(previewForm.checkbox1.CheckState == CheckState.Checked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
            Image b=current_tab.Picture.Image;

            Image img=rct_selection.selected_image();

            Image temp = img;

            Bitmap temp1 = (Bitmap)reform_24bppRgb(temp);

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sharpen());
            Bitmap temp2 = filter.Apply(temp1);

			// Filtered selection first, full tab image second, as in the checked branch of the
			// contrast handler.
			Bitmap temp3=(Bitmap)output(temp2,current_tab.Picture.Image);
            
            Image temp4=reform_24bppRgb(temp3);
          	previewForm.picture1.Image = pic_size_small(temp4);
		}
	}

	/// <summary>
	/// Same behaviour as the other apply handlers: the Image in the preview picture's Tag becomes
	/// the tab image, and then the preview window is closed.
	/// </summary>
	private void mbl_sharpen_btn_Click(object who, EventArgs e)
	{
		ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
		current_tab.Picture.Image=(Image)previewForm.picture1.Image.Tag;
		previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
	}
	
	/// <summary>
	/// Same mode dispatch as mbl_sharpen_Click, with Sepia as the inner filter and the sepia
	/// handlers attached to the new preview window.
	/// </summary>
	private void mbl_sepia_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Image b = current_tab.Picture.Image;
                Image img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_sepia_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_sepia_btn_Click);

                Image temp = img;
                Bitmap temp1 = (Bitmap)reform_24bppRgb(temp);
                // Sepia tones each pixel. The marble texture decides how much of the toned colour
                // replaces the original at each point.
                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sepia());
                Bitmap temp2 = filter.Apply(temp1);
                Bitmap temp3 = (Bitmap)output(current_tab.Picture.Image, temp2);
                Image temp4 = reform_24bppRgb(temp3);
                previewForm.picture1.Image = pic_size_small(temp4);
                previewForm.Show();

            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Image b = current_tab.Picture.Image;

                #region image capturing
                // The cutout taken here is not used later in this branch. The preview is built
                // from temp4, which is cut from the filtered image.
                Image img = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
                #endregion

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_sepia_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_sepia_btn_Click);

                Image temp = current_tab.Picture.Image;

                Bitmap temp2 = (Bitmap)reform_24bppRgb(temp);
                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sepia());
                Bitmap temp3 = filter.Apply(reform_24bppRgb(temp2));
                Bitmap temp4 = free_selection.GetSelectedAreaImage(temp3, System.Drawing.Color.Transparent, free_selection.points);
                // Unfiltered full image first, sepia cutout second, matching the unchecked branch
                // of mbl_sepia_free_CheckedChanged.
                Bitmap temp5 = (Bitmap)output_free(temp2, temp4);

                previewForm.picture1.Image = pic_size_small(temp5);
                previewForm.Show();

            }
            if (this.Text == "Cursor")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Bitmap temp = (Bitmap)reform_24bppRgb(current_tab.Picture.Image);
                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sepia());
                current_tab.Picture.Image = filter.Apply(temp);
            }

        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        } 
	}
	
	/// <summary>
	/// Free-form sepia preview. The unchecked state puts sepia inside the outline over the original
	/// image. The checked state cuts the original outline and places it over a fully sepia-toned
	/// image.
	/// </summary>
	private void mbl_sepia_free_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
            current_tab.Picture.Invalidate();

            Bitmap temp = (Bitmap)reform_24bppRgb(current_tab.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sepia());
            Bitmap temp1 = filter.Apply(reform_24bppRgb(temp));
            
            Bitmap temp2 = free_selection.GetSelectedAreaImage(temp1, System.Drawing.Color.Transparent, free_selection.points);

            Bitmap temp3 = (Bitmap)output_free(temp, temp2);

            previewForm.picture1.Image = pic_size_small(temp3);
		}
		
		if(previewForm.checkbox1.CheckState == CheckState.Checked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
            current_tab.Picture.Invalidate();

            Bitmap temp = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sepia());
            Bitmap temp1 = filter.Apply(reform_24bppRgb(current_tab.Picture.Image));

            Bitmap temp2 = (Bitmap)output_free(temp1, temp);

            previewForm.picture1.Image = pic_size_small(temp2);
		}
	}
	
	/// <summary>
	/// Rectangular sepia preview, following the same branches and argument orders as the sharpen
	/// and contrast rectangular handlers.
	/// </summary>
	private void mbl_sepia_rect_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
        	Bitmap s_img=(Bitmap) (rect_checkchange());

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sepia());
            Bitmap tmp = filter.Apply(s_img);

			Bitmap img=(Bitmap)output(current_tab.Picture.Image, tmp);
            
            img=(Bitmap)reform_24bppRgb(img);
          	previewForm.picture1.Image = pic_size_small(img);
		}
				
		if(previewForm.checkbox1.CheckState == CheckState.Checked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
            Image b=current_tab.Picture.Image;

            Image img=rct_selection.selected_image();

            Image temp = img;

			Bitmap temp1 = (Bitmap)reform_24bppRgb(temp);

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new Sepia());
            Bitmap temp2 = filter.Apply(temp1);

			// Filtered selection first and full tab image second, the reverse of the unchecked
			// branch.
			Bitmap temp3=(Bitmap)output(temp2,current_tab.Picture.Image);
            
            Image temp4=reform_24bppRgb(temp3);
          	previewForm.picture1.Image = pic_size_small(temp4);
		}
	}
	
	/// <summary>
	/// Writes the image from the preview picture's Tag into the selected tab, then closes the
	/// preview window.
	/// </summary>
	private void mbl_sepia_btn_Click(object who, EventArgs e)
	{
		ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
		current_tab.Picture.Image=(Image)previewForm.picture1.Image.Tag;
		previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
	}
	
	/// <summary>
	/// Same dispatch as the sharpen and sepia clicks, with HueModifier(500) as the inner filter.
	/// The constant 500 is repeated in every hue handler, so changing the effect means editing each
	/// copy.
	/// </summary>
	private void mbl_hue_Click(object who, EventArgs e)
	{
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Image b = current_tab.Picture.Image;
                Image img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_hue_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_hue_btn_Click);

                Image temp = img;
                Bitmap temp1 = (Bitmap)reform_24bppRgb(temp);
                // The hue filter runs inside the marble TexturedFilter, so the hue change shows
                // only where the texture lets it through.
                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new HueModifier(500));
                Bitmap temp2 = filter.Apply(temp1);
                Bitmap temp3 = (Bitmap)output(current_tab.Picture.Image, temp2);
                Image temp4 = reform_24bppRgb(temp3);
                previewForm.picture1.Image = pic_size_small(temp4);
                previewForm.Show();

            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Image b = current_tab.Picture.Image;

                #region image capturing
                Image img = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
                #endregion

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_hue_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_hue_btn_Click);

                Image temp = current_tab.Picture.Image;

                Bitmap temp2 = (Bitmap)reform_24bppRgb(temp);
                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new HueModifier(500));
                Bitmap temp3 = filter.Apply(reform_24bppRgb(temp2));
                Bitmap temp4 = free_selection.GetSelectedAreaImage(temp3, System.Drawing.Color.Transparent, free_selection.points);
                // Unfiltered full image first, hue-shifted cutout second, which is the order the
                // unchecked free-form hue branch also uses.
                Bitmap temp5 = (Bitmap)output_free(temp2, temp4);

                previewForm.picture1.Image = pic_size_small(temp5);
                previewForm.Show();

            }
            if (this.Text == "Cursor")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Bitmap temp = (Bitmap)reform_24bppRgb(current_tab.Picture.Image);
                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new HueModifier(500));
                current_tab.Picture.Image = filter.Apply(temp);
            }

        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        } 
	}
	
	/// <summary>
	/// Free-form hue preview. Unchecked overlays the hue-shifted cutout on the original image.
	/// Checked overlays the original cutout on the hue-shifted full image.
	/// </summary>
	private void mbl_hue_free_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
            current_tab.Picture.Invalidate();

            Bitmap temp = (Bitmap)reform_24bppRgb(current_tab.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new HueModifier(500));
            Bitmap temp1 = filter.Apply(reform_24bppRgb(temp));
            
            Bitmap temp2 = free_selection.GetSelectedAreaImage(temp1, System.Drawing.Color.Transparent, free_selection.points);

            Bitmap temp3 = (Bitmap)output_free(temp, temp2);

            previewForm.picture1.Image = pic_size_small(temp3);
		}
		
		if(previewForm.checkbox1.CheckState == CheckState.Checked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
            current_tab.Picture.Invalidate();

            // The cutout comes from free_selection.Image without filtering, so the outlined area
            // keeps its original colours in this state.
            Bitmap temp = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new HueModifier(500));
            Bitmap temp1 = filter.Apply(reform_24bppRgb(current_tab.Picture.Image));

            Bitmap temp2 = (Bitmap)output_free(temp1, temp);

            previewForm.picture1.Image = pic_size_small(temp2);
		}
	}
	
	/// <summary>
	/// Rectangular hue preview with the same source choice and swapped output arguments as the
	/// other rectangular handlers.
	/// </summary>
	private void mbl_hue_rect_CheckedChanged(object who, EventArgs e)
	{
		if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
        	Bitmap s_img=(Bitmap) (rect_checkchange());

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new HueModifier(500));
            Bitmap tmp = filter.Apply(s_img);

			Bitmap img=(Bitmap)output(current_tab.Picture.Image, tmp);
            
            img=(Bitmap)reform_24bppRgb(img);
          	previewForm.picture1.Image = pic_size_small(img);
		}
				
		if(previewForm.checkbox1.CheckState == CheckState.Checked)
		{
        	ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
            Image b=current_tab.Picture.Image;
            Image img=rct_selection.selected_image();
            Image temp = img;

			Bitmap temp1 = (Bitmap)reform_24bppRgb(temp);

            TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new HueModifier(500));
            Bitmap temp2 = filter.Apply(temp1);

			// Filtered selection first, full tab image second, the reverse of the unchecked
			// branch.
			Bitmap temp3=(Bitmap)output(temp2,current_tab.Picture.Image);
            
            Image temp4=reform_24bppRgb(temp3);
          	previewForm.picture1.Image = pic_size_small(temp4);
		}
	}
	
	/// <summary>
	/// Copies the Image held in the preview picture's Tag into the selected tab, then closes the
	/// preview window.
	/// </summary>
	private void mbl_hue_btn_Click(object who, EventArgs e)
	{
		ImageTabPage current_tab=(ImageTabPage)tab_control.SelectedTab;
		current_tab.Picture.Image=(Image)previewForm.picture1.Image.Tag;
		previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
	}
	
	/// <summary>
	/// Marble color-remapping effect. Each branch builds the same 256-entry lookup table and uses
	/// it for red, green and blue alike, so all three channels follow one curve.
	/// </summary>
	private void mbl_color_remapping_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Image b = current_tab.Picture.Image;
                Image img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_color_remapping_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_color_remapping_btn_Click);

                Image temp = img;
                Bitmap temp1 = (Bitmap)reform_24bppRgb(temp);

                // Maps input level i to min(255, 2^((2+i)/32)), truncated to a byte: a steep
                // exponential curve that darkens most levels. Worked values: i=0 gives
                // 2^0.0625≈1.04, stored as 1; i=30 gives 2; i=126 gives 16; i=222 gives 128; i=254
                // gives 256, which is clamped to 255, and i=255 is clamped as well.
                byte[] t = new byte[256];
                for (int i = 0; i < 256; i++)
                {
                    // The 32.0 keeps the division in floating point. Integer division by 32 would
                    // change the exponent only once every 32 levels.
                    t[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
                }

                // The same array is passed for all three channels, so the remap changes brightness
                // per channel without shifting hue.
                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new ColorRemapping(t, t, t));
                Bitmap temp2 = filter.Apply(temp1);
                Bitmap temp3 = (Bitmap)output(current_tab.Picture.Image, temp2);
                Image temp4 = reform_24bppRgb(temp3);
                previewForm.picture1.Image = pic_size_small(temp4);
                previewForm.Show();

            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Image b = current_tab.Picture.Image;

                #region image capturing
                Image img = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
                #endregion

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mbl_color_remapping_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mbl_color_remapping_btn_Click);

                Image temp = current_tab.Picture.Image;

                Bitmap temp2 = (Bitmap)reform_24bppRgb(temp);
                // Same table as in the rectangular branch. If the curve changes, all three copies
                // in this method must be changed together.
                byte[] t = new byte[256];
                for (int i = 0; i < 256; i++)
                {
                    t[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
                }

                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new ColorRemapping(t, t, t));
                Bitmap temp3 = filter.Apply(reform_24bppRgb(temp2));
                Bitmap temp4 = free_selection.GetSelectedAreaImage(temp3, System.Drawing.Color.Transparent, free_selection.points);
                // Unfiltered full image first, remapped cutout second, as in the free-form paths
                // of the other effects.
                Bitmap temp5 = (Bitmap)output_free(temp2, temp4);

                previewForm.picture1.Image = pic_size_small(temp5);
                previewForm.Show();

            }
            // Cursor mode builds the table again and remaps the whole image in place, with no
            // preview.
            if (this.Text == "Cursor")
            {
                ImageTabPage current_tab = (ImageTabPage)tab_control.SelectedTab;
                current_tab.Picture.Invalidate();
                Bitmap temp = (Bitmap)reform_24bppRgb(current_tab.Picture.Image);
                byte[] t = new byte[256];
                for (int i = 0; i < 256; i++)
                {
                    t[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
                }

                TexturedFilter filter = new TexturedFilter(new MarbleTexture(), new ColorRemapping(t, t, t));
                current_tab.Picture.Image = filter.Apply(temp);
            }

        }
        catch (Exception)
        {
            // Failures from any of the three branches, including building the table or filtering,
            // reach this single message.
            MessageBox.Show("No Region Selected");
        } 
    }
}
