/*
 * Adds cloud-textured versions of five AForge filters to the image in the selected tab: pixellate,
 * channel rotation, Gaussian blur, channel extraction and histogram equalization. Each filter is
 * wrapped in a TexturedFilter whose CloudsTexture decides, pixel by pixel, how much filtered
 * colour replaces the original. A menu click handler picks a mode from the form's exact Text.
 * Rectangular and free-form selections get a fresh PreviewForm with its checkbox and apply button
 * wired to matching handlers, while Cursor mode filters the whole tab image at once. The shared
 * previewForm field is replaced on every such click, and the checkbox and apply handlers always
 * act on the latest window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using AForge;
using AForge.Imaging;
using System.Security.Cryptography;
using AForge.Math;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
using Image = System.Drawing.Image;


partial class simple_edit:System.Windows.Forms.Form
{

    /// <summary>
    /// Recomputes the pixellate preview whenever the preview checkbox changes. It reads the shared
    /// previewForm field, so a click handler must have created and wired that form first. Checked
    /// and Unchecked are tested separately, so an Indeterminate state leaves the preview as it was.
    /// </summary>
    private void cld_pixelate_rect_CheckedChanged(object who,System.EventArgs e)
    {



        if ( previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb0 = (ImageTab)tab_control.SelectedTab;

            // In the unchecked state the source comes from rect_checkchange rather than from the
            // rectangle cut used in the checked state, and it is filtered without a 24bpp
            // conversion first.
            Bitmap image = rect_checkchange();

            // With a single filter, AForge's TexturedFilter uses each texture value from 0 to 1 as
            // a mix weight between filtered and source pixels. For example, at a cloud value of
            // 0.25, a source value of 200 beside a filtered 100 gives 0.75×200 + 0.25×100 = 175.
            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new Pixellate());
            Bitmap image1 = Tf.Apply(image);

            // output receives the full tab image first and the filtered image second; the checked
            // branch below passes them in the opposite order.
            Bitmap image2 = output(tb0.pc.Image, image1);
            Image image3 = reform_24bppRgb(image2);

            // Whatever pic_size_small returns becomes the preview picture, and the apply handler
            // later reads its Tag, so what it stores there is what ends up in the tab.
            previewForm.picture1.Image = pic_size_small(image3);

        }
         // A separate if rather than else, so exactly one of the two blocks runs for a two-state
         // checkbox.
         if ( previewForm.checkbox1.CheckState == CheckState.Checked)
                {


            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;

            Image input = tb1.pc.Image;

            Image image = rct_selection.selected_image();

            // AForge filters throw on pixel formats they do not support, so the rectangle cut is
            // converted to 24bpp before Apply.
            Bitmap image_24bpprgb = reform_24bppRgb(image);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new Pixellate());
            Bitmap image1 = Tf.Apply(image_24bpprgb);

            // Here the filtered rectangle is the first argument and the whole tab image the
            // second, the reverse of the unchecked branch.
            Bitmap image2 = output(image1, tb1.pc.Image);
            Image image3 = reform_24bppRgb(image2);

            previewForm.picture1.Image = pic_size_small(image3);


        }
            }


    /// <summary>
    /// Commits the pixellate preview by writing the Image held in the preview picture's Tag into
    /// the tab. A null Tag clears the tab picture, and a Tag of another type makes the cast throw,
    /// which nothing in this handler catches.
    /// </summary>
    private void cld_pixelate_btn_Click(object who, System.EventArgs e)
    {
        ImageTab tb5 = (ImageTab)tab_control.SelectedTab;
        tb5.pc.Image = (Image)previewForm.picture1.Image.Tag;
        // The Tag is read before the window is closed, while the preview's picture control is
        // still reachable; both Close calls target the preview window.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();


    }

    /// <summary>
    /// Entry point for cloud-textured channel rotation. The branch depends on the exact form Text,
    /// and a Text matching none of the three strings does nothing. The ifs are separate, but Text
    /// can equal only one string, so at most one branch runs.
    /// </summary>
    private void cld_rotate_channel_Click(object who, System.EventArgs e)
    {
        // Any exception from any branch, whatever its cause, ends here with the same "No Region
        // Selected" box, and the rest of that branch is skipped.
        try
        {
            if(this.Text == "Rectangular Selection")
            { 
            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;
            tb1.pc.Invalidate();
            Image input = tb1.pc.Image;

            Image image = rct_selection.selected_image();

            // The new PreviewForm replaces the shared field, so the checkbox and apply handlers
            // wired below act on this window. They are attached before Show so the first toggle
            // and the first click already reach them.
            previewForm = new PreviewForm();
            previewForm.ShowInTaskbar = false;
            previewForm.checkbox1.CheckedChanged += new System.EventHandler(cld_rotate_channel_rect_CheckedChanged);
            previewForm.button1.Click += new System.EventHandler(cld_rotate_channel_btn_Click);

            Image image_ = image;
            Bitmap image_24bppRgb = reform_24bppRgb(image_);
            
            // AForge's RotateChannels moves red into green, green into blue and blue into red. For
            // example, a fully filtered pixel (10, 20, 30) becomes (30, 10, 20); the cloud texture
            // then mixes that with the original.
            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new RotateChannels());
            Bitmap image1 = Tf.Apply(image_24bppRgb);
            
            // Full tab image first and filtered rectangle second, matching the unchecked state of
            // the rectangle checkbox handler.
            Bitmap image2 = output(tb1.pc.Image, image1);
            Image image3 = reform_24bppRgb(image2);
            
            previewForm.picture1.Image = pic_size_small(image3);
            // Show is non-modal, so this handler returns while the preview stays open, and the
            // apply button finishes the job later.
            previewForm.Show();
}

            if (this.Text == "Free Form Selection")
            {
                ImageTab tb2 = (ImageTab)tab_control.SelectedTab;
                tb2.pc.Invalidate();
                Image input = tb2.pc.Image;

                Image image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(cld_rotate_channel_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(cld_rotate_channel_btn_Click);

                // The whole tab image is filtered, not just the selection, so the cloud texture
                // spans the full canvas. The polygon in free_selection.points is then cut from the
                // filtered result with a transparent background.
                Bitmap image_24bpprgb = reform_24bppRgb(tb2.pc.Image);

                TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new RotateChannels());
                Bitmap image1 = Tf.Apply(reform_24bppRgb(image_24bpprgb));

                Bitmap image2 = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
                
                // output_free gets the unfiltered 24bpp image first and the filtered cut second;
                // the checked state of the free-form handler passes a filtered image first and an
                // unfiltered cut second.
                Bitmap image3 = output_free(image_24bpprgb, image2);
                previewForm.picture1.Image = pic_size_small(image3);
                previewForm.Show();
            }
            // Cursor mode has no selection and no preview: the whole tab image is filtered and
            // replaced immediately, with no apply step.
            if (this.Text == "Cursor")
            {
                ImageTab tb3 = (ImageTab)tab_control.SelectedTab;
                tb3.pc.Invalidate();

                Bitmap image = reform_24bppRgb(tb3.pc.Image);

                TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new RotateChannels());
                tb3.pc.Image = Tf.Apply(image);
            }
        }
        catch (Exception xp)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Recomputes the free-form preview for channel rotation on a checkbox change, using the same
    /// shared previewForm and free_selection state the click handler used.
    /// </summary>
    private void cld_rotate_channel_free_CheckedChanged(object who, System.EventArgs e)
    {
        if ( previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;
            tb1.pc.Invalidate();


            // Unchecked: the filter runs over the whole tab image, then the free-form polygon is
            // cut from the filtered copy and handed to output_free after the unfiltered image.
            Bitmap image_24bpprgb = reform_24bppRgb(tb1.pc.Image);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new RotateChannels());
            Bitmap image1 = Tf.Apply(reform_24bppRgb(image_24bpprgb));

            Bitmap image2  = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
            Bitmap image3 = output_free(image_24bpprgb, image2);
            previewForm.picture1.Image = pic_size_small(image3);

        }
       if ( previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb2 = (ImageTab)tab_control.SelectedTab;
            tb2.pc.Invalidate();

           
                // Checked: the roles swap. The cut comes from the unfiltered free_selection.Image,
                // the whole current tab image is filtered, and output_free receives the filtered
                // image first.
                Bitmap image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new RotateChannels());
            Bitmap image1 = Tf.Apply(reform_24bppRgb(tb2.pc.Image));

            Bitmap image2 = output_free(image1, image);
            previewForm.picture1.Image = pic_size_small(image2);
        }
    }


    /// <summary>
    /// Rectangle preview toggle for channel rotation; it follows the same two-state pattern as the
    /// pixellate toggle, with RotateChannels as the inner filter.
    /// </summary>
    private void cld_rotate_channel_rect_CheckedChanged(object who, System.EventArgs e)
    {



        if ( previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb0 = (ImageTab)tab_control.SelectedTab;

            // Unchecked state: rect_checkchange supplies the image that is filtered, and output
            // gets the tab image first.
            Bitmap image = rect_checkchange();

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new RotateChannels());
            Bitmap image1 = Tf.Apply(image);

            Bitmap image2 = output(tb0.pc.Image, image1);
            Image image3 = reform_24bppRgb(image2);

            previewForm.picture1.Image = pic_size_small(image3);

        }
         if ( previewForm.checkbox1.CheckState == CheckState.Checked)
                {


            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;

            Image input = tb1.pc.Image;

            // Checked state: the rectangle cut is filtered and passed to output before the tab
            // image.
            Image image = rct_selection.selected_image();

            Bitmap image_24bpprgb = reform_24bppRgb(image);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new RotateChannels());
            Bitmap image1 = Tf.Apply(image_24bpprgb);

            Bitmap image2 = output(image1, tb1.pc.Image);
            Image image3 = reform_24bppRgb(image2);

            previewForm.picture1.Image = pic_size_small(image3);


        }
            }


    /// <summary>
    /// Writes the Tag image of the rotation preview into the selected tab, then closes the preview.
    /// The tab selected at click time receives it, which may differ from the tab that was
    /// previewed.
    /// </summary>
    private void cld_rotate_channel_btn_Click(object who, System.EventArgs e)
    {
        ImageTab tb5 = (ImageTab)tab_control.SelectedTab;
        tb5.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();


    }

    /// <summary>
    /// Entry point for the cloud-textured Gaussian blur; the Text-based branching and the catch-all
    /// message work as in the rotation handler.
    /// </summary>
    private void cld_gaussian_blur_Click(object who, System.EventArgs e)
    {
        try
        {
            if(this.Text == "Rectangular Selection")
            { 
            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;
            tb1.pc.Invalidate();
            Image input = tb1.pc.Image;

            Image image = rct_selection.selected_image();

            previewForm = new PreviewForm();
            previewForm.ShowInTaskbar = false;
            previewForm.checkbox1.CheckedChanged += new System.EventHandler(cld_gaussian_blur_rect_CheckedChanged);
            previewForm.button1.Click += new System.EventHandler(cld_gaussian_blur_btn_Click);

            Image image_ = image;
            Bitmap image_24bppRgb = reform_24bppRgb(image_);
            
            // GaussianBlur(0.5) sets sigma to 0.5 with AForge's default kernel size. At so small a
            // sigma the weights fall off quickly, so the blur is slight even where the cloud
            // texture lets it through fully.
            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new GaussianBlur(0.5));
            Bitmap image1 = Tf.Apply(image_24bppRgb);
            
            // Tab image first and filtered rectangle second, as in the unchecked state of its
            // checkbox handler.
            Bitmap image2 = output(tb1.pc.Image, image1);
            Image image3 = reform_24bppRgb(image2);
            
            previewForm.picture1.Image = pic_size_small(image3);
            previewForm.Show();
}

            if (this.Text == "Free Form Selection")
            {
                ImageTab tb2 = (ImageTab)tab_control.SelectedTab;
                tb2.pc.Invalidate();
                Image input = tb2.pc.Image;

                // The free-form cut is taken from free_selection.Image before the filter runs.
                Image image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(cld_gaussian_blur_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(cld_gaussian_blur_btn_Click);

                Bitmap image_24bpprgb = reform_24bppRgb(tb2.pc.Image);

                // The blur runs over the whole tab image before the selection is cut, so pixels at
                // the polygon edge are blurred together with neighbours outside it.
                TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new GaussianBlur(0.5));
                Bitmap image1 = Tf.Apply(reform_24bppRgb(image_24bpprgb));

                Bitmap image2 = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
                
                Bitmap image3 = output_free(image_24bpprgb, image2);
                previewForm.picture1.Image = pic_size_small(image3);
                previewForm.Show();
            }
            if (this.Text == "Cursor")
            {
                ImageTab tb3 = (ImageTab)tab_control.SelectedTab;
                tb3.pc.Invalidate();

                // Cursor mode blurs the whole tab image in place, with no preview.
                Bitmap image = reform_24bppRgb(tb3.pc.Image);

                TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new GaussianBlur(0.5));
                tb3.pc.Image = Tf.Apply(image);
            }
        }
        catch (Exception xp)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form preview toggle for the blur. Unchecked filters the whole image and cuts the
    /// selection from the result, while checked pairs a filtered whole image with an unfiltered
    /// cut.
    /// </summary>
    private void cld_gaussian_blur_free_CheckedChanged(object who, System.EventArgs e)
    {
        if ( previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;
            tb1.pc.Invalidate();


            Bitmap image_24bpprgb = reform_24bppRgb(tb1.pc.Image);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new GaussianBlur(0.5));
            Bitmap image1 = Tf.Apply(reform_24bppRgb(image_24bpprgb));

            Bitmap image2  = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
            Bitmap image3 = output_free(image_24bpprgb, image2);
            previewForm.picture1.Image = pic_size_small(image3);

        }
       if ( previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb2 = (ImageTab)tab_control.SelectedTab;
            tb2.pc.Invalidate();

           
                Bitmap image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new GaussianBlur(0.5));
            Bitmap image1 = Tf.Apply(reform_24bppRgb(tb2.pc.Image));

            // The filtered full image goes first and the unfiltered selection cut second, the
            // reverse of the unchecked state.
            Bitmap image2 = output_free(image1, image);
            previewForm.picture1.Image = pic_size_small(image2);
        }
    }


    /// <summary>
    /// Rectangle preview toggle for the blur; the Unchecked and Checked blocks differ in their
    /// source (rect_checkchange against the rectangle cut) and in the argument order given to
    /// output.
    /// </summary>
    private void cld_gaussian_blur_rect_CheckedChanged(object who, System.EventArgs e)
    {



        if ( previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb0 = (ImageTab)tab_control.SelectedTab;

            // Filtered as returned, without the 24bpp conversion the checked state applies.
            Bitmap image = rect_checkchange();

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new GaussianBlur(0.5));
            Bitmap image1 = Tf.Apply(image);

            Bitmap image2 = output(tb0.pc.Image, image1);
            Image image3 = reform_24bppRgb(image2);

            previewForm.picture1.Image = pic_size_small(image3);

        }
         if ( previewForm.checkbox1.CheckState == CheckState.Checked)
                {


            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;

            Image input = tb1.pc.Image;

            Image image = rct_selection.selected_image();

            Bitmap image_24bpprgb = reform_24bppRgb(image);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new GaussianBlur(0.5));
            Bitmap image1 = Tf.Apply(image_24bpprgb);

            // Filtered rectangle first, tab image second.
            Bitmap image2 = output(image1, tb1.pc.Image);
            Image image3 = reform_24bppRgb(image2);

            previewForm.picture1.Image = pic_size_small(image3);


        }
            }


    /// <summary>
    /// Writes the blur preview's Tag image into the selected tab and closes the preview. A missing
    /// Tag leaves the tab with no image.
    /// </summary>
    private void cld_gaussian_blur_btn_Click(object who, System.EventArgs e)
    {
        ImageTab tb5 = (ImageTab)tab_control.SelectedTab;
        tb5.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();


    }

    /// <summary>
    /// Entry point for cloud-textured channel extraction; AForge's ExtractChannel is created with
    /// its default channel. The same three modes and shared previewForm are used as above.
    /// </summary>
    private void cld_extract_channel_Click(object who, System.EventArgs e)
    {
        try
        {
            if(this.Text == "Rectangular Selection")
            { 
            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;
            tb1.pc.Invalidate();
            Image input = tb1.pc.Image;

            Image image = rct_selection.selected_image();

            previewForm = new PreviewForm();
            previewForm.ShowInTaskbar = false;
            previewForm.checkbox1.CheckedChanged += new System.EventHandler(cld_extract_channel_rect_CheckedChanged);
            previewForm.button1.Click += new System.EventHandler(cld_extract_channel_btn_Click);

            Image image_ = image;
            // The rectangle cut is converted to 24bpp so the filter sees a format it lists.
            Bitmap image_24bppRgb = reform_24bppRgb(image_);
            
            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new ExtractChannel());
            Bitmap image1 = Tf.Apply(image_24bppRgb);
            
            Bitmap image2 = output(tb1.pc.Image, image1);
            Image image3 = reform_24bppRgb(image2);
            
            previewForm.picture1.Image = pic_size_small(image3);
            previewForm.Show();
}

            if (this.Text == "Free Form Selection")
            {
                ImageTab tb2 = (ImageTab)tab_control.SelectedTab;
                tb2.pc.Invalidate();
                Image input = tb2.pc.Image;

                // This cut comes from the unfiltered selection image; the preview itself is built
                // from the whole tab image below.
                Image image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(cld_extract_channel_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(cld_extract_channel_btn_Click);

                Bitmap image_24bpprgb = reform_24bppRgb(tb2.pc.Image);

                TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new ExtractChannel());
                // Extraction runs on the whole tab image, and the polygon is then cut from the
                // filtered copy.
                Bitmap image1 = Tf.Apply(reform_24bppRgb(image_24bpprgb));

                Bitmap image2 = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
                
                Bitmap image3 = output_free(image_24bpprgb, image2);
                previewForm.picture1.Image = pic_size_small(image3);
                previewForm.Show();
            }
            if (this.Text == "Cursor")
            {
                ImageTab tb3 = (ImageTab)tab_control.SelectedTab;
                tb3.pc.Invalidate();

                // Cursor mode replaces the tab image directly with the extracted result, with no
                // preview or undo step here.
                Bitmap image = reform_24bppRgb(tb3.pc.Image);

                TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new ExtractChannel());
                tb3.pc.Image = Tf.Apply(image);
            }
        }
        catch (Exception xp)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form preview toggle for channel extraction. Each toggle rebuilds the filter and the
    /// texture from scratch rather than reusing the first preview.
    /// </summary>
    private void cld_extract_channel_free_CheckedChanged(object who, System.EventArgs e)
    {
        if ( previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;
            tb1.pc.Invalidate();


            Bitmap image_24bpprgb = reform_24bppRgb(tb1.pc.Image);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new ExtractChannel());
            Bitmap image1 = Tf.Apply(reform_24bppRgb(image_24bpprgb));

            Bitmap image2  = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
            Bitmap image3 = output_free(image_24bpprgb, image2);
            previewForm.picture1.Image = pic_size_small(image3);

        }
       if ( previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb2 = (ImageTab)tab_control.SelectedTab;
            tb2.pc.Invalidate();

           
                // Checked state: the unfiltered cut from free_selection.Image is paired with the
                // filtered whole tab image in output_free.
                Bitmap image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new ExtractChannel());
            Bitmap image1 = Tf.Apply(reform_24bppRgb(tb2.pc.Image));

            Bitmap image2 = output_free(image1, image);
            previewForm.picture1.Image = pic_size_small(image2);
        }
    }


    /// <summary>
    /// Rectangle preview toggle for channel extraction, in the same two-state pattern as the other
    /// rectangle toggles.
    /// </summary>
    private void cld_extract_channel_rect_CheckedChanged(object who, System.EventArgs e)
    {



        if ( previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb0 = (ImageTab)tab_control.SelectedTab;

            // Unchecked: the rect_checkchange image is filtered as is and placed after the tab
            // image in the output call.
            Bitmap image = rect_checkchange();

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new ExtractChannel());
            Bitmap image1 = Tf.Apply(image);

            Bitmap image2 = output(tb0.pc.Image, image1);
            Image image3 = reform_24bppRgb(image2);

            previewForm.picture1.Image = pic_size_small(image3);

        }
         if ( previewForm.checkbox1.CheckState == CheckState.Checked)
                {


            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;

            Image input = tb1.pc.Image;

            Image image = rct_selection.selected_image();

            // Checked: the rectangle cut is converted to 24bpp, filtered, and passed to output
            // before the tab image.
            Bitmap image_24bpprgb = reform_24bppRgb(image);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new ExtractChannel());
            Bitmap image1 = Tf.Apply(image_24bpprgb);

            Bitmap image2 = output(image1, tb1.pc.Image);
            Image image3 = reform_24bppRgb(image2);

            previewForm.picture1.Image = pic_size_small(image3);


        }
            }


    /// <summary>
    /// Writes the extraction preview's Tag image into the selected tab and closes the preview
    /// window.
    /// </summary>
    private void cld_extract_channel_btn_Click(object who, System.EventArgs e)
    {
        ImageTab tb5 = (ImageTab)tab_control.SelectedTab;
        tb5.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();


    }

    /// <summary>
    /// Entry point for cloud-textured histogram equalization. AForge's HistogramEqualization
    /// spreads each channel's values over the full 0 to 255 range, and the cloud texture then
    /// decides how much of that result shows at each pixel.
    /// </summary>
    private void cld_historigrame_Click(object who, System.EventArgs e)
    {
        try
        {
            if(this.Text == "Rectangular Selection")
            { 
            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;
            tb1.pc.Invalidate();
            Image input = tb1.pc.Image;

            Image image = rct_selection.selected_image();

            previewForm = new PreviewForm();
            previewForm.ShowInTaskbar = false;
            // The rectangle toggle and apply handlers wired here are specific to histogram
            // equalization, so this preview window reacts only to them.
            previewForm.checkbox1.CheckedChanged += new System.EventHandler(cld_historigrame_rect_CheckedChanged);
            previewForm.button1.Click += new System.EventHandler(cld_historigrame_btn_Click);

            Image image_ = image;
            Bitmap image_24bppRgb = reform_24bppRgb(image_);
            
            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new HistogramEqualization());
            Bitmap image1 = Tf.Apply(image_24bppRgb);
            
            // Tab image first and filtered rectangle second, matching the other rectangle
            // previews.
            Bitmap image2 = output(tb1.pc.Image, image1);
            Image image3 = reform_24bppRgb(image2);
            
            previewForm.picture1.Image = pic_size_small(image3);
            previewForm.Show();
}

            if (this.Text == "Free Form Selection")
            {
                ImageTab tb2 = (ImageTab)tab_control.SelectedTab;
                tb2.pc.Invalidate();
                Image input = tb2.pc.Image;

                Image image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(cld_historigrame_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(cld_historigrame_btn_Click);

                Bitmap image_24bpprgb = reform_24bppRgb(tb2.pc.Image);

                // Equalization on the whole tab image uses the histogram of the full canvas, not
                // just the selection, before the polygon is cut from the result.
                TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new HistogramEqualization());
                Bitmap image1 = Tf.Apply(reform_24bppRgb(image_24bpprgb));

                Bitmap image2 = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
                
                Bitmap image3 = output_free(image_24bpprgb, image2);
                previewForm.picture1.Image = pic_size_small(image3);
                previewForm.Show();
            }
            if (this.Text == "Cursor")
            {
                ImageTab tb3 = (ImageTab)tab_control.SelectedTab;
                tb3.pc.Invalidate();

                Bitmap image = reform_24bppRgb(tb3.pc.Image);

                // Cursor mode equalizes and replaces the whole tab image at once.
                TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new HistogramEqualization());
                tb3.pc.Image = Tf.Apply(image);
            }
        }
        catch (Exception xp)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form preview toggle for histogram equalization. Unchecked cuts the selection from the
    /// filtered whole image, while checked pairs the filtered whole image with an unfiltered cut
    /// from free_selection.Image.
    /// </summary>
    private void cld_historigrame_free_CheckedChanged(object who, System.EventArgs e)
    {
        if ( previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tb1 = (ImageTab)tab_control.SelectedTab;
            tb1.pc.Invalidate();


            Bitmap image_24bpprgb = reform_24bppRgb(tb1.pc.Image);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new HistogramEqualization());
            Bitmap image1 = Tf.Apply(reform_24bppRgb(image_24bpprgb));

            Bitmap image2  = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
            Bitmap image3 = output_free(image_24bpprgb, image2);
            previewForm.picture1.Image = pic_size_small(image3);

        }
       if ( previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tb2 = (ImageTab)tab_control.SelectedTab;
            tb2.pc.Invalidate();

           
                Bitmap image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            TexturedFilter Tf = new TexturedFilter(new CloudsTexture(), new HistogramEqualization());
            // The histogram is taken from the whole current tab image, so the result inside and
            // outside the selection comes from one shared histogram.
            Bitmap image1 = Tf.Apply(reform_24bppRgb(tb2.pc.Image));

            Bitmap image2 = output_free(image1, image);
            previewForm.picture1.Image = pic_size_small(image2);
        }
    }
}
