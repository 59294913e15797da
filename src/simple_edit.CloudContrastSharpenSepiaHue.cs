/*
 * Applies AForge effects to the image in the selected tab, using a clouds texture to blend them:
 * contrast correction, sharpening, sepia and a hue change. The form's Text chooses the scope. In
 * the rectangular and free-form selection modes, a Click handler builds a PreviewForm, stores it
 * in the shared previewForm field, wires its checkbox and button, and shows a downsized preview.
 * In Cursor mode the whole image is replaced at once. Toggling the checkbox recomputes the preview
 * with the compositing arguments swapped. The button handlers copy the preview picture's Tag back
 * to the tab, so they must run after a Click has created the preview.
 */
using System.Drawing;
using System.Windows.Forms;
using AForge.Imaging.Filters;

internal partial class simple_edit : Form
{
    /// <summary>
    /// Commits a preview to the active tab. The picture box receives whatever the preview picture's
    /// Tag holds. If Tag is null the tab's image becomes null; if it holds something other than an
    /// Image, the cast throws InvalidCastException. The preview window is then closed through the
    /// shared previewForm field.
    /// </summary>
    private void cld_brightness_btn_Click(
                                  object who, System.EventArgs e)
     { ImageTab current = (ImageTab) tab_control.SelectedTab;
       current.pc.Image =  (Image)previewForm.picture1.Image.Tag;
       // FindForm returns the form that contains button1, so this Close reaches the window that
       // holds the preview's button before the field itself is closed.
       previewForm.button1.FindForm().Close();
       previewForm.FindForm().Close();
     }

/// <summary>
/// Dispatches on the form's Text. The three tests are independent, but Text can equal at most one
/// of the strings, so at most one branch runs and any other title does nothing. Any exception
/// thrown inside, for example by the selection helpers, is caught and reported as a missing region.
/// </summary>
private void cld_contrast_Click(
              object who, System.EventArgs e) 
    { try {
      // Rectangular mode: the filter runs only on the sub-image from rct_selection, which output
      // then composites with the full tab image.
      if (this.Text == "Rectangular Selection")
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          // Invalidate only asks the tab's picture box to repaint; it leaves the image untouched.
          current.pc.Invalidate();
          Image full = current.pc.Image;
          // If selected_image throws, the catch runs before any preview window exists.
          Image sub = rct_selection.selected_image();
          // The new window replaces whatever the shared field held, so the handlers wired next,
          // which read the field, act on this preview.
          previewForm = new PreviewForm();
          previewForm.ShowInTaskbar = false;

          previewForm.checkbox1.CheckedChanged
            += new System.EventHandler
                    (cld_contrast_rect_CheckedChanged);
          previewForm.button1.Click
            += new System.EventHandler(cld_contrast_btn_Click);

          Image img_9 = sub;
          // The filter receives a 24 bpp RGB bitmap, a pixel format the AForge texture filter
          // accepts.
          Bitmap bmp_9 = reform_24bppRgb(img_9);

          // TexturedFilter runs ContrastCorrection(0.5) and mixes its output with the unfiltered
          // pixels, using the clouds texture value (0 to 1) as the weight. For example, with
          // texture 0.25, filtered 200 and original 100, a channel becomes 0.25·200 + 0.75·100 =
          // 125. The contrast change therefore shows in cloud-shaped patches.
          AForge.Imaging.Filters.TexturedFilter txtfltr_9 = 
              new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                  ContrastCorrection(0.5));
          Bitmap bmp_10 = txtfltr_9.Apply(bmp_9);
          // The order is full tab image first, filtered selection second; the checked branch of
          // the rectangular checkbox handler reverses it.
          Bitmap img_10 = output(current.pc.Image,bmp_10);
          Image img_11 = reform_24bppRgb(img_10);

          // Only a reduced copy is displayed; the commit handler reads the picture's Tag rather
          // than this displayed image.
          previewForm.picture1.Image = pic_size_small(img_11);
          previewForm.Show(); }
      // Free-form mode: the whole image is filtered, the polygon in free_selection.points is cut
      // out of the filtered copy, and output_free lays that cut-out over the unfiltered original.
      if (this.Text == "Free Form Selection")
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          current.pc.Invalidate();

