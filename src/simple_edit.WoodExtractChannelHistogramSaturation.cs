/*
 * Adds wood-textured versions of several AForge filters to the editor, and lets the user preview
 * them on the current tab's picture before applying them. A Click handler tries the rectangle
 * selection first. If that attempt throws, it tries the free-form selection, and if that also
 * throws it filters the whole picture with no preview. For a selection, it stores a new
 * SelectionOptionsForm in the shared previewDialog field and wires that dialog's checkbox and
 * button to matching handlers. Those handlers read previewDialog, so they depend on a Click
 * handler having set it first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
using AForge.Math;
using MSHTML;

    partial class simple_edit : Form
    {
	
		/// <summary>
		/// Rebuilds the free-selection preview for the wood-textured Gaussian blur whenever the
		/// dialog's checkbox changes. The two branches differ in which image is filtered and which
		/// one supplies the selected area, so the checkbox switches between two compositions of the
		/// same filter.
		/// </summary>
		private void wd_gaussian_blur_free_CheckedChanged(object who, EventArgs e)
		{
			// Unchecked: the whole picture is filtered. The free selection is then cut from the
			// filtered copy, with transparent fill outside the point outline. output_free receives
			// the unfiltered in_image first and that filtered cut second.
			if(previewDialog.checkbox.CheckState == CheckState.Unchecked){
            	ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				win.Picture.Invalidate();
                Bitmap in_image = reform_24bppRgb(win.Picture.Image);
                // GaussianBlur(0.5) is a light blur with sigma 0.5. TexturedFilter runs it and
                // blends its result with the source through a WoodTexture mask, so the blur shows
                // in a grain pattern rather than evenly.
                TexturedFilter filter = new TexturedFilter(new WoodTexture(), new GaussianBlur(0.5));
                Bitmap tmp_free = filter.Apply(reform_24bppRgb(in_image));
                Bitmap selected_free = free_selection.GetSelectedAreaImage(tmp_free, System.Drawing.Color.Transparent, free_selection.points);
                Bitmap out_free = output_free(in_image, selected_free);
                previewDialog.picture.Image = pic_size_small(out_free);
			}
			// Checked: the selection is cut from free_selection.Image instead of the tab picture,
			// and it is not filtered. The whole tab picture is filtered and passed first to
			// output_free, which reverses the roles of the unchecked branch.
			if(previewDialog.checkbox.CheckState == CheckState.Checked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				win.Picture.Invalidate();

                Bitmap ln_free = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
                TexturedFilter filter = new TexturedFilter(new WoodTexture(),new GaussianBlur(0.5));
                Bitmap tmp_free = filter.Apply(reform_24bppRgb(win.Picture.Image));
                Bitmap out_free = output_free(tmp_free, ln_free);
                previewDialog.picture.Image = pic_size_small(out_free);
			} 
			
		}
		/// <summary>
		/// Rectangle-selection counterpart of the free handler above; it rebuilds the preview on
		/// every checkbox change.
		/// </summary>
		private void wd_gaussian_blur_rect_CheckedChanged(object who, EventArgs e)
		{
			if(previewDialog.checkbox.CheckState == CheckState.Unchecked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                // Unchecked: rect_checkchange supplies the bitmap to filter. output receives the
                // tab picture first and the filtered bitmap second, and the result goes through
                // reform_24bppRgb and pic_size_small before it becomes the preview.
                Bitmap s= rect_checkchange();
                TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new GaussianBlur(0.5));
                Bitmap tmp = filter.Apply(s);
                Bitmap out_image = output(win.Picture.Image, tmp);
                Image cc = reform_24bppRgb(out_image);
                previewDialog.picture.Image = pic_size_small(cc);
			}
			if(previewDialog.checkbox.CheckState == CheckState.Checked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				// Checked: the rectangle's selected image is filtered directly, and output gets
				// the filtered bitmap first and the tab picture second. The branches therefore
				// differ both in their source bitmap and in argument order.
				Image value = win.Picture.Image;
				Image tmp2 = rct_selection.selected_image();
				Image  imgg=tmp2;
				Bitmap ln = reform_24bppRgb(imgg);
                TexturedFilter filter = new TexturedFilter(new WoodTexture(),new GaussianBlur(0.5));
                Bitmap tmp = filter.Apply(ln);
                Bitmap out_image = output(tmp,win.Picture.Image);
                Image cc = reform_24bppRgb(out_image);
                previewDialog.picture.Image = pic_size_small(cc);
			} 
			
		}
		
		
		
		/// <summary>
		/// Applies the previewed result. The tab picture is replaced by the Image held in the
		/// preview image's Tag, not by the shrunken preview bitmap, and the dialog is closed
		/// through the button's parent form. A Tag that is not an Image makes the cast throw
		/// InvalidCastException.
		/// </summary>
		private void wd_gaussian_blur_btn_Click(object who, EventArgs e)
		{
			ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
			win.Picture.Image = (Image)previewDialog.picture.Image.Tag;
			previewDialog.button.FindForm().Close();
		}
		
		
		
		 /// <summary>
		 /// Entry point for the wood-textured channel extraction. It makes three nested attempts:
		 /// first the rectangle selection with a preview dialog, then the free selection with a
		 /// preview dialog, and finally filtering the whole picture in place. Each catch moves on
		 /// to the next attempt.
		 /// </summary>
		 private void wd_extract_channel_Click(object who, EventArgs e)
		 {
         try
            {
                ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                win.Picture.Invalidate();
                Image one = win.Picture.Image;
                // A non-null image makes the first operand true, so the block runs. A null image
                // makes the later operands throw, which, like any other exception in this block,
                // lands in the catch below.
                Image ss = rct_selection.selected_image();
                if (ss != null || ss.Width > 0 || ss.Height > 0)
                {
                    // A fresh dialog replaces previewDialog on every click. Its handlers are
                    // attached before ShowDialog, so the checkbox and the apply button reach the
                    // rect handlers that read this field.
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new System.EventHandler(wd_extract_channel_rect_CheckedChanged);
                    previewDialog.button.Click += new System.EventHandler(wd_extract_channel_btn_Click);
                    Image transform_1 = ss;
                    Bitmap intermediate = reform_24bppRgb(transform_1);
                    // Only the rectangle's image is filtered here. output then combines the tab
                    // picture with the filtered bitmap, and the result is shrunk for the preview.
                    TexturedFilter filter = new TexturedFilter(new WoodTexture(),new ExtractChannel());
                    Bitmap tmp = filter.Apply(intermediate);
                    Bitmap out_image = output(win.Picture.Image, tmp);
                    Image cc = reform_24bppRgb(out_image);
                    previewDialog.picture.Image = pic_size_small(cc);
                    // ShowDialog is modal, so this handler does not return until the dialog
                    // closes, either through the apply button or by the user.
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception er)
            {
                // Free-selection attempt, reached when anything in the rectangle attempt throws.
                try
                {
                    ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                    win.Picture.Invalidate();
                    Image source = win.Picture.Image;
                    Bitmap selected = free_selection.GetSelectedAreaImage(source, System.Drawing.Color.Transparent, free_selection.points);
                    // selected serves only this test. A non-null cut or a point outline wider than
                    // zero is enough to open the preview.
                    if (selected != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                    {
                        previewDialog = new SelectionOptionsForm();
                        previewDialog.ShowInTaskbar = false;
                        previewDialog.checkbox.CheckedChanged += new System.EventHandler(wd_extract_channel_free_CheckedChanged);
                        previewDialog.button.Click += new System.EventHandler(wd_extract_channel_btn_Click);                         
                        // The whole picture is filtered first and the free selection is cut from
                        // the filtered copy afterwards. intermediate stays as the unfiltered first
                        // argument to output_free.
                        Bitmap intermediate = reform_24bppRgb(win.Picture.Image);
                        TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new ExtractChannel());
                        Bitmap tmp = filter.Apply(reform_24bppRgb(intermediate));
                        Bitmap selected_filtered = free_selection.GetSelectedAreaImage(tmp, System.Drawing.Color.Transparent, free_selection.points);
                        Bitmap out_image =output_free(intermediate, selected_filtered);
                        previewDialog.picture.Image = pic_size_small(out_image);                       
                        previewDialog.ShowDialog();
                    }
                }
                catch (Exception error)
                {
                    // Last resort when both selection attempts throw: the whole picture is
                    // filtered and assigned straight to the tab, with no dialog, so there is no
                    // preview step before the change.
                    ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                    win.Picture.Invalidate();
                    Bitmap intermediate = reform_24bppRgb(win.Picture.Image);
                    TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new ExtractChannel());
                    win.Picture.Image = filter.Apply(intermediate);
                }
            }
		}
		
		/// <summary>
		/// Same two-branch preview as the Gaussian blur free handler, with ExtractChannel as the
		/// filter inside the wood texture.
		/// </summary>
		private void wd_extract_channel_free_CheckedChanged(object who, EventArgs e)
		{
			if(previewDialog.checkbox.CheckState == CheckState.Unchecked){
            	ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				win.Picture.Invalidate();
                Bitmap in_image = reform_24bppRgb(win.Picture.Image);
				
				
               // ExtractChannel is built with its default constructor, so the channel it extracts
               // is whatever the library defaults to.
               TexturedFilter filter = new TexturedFilter(new WoodTexture(), new ExtractChannel());
                Bitmap tmp_free = filter.Apply(reform_24bppRgb(in_image));
                Bitmap selected_free = free_selection.GetSelectedAreaImage(tmp_free, System.Drawing.Color.Transparent, free_selection.points);
                Bitmap out_free = output_free(in_image, selected_free);
                previewDialog.picture.Image = pic_size_small(out_free);
			}
			if(previewDialog.checkbox.CheckState == CheckState.Checked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				win.Picture.Invalidate();
                // Checked: the unfiltered selection comes from free_selection.Image, while the
                // filtered image comes from the tab picture. output_free gets the filtered image
                // first.
                Bitmap ln_free = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
                TexturedFilter filter = new TexturedFilter(new WoodTexture(), new ExtractChannel());
                Bitmap tmp_free = filter.Apply(reform_24bppRgb(win.Picture.Image));
                Bitmap out_free = output_free(tmp_free, ln_free);
                previewDialog.picture.Image = pic_size_small(out_free);
			} 
			
		}
		/// <summary>
		/// Rectangle preview for channel extraction, with the same unchecked/checked split as the
		/// Gaussian blur rectangle handler.
		/// </summary>
		private void wd_extract_channel_rect_CheckedChanged(object who, EventArgs e)
		{
			if(previewDialog.checkbox.CheckState == CheckState.Unchecked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                 // Unchecked: rect_checkchange supplies the source, while the checked branch reads
                 // rct_selection.selected_image instead.
                 Bitmap s= rect_checkchange();
				
				
                TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new ExtractChannel());
                Bitmap tmp = filter.Apply(s);
                Bitmap out_image = output(win.Picture.Image, tmp);
                Image cc = reform_24bppRgb(out_image);
                previewDialog.picture.Image = pic_size_small(cc);
			}
			if(previewDialog.checkbox.CheckState == CheckState.Checked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				Image value = win.Picture.Image;
				Image tmp2 = rct_selection.selected_image();
				Image imgg=tmp2;
				Bitmap ln = reform_24bppRgb(imgg);
                TexturedFilter filter = new TexturedFilter(new WoodTexture(), new ExtractChannel());
                Bitmap tmp = filter.Apply(ln);
                // The filtered bitmap goes first to output here, the reverse of the unchecked
                // branch.
                Bitmap out_image = output(tmp,win.Picture.Image);
                Image cc = reform_24bppRgb(out_image);
                previewDialog.picture.Image = pic_size_small(cc);
			} 
			
		}
		
		
		
		/// <summary>
		/// Apply handler for channel extraction. It closes whichever dialog the latest Click stored
		/// in previewDialog.
		/// </summary>
		private void wd_extract_channel_btn_Click(object who, EventArgs e)
		{
			ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
			win.Picture.Image = (Image)previewDialog.picture.Image.Tag;
			previewDialog.button.FindForm().Close();
		}
        /// <summary>
        /// Histogram equalization version of the three-step Click flow: rectangle preview, then
        /// free-selection preview, then whole-picture filtering when both throw.
        /// </summary>
        private void wd_historigrame_Click(object who, EventArgs e)
        {
            try
            {
                ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                win.Picture.Invalidate();
                Image one = win.Picture.Image;
                Image ss = rct_selection.selected_image();
                if (ss != null || ss.Width > 0 || ss.Height > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new System.EventHandler(wd_historigrame_rect_CheckedChanged);
                    previewDialog.button.Click += new System.EventHandler(wd_historigrame_btn_Click);
                    Image transform_1 = ss;
                    Bitmap intermediate = reform_24bppRgb(transform_1);
                    // In this rectangle attempt, the equalization histogram comes from the
                    // selected rectangle alone. The free attempt below equalizes the whole picture
                    // before cutting the selection, so the same pixels can come out differently in
                    // the two attempts.
                    TexturedFilter filter = new TexturedFilter(new WoodTexture(),new HistogramEqualization());
                    Bitmap tmp = filter.Apply(intermediate);
                    Bitmap out_image = output(win.Picture.Image, tmp);
                    Image cc = reform_24bppRgb(out_image);
                    previewDialog.picture.Image = pic_size_small(cc);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception er)
            {
                try
                {
                    ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                    win.Picture.Invalidate();
                    Image source = win.Picture.Image;
                    Bitmap selected = free_selection.GetSelectedAreaImage(source, System.Drawing.Color.Transparent, free_selection.points);
                    // A non-null cut or a point outline of nonzero width opens the free-selection
                    // preview.
                    if (selected != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                    {
                        previewDialog = new SelectionOptionsForm();
                        previewDialog.ShowInTaskbar = false;
                        previewDialog.checkbox.CheckedChanged += new System.EventHandler(wd_historigrame_free_CheckedChanged);
                        previewDialog.button.Click += new System.EventHandler(wd_historigrame_btn_Click);
                        
                        Bitmap intermediate = reform_24bppRgb(win.Picture.Image);
                        TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new HistogramEqualization());
                        // Here the histogram is taken over the entire picture, because filtering
                        // happens before the selection is cut from the result.
                        Bitmap tmp = filter.Apply(reform_24bppRgb(intermediate));
                        Bitmap selected_filtered = free_selection.GetSelectedAreaImage(tmp, System.Drawing.Color.Transparent, free_selection.points);
                        Bitmap out_image =output_free(intermediate, selected_filtered);
                        previewDialog.picture.Image = pic_size_small(out_image); 
                        previewDialog.ShowDialog();
                    }
                }
                catch (Exception error)
                {
                    // Both selection attempts threw, so the equalized picture replaces the tab
                    // image at once, without a dialog.
                    ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                    win.Picture.Invalidate();
                    Bitmap intermediate = reform_24bppRgb(win.Picture.Image);
                    TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new HistogramEqualization());                   
                    win.Picture.Image = filter.Apply(intermediate);
                    
                }
            }
        }
        /// <summary>
        /// Free-selection preview for histogram equalization. Both branches equalize the whole tab
        /// picture, so the histogram never comes from the selected area alone.
        /// </summary>
        private void wd_historigrame_free_CheckedChanged(object who, EventArgs e)
		{
			if(previewDialog.checkbox.CheckState == CheckState.Unchecked){
            	ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				win.Picture.Invalidate();
                Bitmap in_image = reform_24bppRgb(win.Picture.Image);
				
                TexturedFilter filter = new TexturedFilter(new WoodTexture(),new HistogramEqualization());
                Bitmap tmp_free = filter.Apply(reform_24bppRgb(in_image));
                Bitmap selected_free = free_selection.GetSelectedAreaImage(tmp_free, System.Drawing.Color.Transparent, free_selection.points);
                Bitmap out_free = output_free(in_image, selected_free);
                previewDialog.picture.Image = pic_size_small(out_free);
			}
			if(previewDialog.checkbox.CheckState == CheckState.Checked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				win.Picture.Invalidate();
                // Checked: the unfiltered cut comes from free_selection.Image and is passed second
                // to output_free, after the filtered picture.
                Bitmap ln_free = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
                TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new HistogramEqualization());
                
                Bitmap tmp_free = filter.Apply(reform_24bppRgb(win.Picture.Image));
                Bitmap out_free = output_free(tmp_free, ln_free);
                previewDialog.picture.Image = pic_size_small(out_free);
			} 
			
		}
		/// <summary>
		/// Rectangle preview for histogram equalization. Here the filter sees only the rectangle's
		/// bitmap, so the histogram is local to that area.
		/// </summary>
		private void wd_historigrame_rect_CheckedChanged(object who, EventArgs e)
		{
			if(previewDialog.checkbox.CheckState == CheckState.Unchecked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                Bitmap s= rect_checkchange();
                TexturedFilter filter = new TexturedFilter(new WoodTexture(), new HistogramEqualization());
                Bitmap tmp = filter.Apply(s);
                Bitmap out_image = output(win.Picture.Image, tmp);
                Image cc = reform_24bppRgb(out_image);
                previewDialog.picture.Image = pic_size_small(cc);
			}
			if(previewDialog.checkbox.CheckState == CheckState.Checked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				Image value = win.Picture.Image;
				// Checked: the selected rectangle is equalized, and output receives it before the
				// tab picture.
				Image tmp2 = rct_selection.selected_image();
				Image imgg=tmp2;
				Bitmap ln = reform_24bppRgb(imgg);
                TexturedFilter filter = new TexturedFilter(new WoodTexture(), new HistogramEqualization());
                Bitmap tmp = filter.Apply(ln);
                
                Bitmap out_image = output(tmp,win.Picture.Image);
                Image cc = reform_24bppRgb(out_image);
                previewDialog.picture.Image = pic_size_small(cc);
			} 
			
		}
		
		/// <summary>
		/// Apply handler for histogram equalization. It copies the Image held in the preview's Tag
		/// to the tab and closes the dialog.
		/// </summary>
		private void wd_historigrame_btn_Click(object who, EventArgs e)
		{
			ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
			win.Picture.Image = (Image)previewDialog.picture.Image.Tag;
			previewDialog.button.FindForm().Close();
		}
		
		
		 /// <summary>
		 /// Saturation version of the Click flow. SaturationCorrection(0.5f) passes 0.5 as the
		 /// adjustment amount; AForge accepts values from -1 to 1, and positive values increase
		 /// saturation.
		 /// </summary>
		 private void wd_saturation_Click(object who, EventArgs e)
        {
            try
            {
                ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                win.Picture.Invalidate();
                Image one = win.Picture.Image;
                Image ss = rct_selection.selected_image();
                // Any non-null image passes this test; otherwise, or on any later exception,
                // control moves to the free-selection attempt.
                if (ss != null || ss.Width > 0 || ss.Height > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new System.EventHandler(wd_saturation_rect_CheckedChanged);
                    previewDialog.button.Click += new System.EventHandler(wd_saturation_btn_Click);
                    
                    Image source = ss;
                    Bitmap selected = reform_24bppRgb(source);                    
                    TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new SaturationCorrection(0.5f));
                    Bitmap tmp = filter.Apply(selected);
                    Bitmap out_image = output(win.Picture.Image, tmp);
                    Image cc = reform_24bppRgb(out_image);
                    previewDialog.picture.Image = pic_size_small(cc);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception er)
            {
                try
                {
                    ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                    win.Picture.Invalidate();
                    Image source = win.Picture.Image;
                    // The cut from the current picture is used only to decide whether a free
                    // selection exists.
                    Bitmap selected = free_selection.GetSelectedAreaImage(source, System.Drawing.Color.Transparent, free_selection.points);
                    if (selected != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                    {
                        previewDialog = new SelectionOptionsForm();
                        previewDialog.ShowInTaskbar = false;
                        previewDialog.checkbox.CheckedChanged += new System.EventHandler(wd_saturation_free_CheckedChanged);
                        previewDialog.button.Click += new System.EventHandler(wd_saturation_btn_Click);                         
                        Bitmap intermediate = reform_24bppRgb(win.Picture.Image);
                        TexturedFilter filter = new TexturedFilter(new WoodTexture(), new SaturationCorrection(0.5f));
                        // The whole picture is saturated first, and only the part inside the point
                        // outline is cut from the result for output_free.
                        Bitmap tmp = filter.Apply(reform_24bppRgb(intermediate));
                        Bitmap selected_filtered = free_selection.GetSelectedAreaImage(tmp, System.Drawing.Color.Transparent, free_selection.points);
                        Bitmap out_image =output_free(intermediate, selected_filtered);
                        previewDialog.picture.Image = pic_size_small(out_image);
                        previewDialog.ShowDialog();
                    }
                }
                catch (Exception error)
                {
                    // Fallback with no preview: the saturated picture is assigned directly to the
                    // tab.
                    ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                    win.Picture.Invalidate();
                    Bitmap intermediate = reform_24bppRgb(win.Picture.Image);
                    TexturedFilter filter = new TexturedFilter(new WoodTexture(), new SaturationCorrection(0.5f));
                    win.Picture.Image = filter.Apply(intermediate);
                   
                }
            }
        }
        /// <summary>
        /// Free-selection preview for saturation. The unchecked and checked branches hand
        /// output_free the filtered and unfiltered images in opposite order.
        /// </summary>
        private void wd_saturation_free_CheckedChanged(object who, EventArgs e)
		{
			if(previewDialog.checkbox.CheckState == CheckState.Unchecked){
            	ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				win.Picture.Invalidate();
                Bitmap in_image = reform_24bppRgb(win.Picture.Image);
				
				
                TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new SaturationCorrection(0.5f));
                Bitmap tmp_free = filter.Apply(reform_24bppRgb(in_image));
                Bitmap selected_free = free_selection.GetSelectedAreaImage(tmp_free, System.Drawing.Color.Transparent, free_selection.points);
                Bitmap out_free = output_free(in_image, selected_free);
                previewDialog.picture.Image = pic_size_small(out_free);
			}
			if(previewDialog.checkbox.CheckState == CheckState.Checked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				win.Picture.Invalidate();
                // free_selection.Image, not the tab picture, provides the unfiltered selection in
                // this branch.
                Bitmap ln_free = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
                TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new SaturationCorrection(0.5f));
                Bitmap tmp_free = filter.Apply(reform_24bppRgb(win.Picture.Image));
                Bitmap out_free = output_free(tmp_free, ln_free);
                previewDialog.picture.Image = pic_size_small(out_free);
			} 	
		}
		/// <summary>
		/// Rectangle preview for saturation. The unchecked branch starts from rect_checkchange, and
		/// the checked one starts from the rectangle's selected image.
		/// </summary>
		private void wd_saturation_rect_CheckedChanged(object who, EventArgs e)
		{
			if(previewDialog.checkbox.CheckState == CheckState.Unchecked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                Bitmap s= rect_checkchange();
                TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new SaturationCorrection(0.5f));
                Bitmap tmp = filter.Apply(s);
                Bitmap out_image = output(win.Picture.Image, tmp);
                Image cc = reform_24bppRgb(out_image);
                previewDialog.picture.Image = pic_size_small(cc);
			}
			if(previewDialog.checkbox.CheckState == CheckState.Checked){
				ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
				Image value = win.Picture.Image;
				Image tmp2 = rct_selection.selected_image();
				Image imgg=tmp2;
				Bitmap ln = reform_24bppRgb(imgg);
                TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new SaturationCorrection(0.5f));
                Bitmap tmp = filter.Apply(ln);
                // The saturated rectangle goes first to output, the reverse of the unchecked
                // branch above.
                Bitmap out_image = output(tmp,win.Picture.Image);
                Image cc = reform_24bppRgb(out_image);
                previewDialog.picture.Image = pic_size_small(cc);
			} 
			
		}
		
		/// <summary>
		/// Apply handler for saturation. The dialog is closed through FindForm on its button, which
		/// returns the form that contains the button.
		/// </summary>
		private void wd_saturation_btn_Click(object who, EventArgs e)
		{
			ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
			win.Picture.Image = (Image)previewDialog.picture.Image.Tag;
			previewDialog.button.FindForm().Close();
		}
		 /// <summary>
		 /// Posterization version of the Click flow. It wires wd_postarization_rect_CheckedChanged
		 /// or wd_postarization_free_CheckedChanged to the dialog, depending on which selection
		 /// attempt succeeds.
		 /// </summary>
		 private void wd_postarization_Click(object who, EventArgs e)
        {
            try
            {
                ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                win.Picture.Invalidate();
                Image one = win.Picture.Image;
                Image ss = rct_selection.selected_image();
                if (ss != null || ss.Width > 0 || ss.Height > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new System.EventHandler(wd_postarization_rect_CheckedChanged);
                    previewDialog.button.Click += new System.EventHandler(wd_postarization_btn_Click);
                    Image transform_1 = ss;
                    Bitmap intermediate = reform_24bppRgb(transform_1);
                    // SimplePosterization uses its default constructor settings, so the number of
                    // colour levels comes from the library defaults.
                    TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new SimplePosterization());
                    Bitmap tmp = filter.Apply(intermediate);
                    Bitmap out_image = output(win.Picture.Image, tmp);
                    Image cc = reform_24bppRgb(out_image);
                    previewDialog.picture.Image = pic_size_small(cc);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception er)
            {
                try
                {
                    ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                    win.Picture.Invalidate();
                    Image source = win.Picture.Image;
                    // Reached when the rectangle attempt throws. A non-null cut or a point outline
                    // wider than zero opens the free preview.
                    Bitmap selected = free_selection.GetSelectedAreaImage(source, System.Drawing.Color.Transparent, free_selection.points);
                    if (selected != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                    {
                        previewDialog = new SelectionOptionsForm();
                        previewDialog.ShowInTaskbar = false;
                        previewDialog.checkbox.CheckedChanged += new System.EventHandler(wd_postarization_free_CheckedChanged);
                        previewDialog.button.Click += new System.EventHandler(wd_postarization_btn_Click);                         
                        Bitmap intermediate = reform_24bppRgb(win.Picture.Image);
                        TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new SimplePosterization());
                        // The whole picture is posterized, then the selection is cut from that
                        // result and combined with the unposterized intermediate.
                        Bitmap tmp = filter.Apply(reform_24bppRgb(intermediate));
                        Bitmap selected_filtered = free_selection.GetSelectedAreaImage(tmp, System.Drawing.Color.Transparent, free_selection.points);
                        Bitmap out_image =output_free(intermediate, selected_filtered);
                        previewDialog.picture.Image = pic_size_small(out_image);                     
                        previewDialog.ShowDialog();
                    }
                }
                catch (Exception error)
                {
                    // Both selection attempts failed, so the whole picture is posterized and shown
                    // on the tab immediately.
                    ImageTabPage win = (ImageTabPage)tab_control.SelectedTab;
                    win.Picture.Invalidate();
                    Bitmap intermediate = reform_24bppRgb(win.Picture.Image);
                    TexturedFilter filter = new TexturedFilter(new WoodTexture(),  new SimplePosterization());
                    win.Picture.Image = filter.Apply(intermediate);
                   
                }
            }
        }
	}
