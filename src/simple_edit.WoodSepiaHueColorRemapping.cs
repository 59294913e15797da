/*
 * Adds wood-grain versions of sharpen, sepia, hue, color-remapping and convolution effects to the
 * image in the selected tab. Each effect is an AForge TexturedFilter that mixes a filtered copy
 * with the unfiltered pixels according to a wood-grain texture. Each *_Click handler first tries
 * the rectangular selection. On any exception it falls back to the free-form selection, and on a
 * second exception it filters the whole image straight into the tab with no preview. The selection
 * paths put a new SelectionOptionsForm in the shared previewDialog field, with its checkbox wired
 * to a rect or free CheckedChanged handler that rebuilds the small preview and its button wired to
 * a btn_Click handler that commits the preview image's Tag. Those handlers read previewDialog
 * directly, so they need a Click handler to have created it first, and they always act on the
 * latest dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging; 
using System.Windows.Forms; 
using AForge.Imaging.Filters; 
using AForge.Imaging.Textures; 
using mshtml; 
using AForge; 

using AForge.Math; 

partial class simple_edit : Form
{
 /// <summary>
 /// Rebuilds the rectangle-selection preview each time the dialog's checkbox toggles. The two
 /// branches differ in which bitmap is filtered and in the order of the arguments given to output.
 /// </summary>
 void wd_sharpen_rect_CheckedChanged(Object who, EventArgs e) {
         if (previewDialog.checkbox.CheckState==CheckState.Unchecked) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수

 			  // In the unchecked state the bitmap to filter comes from rect_checkchange and goes
 			  // to Apply as it is, without the 24bpp conversion the checked branch performs.
 			  System.Drawing.Bitmap selected_image = rect_checkchange()		;
			 	TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Sharpen()) ; //sharpen적용
                	Bitmap MyBitmap = Textured.Apply(selected_image) ; 
		 	// output gets the tab image first and the filtered bitmap second; the checked branch
		 	// below passes them the other way round.
		 	Bitmap MyBitmap2 = output(page.Picture.Image,MyBitmap)	;
		 	Image MyImage=reform_24bppRgb(MyBitmap2) ;
		 	// The shown code sets preview images only through pic_size_small; btn_Click later
		 	// reads this image's Tag as the result to commit.
		 	previewDialog.picture.Image =pic_size_small(MyImage);  		 	 
         }

          if (previewDialog.checkbox.CheckState==CheckState.Checked) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            Image current = page.Picture.Image ;
            Image selected = rct_selection.selected_image() ;
             Image selected_image =selected ;

             // The raw rectangle image is converted to 24bpp RGB, a format the AForge filters
             // accept, before the wood-textured sharpen is applied.
             Bitmap MyBitmap2  =reform_24bppRgb(selected_image) ;


			 	TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Sharpen()) ; //sharpen적용
                	Bitmap MyBitmap = Textured.Apply(MyBitmap2) ; 
		 	// Reversed argument order compared with the unchecked branch: filtered bitmap first,
		 	// tab image second.
		 	Bitmap MyBitmap3 = output(MyBitmap,page.Picture.Image)	;
		 	Image MyImage=reform_24bppRgb(MyBitmap3) ;
		 	previewDialog.picture.Image = pic_size_small(MyImage);  		 	 
         }
    }
 /// <summary>
 /// Commits the preview: the Image held in the preview picture's Tag replaces the tab's image (a
 /// null Tag leaves the tab with no image). Closing the form that owns the button ends the modal
 /// ShowDialog call in the Click handler that opened it.
 /// </summary>
 void wd_sharpen_btn_Click(Object who, EventArgs e) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            page.Picture.Image = (Image)previewDialog.picture.Image.Tag ; 
            previewDialog.button.FindForm().Close();
    }
  /// <summary>
  /// Three-stage attempt: rectangle selection with preview, then free-form selection with preview,
  /// then the whole image with no preview. Each later stage runs only when the one before throws.
  /// </summary>
  void wd_sepia_Click(Object who,EventArgs e){
	try {
		  ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
                  page.Picture.Invalidate(); 
		  Image current= page.Picture.Image ; 
		  Image selected = rct_selection.selected_image() ;
            	  // A non-null selection passes at once through the first operand. A null one
            	  // throws on selected.Width, and the catch below turns that into the free-form
            	  // attempt.
            	  if (selected != null || selected.Width > 0 || selected.Height >0  ) { 
            		  // A new dialog is created on every click, so the handlers attached next
            		  // belong only to this instance and do not pile up across clicks.
            		  previewDialog= new SelectionOptionsForm()	; 
              		  previewDialog.ShowInTaskbar=false	; 
                	  previewDialog.checkbox.CheckedChanged +=new EventHandler(wd_sepia_rect_CheckedChanged);
        	  	  // The button commits through wd_sepia_btn_Click; the checkbox switches between
        	  	  // the two rectangle preview modes.
        	  	  previewDialog.button.Click += new EventHandler(wd_sepia_btn_Click); //결과 반영버튼 handler 등록  	     	 
        		  Image selected_image =selected ;
        		  Bitmap MyBitmap0=reform_24bppRgb(selected_image) ;

			  // TexturedFilter applies Sepia and mixes it with the unfiltered pixels under a
			  // wood-grain mask the size of the image, so the tint shows in grain-shaped bands
			  // rather than uniformly.
			  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Sepia()) ; //sepia rendering 스타일 적용
        		  Bitmap MyBitmap = Textured.Apply(MyBitmap0) ; 

        		  // Same argument order as the unchecked branch of wd_sepia_rect_CheckedChanged,
        		  // so the first preview matches the checkbox's initial unchecked state.
        		  Bitmap MyBitmap2 = output(page.Picture.Image,MyBitmap)	;
        		  Image MyImage=reform_24bppRgb(MyBitmap2) ;
        		  previewDialog.picture.Image =pic_size_small(MyImage);  		 	 
        		  // Blocks until the dialog closes; while it is open, checkbox toggles rerun the
        		  // preview and the button commits the result.
        		  previewDialog.ShowDialog(); //포커스 고정
 	    	}
	}	 
	catch (Exception exception) {
	// Reached on any exception from the rectangle path, including a null rectangle selection.
	try {
                 ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
                  page.Picture.Invalidate(); 
		  Image current= page.Picture.Image ; 
		  // The cut-out image is used only for the test below; the preview is built from the whole
		  // image.
		  Image selected = free_selection.GetSelectedAreaImage(current, Color.Transparent,free_selection.points) ; 
	 	  // Passes when a cut-out image exists or the point list has a non-zero bounding width. An
	 	  // exception here or below falls through to the whole-image fallback.
	 	  if (selected != null || free_selection.GetPointListBounds(free_selection.points).Width > 0    ) { 
            		  previewDialog= new SelectionOptionsForm()	; 
              		  previewDialog.ShowInTaskbar=false	; 
                	  previewDialog.checkbox.CheckedChanged +=new EventHandler(wd_sepia_free_CheckedChanged);
                	  previewDialog.button.Click += new EventHandler(wd_sepia_btn_Click) ; 
			  // The whole tab image is filtered, not just the selection, and the free-form area is
			  // cut from the filtered result afterwards.
			  Bitmap MyBitmap0 = reform_24bppRgb(page.Picture.Image);

			  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Sepia()) ; //sepia rendering 스타일 적용
        		  Bitmap MyBitmap = Textured.Apply(reform_24bppRgb(MyBitmap0)) ; 
		 	  // Cuts the free-form area out of the filtered image, with the pixels outside the
		 	  // points set to Color.Transparent.
		 	  Bitmap selectedArea = free_selection.GetSelectedAreaImage(MyBitmap, Color.Transparent,free_selection.points) ; 
		 	  // output_free gets the unfiltered whole image as its first argument and the filtered
		 	  // cut-out as its second.
		 	  Bitmap combined = output_free(MyBitmap0,selectedArea);
        		  previewDialog.picture.Image =pic_size_small(combined);  		 	 
        		  previewDialog.ShowDialog(); //포커스 고정
	    }
         
	}	 
	catch (Exception exception2) {
		  // Last resort: no preview dialog and no Tag. The filtered bitmap is written straight
		  // into the tab.
		  ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
                  page.Picture.Invalidate(); 
		  Bitmap current = reform_24bppRgb( page.Picture.Image ); 
                  	  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Sepia()) ; //sepia rendering 스타일 적용
        		  page.Picture.Image = Textured.Apply(current) ;
	}
}
   } 
 /// <summary>
 /// Rebuilds the free-form preview when the checkbox toggles. The branches swap which image is
 /// filtered and which is cut out by the points.
 /// </summary>
 void wd_sepia_free_CheckedChanged(Object who, EventArgs e) {
         if (previewDialog.checkbox.CheckState==CheckState.Unchecked) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            page.Picture.Invalidate(); 
            // Unchecked mode: the unfiltered whole image is the base passed to output_free, and
            // the filtered free-form cut-out is the second argument, as in wd_sepia_Click.
            Bitmap MyBitmap2 = reform_24bppRgb(page.Picture.Image) ; 

            	  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Sepia()) ; //sepia rendering 스타일 적용
        	  Bitmap MyBitmap = Textured.Apply(reform_24bppRgb(MyBitmap2)) ; 
		 	Bitmap selectedArea = free_selection.GetSelectedAreaImage(MyBitmap, Color.Transparent,free_selection.points) ; 
		 	Bitmap combined = output_free(MyBitmap2,selectedArea);
        	  previewDialog.picture.Image =pic_size_small(combined);  		 	 
         }

          if (previewDialog.checkbox.CheckState==CheckState.Checked) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            page.Picture.Invalidate(); 
            
		// Checked mode cuts the area from free_selection.Image, which is not filtered here,
		// instead of from the filtered bitmap.
		Bitmap selectedArea = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent, free_selection.points) ;
	   	  	TexturedFilter Textured2 = new TexturedFilter(new WoodTexture(), new Sepia()) ; //sepia rendering 스타일 적용
        	 	 Bitmap MyBitmap7 = Textured2.Apply(reform_24bppRgb(page.Picture.Image)) ; 
			 // Roles are reversed from the unchecked branch: the filtered whole image is the first
			 // argument and the unfiltered cut-out the second.
			 previewDialog.picture.Image = pic_size_small(output_free(MyBitmap7,selectedArea)) ;
           

         }
    }

    /// <summary>
    /// Rectangle preview for sepia, built like wd_sharpen_rect_CheckedChanged with Sepia in place
    /// of Sharpen: rect_checkchange feeds the unchecked branch and the converted rct_selection
    /// image feeds the checked one.
    /// </summary>
    void wd_sepia_rect_CheckedChanged(Object who, EventArgs e) {
         if (previewDialog.checkbox.CheckState==CheckState.Unchecked) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수

 			  System.Drawing.Bitmap selected_image = rect_checkchange()		; //sepia rendering 스타일 적용할 비트맵 선택

			 	TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Sepia()) ; //sepia rendering 스타일 적용
                	Bitmap MyBitmap = Textured.Apply(selected_image) ; 
		 	// Tab image first and filtered bitmap second here; the checked branch reverses this
		 	// order.
		 	Bitmap MyBitmap2 = output(page.Picture.Image,MyBitmap)	;
		 	Image MyImage=reform_24bppRgb(MyBitmap2) ;
		 	previewDialog.picture.Image =pic_size_small(MyImage);  		 	 
         }

          if (previewDialog.checkbox.CheckState==CheckState.Checked) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            Image current = page.Picture.Image ;
            Image selected = rct_selection.selected_image() ;
             Image selected_image =selected ;

             Bitmap MyBitmap2  =reform_24bppRgb(selected_image) ;


			 	TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Sepia()) ; //sepia rendering 스타일 적용
                	Bitmap MyBitmap = Textured.Apply(MyBitmap2) ; 
		 	// Filtered bitmap first and tab image second, the reverse of the unchecked branch.
		 	Bitmap MyBitmap3 = output(MyBitmap,page.Picture.Image)	;
		 	Image MyImage=reform_24bppRgb(MyBitmap3) ;
		 	previewDialog.picture.Image = pic_size_small(MyImage);  		 	 
         }
    }
 /// <summary>
 /// Commits the Tag of the current preview image to the tab and closes the dialog, in the same way
 /// as wd_sharpen_btn_Click.
 /// </summary>
 void wd_sepia_btn_Click(Object who, EventArgs e) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수

            page.Picture.Image = (Image)previewDialog.picture.Image.Tag ; 
            previewDialog.button.FindForm().Close();
    }

  /// <summary>
  /// Same three-stage selection fallback as wd_sepia_Click, with a hue change as the inner filter.
  /// </summary>
  void wd_hue_Click(Object who,EventArgs e){
	try {
		  ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
                  page.Picture.Invalidate(); 
		  Image current= page.Picture.Image ; 
		  Image selected = rct_selection.selected_image() ;
            	  // A null selection throws on Width and moves control to the free-form attempt;
            	  // any non-null selection passes.
            	  if (selected != null || selected.Width > 0 || selected.Height >0  ) { 
            		  previewDialog= new SelectionOptionsForm()	; 
              		  previewDialog.ShowInTaskbar=false	; 
                	  previewDialog.checkbox.CheckedChanged +=new EventHandler(wd_hue_rect_CheckedChanged);
        	  	  previewDialog.button.Click += new EventHandler(wd_hue_btn_Click); //결과 반영버튼 handler 등록  	     	 
        		  Image selected_image =selected ;
        		  Bitmap MyBitmap0=reform_24bppRgb(selected_image) ;

			  // HueModifier gives each pixel it processes the one hue passed to it while keeping
			  // saturation and luminance. The wood mask limits how strongly that shows at each
			  // point.
			  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new HueModifier(500)) ;
        		  Bitmap MyBitmap = Textured.Apply(MyBitmap0) ; 

        		  Bitmap MyBitmap2 = output(page.Picture.Image,MyBitmap)	;
        		  Image MyImage=reform_24bppRgb(MyBitmap2) ;
        		  previewDialog.picture.Image =pic_size_small(MyImage);  		 	 
        		  previewDialog.ShowDialog(); //포커스 고정
 	    	}
	}	 
	catch (Exception exception) {
	// Free-form attempt, reached when the rectangle path throws.
	try {
                 ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
                  page.Picture.Invalidate(); 
		  Image current= page.Picture.Image ; 
		  Image selected = free_selection.GetSelectedAreaImage(current, Color.Transparent,free_selection.points) ; 
	 	  // The cut-out is used only for this test; a throw here leads to the whole-image
	 	  // fallback.
	 	  if (selected != null || free_selection.GetPointListBounds(free_selection.points).Width > 0    ) { 
            		  previewDialog= new SelectionOptionsForm()	; 
              		  previewDialog.ShowInTaskbar=false	; 
                	  previewDialog.checkbox.CheckedChanged +=new EventHandler(wd_hue_free_CheckedChanged);
                	  previewDialog.button.Click += new EventHandler(wd_hue_btn_Click) ; 
			  Bitmap MyBitmap0 = reform_24bppRgb(page.Picture.Image);

			  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new HueModifier(500)) ;
        		  Bitmap MyBitmap = Textured.Apply(reform_24bppRgb(MyBitmap0)) ; 
		 	  Bitmap selectedArea = free_selection.GetSelectedAreaImage(MyBitmap, Color.Transparent,free_selection.points) ; 
		 	  Bitmap combined = output_free(MyBitmap0,selectedArea);
        		  previewDialog.picture.Image =pic_size_small(combined);  		 	 
        		  previewDialog.ShowDialog(); //포커스 고정
	    }
         
	}	 
	catch (Exception exception2) {
		  // Whole-image hue change committed directly, without a preview or a Tag.
		  ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
                  page.Picture.Invalidate(); 
		  Bitmap current = reform_24bppRgb( page.Picture.Image ); 
                  	  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new HueModifier(500)) ;
        		  page.Picture.Image = Textured.Apply(current) ;
	}
}
   } 
 /// <summary>
 /// Free-form hue preview. Unchecked filters the whole image and overlays the filtered cut-out on
 /// the unfiltered base; checked uses the filtered whole image as base with the unfiltered cut-out
 /// from free_selection.Image.
 /// </summary>
 void wd_hue_free_CheckedChanged(Object who, EventArgs e) {
         if (previewDialog.checkbox.CheckState==CheckState.Unchecked) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            page.Picture.Invalidate(); 
            Bitmap MyBitmap2 = reform_24bppRgb(page.Picture.Image) ; 

            	  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new HueModifier(500)) ;
        	  Bitmap MyBitmap = Textured.Apply(reform_24bppRgb(MyBitmap2)) ; 
		 	Bitmap selectedArea = free_selection.GetSelectedAreaImage(MyBitmap, Color.Transparent,free_selection.points) ; 
		 	Bitmap combined = output_free(MyBitmap2,selectedArea);
        	  previewDialog.picture.Image =pic_size_small(combined);  		 	 
         }

          if (previewDialog.checkbox.CheckState==CheckState.Checked) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            page.Picture.Invalidate(); 
            
		// The cut-out comes from free_selection.Image rather than from the filtered bitmap.
		Bitmap selectedArea = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent, free_selection.points) ;
	   	  	TexturedFilter Textured2 = new TexturedFilter(new WoodTexture(), new HueModifier(500)) ;
        	 	 Bitmap MyBitmap7 = Textured2.Apply(reform_24bppRgb(page.Picture.Image)) ; 
			 previewDialog.picture.Image = pic_size_small(output_free(MyBitmap7,selectedArea)) ;
           

         }
    }

    /// <summary>
    /// Rectangle hue preview with the same two branches as wd_sepia_rect_CheckedChanged; only the
    /// inner filter differs.
    /// </summary>
    void wd_hue_rect_CheckedChanged(Object who, EventArgs e) {
         if (previewDialog.checkbox.CheckState==CheckState.Unchecked) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수

 			  System.Drawing.Bitmap selected_image = rect_checkchange()		;

			 	TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new HueModifier(500)) ;
                	Bitmap MyBitmap = Textured.Apply(selected_image) ; 
		 	Bitmap MyBitmap2 = output(page.Picture.Image,MyBitmap)	;
		 	Image MyImage=reform_24bppRgb(MyBitmap2) ;
		 	previewDialog.picture.Image =pic_size_small(MyImage);  		 	 
         }

          if (previewDialog.checkbox.CheckState==CheckState.Checked) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            Image current = page.Picture.Image ;
            Image selected = rct_selection.selected_image() ;
             Image selected_image =selected ;

             Bitmap MyBitmap2  =reform_24bppRgb(selected_image) ;


			 	TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new HueModifier(500)) ;
                	Bitmap MyBitmap = Textured.Apply(MyBitmap2) ; 
		 	// Argument order swapped relative to the unchecked branch.
		 	Bitmap MyBitmap3 = output(MyBitmap,page.Picture.Image)	;
		 	Image MyImage=reform_24bppRgb(MyBitmap3) ;
		 	previewDialog.picture.Image = pic_size_small(MyImage);  		 	 
         }
    }

 /// <summary>
 /// Writes the preview image's Tag into the tab and closes the dialog that owns the button.
 /// </summary>
 void wd_hue_btn_Click(Object who, EventArgs e) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수

            page.Picture.Image = (Image)previewDialog.picture.Image.Tag ; 
            previewDialog.button.FindForm().Close();
    }

/// <summary>
/// Same three-stage fallback as wd_sepia_Click, using a per-channel lookup table as the inner
/// filter.
/// </summary>
void wd_color_remapping_Click(Object who,EventArgs e){
	try {
		ImageTabPage page = (ImageTabPage)(tab_control.SelectedTab) ; 
		 page.Picture.Invalidate() ; 
		Image current = page.Picture.Image ; 
		Image selected = rct_selection.selected_image() ;
		if(selected != null || selected.Width > 0 || selected.Height >0){  	  
			// Lookup table of 256 entries, one per input intensity.
			byte[] pixelValues = new byte[256] ; 
			for(int i = 0 ;i<256;i++){
				// Each entry is 2^((2+i)/32), truncated by the byte cast; the 32.0 keeps the
				// division in floating point. i=0 gives about 1.04, so 1; i=128 gives about 16.7,
				// so 16; i=222 gives 128; i=253 gives about 250.6, so 250. Math.Min caps i=254
				// (256) and i=255 (about 261.5) at 255 before the cast. Most tones end up much
				// darker.
				pixelValues[i] = (byte)Math.Min(255 , Math.Pow(2,(2+i)/32.0)) ; 
			}
            		  previewDialog= new SelectionOptionsForm()	; 
              		  previewDialog.ShowInTaskbar=false	; 
                	  previewDialog.checkbox.CheckedChanged +=new EventHandler(wd_color_remapping_rect_CheckedChanged);
                	  previewDialog.button.Click += new EventHandler(wd_color_remapping_btn_Click); //결과 반영버튼 handler 등록 
			  Image selected_image = selected ;
			  Bitmap MyBitmap0 = reform_24bppRgb(selected_image) ; 
			  
		  	  // The same table is used for red, green and blue, so each channel is remapped
		  	  // identically and inside the wood-grain mask the hue is changed only through the
		  	  // uneven per-channel remap.
		  	  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new ColorRemapping(pixelValues,pixelValues,pixelValues)) ;
                	  Bitmap MyBitmap = Textured.Apply(MyBitmap0) ; 
		 	  Bitmap MyBitmap2 = output(page.Picture.Image,MyBitmap)	;
			  Image MyImage = reform_24bppRgb(MyBitmap2) ;
			  previewDialog.picture.Image = pic_size_small(MyImage) ;
			  previewDialog.ShowDialog() ; //모달창로 고정
		}

	}	 
	catch (Exception exception) {
	try {
			ImageTabPage page = (ImageTabPage)(tab_control.SelectedTab) ; 
		 	page.Picture.Invalidate() ; 
			Image current = page.Picture.Image ; 
		  	Image selected = free_selection.GetSelectedAreaImage(current, Color.Transparent,free_selection.points) ; 
			// Free-form attempt, reached when the rectangle path throws; the table is built only
			// after this test passes.
			if(selected != null || free_selection.GetPointListBounds(free_selection.points).Width > 0  ){  	 
			byte[] pixelValues = new byte[256] ; 
			for(int i = 0 ;i<256;i++){
				pixelValues[i] = (byte)Math.Min(255 , Math.Pow(2,(2+i)/32.0)) ; 
			}

            		  previewDialog= new SelectionOptionsForm()	; 
              		  previewDialog.ShowInTaskbar=false	; 
                	  previewDialog.checkbox.CheckedChanged +=new EventHandler(wd_color_remapping_free_CheckedChanged);
                	  previewDialog.button.Click += new EventHandler(wd_color_remapping_btn_Click); //결과 반영버튼 handler 등록 
			  Bitmap MyBitmap0 = reform_24bppRgb(page.Picture.Image);
			  
		  	  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new ColorRemapping(pixelValues,pixelValues,pixelValues)) ;
                	  Bitmap MyBitmap = Textured.Apply(reform_24bppRgb(MyBitmap0)) ; 
		 	  Bitmap selectedArea = free_selection.GetSelectedAreaImage(MyBitmap, Color.Transparent,free_selection.points) ; 
		 	  Bitmap combined = output_free(MyBitmap0,selectedArea);
			  previewDialog.picture.Image = pic_size_small(combined) ;
			  previewDialog.ShowDialog() ; //모달창로 고정
		}
         
	}	 
	catch (Exception exception2) {
       // The table is rebuilt here because the copies in the try blocks are out of scope in this
       // catch.
       byte[] pixelValues = new byte[256] ; 
			for(int i = 0 ;i<256;i++){
				pixelValues[i] = (byte)Math.Min(255 , Math.Pow(2,(2+i)/32.0)) ; 
			}
		  ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
                  page.Picture.Invalidate(); 
		  Bitmap current = reform_24bppRgb( page.Picture.Image ); 
                  	  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new ColorRemapping(pixelValues,pixelValues,pixelValues)) ;
        		  // Whole-image remap committed directly, with no preview dialog.
        		  page.Picture.Image = Textured.Apply(current) ;
	}
}
   } 
 /// <summary>
 /// Free-form remap preview. Each branch builds its own copy of the same table, then follows the
 /// same base and cut-out swap as wd_sepia_free_CheckedChanged.
 /// </summary>
 void wd_color_remapping_free_CheckedChanged(Object who, EventArgs e) {
         if (previewDialog.checkbox.CheckState==CheckState.Unchecked) {
byte[] pixelValues = new byte[256] ; 
			for(int i = 0 ;i<256;i++){
				pixelValues[i] = (byte)Math.Min(255 , Math.Pow(2,(2+i)/32.0)) ; 
			}

            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            page.Picture.Invalidate(); 
            Bitmap MyBitmap2 = reform_24bppRgb(page.Picture.Image) ; 

		TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new ColorRemapping(pixelValues,pixelValues,pixelValues)) ;
        	Bitmap MyBitmap = Textured.Apply(reform_24bppRgb(MyBitmap2)) ; 

		 	Bitmap selectedArea = free_selection.GetSelectedAreaImage(MyBitmap, Color.Transparent,free_selection.points) ; 
		 	Bitmap combined = output_free(MyBitmap2,selectedArea);
        	  previewDialog.picture.Image =pic_size_small(combined);  		 	 
         }

          if (previewDialog.checkbox.CheckState==CheckState.Checked) {
byte[] pixelValues = new byte[256] ; 
			for(int i = 0 ;i<256;i++){
				pixelValues[i] = (byte)Math.Min(255 , Math.Pow(2,(2+i)/32.0)) ; 
			}
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            page.Picture.Invalidate(); 
            
		
		// Unfiltered cut-out from free_selection.Image, overlaid through output_free on the
		// filtered whole image.
		Bitmap selectedArea = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent, free_selection.points) ;
	   	  	TexturedFilter Textured2 = new TexturedFilter(new WoodTexture(), new ColorRemapping(pixelValues,pixelValues,pixelValues)) ;
        	 	 Bitmap MyBitmap7 = Textured2.Apply(reform_24bppRgb(page.Picture.Image)) ; 
			 previewDialog.picture.Image = pic_size_small(output_free(MyBitmap7,selectedArea)) ;
           

         }
    }

 /// <summary>
 /// Rectangle remap preview. Each branch rebuilds the table, then uses the same bitmaps and output
 /// argument order as the other rect handlers.
 /// </summary>
 void wd_color_remapping_rect_CheckedChanged(Object who, EventArgs e) {
         if (previewDialog.checkbox.CheckState==CheckState.Unchecked) {
byte[] pixelValues = new byte[256] ; 
			for(int i = 0 ;i<256;i++){
				pixelValues[i] = (byte)Math.Min(255 , Math.Pow(2,(2+i)/32.0)) ; 
			}
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수

 			  System.Drawing.Bitmap selected_image = rect_checkchange()		;

			 	TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new ColorRemapping(pixelValues,pixelValues,pixelValues)) ;
                	Bitmap MyBitmap = Textured.Apply(selected_image) ; 
		 	Bitmap MyBitmap2 = output(page.Picture.Image,MyBitmap)	;
		 	Image MyImage=reform_24bppRgb(MyBitmap2) ;
		 	previewDialog.picture.Image =pic_size_small(MyImage);  		 	 
         }

          if (previewDialog.checkbox.CheckState==CheckState.Checked) {
byte[] pixelValues = new byte[256] ; 
			for(int i = 0 ;i<256;i++){
				pixelValues[i] = (byte)Math.Min(255 , Math.Pow(2,(2+i)/32.0)) ; 
			}
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
            Image current = page.Picture.Image ;
            Image selected = rct_selection.selected_image() ;
             Image selected_image =selected ;

             Bitmap MyBitmap2  =reform_24bppRgb(selected_image) ;


			 	TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new ColorRemapping(pixelValues,pixelValues,pixelValues)) ;
                	Bitmap MyBitmap = Textured.Apply(MyBitmap2) ; 
		 	// Filtered bitmap first and tab image second, the reverse of the unchecked branch.
		 	Bitmap MyBitmap3 = output(MyBitmap,page.Picture.Image)	;
		 	Image MyImage=reform_24bppRgb(MyBitmap3) ;
		 	previewDialog.picture.Image = pic_size_small(MyImage);  		 	 
         }
    }
 /// <summary>
 /// Commits the preview image's Tag to the tab and closes the dialog.
 /// </summary>
 void wd_color_remapping_btn_Click(Object who, EventArgs e) {
            ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수

            page.Picture.Image = (Image)previewDialog.picture.Image.Tag ; 
            previewDialog.button.FindForm().Close();
    }

/// <summary>
/// Same three-stage fallback as the other Click handlers, with a 3x3 convolution as the inner
/// filter.
/// </summary>
void wd_convolution_Click(Object who,EventArgs e){
	try {
		ImageTabPage page = (ImageTabPage)(tab_control.SelectedTab) ; 
		 page.Picture.Invalidate() ; 
		Image current = page.Picture.Image ; 
		Image selected = rct_selection.selected_image() ;
		// A null rectangle selection throws on Width and leads to the free-form attempt.
		if(selected != null || selected.Width > 0 || selected.Height >0){  	  
			// Weights rise from -2 at top-left to +2 at bottom-right and sum to 1, so changes in
			// brightness along that diagonal are pushed up or down while flat areas keep their
			// sum.
			int[,] kernel= { { -2, -1, 0 }, { -1, 1,1 }, { 0, 1, 2 } };
            		  previewDialog= new SelectionOptionsForm()	; 
              		  previewDialog.ShowInTaskbar=false	; 
                	  previewDialog.checkbox.CheckedChanged +=new EventHandler(wd_convolution_rect_CheckedChanged);
                	  previewDialog.button.Click += new EventHandler(wd_convolution_btn_Click); //결과 반영버튼 handler 등록 
			  Image selected_image = selected ;
			  Bitmap MyBitmap0 = reform_24bppRgb(selected_image) ; 
			  
		  	  // The weighted sum is divided by 5. A flat patch of value 200 gives 200 × 1 / 5 =
		  	  // 40, so flat areas fall to a fifth of their brightness where the wood mask lets the
		  	  // filter through.
		  	  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Convolution(kernel, 5)) ;
                	  Bitmap MyBitmap = Textured.Apply(MyBitmap0) ; 
		 	  Bitmap MyBitmap2 = output(page.Picture.Image,MyBitmap)	;
			  Image MyImage = reform_24bppRgb(MyBitmap2) ;
			  previewDialog.picture.Image = pic_size_small(MyImage) ;
			  previewDialog.ShowDialog() ; //모달창로 고정
		}

	}	 
	catch (Exception exception) {
	try {
			ImageTabPage page = (ImageTabPage)(tab_control.SelectedTab) ; 
		 	page.Picture.Invalidate() ; 
			Image current = page.Picture.Image ; 
		  	Image selected = free_selection.GetSelectedAreaImage(current, Color.Transparent,free_selection.points) ; 
			// Free-form attempt; a throw from here leads to the whole-image fallback below.
			if(selected != null || free_selection.GetPointListBounds(free_selection.points).Width > 0  ){  	  
			int[,] kernel= { { -2, -1, 0 }, { -1, 1,1 }, { 0, 1, 2 } };

            		  previewDialog= new SelectionOptionsForm()	; 
              		  previewDialog.ShowInTaskbar=false	; 
                	  previewDialog.checkbox.CheckedChanged +=new EventHandler(wd_convolution_free_CheckedChanged);
                	  previewDialog.button.Click += new EventHandler(wd_convolution_btn_Click); //결과 반영버튼 handler 등록 
			  Bitmap MyBitmap0 = reform_24bppRgb(page.Picture.Image);
			  
		  	  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Convolution(kernel, 5)) ;
                	  Bitmap MyBitmap = Textured.Apply(reform_24bppRgb(MyBitmap0)) ; 
		 	  Bitmap selectedArea = free_selection.GetSelectedAreaImage(MyBitmap, Color.Transparent,free_selection.points) ; 
		 	  Bitmap combined = output_free(MyBitmap0,selectedArea);
			  previewDialog.picture.Image = pic_size_small(combined) ;
			  previewDialog.ShowDialog() ; //모달창로 고정
		}
         
	}	 
	catch (Exception exception2) {
                    // The kernel is declared again because the try-block copies are not in scope
                    // in this catch.
                    int[,] kernel= { { -2, -1, 0 }, { -1, 1,1 }, { 0, 1, 2 } };
		  ImageTabPage page= (ImageTabPage)(tab_control.SelectedTab); //tab_control의 선택된 tab을 할당할 임시변수
                  page.Picture.Invalidate(); 
		  Bitmap current = reform_24bppRgb( page.Picture.Image ); 
                  	  TexturedFilter Textured = new TexturedFilter(new WoodTexture(), new Convolution(kernel, 5)) ;
        		  // Whole-image convolution written straight into the tab, with no preview and no
        		  // Tag.
        		  page.Picture.Image = Textured.Apply(current) ;
	}
}
   } 
}