          Image full = current.pc.Image;

          // The returned bitmap is discarded. If the call throws, no preview is built and the
          // catch below shows the message.
          free_selection.GetSelectedAreaImage(free_selection.Image,
			              Color.Transparent,
				      free_selection.points);

             previewForm = new PreviewForm();

; previewForm.ShowInTaskbar = false;

;  previewForm.checkbox1.CheckedChanged
      += new System.EventHandler
                     (cld_contrast_free_CheckedChanged);
        previewForm.button1.Click
             += new System.EventHandler(cld_contrast_btn_Click);

        // img_000 is the unfiltered 24 bpp base that output_free draws onto.
        Bitmap img_000 = reform_24bppRgb(current.pc.Image);
        AForge.Imaging.Filters.TexturedFilter img0 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                ContrastCorrection(0.5));
        Bitmap img_001 = img0.Apply(reform_24bppRgb(img_000));
        // Color.Transparent is passed with the polygon points, so the cut is taken from the
        // filtered bitmap rather than from free_selection.Image.
        Bitmap img_0 = free_selection.GetSelectedAreaImage(img_001,
			              Color.Transparent,
				      free_selection.points);


        // Base first, cut-out second; the checked branch of the free-form checkbox handler uses
        // the filtered image as the base instead.
        Bitmap img_1 = output_free(img_000,
                             img_0);
                                
                                

       previewForm.picture1.Image = pic_size_small(img_1);
       previewForm.Show(); }
      // Cursor mode opens no preview and wires no handlers: the filtered whole image replaces the
      // tab's image right away.
      if (this.Text == "Cursor")
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          current.pc.Invalidate();

         Bitmap bmp = reform_24bppRgb(current.pc.Image);
        AForge.Imaging.Filters.TexturedFilter AFfilter = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                ContrastCorrection(0.5));
          current.pc.Image = AFfilter.Apply(bmp);
          } 

       } catch (System.Exception)
        { MessageBox.Show("No Region Selected"); }
    }
    /// <summary>
    /// Recomputes the free-form preview when the checkbox changes. CheckState 0 is Unchecked and
    /// reproduces the Click result. Checked lays the unfiltered polygon over the filtered full
    /// image. Indeterminate (2) matches neither test and leaves the preview as it was. There is no
    /// try block here, so an exception from the selection helpers propagates out of the event.
    /// </summary>
    private void cld_contrast_free_CheckedChanged(
                           object who, System.EventArgs e)
       { if ((int) previewForm.checkbox1.CheckState == 0)
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          current.pc.Invalidate();

        // The same steps as the Click's free-form branch, so unchecking returns the preview to its
        // first state.
        Bitmap img_000 = reform_24bppRgb(current.pc.Image);
        AForge.Imaging.Filters.TexturedFilter img0 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                ContrastCorrection(0.5));
        Bitmap img_001 = img0.Apply(reform_24bppRgb(img_000));
        Bitmap img_0 = free_selection.GetSelectedAreaImage(img_001,
			              Color.Transparent,
				      free_selection.points);


        Bitmap img_1 = output_free(img_000,
                             img_0);
                                
                                

       previewForm.picture1.Image = pic_size_small(img_1);
         }
        if (previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
          { ImageTab current=(ImageTab) tab_control.SelectedTab;
            current.pc.Invalidate();

            // In the checked state the cut-out comes from free_selection.Image and is left
            // unfiltered.
            Bitmap img_0 = free_selection.GetSelectedAreaImage(
					free_selection.Image,
			                Color.Transparent,
				        free_selection.points);
          AForge.Imaging.Filters.TexturedFilter Filter1 =
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.ContrastCorrection(0.5));

         // Here the whole tab image is filtered and becomes the background for the cut-out.
         Bitmap img_1 = Filter1.Apply(reform_24bppRgb(current.pc.Image));

        // Filtered base first, unfiltered cut-out second: the reverse of the unchecked branch.
        Bitmap img_3 = output_free(img_1, img_0);
        previewForm.picture1.Image = pic_size_small(img_3);
     }
    }
    /// <summary>
    /// Rectangular checkbox handler. Unchecked filters the bitmap from rect_checkchange and calls
    /// output(full image, filtered). Checked filters rct_selection.selected_image and calls
    /// output(filtered, full image), so the roles are reversed. Indeterminate matches neither test
    /// and changes nothing.
    /// </summary>
    private void cld_contrast_rect_CheckedChanged(
                   object who, System.EventArgs e)
    { if ((int) previewForm.checkbox1.CheckState == 0)
      { ImageTab current = (ImageTab) tab_control.SelectedTab;
        // The unchecked state takes its input from rect_checkchange, not from selected_image as
        // the initial Click did.
        Bitmap bmp = rect_checkchange();

        AForge.Imaging.Filters.TexturedFilter txtfltr = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                ContrastCorrection(0.5));
        Bitmap bmp_1 = txtfltr.Apply(bmp);
        Bitmap img_0 = output(current.pc.Image,bmp_1);
        // The composite is converted to 24 bpp before it is downsized for display.
        Image img_1 = reform_24bppRgb(img_0);

        previewForm.picture1.Image = pic_size_small(img_1);
       }
      if (previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          Image full = current.pc.Image;

          Image sub = rct_selection.selected_image();
          Image img_2 = sub;
          Bitmap bmp_2 =  reform_24bppRgb(img_2);

        AForge.Imaging.Filters.TexturedFilter txtfltr_1 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                 ContrastCorrection(0.5));

        Bitmap bmp_3 = txtfltr_1.Apply(bmp_2);
        // The filtered sub-image is passed first and the full tab image second.
        Bitmap img_3 = output(bmp_3,current.pc.Image);
        Image img_4 = reform_24bppRgb(img_3);

       previewForm.picture1.Image = pic_size_small(img_4);
     }
    }

    /// <summary>
    /// Commit handler that cld_contrast_Click wires to the preview's button: it copies the Tag
    /// image into the active tab and closes the preview.
    /// </summary>
    private void cld_contrast_btn_Click(
                                  object who, System.EventArgs e)
     { ImageTab current = (ImageTab) tab_control.SelectedTab;
       current.pc.Image =  (Image)previewForm.picture1.Image.Tag;
       previewForm.button1.FindForm().Close();
       previewForm.FindForm().Close();
     }
    /// <summary>
    /// Sharpen variant of the same three-mode dispatch. Only the inner filter changes, to AForge's
    /// Sharpen convolution, and the sharpen handlers are the ones wired to the preview.
    /// </summary>
    private void cld_sharpen_Click(
              object who, System.EventArgs e) 
    {try {
      if (this.Text == "Rectangular Selection")
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          current.pc.Invalidate();
          Image full = current.pc.Image;
          Image sub = rct_selection.selected_image();
          // Must run before the += lines, which attach to this new window's checkbox and button.
          previewForm = new PreviewForm();
          previewForm.ShowInTaskbar = false;

            previewForm.checkbox1.CheckedChanged
            += new System.EventHandler
                    (cld_sharpen_rect_CheckedChanged);
           previewForm.button1.Click
            += new System.EventHandler(cld_sharpen_btn_Click);

          Image img_0 = sub;
          Bitmap bmp_0 = reform_24bppRgb(img_0);

        // Because the texture is the mixing weight, sharpened pixels dominate where the clouds are
        // bright and original pixels where they are dark.
        AForge.Imaging.Filters.TexturedFilter txtfltr_00 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                      Sharpen());
       Bitmap bmp_1 = txtfltr_00.Apply(bmp_0);
       // The composite of full image and sharpened selection is what the preview shows.
       Bitmap img_1 = output(current.pc.Image,bmp_1);
       Image img_2 = reform_24bppRgb(img_1);
       previewForm.picture1.Image = pic_size_small(img_2);
       previewForm.Show(); }
      if (this.Text == "Free Form Selection")
     { ImageTab current = (ImageTab) tab_control.SelectedTab;

       current.pc.Invalidate();

       Image full = current.pc.Image;

       // The bitmap is discarded. If the call throws, the preview is skipped and the message below
       // is shown.
       free_selection.GetSelectedAreaImage(free_selection.Image,
			                   Color.Transparent,
				           free_selection.points);


       previewForm = new PreviewForm();

      previewForm.ShowInTaskbar = false;

      previewForm.checkbox1.CheckedChanged 
                    += new System.EventHandler
                     (cld_sharpen_free_CheckedChanged);
     previewForm.button1.Click
             += new System.EventHandler(cld_sharpen_btn_Click);

     Bitmap img_3 = reform_24bppRgb(current.pc.Image);
     AForge.Imaging.Filters.TexturedFilter txtfltr_11 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                      Sharpen());
     // img_3 stays the unsharpened base for output_free, while the sharpened result goes to the
     // polygon cut.
     Bitmap bmp_11 = txtfltr_11.Apply(reform_24bppRgb(img_3));
     Bitmap img_4 = free_selection.GetSelectedAreaImage(bmp_11,
			              Color.Transparent,
				      free_selection.points);

     // The sharpened polygon is laid over the untouched image, so only the selected area changes
     // in the preview.
     Bitmap img_5 = output_free( img_3,
                             img_4);
       previewForm.picture1.Image = pic_size_small(img_5);
       previewForm.Show(); }
     // Cursor: the entire image is sharpened and assigned to the tab's picture box with no
     // preview.
     if (this.Text == "Cursor")
       { ImageTab current = (ImageTab) tab_control.SelectedTab;
         current.pc.Invalidate();

         Bitmap img_33 = reform_24bppRgb(current.pc.Image);
         AForge.Imaging.Filters.TexturedFilter filter =
               new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                      Sharpen());

         current.pc.Image = filter.Apply(img_33);
       }

     } catch (System.Exception)
       { MessageBox.Show("No Region Selected"); }

    }
   /// <summary>
   /// Free-form checkbox handler for sharpening. State 0 rebuilds the initial preview. Checked
   /// overlays the unsharpened polygon on a sharpened full image. Indeterminate falls through both
   /// tests.
   /// </summary>
   private void cld_sharpen_free_CheckedChanged(
                           object who, System.EventArgs e)
       { if ((int) previewForm.checkbox1.CheckState == 0)
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          current.pc.Invalidate();

          Bitmap img_0 = reform_24bppRgb(current.pc.Image);

         AForge.Imaging.Filters.TexturedFilter txtfltr = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                      Sharpen());
         Bitmap bmp1 = txtfltr.Apply(reform_24bppRgb(img_0));
         Bitmap bmp2 = free_selection.GetSelectedAreaImage(bmp1,
			              Color.Transparent,
				      free_selection.points);

         Bitmap img_1 = output_free( img_0,
                             bmp2);
         previewForm.picture1.Image = pic_size_small(img_1);
         }
        if (previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
          { ImageTab current=(ImageTab) tab_control.SelectedTab;
            current.pc.Invalidate();

            // The unsharpened polygon from free_selection.Image is what stays unchanged in the
            // checked preview.
            Bitmap img_0 = free_selection.GetSelectedAreaImage(
					free_selection.Image,
			                Color.Transparent,
				        free_selection.points);
          AForge.Imaging.Filters.TexturedFilter Filter1 =
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                      Sharpen());

         Bitmap img_1 = Filter1.Apply(reform_24bppRgb(current.pc.Image));

        // The sharpened whole image is the base here, the reverse of the unchecked branch.
        Bitmap img_3 = output_free(img_1, img_0);
        previewForm.picture1.Image = pic_size_small(img_3);
      }
    }
   /// <summary>
   /// Rectangular checkbox handler for sharpening. Both branches convert the composite to 24 bpp
   /// and display a downsized copy, but they pass output its arguments in opposite orders.
   /// </summary>
   private void cld_sharpen_rect_CheckedChanged(
                   object who, System.EventArgs e)
    { if ((int) previewForm.checkbox1.CheckState == 0)
      {ImageTab current = (ImageTab) tab_control.SelectedTab;
       // In the unchecked state rect_checkchange supplies the bitmap to sharpen.
       Bitmap bmp = rect_checkchange();

       AForge.Imaging.Filters.TexturedFilter txtfltr_2 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                      Sharpen());
       Bitmap bmp_1 = txtfltr_2.Apply(bmp);
       Bitmap img_0 = output(current.pc.Image,bmp_1);
       Image img_1 = reform_24bppRgb(img_0);

       previewForm.picture1.Image = pic_size_small(img_1);
      }
      if (previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
       { ImageTab current = (ImageTab) tab_control.SelectedTab;
         Image full_2 = current.pc.Image;

         Image sub_1 = rct_selection.selected_image();
         Image img_2 = sub_1;
         Bitmap bmp_2 = reform_24bppRgb(img_2);

        AForge.Imaging.Filters.TexturedFilter txtfltr = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new AForge.Imaging.Filters.
                                      Sharpen());


        Bitmap bmp_3 = txtfltr.Apply(bmp_2);
        // Sharpened selection first, full image second.
        Bitmap img_3 = output(bmp_3,current.pc.Image);
        Image img_4 = reform_24bppRgb(img_3);

       previewForm.picture1.Image = pic_size_small(img_4);
     }
   }

    /// <summary>
    /// Sharpen commit: the Tag image becomes the tab's image and the preview closes.
    /// </summary>
    private void cld_sharpen_btn_Click(
                                  object who, System.EventArgs e)
     { ImageTab current = (ImageTab) tab_control.SelectedTab;
       current.pc.Image =  (Image)previewForm.picture1.Image.Tag;
       previewForm.button1.FindForm().Close();
       previewForm.FindForm().Close();
     }

    /// <summary>
    /// Sepia variant: the texture blends AForge's Sepia output with the original, so only the
    /// cloud-shaped parts take the sepia tone.
    /// </summary>
    private void cld_sepia_Click(
              object who, System.EventArgs e) 
    {try {
     if (this.Text == "Rectangular Selection")
     { ImageTab current = (ImageTab) tab_control.SelectedTab;
       current.pc.Invalidate();
       Image full=current.pc.Image;
       // The selection is read before the preview is built, so a failure here leaves the previous
       // previewForm in place and goes to the catch.
       Image sub=rct_selection.selected_image();
       previewForm = new PreviewForm();
       previewForm.ShowInTaskbar = false;

       previewForm.checkbox1.CheckedChanged
            += new System.EventHandler
                    (cld_sepia_rect_CheckedChanged);
       previewForm.button1.Click
            += new System.EventHandler(cld_sepia_btn_Click);

       Image img_11 = sub;
       Bitmap bmp_11 =  reform_24bppRgb(img_11);
       AForge.Imaging.Filters.TexturedFilter txtfltr_12 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new Sepia());
       Bitmap bmp_12 = txtfltr_12.Apply(bmp_11);
       // The composite of full image and sepia selection is what the preview displays.
       Bitmap img_12 = output(current.pc.Image,bmp_12);
       Image img_13 = reform_24bppRgb(img_12);
       previewForm.picture1.Image = pic_size_small(img_13);
       previewForm.Show(); }

      if (this.Text == "Free Form Selection")
     { ImageTab current = (ImageTab) tab_control.SelectedTab;
       current.pc.Invalidate();

       Image full = current.pc.Image;

       // The bitmap is discarded. An exception here stops the branch before a preview window is
       // created.
       free_selection.GetSelectedAreaImage(free_selection.Image,
			                   Color.Transparent,
				           free_selection.points);

    
       previewForm = new PreviewForm();
 
      previewForm.ShowInTaskbar = false;

      previewForm.checkbox1.CheckedChanged 
                    += new System.EventHandler
                     (cld_sepia_free_CheckedChanged);
      previewForm.button1.Click
             += new System.EventHandler(cld_sepia_btn_Click);

      // img_41 is the unfiltered base; the sepia copy is produced only for the polygon cut.
      Bitmap img_41 = reform_24bppRgb(current.pc.Image);
      AForge.Imaging.Filters.TexturedFilter txtfltr_11 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new Sepia());
      Bitmap bmp_81 = txtfltr_11.Apply(reform_24bppRgb(img_41));
      Bitmap img_42 = free_selection.GetSelectedAreaImage(bmp_81,
			              Color.Transparent,
				      free_selection.points);

      // Sepia polygon over the original image gives the preview.
      Bitmap img_43 = output_free( img_41,
                             img_42);
       previewForm.picture1.Image = pic_size_small(img_43);
       previewForm.Show(); }
     // Cursor: sepia over the whole image, applied without a preview.
     if (this.Text == "Cursor")
       { ImageTab current = (ImageTab) tab_control.SelectedTab;
         current.pc.Invalidate();

         Bitmap img_53 = reform_24bppRgb(current.pc.Image);
         AForge.Imaging.Filters.TexturedFilter filter =
               new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new Sepia());

         current.pc.Image = filter.Apply(img_53);
       }
     } catch (System.Exception)
       { MessageBox.Show("No Region Selected"); }
    }
   /// <summary>
   /// Free-form checkbox handler for sepia. Unchecked repeats the Click result; Checked keeps the
   /// polygon's original colours and tones everything else through the textured sepia.
   /// </summary>
   private void cld_sepia_free_CheckedChanged(
                           object who, System.EventArgs e)
       { if ((int) previewForm.checkbox1.CheckState == 0)
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          current.pc.Invalidate();

          Bitmap img_11 = reform_24bppRgb(current.pc.Image);

         AForge.Imaging.Filters.TexturedFilter txtfltr = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new Sepia());
         Bitmap bmp1 = txtfltr.Apply(reform_24bppRgb(img_11));
         Bitmap bmp2 = free_selection.GetSelectedAreaImage(bmp1,
			              Color.Transparent,
				      free_selection.points);

         Bitmap img_2 = output_free( img_11,
                             bmp2);
         previewForm.picture1.Image = pic_size_small(img_2);
         }
        if (previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
          { ImageTab current=(ImageTab) tab_control.SelectedTab;
            current.pc.Invalidate();

            // The untoned polygon comes from free_selection.Image.
            Bitmap img_33 = free_selection.GetSelectedAreaImage(
					free_selection.Image,
			                Color.Transparent,
				        free_selection.points);
          AForge.Imaging.Filters.TexturedFilter Filter1 =
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new Sepia());

         Bitmap img_34 = Filter1.Apply(reform_24bppRgb(current.pc.Image));

        // The sepia full image is the base and the untoned polygon goes on top.
        Bitmap img_35 = output_free(img_34, img_33);
        previewForm.picture1.Image = pic_size_small(img_35);
      }
    }
   /// <summary>
   /// Rectangular checkbox handler for sepia. Unchecked composites the filtered rect_checkchange
   /// bitmap onto the full image; Checked passes the filtered selected_image first and the full
   /// image second.
   /// </summary>
   private void cld_sepia_rect_CheckedChanged(
                   object who, System.EventArgs e)
    { if ((int) previewForm.checkbox1.CheckState == 0)
      {ImageTab current = (ImageTab) tab_control.SelectedTab;
       Bitmap bmp = rect_checkchange();
       AForge.Imaging.Filters.TexturedFilter txtfltr_61 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new Sepia());
       Bitmap bmp_44 = txtfltr_61.Apply(bmp);
       // Full image first and the sepia bitmap second, as in the initial Click.
       Bitmap img_44 = output(current.pc.Image,bmp_44);
       Image img_45 = reform_24bppRgb(img_44);

       previewForm.picture1.Image = pic_size_small(img_45);
      }
      if (previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
       { ImageTab current = (ImageTab) tab_control.SelectedTab;
         Image full_5 = current.pc.Image;

         Image sub_5 = rct_selection.selected_image();
         Image img_46 = sub_5;
         Bitmap bmp_45 = reform_24bppRgb(img_46);
       AForge.Imaging.Filters.TexturedFilter txtfltr = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new Sepia());


        Bitmap bmp_46 = txtfltr.Apply(bmp_45);
        // Reversed order compared with the unchecked branch.
        Bitmap img_47 = output(bmp_46,current.pc.Image);
        Image img_48 = reform_24bppRgb(img_47);

       previewForm.picture1.Image = pic_size_small(img_48);
     }
   }
    /// <summary>
    /// Sepia commit: the active tab takes the preview's Tag image and the preview closes.
    /// </summary>
    private void cld_sepia_btn_Click(
                                  object who, System.EventArgs e)
     { ImageTab current = (ImageTab) tab_control.SelectedTab;
       current.pc.Image =  (Image)previewForm.picture1.Image.Tag;
       previewForm.button1.FindForm().Close();
       previewForm.FindForm().Close();
     }

    /// <summary>
    /// Hue variant. HueModifier(500) is the inner filter in every mode and in both checkbox
    /// handlers, so previews and Cursor results use the same setting, blended through the clouds
    /// texture.
    /// </summary>
    private void cld_hue_Click(
              object who, System.EventArgs e) 
    {try {

      if (this.Text == "Rectangular Selection")
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          current.pc.Invalidate();
          Image full = current.pc.Image;
          // The selected sub-image is the only part passed through the hue filter in this branch.
          Image sub = rct_selection.selected_image();
          previewForm = new PreviewForm();
          previewForm.ShowInTaskbar = false;

          previewForm.checkbox1.CheckedChanged
            += new System.EventHandler
                    (cld_hue_rect_CheckedChanged);
          previewForm.button1.Click
            += new System.EventHandler(cld_hue_btn_Click);

          Image img_20 = sub;
          Bitmap bmp_20 = reform_24bppRgb(img_20);

      AForge.Imaging.Filters.TexturedFilter txtfltr_13 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new HueModifier(500));
          Bitmap bmp_21 = txtfltr_13.Apply(bmp_20);
          // The full image is composited with the hue-shifted selection for the preview.
          Bitmap img_21 = output(current.pc.Image,bmp_21);
          Image img_22 = reform_24bppRgb(img_21);
          previewForm.picture1.Image = pic_size_small(img_22);
          previewForm.Show(); }
      if (this.Text == "Free Form Selection")
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          current.pc.Invalidate();

          Image full = current.pc.Image;
          // The result is discarded; an exception here skips the preview and reaches the catch.
          free_selection.GetSelectedAreaImage(free_selection.Image,
			              Color.Transparent,
				      free_selection.points);

          previewForm = new PreviewForm();

