/*
 * Applies three AForge filters (hue modification, per-channel colour remapping and contrast
 * stretching) to the image in the selected ImageTab. The window title picks the working area: a
 * rectangular selection, a free-form selection, or the whole image in Cursor mode. For either
 * selection, the click handler builds a new PreviewForm, wires its checkbox, accept button and
 * (for hue and remapping) trackbar to the matching handlers, renders a first preview and shows it.
 * In Cursor mode the filtered image is written straight back to the tab with no preview. The event
 * handlers rebuild the preview from scratch on every event, reading the current trackbar value and
 * checkbox state through the shared previewForm field, so each new click replaces the form that
 * later events act on. The accept handlers copy the preview image's Tag into the tab's picture and
 * close the preview window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using AForge.Imaging.Filters;
using AForge.Math;

        partial class simple_edit : Form {
                
                /// <summary>
                /// Entry point for the hue filter. The three title checks compare against distinct
                /// strings, so at most one branch runs, and any other title does nothing. The first
                /// preview uses a fixed hue of 1; the trackbar value is read only by the later
                /// event handlers.
                /// </summary>
                void hue_Click(object who, System.EventArgs e)
                {

                        // Any exception in the branches ends in the same message box, whether it
                        // comes from a missing selection, a null selected tab or a failing filter.
                        // If the failure comes after the PreviewForm is constructed, that form is
                        // never shown.
                        try
                        {
                                // Rectangular mode filters only the selected rectangle, then hands
                                // it together with the full tab image to output to build the
                                // preview.
                                if(this.Text == "Rectangular Selection")
                                {
                                      ImageTab b = (ImageTab)tab_control.SelectedTab;
                                      b.pc.Invalidate();
                                      Image slcted_img = b.pc.Image;
                                      // The pixels come from rct_selection rather than from
                                      // b.pc.Image, so the filter below sees only the selected
                                      // rectangle.
                                      Image img = rct_selection.selected_image();
                                      // The form is stored in the shared field before handlers are
                                      // attached. The handlers read previewForm rather than their
                                      // sender, so they always act on the most recently created
                                      // preview.
                                      previewForm = new PreviewForm(100,-100);
                                      previewForm.ShowInTaskbar = false;
                                      // All three controls get rectangle-specific handlers. The
                                      // checkbox and trackbar handlers share one body, so either
                                      // change recomputes the preview the same way.
                                      previewForm.checkbox1.CheckedChanged += new System.EventHandler(hue_rect_CheckedChanged);                    
                                      previewForm.button1.Click += new System.EventHandler(hue_btn_Click);                    
                                      previewForm.trackbar1.ValueChanged += new System.EventHandler(hue_rect_ValueChanged);   
                                       
                                      // The selection is passed through reform_24bppRgb, and the
                                      // AForge filter is applied to that result rather than to the
                                      // raw selection image.
                                      Bitmap temp = reform_24bppRgb(img);

                                        // AForge's HueModifier sets the hue of every pixel to the
                                        // given value and keeps saturation and luminance; here
                                        // that value is 1.
                                        HueModifier images = new HueModifier(1);

                                        Bitmap apply_image = (Bitmap)images.Apply(temp);

                                        // output receives the full tab image first and the
                                        // filtered selection second. The Checked branches of the
                                        // rectangle handlers pass the two the other way round.
                                        Bitmap out_put = output(b.pc.Image,apply_image);

                                        Image out_img = reform_24bppRgb(out_put);

                                       // The preview box shows what pic_size_small returns. The
                                       // accept handler later reads the Tag of this image, not the
                                       // image itself.
                                       previewForm.picture1.Image = pic_size_small(out_img);

                                       previewForm.Show();
                                }
                                // Free-form mode filters the whole tab image first. The polygon in
                                // free_selection.points is then cut out of the filtered copy, and
                                // that cut is passed with the unfiltered image to output_free.
                                if(this.Text == "Free Form Selection")
                                {
                                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                                        b.pc.Invalidate();
                                        Image slcted_img = b.pc.Image;
                                        Bitmap img =  free_selection.GetSelectedAreaImage (free_selection.Image, Color.Transparent,  free_selection.points );
                                        previewForm = new PreviewForm(100,1);
                                        previewForm.ShowInTaskbar = false;
                                        previewForm.checkbox1.CheckedChanged += new System.EventHandler(hue_free_CheckedChanged);                    
                                        previewForm.button1.Click += new System.EventHandler(hue_btn_Click);                    
                                        previewForm.trackbar1.ValueChanged += new System.EventHandler(hue_free_ValueChanged);   
                                       
                                        // Unlike the rectangle branch, the filter runs over the
                                        // full tab image, and the selection is applied only
                                        // afterwards.
                                        Bitmap temp = reform_24bppRgb(b.pc.Image);

                                        HueModifier images = new HueModifier(1);

                                        Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(temp));
                                        
                                        // The cut is taken from the filtered bitmap using
                                        // free_selection.points, with Color.Transparent passed as
                                        // the colour argument.
                                        Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (apply_image, Color.Transparent,  free_selection.points );
                                        
                                        // output_free gets the unfiltered image as its first
                                        // argument and the filtered cut-out as its second.
                                        Bitmap out_put = output_free(temp,selected_image_pixels);

                                       previewForm.picture1.Image = pic_size_small(out_put);

                                       previewForm.Show();

                                }
                                // Cursor mode has no selection and no preview. The whole image is
                                // filtered at hue 1 and replaces the tab's image immediately, and
                                // no trackbar adjustment is offered.
                                if(this.Text == "Cursor")
                                {

                                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                                        b.pc.Invalidate();
                                        Bitmap img = reform_24bppRgb(b.pc.Image);

                                        HueModifier images = new HueModifier(1);

                                        // Assigning b.pc.Image commits the change at once; this
                                        // mode has no accept step.
                                        b.pc.Image = images.Apply(img);
                                }
                      }
                        catch(Exception)

                            {
                               // This text is shown for every exception raised in the try block,
                               // whatever its cause.
                               MessageBox.Show("No Region Selected");                
                            }
                               
                }
                /// <summary>
                /// Trackbar handler for free-form hue. Its body matches hue_free_CheckedChanged, so
                /// for the same trackbar value and checkbox state both events produce the same
                /// preview.
                /// </summary>
                void hue_free_ValueChanged(object who, System.EventArgs e)
                {
                        // Each branch reads CheckState separately. An Indeterminate state matches
                        // neither branch and leaves the preview as it was.
                        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
                        {

                                // The trackbar value is used directly as the hue; for example, a
                                // value of 60 sets every filtered pixel's hue to 60 degrees.
                                int factor = previewForm.trackbar1.Value;
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                b.pc.Invalidate();
                                Bitmap temp = reform_24bppRgb(b.pc.Image);

                                HueModifier images = new HueModifier(factor);


                                // temp is already the result of reform_24bppRgb and is passed
                                // through it a second time before filtering.
                                Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(temp));

                                // As in the first preview, the selection is cut from the filtered
                                // full image and laid against the unfiltered temp by output_free.
                                Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (apply_image, Color.Transparent,  free_selection.points );

                                Bitmap out_put = output_free(temp,selected_image_pixels);

                                previewForm.picture1.Image = pic_size_small(out_put);
                        }
                        // Checked swaps the roles. The selection is cut from the unfiltered
                        // free_selection.Image, and output_free receives the fully filtered image
                        // as its first argument.
                        if (previewForm.checkbox1.CheckState == CheckState.Checked)
                        {

                                int factor = previewForm.trackbar1.Value;
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                b.pc.Invalidate();
                                

                                // The unfiltered pixels come from free_selection.Image, not from
                                // b.pc.Image, so they depend on whatever image free_selection
                                // currently holds.
                                Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (free_selection.Image, Color.Transparent,  free_selection.points );

                                HueModifier images = new HueModifier(factor);


                                Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(b.pc.Image));

                                // The argument order is the reverse of the Unchecked branch: the
                                // filtered full image goes first and the unfiltered cut goes
                                // second.
                                Bitmap out_put = output_free(apply_image, selected_image_pixels);

                                previewForm.picture1.Image = pic_size_small(out_put);
                        }
                }
                /// <summary>
                /// Same body as hue_free_ValueChanged. Toggling the checkbox rebuilds the preview
                /// using the current trackbar hue.
                /// </summary>
                void hue_free_CheckedChanged(object who, System.EventArgs e)
                {
                        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
                        {

                                int factor = previewForm.trackbar1.Value;
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                b.pc.Invalidate();
                                Bitmap temp = reform_24bppRgb(b.pc.Image);

                                HueModifier images = new HueModifier(factor);


                                Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(temp));

                                Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (apply_image, Color.Transparent,  free_selection.points );

                                Bitmap out_put = output_free(temp,selected_image_pixels);

                                previewForm.picture1.Image = pic_size_small(out_put);
                        }
                        if (previewForm.checkbox1.CheckState == CheckState.Checked)
                        {

                                int factor = previewForm.trackbar1.Value;
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                b.pc.Invalidate();
                                

                                Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (free_selection.Image, Color.Transparent,  free_selection.points );

                                HueModifier images = new HueModifier(factor);


                                Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(b.pc.Image));

                                Bitmap out_put = output_free(apply_image, selected_image_pixels);

                                previewForm.picture1.Image = pic_size_small(out_put);
                        }
                }
                /// <summary>
                /// Trackbar handler for rectangle-mode hue, identical to hue_rect_CheckedChanged.
                /// Unlike the free-form handlers, neither branch calls Invalidate on the picture
                /// control.
                /// </summary>
                void hue_rect_ValueChanged(object who, System.EventArgs e)
                {
                        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
                        {

                                int factor = previewForm.trackbar1.Value;
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                // In the Unchecked branch the source bitmap comes from
                                // rect_checkchange instead of rct_selection.selected_image, and it
                                // is filtered without a reform_24bppRgb call first.
                                Bitmap  temp = rect_checkchange();
                                HueModifier images = new HueModifier(factor);


                                Bitmap out_image = (Bitmap)images.Apply(temp );


                                // The full tab image goes first and the filtered bitmap second,
                                // the same order as the first preview in hue_Click.
                                Bitmap out_put =  output(b.pc.Image,out_image);


                                // The combined result is converted with reform_24bppRgb before it
                                // is reduced for the preview box.
                                Image out_img = reform_24bppRgb(out_put);


                                previewForm.picture1.Image  = pic_size_small(out_img);


                        }
                        // Checked takes the selection from rct_selection and converts it as
                        // hue_Click does, but output then receives the filtered selection first
                        // and the tab image second.
                        if (previewForm.checkbox1.CheckState == CheckState.Checked)
                        {

                                int factor = previewForm.trackbar1.Value;
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                Image img = rct_selection.selected_image();
                                Bitmap temp = reform_24bppRgb(img);

                                HueModifier images = new HueModifier(factor);

                                Bitmap out_image = (Bitmap)images.Apply(temp );

                                // The argument order is the reverse of the Unchecked branch.
                                Bitmap out_put =  output(out_image,b.pc.Image);

                                Image out_img = reform_24bppRgb(out_put);

                                previewForm.picture1.Image  = pic_size_small(out_img);
                        }
                }
                /// <summary>
                /// Same body as hue_rect_ValueChanged, so toggling the checkbox gives the same
                /// result as moving the trackbar to its current value.
                /// </summary>
                void hue_rect_CheckedChanged(object who, System.EventArgs e)
                {
                        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
                        {

                                int factor = previewForm.trackbar1.Value;
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                Bitmap  temp = rect_checkchange();
                                HueModifier images = new HueModifier(factor);


                                Bitmap out_image = (Bitmap)images.Apply(temp );


                                Bitmap out_put =  output(b.pc.Image,out_image);


                                Image out_img = reform_24bppRgb(out_put);


                                previewForm.picture1.Image  = pic_size_small(out_img);


                        }
                        if (previewForm.checkbox1.CheckState == CheckState.Checked)
                        {

                                int factor = previewForm.trackbar1.Value;
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                Image img = rct_selection.selected_image();
                                Bitmap temp = reform_24bppRgb(img);

                                HueModifier images = new HueModifier(factor);

                                Bitmap out_image = (Bitmap)images.Apply(temp );

                                Bitmap out_put =  output(out_image,b.pc.Image);

                                Image out_img = reform_24bppRgb(out_put);

                                previewForm.picture1.Image  = pic_size_small(out_img);
                        }
                }


                /// <summary>
                /// Accept handler for the hue preview. It dereferences previewForm.picture1.Image,
                /// so it throws if no preview image is set. A null Tag is assigned as null, and a
                /// Tag that is not an Image fails the cast.
                /// </summary>
                void hue_btn_Click(object who, System.EventArgs e)
                {

                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                        // The tab receives the Tag object attached to the preview image, not the
                        // reduced preview bitmap itself.
                        b.pc.Image = (Image)previewForm.picture1.Image.Tag;
                        // Both Close calls target the preview window: first through the form that
                        // holds the button, then through the preview form itself.
                        previewForm.button1.FindForm().Close();
                        previewForm.FindForm().Close();
                }



                /// <summary>
                /// Entry point for colour remapping. It has the same three-mode structure as
                /// hue_Click, with a ColorRemapping filter built from one lookup table that is used
                /// for red, green and blue alike.
                /// </summary>
                void color_remapping_Click(object who, System.EventArgs e)
                {

                        try
                        {
                                if(this.Text == "Rectangular Selection")
                                {
                                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                                        b.pc.Invalidate();
                                        Image slcted_img = b.pc.Image;
                                        Image img = rct_selection.selected_image();
                                        // Both selection branches here construct the preview with
                                        // the same two arguments, unlike hue_Click, which uses
                                        // different ones for rectangle and free-form.
                                        previewForm = new PreviewForm(256,0);
                                        previewForm.ShowInTaskbar = false;
                                        previewForm.checkbox1.CheckedChanged += new System.EventHandler(color_remapping_rect_CheckedChanged);
                                        previewForm.button1.Click += new System.EventHandler(color_remapping_btn_Click);
                                        previewForm.trackbar1.ValueChanged += new System.EventHandler(color_remapping_rect_ValueChanged);

                                        Bitmap temp = reform_24bppRgb(img);

                                        // Create map
                                        byte[] map = new byte[256];

                                        // The fixed table uses an exponent offset of 2, which the
                                        // event handlers later replace with the trackbar value.
                                        for ( int i = 0; i < 256; i++ )
                                        {
                                                // Each entry is 2^((i + 2)/32), capped at 255 and
                                                // truncated to a byte. For example, i = 0 gives
                                                // about 1.04, so 1; i = 128 gives about 16.7, so 16;
                                                // i = 222 gives 2^7 = 128; i = 254 gives 256, capped
                                                // to 255. Most inputs are darkened, and only the top
                                                // two reach full brightness.
                                                map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( i + 2 ) / 32.0 ) );
                                        }

                                        // Create filter

                                        ColorRemapping images = new ColorRemapping( map, map, map);

                                        // ColorRemapping looks up each channel value in its table.
                                        // Because the same map is used for all three channels, a
                                        // grey pixel stays grey after remapping.
                                        Bitmap apply_image = (Bitmap)images.Apply(temp);

                                        // The full tab image goes first and the remapped selection
                                        // second, the same order as the rectangle branch of
                                        // hue_Click.
                                        Bitmap out_put = output(b.pc.Image,apply_image);

                                        Image out_img = reform_24bppRgb(out_put);

                                        previewForm.picture1.Image = pic_size_small(out_img);

                                        previewForm.Show();
                                }
                                // The free-form branch follows the same filter-then-cut order as
                                // hue_Click, using the fixed offset-2 table.
                                if(this.Text == "Free Form Selection")
                                {
                                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                                        b.pc.Invalidate();
                                        Image slcted_img = b.pc.Image;
                                        Bitmap img =  free_selection.GetSelectedAreaImage (free_selection.Image, Color.Transparent,  free_selection.points );
                                        previewForm = new PreviewForm(256,0);
                                        previewForm.ShowInTaskbar = false;
                                        previewForm.checkbox1.CheckedChanged += new System.EventHandler(color_remapping_free_CheckedChanged);                    
                                        previewForm.button1.Click += new System.EventHandler(color_remapping_btn_Click);                    
                                        previewForm.trackbar1.ValueChanged += new System.EventHandler(color_remapping_free_ValueChanged);   
                                        
                                        Bitmap temp = reform_24bppRgb(b.pc.Image);
                                        // This table is identical to the rectangle branch's; the
                                        // trackbar offset only comes in through the event
                                        // handlers.
                                        byte[] map = new byte[256];

                                        for ( int i = 0; i < 256; i++ )
                                        {
                                                map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( i + 2 ) / 32.0 ) );
                                        }
                                        ColorRemapping images = new ColorRemapping( map, map, map);

                                        Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(temp));

                                        Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (apply_image, Color.Transparent,  free_selection.points );

                                        Bitmap out_put = output_free(temp,selected_image_pixels);

                                        previewForm.picture1.Image = pic_size_small(out_put);

                                        previewForm.Show();

                                }
                                // Cursor mode remaps the whole image with the fixed table and
                                // commits it immediately, with no preview.
                                if(this.Text == "Cursor")
                                {

                                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                                        b.pc.Invalidate();
                                        Bitmap img = reform_24bppRgb(b.pc.Image);

                                        byte[] map = new byte[256];

                                        for ( int i = 0; i < 256; i++ )
                                        {
                                                map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( i + 2 ) / 32.0 ) );
                                        }
                                        ColorRemapping images = new ColorRemapping( map, map, map);

                                        // The tab's image is replaced directly by the filter's
                                        // output.
                                        b.pc.Image = images.Apply(img);
                                }
                        }
                        catch(Exception)

                            {
                               MessageBox.Show("No Region Selected");                
                            }

                }
                /// <summary>
                /// Trackbar handler for free-form remapping; its body is identical to
                /// color_remapping_free_CheckedChanged.
                /// </summary>
                void color_remapping_free_ValueChanged(object who, System.EventArgs e)
                {
                        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
                        {

                                // The trackbar value takes the place of the constant 2 from the
                                // click handler as the exponent offset.
                                double factor = System.Convert.ToDouble(previewForm.trackbar1.Value );
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                b.pc.Invalidate();
                                Bitmap temp = reform_24bppRgb(b.pc.Image);
                                byte[] map = new byte[256];

                                for ( int i = 0; i < 256; i++ )
                                {
                                        // With offset f, entry i is 2^((f + i)/32), capped at 255.
                                        // For f = 32: i = 0 gives 2, i = 192 gives 128, and every
                                        // i from 224 up gives 256, capped to 255. A larger f
                                        // brightens the whole table and widens the saturated top
                                        // range. An exponent below zero gives a value under 1,
                                        // which truncates to 0.
                                        map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( factor+i) / 32.0 ) );
                                }
                                ColorRemapping images = new ColorRemapping( map, map, map);


                                Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(temp));

                                Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (apply_image, Color.Transparent,  free_selection.points );

                                Bitmap out_put = output_free(temp,selected_image_pixels);

                                previewForm.picture1.Image = pic_size_small(out_put);
                        }
                        // Checked uses the same table but swaps the roles: the cut comes from the
                        // unfiltered free_selection.Image, and the remapped full image is passed
                        // first.
                        if (previewForm.checkbox1.CheckState == CheckState.Checked)
                        {

                                double factor = System.Convert.ToDouble(previewForm.trackbar1.Value);
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                b.pc.Invalidate();


                                Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (free_selection.Image, Color.Transparent,  free_selection.points );

                                
                                byte[] map = new byte[256];

                                for ( int i = 0; i < 256; i++ )
                                {
                                        // The formula matches the Unchecked branch, so only the
                                        // way the images are combined differs between the two
                                        // states.
                                        map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( factor+i) / 32.0 ) );
                                }
                                ColorRemapping images = new ColorRemapping( map, map, map);

                                // The remap covers the whole tab image before output_free lays the
                                // unfiltered cut against it.
                                Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(b.pc.Image));

                                Bitmap out_put = output_free(apply_image, selected_image_pixels);

                                previewForm.picture1.Image = pic_size_small(out_put);
                        }
                }
                /// <summary>
                /// Same body as color_remapping_free_ValueChanged, so toggling the checkbox
                /// recomputes the preview with the current offset.
                /// </summary>
                void color_remapping_free_CheckedChanged(object who, System.EventArgs e)
                {
                        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
                        {

                                double factor = System.Convert.ToDouble(previewForm.trackbar1.Value );
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                b.pc.Invalidate();
                                Bitmap temp = reform_24bppRgb(b.pc.Image);
                                byte[] map = new byte[256];

                                for ( int i = 0; i < 256; i++ )
                                {
                                        map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( factor+i) / 32.0 ) );
                                }
                                ColorRemapping images = new ColorRemapping( map, map, map);


                                Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(temp));

                                Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (apply_image, Color.Transparent,  free_selection.points );

                                Bitmap out_put = output_free(temp,selected_image_pixels);

                                previewForm.picture1.Image = pic_size_small(out_put);
                        }
                        if (previewForm.checkbox1.CheckState == CheckState.Checked)
                        {

                                double factor = System.Convert.ToDouble(previewForm.trackbar1.Value);
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                b.pc.Invalidate();


                                Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (free_selection.Image, Color.Transparent,  free_selection.points );

                                
                                byte[] map = new byte[256];

                                for ( int i = 0; i < 256; i++ )
                                {
                                        map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( factor+i) / 32.0 ) );
                                }
                                ColorRemapping images = new ColorRemapping( map, map, map);

                                Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(b.pc.Image));

                                Bitmap out_put = output_free(apply_image, selected_image_pixels);

                                previewForm.picture1.Image = pic_size_small(out_put);
                        }
                }
                /// <summary>
                /// Trackbar handler for rectangle remapping, identical to
                /// color_remapping_rect_CheckedChanged. The table is rebuilt and the image
                /// refiltered on every value change.
                /// </summary>
                void color_remapping_rect_ValueChanged(object who, System.EventArgs e)
                {
                        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
                        {

                                double factor = System.Convert.ToDouble(previewForm.trackbar1.Value );
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                // As in the hue handlers, the Unchecked source is
                                // rect_checkchange's bitmap, filtered without a reform_24bppRgb
                                // call.
                                Bitmap  temp = rect_checkchange();
                                byte[] map = new byte[256];

                                for ( int i = 0; i < 256; i++ )
                                {
                                        map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( factor+i) / 32.0 ) );
                                }
                                ColorRemapping images = new ColorRemapping( map, map, map);

                                Bitmap out_image = (Bitmap)images.Apply(temp );

                                // The full tab image goes first and the remapped bitmap second.
                                Bitmap out_put =  output(b.pc.Image,out_image);

                                Image out_img = reform_24bppRgb(out_put);

                                previewForm.picture1.Image  = pic_size_small(out_img);
                        }
                        if (previewForm.checkbox1.CheckState == CheckState.Checked)
                        {

                                double factor = System.Convert.ToDouble(previewForm.trackbar1.Value);
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                // Checked takes the selection from rct_selection and converts it
                                // before remapping.
                                Image img = rct_selection.selected_image();
                                Bitmap temp = reform_24bppRgb(img);

                                byte[] map = new byte[256];

                                for ( int i = 0; i < 256; i++ )
                                {
                                        map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( factor+i) / 32.0 ) );
                                }
                                ColorRemapping images = new ColorRemapping( map, map, map);

                                Bitmap out_image = (Bitmap)images.Apply(temp );

                                // The argument order is the reverse of the Unchecked branch: the
                                // remapped selection goes first and the tab image second.
                                Bitmap out_put =  output(out_image,b.pc.Image);


                                Image out_img = reform_24bppRgb(out_put);
                                previewForm.picture1.Image  = pic_size_small(out_img);
                        }
                }
                /// <summary>
                /// Same body as color_remapping_rect_ValueChanged.
                /// </summary>
                void color_remapping_rect_CheckedChanged(object who, System.EventArgs e)
                {
                        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
                        {

                                double factor = System.Convert.ToDouble(previewForm.trackbar1.Value );
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                Bitmap  temp = rect_checkchange();
                                byte[] map = new byte[256];

                                for ( int i = 0; i < 256; i++ )
                                {
                                        map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( factor+i) / 32.0 ) );
                                }
                                ColorRemapping images = new ColorRemapping( map, map, map);

                                Bitmap out_image = (Bitmap)images.Apply(temp );

                                Bitmap out_put =  output(b.pc.Image,out_image);

                                Image out_img = reform_24bppRgb(out_put);

                                previewForm.picture1.Image  = pic_size_small(out_img);
                        }
                        if (previewForm.checkbox1.CheckState == CheckState.Checked)
                        {

                                double factor = System.Convert.ToDouble(previewForm.trackbar1.Value);
                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                Image img = rct_selection.selected_image();
                                Bitmap temp = reform_24bppRgb(img);

                                byte[] map = new byte[256];

                                for ( int i = 0; i < 256; i++ )
                                {
                                        map[i] = (byte)System.Math.Min( 255.0, System.Math.Pow( 2, ( factor+i) / 32.0 ) );
                                }
                                ColorRemapping images = new ColorRemapping( map, map, map);

                                Bitmap out_image = (Bitmap)images.Apply(temp );

                                Bitmap out_put =  output(out_image,b.pc.Image);


                                Image out_img = reform_24bppRgb(out_put);
                                previewForm.picture1.Image  = pic_size_small(out_img);
                        }
                }


                /// <summary>
                /// Accept handler for the remapping preview. It behaves like hue_btn_Click,
                /// committing the preview image's Tag to the tab and closing the preview.
                /// </summary>
                void color_remapping_btn_Click(object who, System.EventArgs e)
                {

                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                        // A null Tag is assigned as null; a Tag that is not an Image fails the
                        // cast.
                        b.pc.Image = (Image)previewForm.picture1.Image.Tag;
                        previewForm.button1.FindForm().Close();
                        previewForm.FindForm().Close();
                }

                /// <summary>
                /// Entry point for contrast stretching. ContrastStretch is built without a
                /// parameter and no trackbar handler is attached, so only the checkbox and the
                /// accept button drive the preview.
                /// </summary>
                void contrast_stretch_Click(object who, System.EventArgs e)
                {

                        try
                        {
                                if(this.Text == "Rectangular Selection")
                                {
                                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                                        b.pc.Invalidate();
                                        Image slcted_img = b.pc.Image;
                                        Image img = rct_selection.selected_image();
                                        // The preview form uses its parameterless constructor,
                                        // unlike the two filters above, which pass two numbers.
                                        previewForm = new PreviewForm();
                                        previewForm.ShowInTaskbar = false;
                                        previewForm.checkbox1.CheckedChanged += new System.EventHandler(contrast_stretch_rect_CheckedChanged);
                                        previewForm.button1.Click += new System.EventHandler(contrast_stretch_btn_Click);

                                        Bitmap temp = reform_24bppRgb(img);

                                        // AForge's ContrastStretch stretches the range of values
                                        // found in each channel of its input to the full 0–255
                                        // range. The result therefore depends on which pixels it
                                        // receives. Here only the rectangle is filtered, so the
                                        // stretch uses the rectangle's own minimum and maximum.
                                        ContrastStretch images = new ContrastStretch();

                                        Bitmap apply_image = (Bitmap)images.Apply(temp);

                                        Bitmap out_put = output(b.pc.Image,apply_image);

                                        Image out_img = reform_24bppRgb(out_put);

                                        previewForm.picture1.Image = pic_size_small(out_img);

                                        previewForm.Show();
                                }
                                // Free-form branch with the same filter-then-cut order as the
                                // other two filters.
                                if(this.Text == "Free Form Selection")
                                {
                                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                                        b.pc.Invalidate();
                                        Image slcted_img = b.pc.Image;
                                        Bitmap img =  free_selection.GetSelectedAreaImage (free_selection.Image, Color.Transparent,  free_selection.points );
                                        previewForm = new PreviewForm();
                                        previewForm.ShowInTaskbar = false;
                                        previewForm.checkbox1.CheckedChanged += new System.EventHandler(contrast_stretch_free_CheckedChanged);
                                        previewForm.button1.Click += new System.EventHandler(contrast_stretch_btn_Click);
                                        
                                        Bitmap temp = reform_24bppRgb(b.pc.Image);
                                        // Here the stretch is computed over the whole tab image,
                                        // so the range comes from every pixel, not only the ones
                                        // inside the free-form selection. The selection only
                                        // limits which stretched pixels are kept.
                                        ContrastStretch images = new ContrastStretch();

                                        Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(temp));

                                        Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (apply_image, Color.Transparent,  free_selection.points );

                                        Bitmap out_put = output_free(temp,selected_image_pixels);

                                        previewForm.picture1.Image = pic_size_small(out_put);

                                        previewForm.Show();

                                }
                                // Cursor mode stretches the whole image and commits it
                                // immediately, with no preview.
                                if(this.Text == "Cursor")
                                {

                                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                                        b.pc.Invalidate();
                                        Bitmap img = reform_24bppRgb(b.pc.Image);

                                        ContrastStretch images = new ContrastStretch();

                                        // The tab's image is replaced directly by the filter's
                                        // output.
                                        b.pc.Image = images.Apply(img);
                                }
                        }
                        catch(Exception)

                            {
                               MessageBox.Show("No Region Selected");                
                            }

                }
                /// <summary>
                /// Checkbox handler for the free-form stretch. With no trackbar wired, it is the
                /// only event that recomputes this preview.
                /// </summary>
                void contrast_stretch_free_CheckedChanged(object who, System.EventArgs e)
                {
                        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
                        {


                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                b.pc.Invalidate();
                                Bitmap temp = reform_24bppRgb(b.pc.Image);
                                ContrastStretch images = new ContrastStretch();


                                // The stretch again runs over the whole image, so its range does
                                // not change between the two checkbox states; only the combination
                                // does.
                                Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(temp));

                                Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (apply_image, Color.Transparent,  free_selection.points );

                                Bitmap out_put = output_free(temp,selected_image_pixels);

                                previewForm.picture1.Image = pic_size_small(out_put);
                        }
                        // Checked cuts the unfiltered pixels from free_selection.Image and passes
                        // the stretched full image first to output_free.
                        if (previewForm.checkbox1.CheckState == CheckState.Checked)
                        {


                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                b.pc.Invalidate();


                                Bitmap selected_image_pixels = free_selection.GetSelectedAreaImage (free_selection.Image, Color.Transparent,  free_selection.points );

                                ContrastStretch images = new ContrastStretch();


                                Bitmap apply_image = (Bitmap)images.Apply(reform_24bppRgb(b.pc.Image));

                                Bitmap out_put = output_free(apply_image, selected_image_pixels);

                                previewForm.picture1.Image = pic_size_small(out_put);
                        }
                }
                /// <summary>
                /// Checkbox handler for the rectangle stretch. The two branches can stretch
                /// different inputs, rect_checkchange's bitmap or rct_selection's selection, so
                /// their value ranges can differ.
                /// </summary>
                void contrast_stretch_rect_CheckedChanged(object who, System.EventArgs e)
                {
                        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
                        {

                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                // The Unchecked source is rect_checkchange's bitmap, stretched
                                // without a reform_24bppRgb call.
                                Bitmap  temp = rect_checkchange();
                                ContrastStretch images = new ContrastStretch();


                                Bitmap out_image = (Bitmap)images.Apply(temp );

                                Bitmap out_put =  output(b.pc.Image,out_image);

                                Image out_img = reform_24bppRgb(out_put);

                                previewForm.picture1.Image  = pic_size_small(out_img);
                        }
                        // Checked stretches the converted rct_selection image and passes it to
                        // output before the tab image.
                        if (previewForm.checkbox1.CheckState == CheckState.Checked)
                        {


                                ImageTab b = (ImageTab)tab_control.SelectedTab;
                                Image img = rct_selection.selected_image();
                                Bitmap temp = reform_24bppRgb(img);

                                ContrastStretch images = new ContrastStretch();

                                Bitmap out_image = (Bitmap)images.Apply(temp );

                                Bitmap out_put =  output(out_image,b.pc.Image);


                                Image out_img = reform_24bppRgb(out_put);
                                previewForm.picture1.Image  = pic_size_small(out_img);
                        }
                }


                /// <summary>
                /// Accept handler for the contrast-stretch preview, matching the other two: the
                /// preview image's Tag goes into the tab, and the preview window is closed.
                /// </summary>
                void contrast_stretch_btn_Click(object who, System.EventArgs e)
                {

                        ImageTab b = (ImageTab)tab_control.SelectedTab;
                        b.pc.Image = (Image)previewForm.picture1.Image.Tag;
                        previewForm.button1.FindForm().Close();
                        previewForm.FindForm().Close();
                }

        }
