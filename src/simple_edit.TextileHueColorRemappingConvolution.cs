/*
 * Applies four effects to the active tab's picture: a hue change, a lookup-table color remap, a
 * 3x3 convolution and a gamma correction. Each is the inner filter of an AForge TexturedFilter
 * with a TextileTexture, so the effect is blended in through a woven pattern. Each Click handler
 * branches on the form title: the two selection modes open a fresh PreviewForm, store it in the
 * shared previewForm field and wire its checkbox and button to that effect's handlers, while
 * Cursor mode filters the whole canvas at once. Those handlers read previewForm, so they act on
 * the most recently opened preview.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AForge.Imaging;
using AForge.Imaging.Textures;
using AForge.Imaging.Filters;

partial class simple_edit : Form
{
    /// <summary>
    /// The mode comes from the form's title. The three checks are separate ifs, but the title can
    /// equal at most one of the strings, so at most one branch runs, and any other title does
    /// nothing. Any exception from any branch is caught and reported with the same message, whether
    /// it comes from a missing selection or from the filters themselves.
    /// </summary>
    private void ttl_hue_Click(object who, EventArgs e){
        try{
            // Only the bitmap returned by the rectangular selection is filtered. output then
            // combines the canvas image with that filtered piece, and the result goes through
            // reform_24bppRgb again before pic_size_small prepares it for the preview picture.
            if(this.Text == "Rectangular Selection"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Image o1 = p.pc.Image;
                Image img = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // The handlers are attached to this new PreviewForm only. Because a new form is
                // created on every click, subscriptions never pile up on one preview window.
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_hue_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_hue_btn_Click);
                Image oo1 = img;
                Bitmap d = reform_24bppRgb(oo1);                 
                 
                // TexturedFilter runs HueModifier over the bitmap it is given and mixes that
                // result with the unfiltered pixels, using the textile texture as a per-pixel
                // weight. The hue change therefore shows up as a fabric-like pattern rather than a
                // flat tint.
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new HueModifier(500));
                Bitmap f = tf.Apply(d);
                Bitmap g = output(p.pc.Image, f);
                Image g1 = reform_24bppRgb(g);
                previewForm.picture1.Image = pic_size_small(g1);
                previewForm.Show();
            }

            // For a free-form selection the whole canvas is filtered first and the polygon is
            // applied afterwards. GetSelectedAreaImage is called on the filtered bitmap with
            // free_selection.points and Color.Transparent, and output_free combines that result
            // with the unfiltered copy d.
            if(this.Text == "Free Form Selection"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Image img = p.pc.Image;
                Bitmap k =  free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_hue_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_hue_btn_Click);                
                // Apply returns a new bitmap, so d stays unfiltered and can serve as the first
                // argument to output_free.
                Bitmap d = reform_24bppRgb(p.pc.Image);

                    
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new HueModifier(500));
                Bitmap a = tf.Apply(reform_24bppRgb(d));
                      
                Bitmap m = free_selection.GetSelectedAreaImage(a, Color.Transparent, free_selection.points);
                        
                Bitmap n = output_free(d, m);
                        
                previewForm.picture1.Image = pic_size_small(n);        
                previewForm.Show();
            }
             
            // Cursor mode has no preview or checkbox. The textured result covers the whole picture
            // and replaces the canvas image immediately.
            if(this.Text == "Cursor"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Bitmap d = reform_24bppRgb(p.pc.Image);
        
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new HueModifier(500));
                p.pc.Image = tf.Apply(d);
            }
        }
        catch(Exception ex1){
            MessageBox.Show("No Region Selected");
            }
        }

    /// <summary>
    /// Rebuilds the free-form hue preview whenever the checkbox toggles. Each branch reads the live
    /// canvas and selection, so changes made since the preview opened are included. The unchecked
    /// branch repeats the steps used when ttl_hue_Click first fills the preview.
    /// </summary>
    private void ttl_hue_free_CheckedChanged(object who, EventArgs e){            
        if(previewForm.checkbox1.CheckState == CheckState.Unchecked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            p.pc.Invalidate();
            Bitmap d = reform_24bppRgb(p.pc.Image);
                     
            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new HueModifier(500));
            Bitmap a = tf.Apply(reform_24bppRgb(d));
                        
            Bitmap m = free_selection.GetSelectedAreaImage(a, Color.Transparent, free_selection.points);
                        
            Bitmap n = output_free(d, m);
                        
            previewForm.picture1.Image = pic_size_small(n);  
        }
               
        // The checked branch reverses the roles. The filtered whole canvas becomes the first
        // argument to output_free, and the second is the GetSelectedAreaImage result of the
        // unfiltered free_selection.Image. This is the opposite of the unchecked branch.
        if(previewForm.checkbox1.CheckState == CheckState.Checked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            p.pc.Invalidate();
            Bitmap m = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);                     

            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new HueModifier(500));
            Bitmap d = tf.Apply(reform_24bppRgb(p.pc.Image));

            Bitmap n = output_free(d, m);
                        
            previewForm.picture1.Image = pic_size_small(n);            
    }
}

    /// <summary>
    /// In the unchecked state the bitmap returned by rect_checkchange is filtered, and the canvas
    /// image is passed first to output. This handler has no try/catch, so an exception here leaves
    /// the event handler uncaught.
    /// </summary>
    private void ttl_hue_rect_CheckedChanged(object who, EventArgs e){            
        if(previewForm.checkbox1.CheckState == CheckState.Unchecked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            Bitmap aa = rect_checkchange();
            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new HueModifier(500));
            Bitmap a = tf.Apply(aa);
            Bitmap o = output(p.pc.Image, a);
            Image rv = reform_24bppRgb(o);
            previewForm.picture1.Image = pic_size_small(rv);
        }
               
        // In the checked state the current rectangular selection is filtered instead. The filtered
        // piece goes first to output and the canvas image second, the reverse of the unchecked
        // call.
        if(previewForm.checkbox1.CheckState == CheckState.Checked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            Image o1 = p.pc.Image;
            Image img = rct_selection.selected_image();
            Bitmap aa = reform_24bppRgb(img);

            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new HueModifier(500));
            Bitmap a = tf.Apply(aa);
            Bitmap o = output(a, p.pc.Image);
            Image rv = reform_24bppRgb(o);
            previewForm.picture1.Image = pic_size_small(rv);            
    }
}

    /// <summary>
    /// Commits the preview. The canvas takes the Image held in the Tag of the preview picture's
    /// image, not the image displayed in the preview. Both FindForm calls resolve to the preview
    /// window, which is then closed.
    /// </summary>
    private void ttl_hue_btn_Click(object who, EventArgs e){
        ImageTab d = (ImageTab)(tab_control.SelectedTab);
        d.pc.Image = (Image)previewForm.picture1.Image.Tag;
        (previewForm.button1.FindForm()).Close();
        (previewForm.FindForm()).Close();
    }

    /// <summary>
    /// Same three-mode flow as the hue effect, with the inner filter replaced by a ColorRemapping
    /// built from a lookup table.
    /// </summary>
    private void ttl_color_remapping_Click(object who, EventArgs e){
        try{
            if(this.Text == "Rectangular Selection"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Image o1 = p.pc.Image;
                Image img = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_color_remapping_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_color_remapping_btn_Click);
                Image oo1 = img;
                Bitmap d = reform_24bppRgb(oo1);                 
                // Exponential lookup table: entry i is 2^((i+2)/32), capped at 255 and truncated
                // to a byte. For example, i=0 gives about 1.04, stored as 1; i=30 gives 2; i=126
                // gives 16; i=222 gives 128; i=253 gives about 250.6, stored as 250; i=254 gives
                // 256, capped to 255. Every level below 126 therefore maps to under 16.
                byte[] k = new byte[256];

                for(int i = 0; i < 256; ++i){
                    k[i] = (byte) Math.Min(255, Math.Pow(2, (2.0 + i) / 32));}
                // The same table is passed for red, green and blue, so every channel is remapped
                // identically.
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new ColorRemapping(k, k, k));
                Bitmap f = tf.Apply(d);
                Bitmap g = output(p.pc.Image, f);
                Image g1 = reform_24bppRgb(g);
                previewForm.picture1.Image = pic_size_small(g1);
                previewForm.Show();
            }

            if(this.Text == "Free Form Selection"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Image img = p.pc.Image;
                Bitmap k =  free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_color_remapping_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_color_remapping_btn_Click);
                                            
                Bitmap d = reform_24bppRgb(p.pc.Image);
                // The table is rebuilt here and in every remap handler rather than shared. A
                // change to the curve must be repeated in each copy, or the preview, the checkbox
                // states and Cursor mode will disagree.
                byte[] k1 = new byte[256];

                for(int i = 0; i < 256; ++i){
                    k1[i] = (byte) Math.Min(255, Math.Pow(2, (2.0 + i) / 32));}
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new ColorRemapping(k1, k1, k1));
                Bitmap a = tf.Apply(reform_24bppRgb(d));
                      
                Bitmap m = free_selection.GetSelectedAreaImage(a, Color.Transparent, free_selection.points);
                        
                Bitmap n = output_free(d, m);
                        
                previewForm.picture1.Image = pic_size_small(n);        
                previewForm.Show();
            }                       
             
            // Cursor mode remaps the whole canvas directly with the same table and replaces the
            // image without a preview.
            if(this.Text == "Cursor"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Bitmap d = reform_24bppRgb(p.pc.Image);
                byte[] k = new byte[256];

                for(int i = 0; i < 256; ++i){
                    k[i] = (byte) Math.Min(255, Math.Pow(2, (2.0 + i) / 32));}
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new ColorRemapping(k, k, k));
                p.pc.Image = tf.Apply(d);
            }
        }
        catch(Exception ex1){
            MessageBox.Show("No Region Selected");
            }
        }

  /// <summary>
  /// Free-form remap preview for the current checkbox state. It follows the same two-branch pattern
  /// as the hue version, with only the inner filter changed.
  /// </summary>
  private void ttl_color_remapping_free_CheckedChanged(object who, EventArgs e){            
        if(previewForm.checkbox1.CheckState == CheckState.Unchecked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            p.pc.Invalidate();
            Bitmap d = reform_24bppRgb(p.pc.Image);
                    
            byte[] k1 = new byte[256];

            for(int i = 0; i < 256; ++i){
                 k1[i] = (byte) Math.Min(255, Math.Pow(2, (2.0 + i) / 32));}
            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new ColorRemapping(k1, k1, k1));
            Bitmap a = tf.Apply(reform_24bppRgb(d));
                      
            Bitmap m = free_selection.GetSelectedAreaImage(a, Color.Transparent, free_selection.points);
                        
            Bitmap n = output_free(d, m);
                        
            previewForm.picture1.Image = pic_size_small(n);  
        }
               
        // The checked branch filters the whole canvas and passes it first to output_free, with the
        // unfiltered selection cut-out second.
        if(previewForm.checkbox1.CheckState == CheckState.Checked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            p.pc.Invalidate();
            Bitmap m = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);                     

            byte[] k1 = new byte[256];

            for(int i = 0; i < 256; ++i){
                k1[i] = (byte) Math.Min(255, Math.Pow(2, (2.0 + i) / 32));}  
            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new ColorRemapping(k1, k1, k1));
            Bitmap d = tf.Apply(reform_24bppRgb(p.pc.Image));

            Bitmap n = output_free(d, m);
                        
            previewForm.picture1.Image = pic_size_small(n);            
    }
}

    /// <summary>
    /// Rectangular remap preview. In the unchecked state it filters the rect_checkchange bitmap,
    /// and in the checked state the current selection, with output's arguments in opposite orders.
    /// </summary>
    private void ttl_color_remapping_rect_CheckedChanged(object who, EventArgs e){            
        if(previewForm.checkbox1.CheckState == CheckState.Unchecked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            Bitmap aa = rect_checkchange();
            byte[] k = new byte[256];

            for(int i = 0; i < 256; ++i){
                k[i] = (byte) Math.Min(255, Math.Pow(2, (2.0 + i) / 32));}
            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new ColorRemapping(k, k, k));
            Bitmap a = tf.Apply(aa);
            Bitmap o = output(p.pc.Image, a);
            Image rv = reform_24bppRgb(o);
            previewForm.picture1.Image = pic_size_small(rv);
        }
               
        if(previewForm.checkbox1.CheckState == CheckState.Checked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            Image o1 = p.pc.Image;
            Image img = rct_selection.selected_image();
            Bitmap aa = reform_24bppRgb(img);
            byte[] k = new byte[256];

            for(int i = 0; i < 256; ++i){
                 k[i] = (byte) Math.Min(255, Math.Pow(2, (2.0 + i) / 32));}

            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new ColorRemapping(k, k, k));
            Bitmap a = tf.Apply(aa);
            Bitmap o = output(a, p.pc.Image);
            Image rv = reform_24bppRgb(o);
            previewForm.picture1.Image = pic_size_small(rv);            
    }
}

    /// <summary>
    /// Same commit step as the hue effect: it copies the preview image's Tag into the canvas and
    /// closes the preview window.
    /// </summary>
    private void ttl_color_remapping_btn_Click(object who, EventArgs e){
        ImageTab d = (ImageTab)(tab_control.SelectedTab);
        d.pc.Image = (Image)previewForm.picture1.Image.Tag;
        (previewForm.button1.FindForm()).Close();
        (previewForm.FindForm()).Close();
    }

        /// <summary>
        /// Same three-mode flow, with a 3x3 Convolution as the inner filter of the textured blend.
        /// </summary>
        private void ttl_convolution_Click(object who, EventArgs e){
        try{
            if(this.Text == "Rectangular Selection"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Image o1 = p.pc.Image;
                Image img = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_convolution_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_convolution_btn_Click);
                Image oo1 = img;
                Bitmap d = reform_24bppRgb(oo1);                 
                // The outer weights mirror each other with opposite signs around the centre (-2
                // against 2, -1 against 1, 0 against 0), and the centre is 1, so the kernel sums
                // to 1. Convolution divides by 5, so a flat area of value 200 becomes 200*1/5 =
                // 40. Only changes along the diagonal add or remove extra brightness.
                int[,] k = {{-2, -1, 0}, {-1, 1, 1}, {0, 1, 2}};
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), 
 new Convolution(k, 5));
                Bitmap f = tf.Apply(d);
                Bitmap g = output(p.pc.Image, f);
                Image g1 = reform_24bppRgb(g);
                previewForm.picture1.Image = pic_size_small(g1);
                previewForm.Show();
            }

            if(this.Text == "Free Form Selection"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Image img = p.pc.Image;
                Bitmap k =  free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_convolution_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_convolution_btn_Click);                
                Bitmap d = reform_24bppRgb(p.pc.Image);
                 // The kernel and divisor are repeated literally in each convolution handler. Keep
                 // every copy identical so the preview matches the committed and Cursor results.
                 int[,] k1 = {{-2, -1, 0}, {-1, 1, 1}, {0, 1, 2}};
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), 
 new Convolution(k1, 5));
                Bitmap a = tf.Apply(reform_24bppRgb(d));
                      
                Bitmap m = free_selection.GetSelectedAreaImage(a, Color.Transparent, free_selection.points);
                        
                Bitmap n = output_free(d, m);
                        
                previewForm.picture1.Image = pic_size_small(n);        
                previewForm.Show();
            }
             
            // Cursor mode convolves the whole canvas through the textured blend and replaces the
            // image directly.
            if(this.Text == "Cursor"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Bitmap d = reform_24bppRgb(p.pc.Image);
                int[,] k = {{-2, -1, 0}, {-1, 1, 1}, {0, 1, 2}};
        
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new Convolution(k, 5));
                p.pc.Image = tf.Apply(d);
            }
        }
        catch(Exception ex1){
            MessageBox.Show("No Region Selected");
            }
        }

  /// <summary>
  /// Free-form convolution preview, rebuilt from the live canvas and selection on each checkbox
  /// toggle.
  /// </summary>
  private void ttl_convolution_free_CheckedChanged(object who, EventArgs e){            
        if(previewForm.checkbox1.CheckState == CheckState.Unchecked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            p.pc.Invalidate();
            Bitmap d = reform_24bppRgb(p.pc.Image);
                    
             int[,] k1 = {{-2, -1, 0}, {-1, 1, 1}, {0, 1, 2}};
            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new Convolution(k1, 5));
            Bitmap a = tf.Apply(reform_24bppRgb(d));
                      
            Bitmap m = free_selection.GetSelectedAreaImage(a, Color.Transparent, free_selection.points);
                        
            Bitmap n = output_free(d, m);
                        
            previewForm.picture1.Image = pic_size_small(n);  
        }
               
        // The checked branch reverses output_free's inputs: the filtered canvas goes first and the
        // unfiltered selection cut-out second.
        if(previewForm.checkbox1.CheckState == CheckState.Checked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            p.pc.Invalidate();
            Bitmap m = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);                     

            int[,] k1 = {{-2, -1, 0}, {-1, 1, 1}, {0, 1, 2}};
            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new Convolution(k1, 5));
            Bitmap d = tf.Apply(reform_24bppRgb(p.pc.Image));

            Bitmap n = output_free(d, m);
                        
            previewForm.picture1.Image = pic_size_small(n);            
        }
    }

    /// <summary>
    /// Rectangular convolution preview. The unchecked state starts from rect_checkchange and passes
    /// the canvas image first to output.
    /// </summary>
    private void ttl_convolution_rect_CheckedChanged(object who, EventArgs e){            
        if(previewForm.checkbox1.CheckState == CheckState.Unchecked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            Bitmap aa = rect_checkchange();
            int[,] k = {{-2, -1, 0}, {-1, 1, 1}, {0, 1, 2}};
            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), 
new Convolution(k, 5));
            Bitmap a = tf.Apply(aa);
            Bitmap o = output(p.pc.Image, a);
            Image rv = reform_24bppRgb(o);
            previewForm.picture1.Image = pic_size_small(rv);
        }
               
        // The checked state filters the current selection and passes the filtered piece first to
        // output.
        if(previewForm.checkbox1.CheckState == CheckState.Checked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            Image o1 = p.pc.Image;
            Image img = rct_selection.selected_image();
            Bitmap aa = reform_24bppRgb(img);
            int[,] k = {{-2, -1, 0}, {-1, 1, 1}, {0, 1, 2}};
            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), 
 new Convolution(k, 5));
            Bitmap a = tf.Apply(aa);
            Bitmap o = output(a, p.pc.Image);
            Image rv = reform_24bppRgb(o);
            previewForm.picture1.Image = pic_size_small(rv);            
    }
}

    /// <summary>
    /// Commits the convolution preview the same way: the Image in the preview image's Tag becomes
    /// the canvas image, then the preview closes.
    /// </summary>
    private void ttl_convolution_btn_Click(object who, EventArgs e){
        ImageTab d = (ImageTab)(tab_control.SelectedTab);
        d.pc.Image = (Image)previewForm.picture1.Image.Tag;
        (previewForm.button1.FindForm()).Close();
        (previewForm.FindForm()).Close();
    }

            /// <summary>
            /// Same three-mode flow with GammaCorrection(0.5) as the inner filter. No table or
            /// kernel is needed, so the filter is built directly.
            /// </summary>
            private void ttl_gama_correction_Click(object who, EventArgs e){
        try{
            if(this.Text == "Rectangular Selection"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Image o1 = p.pc.Image;
                Image img = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_gama_correction_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_gama_correction_btn_Click);
                Image oo1 = img;
                Bitmap d = reform_24bppRgb(oo1);                 

                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new GammaCorrection(0.5));
                Bitmap f = tf.Apply(d);
                Bitmap g = output(p.pc.Image, f);
                Image g1 = reform_24bppRgb(g);
                previewForm.picture1.Image = pic_size_small(g1);
                previewForm.Show();
            }

            // The free-form gamma preview filters the whole canvas, then passes the filtered
            // bitmap with free_selection.points to GetSelectedAreaImage, and output_free merges
            // the result with the unfiltered copy.
            if(this.Text == "Free Form Selection"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Image img = p.pc.Image;
                Bitmap k =  free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_gama_correction_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ttl_gama_correction_btn_Click);                
                Bitmap d = reform_24bppRgb(p.pc.Image);
                    
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new GammaCorrection(0.5));
                Bitmap a = tf.Apply(reform_24bppRgb(d));
                      
                Bitmap m = free_selection.GetSelectedAreaImage(a, Color.Transparent, free_selection.points);
                        
                Bitmap n = output_free(d, m);
                        
                previewForm.picture1.Image = pic_size_small(n);        
                previewForm.Show();
            }
             
            // Cursor mode applies the textured gamma change to the whole canvas immediately.
            if(this.Text == "Cursor"){
                ImageTab p = (ImageTab)(tab_control.SelectedTab);
                p.pc.Invalidate();
                Bitmap d = reform_24bppRgb(p.pc.Image);
        
                AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), 
new GammaCorrection(0.5));
                p.pc.Image = tf.Apply(d);
            }
        }
        catch(Exception ex1){
            MessageBox.Show("No Region Selected");
            }
        }

  /// <summary>
  /// Free-form gamma preview for each checkbox state. It uses the same steps as the other free-form
  /// handlers, with GammaCorrection(0.5) as the inner filter.
  /// </summary>
  private void ttl_gama_correction_free_CheckedChanged(object who, EventArgs e){            
        if(previewForm.checkbox1.CheckState == CheckState.Unchecked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            p.pc.Invalidate();
            Bitmap d = reform_24bppRgb(p.pc.Image);
                    
            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new GammaCorrection(0.5));
            Bitmap a = tf.Apply(reform_24bppRgb(d));
                      
            Bitmap m = free_selection.GetSelectedAreaImage(a, Color.Transparent, free_selection.points);
                        
            Bitmap n = output_free(d, m);
                        
            previewForm.picture1.Image = pic_size_small(n);  
        }
               
        // The checked branch puts the filtered whole canvas first and the unfiltered selection
        // cut-out second in output_free, the reverse of the unchecked branch.
        if(previewForm.checkbox1.CheckState == CheckState.Checked){
            ImageTab p = (ImageTab)(tab_control.SelectedTab);
            p.pc.Invalidate();
            Bitmap m = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);                     

            AForge.Imaging.Filters.TexturedFilter tf = new AForge.Imaging.Filters.TexturedFilter(new TextileTexture(), new GammaCorrection(0.5));
            Bitmap d = tf.Apply(reform_24bppRgb(p.pc.Image));

            Bitmap n = output_free(d, m);
                        
            previewForm.picture1.Image = pic_size_small(n);            
    }
}
}