; previewForm.ShowInTaskbar = false;

;  previewForm.checkbox1.CheckedChanged
      += new System.EventHandler
                     (cld_hue_free_CheckedChanged);
        previewForm.button1.Click
             += new System.EventHandler(cld_hue_btn_Click);

        // img_56 is the unmodified base for output_free.
        Bitmap img_56 = reform_24bppRgb(current.pc.Image);
        AForge.Imaging.Filters.TexturedFilter img6 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new HueModifier(500));
        Bitmap img_7 = img6.Apply(reform_24bppRgb(img_56));
        // The polygon is cut from the hue-shifted copy, not from the base.
        Bitmap img_7_6 = free_selection.GetSelectedAreaImage(img_7,
			              Color.Transparent,
				      free_selection.points);


        Bitmap img_70 = output_free(img_56,
                             img_7_6);
                                
                                

       previewForm.picture1.Image = pic_size_small(img_70);
       previewForm.Show(); }
      // Cursor: the hue-shifted whole image replaces the tab's image at once.
      if (this.Text == "Cursor")
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          current.pc.Invalidate();

         Bitmap bmp = reform_24bppRgb(current.pc.Image);
        AForge.Imaging.Filters.TexturedFilter AFfilter = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new HueModifier(500));
          current.pc.Image = AFfilter.Apply(bmp);
           } 

      } catch (System.Exception)
       { MessageBox.Show("No Region Selected"); }
    }
    /// <summary>
    /// Free-form checkbox handler for the hue change. State 0 restores the initial preview. Checked
    /// lays the unmodified polygon over a hue-shifted full image. Indeterminate matches neither
    /// test.
    /// </summary>
    private void cld_hue_free_CheckedChanged(
                           object who, System.EventArgs e)
       { if ((int) previewForm.checkbox1.CheckState == 0)
        { ImageTab current = (ImageTab) tab_control.SelectedTab;
          current.pc.Invalidate();

        Bitmap img_20 = reform_24bppRgb(current.pc.Image);
        AForge.Imaging.Filters.TexturedFilter img0 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new HueModifier(500));
            Bitmap img_21 = img0.Apply(reform_24bppRgb(img_20));
        Bitmap img_22 = free_selection.GetSelectedAreaImage(img_21,
			              Color.Transparent,
				      free_selection.points);


        Bitmap img_23 = output_free(img_20,
                             img_22);
       previewForm.picture1.Image = pic_size_small(img_23);
         }
        if (previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
          { ImageTab current=(ImageTab) tab_control.SelectedTab;
            current.pc.Invalidate();

            // In the checked state the polygon comes from free_selection.Image and is not
            // hue-shifted.
            Bitmap img_24 = free_selection.GetSelectedAreaImage(
					free_selection.Image,
			                Color.Transparent,
				        free_selection.points);
          AForge.Imaging.Filters.TexturedFilter Filter1 =
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new HueModifier(500));

         Bitmap img_25 = Filter1.Apply(reform_24bppRgb(current.pc.Image));

        // The hue-shifted base comes first, the original polygon second.
        Bitmap img_26 = output_free(img_25, img_24);
        previewForm.picture1.Image = pic_size_small(img_26);
      }
    }
    /// <summary>
    /// Rectangular checkbox handler for the hue change. Unchecked filters the rect_checkchange
    /// bitmap and composites it onto the full image; Checked filters the selected sub-image and
    /// swaps output's arguments.
    /// </summary>
    private void cld_hue_rect_CheckedChanged(
                   object who, System.EventArgs e)
    { if ((int) previewForm.checkbox1.CheckState == 0)
      {ImageTab current = (ImageTab) tab_control.SelectedTab;
       Bitmap bmp = rect_checkchange();

       AForge.Imaging.Filters.TexturedFilter txtfltr_4 = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new HueModifier(500));
       Bitmap bmp_25 = txtfltr_4.Apply(bmp);
       // Full image first, hue-shifted bitmap second.
       Bitmap img_36 = output(current.pc.Image,bmp_25);
       Image img_37 = reform_24bppRgb(img_36);

       previewForm.picture1.Image = pic_size_small(img_37);
      }
      if (previewForm.checkbox1.CheckState == System.Windows.Forms.CheckState.Checked)
       { ImageTab current = (ImageTab) tab_control.SelectedTab;
         Image full_3 = current.pc.Image;

         Image sub_2 = rct_selection.selected_image();
         Image img_38 = sub_2;
         Bitmap bmp_27 = reform_24bppRgb(img_38);




        AForge.Imaging.Filters.TexturedFilter txtfltr = 
            new AForge.Imaging.Filters.TexturedFilter(
                        new AForge.Imaging.Textures.CloudsTexture(),
                        new HueModifier(500));

        Bitmap bmp_28 = txtfltr.Apply(bmp_27);
        // The filtered selection is now the first argument and the full image the second.
        Bitmap img_39 = output(bmp_28,current.pc.Image);
        Image img_40 = reform_24bppRgb(img_39);

       previewForm.picture1.Image = pic_size_small(img_40);
     }
    }
    /// <summary>
    /// Hue commit: copies the preview's Tag image into the active tab and closes the preview; it
    /// relies on cld_hue_Click having created previewForm.
    /// </summary>
    private void cld_hue_btn_Click(
                                  object who, System.EventArgs e)
     { ImageTab current = (ImageTab) tab_control.SelectedTab;
       current.pc.Image =  (Image)previewForm.picture1.Image.Tag;
       previewForm.button1.FindForm().Close();
       previewForm.FindForm().Close();
     }
}
