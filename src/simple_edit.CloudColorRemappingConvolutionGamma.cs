/*
 * Applies four cloud-textured effects to the image in the selected tab: an exponential colour
 * remapping, a 3x3 convolution, a gamma correction and an inversion. Each effect is wrapped in an
 * AForge TexturedFilter built on a CloudsTexture, so the filtered pixels are blended with the
 * unfiltered ones in a cloud-shaped pattern. Each effect's Click handler branches on the form's
 * Text. In rectangular or free-form selection mode it opens a PreviewForm, attaches that effect's
 * checkbox and button handlers, and shows a reduced preview. In "Cursor" mode it filters the whole
 * image at once. The checkbox handlers rebuild the preview from the current selection, and the
 * button handler writes the preview image's Tag to the tab. Both read the shared previewForm
 * field, so they act on the preview opened last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


using AForge;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
using System.Drawing.Imaging;



partial class simple_edit : Form
{

    /// <summary>
    /// Applies the cloud colour-remapping effect in the mode named by the form's Text. The three if
    /// blocks test different strings, so at most one runs, and any other Text does nothing. The try
    /// wraps every branch, so any exception, including one from the selection helpers or a failed
    /// cast of the selected tab, shows "No Region Selected" instead of propagating.
    /// </summary>
    private void cld_color_remapping_Click(object who, EventArgs e)
    {
        try
        {
            // Rectangular mode filters only the selected rectangle and combines the result with
            // the tab's full image for a preview. It does not write anything back to the tab.
            if (this.Text == "Rectangular Selection")
            {

                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();

                Image img1 = tab.pc.Image;

                Image img = rct_selection.selected_image();

                // A new preview form replaces any earlier one in the shared previewForm field. The
                // two handlers attached here are the ones this preview's checkbox and button will
                // call.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_color_remapping_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_color_remapping_btn_Click);

                Image inputImage = img;
                // AForge's TexturedFilter accepts 8bpp grayscale or 24bpp RGB images, so the
                // selection goes through reform_24bppRgb before Apply.
                Bitmap bmpin = reform_24bppRgb(inputImage);

              


                // create filters sequence
                byte[] redMap = new byte[256];
                // Builds a 256-entry curve that doubles every 32 input levels. Index 0 gives
                // 2^(2/32), about 1.04, which becomes 1; index 30 gives 2^1 = 2; index 126 gives
                // 2^4 = 16; index 253 gives 2^(255/32), about 250.6, which becomes 250. The 32.0
                // literal keeps the division in double precision, so the exponent keeps its
                // fraction.
                for (int i = 0; i < 256; i++)
                {
                    // Math.Min caps the top two entries before the byte cast. Index 254 gives 2^8
                    // = 256 and index 255 gives about 261.6; neither fits in a byte, so both
                    // become 255.
                    redMap[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
                }

                // The same map is passed for red, green and blue, so every channel gets the same
                // curve. TexturedFilter generates a cloud texture at the image's size on each
                // Apply and blends the remapped pixels with the input by it. Only the densest
                // parts of the cloud show the full remap.
                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new ColorRemapping(
                    redMap, redMap, redMap));
               
                Bitmap imageFiltered = filterSequence.Apply((Bitmap)bmpin);
              
                // output takes the tab's full image first and the filtered selection second. Its
                // result is brought back to 24bpp before the preview is made from it.
                Bitmap tmp6 = output(tab.pc.Image, imageFiltered);
                Image new_img = reform_24bppRgb(tmp6);


                // The preview shows whatever pic_size_small returns. The commit handler later
                // reads that image's Tag, not the preview pixels.
                previewForm.picture1.Image = pic_size_small(new_img);
                previewForm.Show();

            }

            // Free-form mode filters the whole tab image and then cuts the filtered copy down to
            // free_selection.points. The filter sees the full image even though only the polygon
            // area is kept.
            if (this.Text == "Free Form Selection")
            {


                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();

                Image img1 = tab.pc.Image;

               free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent, free_selection.points);

                // As in rectangular mode, this preview's checkbox is bound to the free-form
                // handler while the button shares the same commit handler.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_color_remapping_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_color_remapping_btn_Click);

                // local_free is the unfiltered full image. It is kept so it can be combined with
                // the filtered cut-out below.
                Bitmap local_free = reform_24bppRgb(tab.pc.Image);
               
               

                // Same curve as in rectangular mode; every handler in this effect rebuilds it
                // identically, so any change must be repeated in each copy.
                byte[] redMap = new byte[256];
                for (int i = 0; i < 256; i++)
                {
                    redMap[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
                }

                // A fresh CloudsTexture is built here, so the cloud pattern in this preview need
                // not match the one produced by a later checkbox toggle.
                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new ColorRemapping(
                    redMap, redMap, redMap));
                // create filter
                Bitmap local_free2 = filterSequence.Apply(reform_24bppRgb(local_free));
                // apply the filter
                Bitmap img_area = free_selection.GetSelectedAreaImage(local_free2, Color.Transparent, free_selection.points);
                // output_free takes the unfiltered full image first and the filtered polygon
                // cut-out second. The checked branch of the free-form handler reverses this order.
                Bitmap tmp6 = output_free(local_free, img_area);
              
                // Only the reduced image is shown; the preview is not modal, so the editor stays
                // usable while it is open.
                previewForm.picture1.Image = pic_size_small(tmp6);
                previewForm.Show();

            }

            // Cursor mode uses no selection and no preview form.
            if (this.Text == "Cursor")
            {
                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();//this is to remove the remaining lines from curson tool

                // The whole tab image is normalized to 24bpp because TexturedFilter accepts only
                // 8bpp grayscale or 24bpp RGB input.
                Bitmap local_free = reform_24bppRgb(tab.pc.Image);

                byte[] redMap = new byte[256];
                for (int i = 0; i < 256; i++)
                {
                    redMap[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
                }

                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new ColorRemapping(
                    redMap, redMap, redMap));
               
                // The filtered image replaces the tab's image immediately, with no preview or
                // confirmation step.
                tab.pc.Image = filterSequence.Apply(local_free);
            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }
        
    }
    /// <summary>
    /// Rebuilds the free-form colour-remapping preview when its checkbox changes. Unchecked repeats
    /// the initial preview: the filtered cut-out combined with the unfiltered image. Checked
    /// filters the whole image and combines it with an unfiltered cut-out taken from
    /// free_selection.Image. CheckState.Indeterminate matches neither block and leaves the preview
    /// unchanged. Nothing here catches exceptions.
    /// </summary>
    private void cld_color_remapping_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)//previeww
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);
            tab.pc.Invalidate();

            // The base image is read fresh from the tab, so a toggle reflects the tab's current
            // image, not the one seen when the preview opened.
            Bitmap local_free = reform_24bppRgb(tab.pc.Image);
            byte[] redMap = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                redMap[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
            }

            AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new ColorRemapping(
               redMap, redMap, redMap));
                // create filter
             Bitmap local_free2 = filterSequence.Apply(reform_24bppRgb(local_free));
                // apply the filter
             Bitmap img_area = free_selection.GetSelectedAreaImage(local_free2, Color.Transparent, free_selection.points);
             Bitmap tmp6 = output_free(local_free, img_area);

             previewForm.picture1.Image = pic_size_small(tmp6);

        }
        // Checked state: the filtered image becomes the first argument of output_free and the
        // unfiltered cut-out the second, the reverse of the unchecked branch.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);
            tab.pc.Invalidate();

            // This cut-out comes from free_selection.Image rather than from the tab's image and is
            // never filtered.
            Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            byte[] redMap = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                redMap[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
            }
            // The whole tab image is filtered here, not just the polygon, before being combined
            // with the unfiltered cut-out.
            AForge.Imaging.Filters.TexturedFilter filterSequence2 = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new ColorRemapping(
                redMap, redMap, redMap));
               
                //create filter
                Bitmap imageFiltered2 = filterSequence2.Apply(reform_24bppRgb(tab.pc.Image));
                // apply the filter
              
                Bitmap tmp9 = output_free(imageFiltered2, img );


            // The checked result replaces the preview image, so the button commits whichever
            // branch ran last.
            previewForm.picture1.Image = pic_size_small(tmp9);

        }


    }

    /// <summary>
    /// Rebuilds the rectangular colour-remapping preview when its checkbox changes. Unchecked
    /// filters the image returned by rect_checkchange() and calls output with the tab image first.
    /// Checked re-reads rct_selection.selected_image(), filters it and calls output with the
    /// filtered image first. An Indeterminate state runs neither block.
    /// </summary>
    private void cld_color_remapping_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)//previeww
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);

            // The unchecked branch takes its input from rect_checkchange(), not selected_image(),
            // unlike the initial click handler.
            Bitmap imgin = rect_checkchange();

            byte[] redMap = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                redMap[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
            }

            AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new ColorRemapping(
                redMap, redMap, redMap));

                //create filter
            Bitmap imageFiltered = filterSequence.Apply(imgin);

                // Same argument order as the initial preview: the tab's full image first, the
                // filtered rectangle second.
                Bitmap tmp6 = output(tab.pc.Image, imageFiltered);
            Image new_img = reform_24bppRgb(tmp6);


            previewForm.picture1.Image = pic_size_small(new_img);
           
        }
        // The selection is read again here, so a toggle uses the rectangle as it is now.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);

            Image img_3 = tab.pc.Image;
            // img2 and img refer to the same object; img_3 is read but not passed on.
            Image img2 = rct_selection.selected_image();
            Image img = img2;

            Bitmap inputImage4 = reform_24bppRgb(img);


            byte[] redMap = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                redMap[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
            }

            AForge.Imaging.Filters.TexturedFilter filterSequence2 = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new ColorRemapping(
                redMap, redMap, redMap));

                Bitmap imageFiltered2 = filterSequence2.Apply(inputImage4);

             
                // Argument order is swapped relative to the unchecked branch: the filtered
                // rectangle is first and the tab's image second.
                Bitmap tmp7 = output(imageFiltered2, tab.pc.Image);
            Image new_img2 = reform_24bppRgb(tmp7);


            previewForm.picture1.Image = pic_size_small(new_img2);

        }


    }
    /// <summary>
    /// Commits the previewed result for colour remapping and closes the preview.
    /// </summary>
    private void cld_color_remapping_btn_Click(object who, EventArgs e)
    {
        ImageTab tab = ((ImageTab)tab_control.SelectedTab);
        // The tab receives the Tag of the image shown in picture1, not the reduced preview image.
        // An empty picture1 would throw here, and this handler has no try.
        tab.pc.Image = (Image)previewForm.picture1.Image.Tag;
        // Closes the form that hosts button1, then the preview form itself through its own
        // FindForm.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }



   
    


    /// <summary>
    /// Applies the cloud convolution effect. The mode selection, preview wiring and error handling
    /// follow the colour-remapping handler; only the inner filter differs.
    /// </summary>
    private void cld_convolution_Click(object who, EventArgs e)
    {
        try
        {
            // Rectangular mode, previewed through cld_convolution_rect_CheckedChanged and
            // committed through cld_convolution_btn_Click.
            if (this.Text == "Rectangular Selection")
            {

                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();

                Image img1 = tab.pc.Image;

                Image img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_convolution_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_convolution_btn_Click);

                Image inputImage = img;

                // Converted to 24bpp so the TexturedFilter accepts it.
                Bitmap bmpin = reform_24bppRgb(inputImage);

                //create filter
                 int[,] k = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

                // The kernel sums to 1 (-2 -1 +0 -1 +1 +1 +0 +1 +2) and the divisor is 5, so a
                // flat area keeps a fifth of its value: a uniform 200 becomes 200 * 1 / 5 = 40
                // before the cloud blend. Opposite corners carry -2 and +2, so a change along that
                // diagonal produces a bright or dark rim depending on its direction.
                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Convolution(
                    k, 5));
                // apply the filter
                Bitmap imageFiltered = filterSequence.Apply(bmpin);
                Bitmap tmp6 = output(tab.pc.Image, imageFiltered);
                Image new_img = reform_24bppRgb(tmp6);


                previewForm.picture1.Image = pic_size_small(new_img);
                previewForm.Show();

            }

            if (this.Text == "Free Form Selection")
            {


                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();

                Image img1 = tab.pc.Image;

               free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // The free-form preview is bound to the convolution's own checkbox handler; all
                // three modes share the same commit handler.
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_convolution_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_convolution_btn_Click);


                // Unfiltered base for the free-form preview; the convolution runs on a converted
                // copy.
                Bitmap local_free = reform_24bppRgb(tab.pc.Image);
                int[,] k = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Convolution(
                    k, 5));
                // create filter
                Bitmap local_free2 = filterSequence.Apply(reform_24bppRgb(local_free));
                // apply the filter
                Bitmap img_area = free_selection.GetSelectedAreaImage(local_free2, Color.Transparent, free_selection.points);
                // The unfiltered full image comes first and the filtered polygon cut-out second,
                // as in the other free-form previews.
                Bitmap tmp6 = output_free(local_free, img_area);
              
                previewForm.picture1.Image = pic_size_small(tmp6);
                previewForm.Show();

            }

            // Cursor mode filters the whole image with the same kernel and divisor and writes it
            // back at once.
            if (this.Text == "Cursor")
            {
                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();//this is to remove the remaining lines from curson tool

                Bitmap local_free = reform_24bppRgb(tab.pc.Image);
                int[,] k = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Convolution(
                    k, 5));
                // The result goes straight into the tab; no preview is created.
                tab.pc.Image = filterSequence.Apply(local_free);
            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }
        
    }

    /// <summary>
    /// Free-form convolution toggle. It mirrors the colour-remapping toggle with the convolution
    /// filter, including the reversed argument order when checked and no action for an
    /// Indeterminate state.
    /// </summary>
    private void cld_convolution_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)//previeww
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);
            tab.pc.Invalidate();

            Bitmap local_free = reform_24bppRgb(tab.pc.Image);
            // The kernel must match the one in the click handler, or toggling changes the effect
            // as well as the region.
            int[,] k = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

            AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Convolution(
                k, 5));
            // create filter
            Bitmap local_free2 = filterSequence.Apply(reform_24bppRgb(local_free));
            // apply the filter
            Bitmap img_area = free_selection.GetSelectedAreaImage(local_free2, Color.Transparent, free_selection.points);
            Bitmap tmp6 = output_free(local_free, img_area);

            previewForm.picture1.Image = pic_size_small(tmp6);

        }
        // Checked state: filters the whole tab image and combines it with the unfiltered cut-out
        // of free_selection.Image.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);
            tab.pc.Invalidate();

            // The cut-out comes from free_selection.Image and stays unfiltered.
            Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            int[,] k = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

            AForge.Imaging.Filters.TexturedFilter filterSequence2 = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Convolution(
                k, 5));
                //create filter
                Bitmap imageFiltered2 = filterSequence2.Apply(reform_24bppRgb(tab.pc.Image));
                // apply the filter
              
                Bitmap tmp9 = output_free(imageFiltered2, img );


            previewForm.picture1.Image = pic_size_small(tmp9);

        }


    }

    /// <summary>
    /// Rectangular convolution toggle. Unchecked filters rect_checkchange()'s image; Checked
    /// filters a fresh selected_image() and passes it to output ahead of the tab image.
    /// </summary>
    private void cld_convolution_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)//previeww
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);

            // The input comes from rect_checkchange(), the same source as the other rectangular
            // toggles.
            Bitmap imgin = rect_checkchange();
            int[,] k = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

            AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Convolution(
                k, 5));

                //create filter
            Bitmap imageFiltered = filterSequence.Apply(imgin);

                Bitmap tmp6 = output(tab.pc.Image, imageFiltered);
            Image new_img = reform_24bppRgb(tmp6);


            previewForm.picture1.Image = pic_size_small(new_img);
           
        }
        // Checked state re-reads the rectangle and swaps the output argument order.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);

            Image img_3 = tab.pc.Image;
            Image img2 = rct_selection.selected_image();
            Image img = img2;

            Bitmap inputImage4 = reform_24bppRgb(img);


            int[,] k = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

            AForge.Imaging.Filters.TexturedFilter filterSequence2 = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Convolution(
                k, 5));

                Bitmap imageFiltered2 = filterSequence2.Apply(inputImage4);

               
                // The filtered rectangle is first and the tab image second, the reverse of the
                // unchecked branch.
                Bitmap tmp7 = output(imageFiltered2, tab.pc.Image);
            Image new_img2 = reform_24bppRgb(tmp7);


            previewForm.picture1.Image = pic_size_small(new_img2);
           
        }


    }

    /// <summary>
    /// Commits the convolution preview. It reads the Tag of picture1's image and closes the
    /// preview, like the other commit handlers.
    /// </summary>
    private void cld_convolution_btn_Click(object who, EventArgs e)
    {
        ImageTab tab = ((ImageTab)tab_control.SelectedTab);
        // The Tag, not the reduced preview, becomes the tab's image.
        tab.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }


    /// <summary>
    /// Applies the cloud gamma-correction effect with the same three modes, preview wiring and
    /// error handling as the other effects.
    /// </summary>
    private void cld_gama_correction_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {

                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();

                Image img1 = tab.pc.Image;

                Image img = rct_selection.selected_image();

                // A new preview replaces the shared field, so an earlier preview's checkbox now
                // drives handlers that read this one.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_gama_correction_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_gama_correction_btn_Click);

                Image inputImage = img;

                Bitmap bmpin = reform_24bppRgb(inputImage);

                //create filter
               

                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new GammaCorrection(0.5));
                // GammaCorrection(0.5) turns every channel value through a fixed per-level table.
                // TexturedFilter then blends the corrected pixels with the selection through a
                // cloud texture generated at its size.
                Bitmap imageFiltered = filterSequence.Apply(bmpin);
                Bitmap tmp6 = output(tab.pc.Image, imageFiltered);
                Image new_img = reform_24bppRgb(tmp6);


                previewForm.picture1.Image = pic_size_small(new_img);
                previewForm.Show();

            }

            // Free-form mode filters the whole image and keeps only the polygon area, using the
            // same steps as the other effects.
            if (this.Text == "Free Form Selection")
            {


                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();

                Image img1 = tab.pc.Image;

               free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_gama_correction_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_gama_correction_btn_Click);


                Bitmap local_free = reform_24bppRgb(tab.pc.Image);


                // The gamma value must match the toggle handlers, where it is repeated as 0.5.
                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new GammaCorrection(0.5));
                // create filter
                Bitmap local_free2 = filterSequence.Apply(reform_24bppRgb(local_free));
                // apply the filter
                Bitmap img_area = free_selection.GetSelectedAreaImage(local_free2, Color.Transparent, free_selection.points);
                Bitmap tmp6 = output_free(local_free, img_area);
              
                previewForm.picture1.Image = pic_size_small(tmp6);
                previewForm.Show();

            }

            // Cursor mode gamma-corrects the whole image without a preview.
            if (this.Text == "Cursor")
            {
                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();//this is to remove the remaining lines from curson tool

                Bitmap local_free = reform_24bppRgb(tab.pc.Image);
                // Each call builds a new cloud texture, so repeated clicks in this mode compound
                // the effect with a different pattern each time.
                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new GammaCorrection(0.5));
                tab.pc.Image = filterSequence.Apply(local_free);
            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }
        
    }

    /// <summary>
    /// Free-form gamma toggle. Unchecked reproduces the initial preview; Checked filters the whole
    /// image and combines it with the unfiltered polygon cut-out in the reverse order;
    /// Indeterminate does nothing.
    /// </summary>
    private void cld_gama_correction_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)//previeww
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);
            tab.pc.Invalidate();

            Bitmap local_free = reform_24bppRgb(tab.pc.Image);
            // The toggle rebuilds the filter instead of reusing the click handler's, so a new
            // cloud pattern is drawn.
            AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new GammaCorrection(0.5));
            // create filter
            Bitmap local_free2 = filterSequence.Apply(reform_24bppRgb(local_free));
            // apply the filter
            Bitmap img_area = free_selection.GetSelectedAreaImage(local_free2, Color.Transparent, free_selection.points);
            Bitmap tmp6 = output_free(local_free, img_area);

            previewForm.picture1.Image = pic_size_small(tmp6);

        }
        // Checked state for gamma, using free_selection.Image for the unfiltered cut-out.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);
            tab.pc.Invalidate();

            Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            // The whole tab image is corrected before being combined.
            AForge.Imaging.Filters.TexturedFilter filterSequence2 = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new GammaCorrection(0.5));
               
                //create filter
                Bitmap imageFiltered2 = filterSequence2.Apply(reform_24bppRgb(tab.pc.Image));
                // apply the filter
              
                Bitmap tmp9 = output_free(imageFiltered2, img );


            previewForm.picture1.Image = pic_size_small(tmp9);

        }


    }

    /// <summary>
    /// Rectangular gamma toggle, with the same input sources and output argument order as the other
    /// rectangular toggles.
    /// </summary>
    private void cld_gama_correction_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)//previeww
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);

            // Unchecked input comes from rect_checkchange().
            Bitmap imgin = rect_checkchange();
           AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new GammaCorrection(0.5));

                //create filter
            Bitmap imageFiltered = filterSequence.Apply(imgin);

                Bitmap tmp6 = output(tab.pc.Image, imageFiltered);
            Image new_img = reform_24bppRgb(tmp6);


            previewForm.picture1.Image = pic_size_small(new_img);
           
        }
        // Checked state re-reads the rectangle from rct_selection.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);

            Image img_3 = tab.pc.Image;
            Image img2 = rct_selection.selected_image();
            Image img = img2;

            Bitmap inputImage4 = reform_24bppRgb(img);


           

            AForge.Imaging.Filters.TexturedFilter filterSequence2 = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new GammaCorrection(0.5));

                Bitmap imageFiltered2 = filterSequence2.Apply(inputImage4);

               
                // The corrected rectangle is passed first and the tab image second.
                Bitmap tmp7 = output(imageFiltered2, tab.pc.Image);
            Image new_img2 = reform_24bppRgb(tmp7);


            previewForm.picture1.Image = pic_size_small(new_img2);
           
        }


    }
    /// <summary>
    /// Commits the gamma preview and closes the preview form.
    /// </summary>
    private void cld_gama_correction_btn_Click(object who, EventArgs e)
    {
        ImageTab tab = ((ImageTab)tab_control.SelectedTab);
        // As in the other commit handlers, the Tag of the preview image is written to the tab.
        tab.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
	
	
	
    /// <summary>
    /// Applies the cloud invert effect in the same three modes as the other effects.
    /// </summary>
    private void cld_invert_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {

                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();

                Image img1 = tab.pc.Image;

                Image img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // This preview's checkbox is bound to cld_invert_rect_CheckedChanged and its
                // button to cld_invert_btn_Click.
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_invert_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_invert_btn_Click);

                Image inputImage = img;

                Bitmap bmpin = reform_24bppRgb(inputImage);

                //create filter
               

                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Invert());
                // apply the filter
                Bitmap imageFiltered = filterSequence.Apply(bmpin);
                // Invert maps each channel value v to 255 - v, so 40 becomes 215. The cloud blend
                // mixes that with the original: where the texture is about half strength, 40 ends
                // near (215 + 40) / 2 = 127.5, a mid grey.
                Bitmap tmp6 = output(tab.pc.Image, imageFiltered);
                Image new_img = reform_24bppRgb(tmp6);


                previewForm.picture1.Image = pic_size_small(new_img);
                previewForm.Show();

            }

            // Free-form invert: the whole image is inverted, cut down to the polygon and combined
            // with the unfiltered image.
            if (this.Text == "Free Form Selection")
            {


                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();

                Image img1 = tab.pc.Image;

               free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(cld_invert_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(cld_invert_btn_Click);


                Bitmap local_free = reform_24bppRgb(tab.pc.Image);


                // A fresh cloud texture is generated for this preview's Apply.
                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Invert());
                // create filter
                Bitmap local_free2 = filterSequence.Apply(reform_24bppRgb(local_free));
                // apply the filter
                Bitmap img_area = free_selection.GetSelectedAreaImage(local_free2, Color.Transparent, free_selection.points);
                Bitmap tmp6 = output_free(local_free, img_area);
                
                previewForm.picture1.Image = pic_size_small(tmp6);
                previewForm.Show();

            }

            // Cursor mode inverts the whole image through the cloud texture right away.
            if (this.Text == "Cursor")
            {
                ImageTab tab = ((ImageTab)tab_control.SelectedTab);
                tab.pc.Invalidate();//this is to remove the remaining lines from curson tool

                Bitmap local_free = reform_24bppRgb(tab.pc.Image);
                // Because the blend depends on a random cloud pattern, applying this twice does
                // not restore the original image.
                AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Invert());
                tab.pc.Image = filterSequence.Apply(local_free);
            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }
        
    }

   
    /// <summary>
    /// Free-form invert toggle. Unchecked rebuilds the initial preview; Checked inverts the whole
    /// image and combines it with the unfiltered polygon cut-out of free_selection.Image in the
    /// reverse order.
    /// </summary>
    private void cld_invert_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)//previeww
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);
            tab.pc.Invalidate();

            Bitmap local_free = reform_24bppRgb(tab.pc.Image);
            // The filter is rebuilt on each toggle, so the cloud pattern may differ from the one
            // first previewed.
            AForge.Imaging.Filters.TexturedFilter filterSequence = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Invert());
            // create filter
            Bitmap local_free2 = filterSequence.Apply(reform_24bppRgb(local_free));
            // apply the filter
            Bitmap img_area = free_selection.GetSelectedAreaImage(local_free2, Color.Transparent, free_selection.points);
            Bitmap tmp6 = output_free(local_free, img_area);

            previewForm.picture1.Image = pic_size_small(tmp6);

        }
        // Checked state for invert; an Indeterminate state runs neither block.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab tab = ((ImageTab)tab_control.SelectedTab);
            tab.pc.Invalidate();

            // The unfiltered cut-out is taken from free_selection.Image, not from the tab's image.
            Bitmap img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            AForge.Imaging.Filters.TexturedFilter filterSequence2 = new AForge.Imaging.Filters.TexturedFilter(new CloudsTexture(), new Invert());
               
                //create filter
                Bitmap imageFiltered2 = filterSequence2.Apply(reform_24bppRgb(tab.pc.Image));
                // apply the filter
              
                Bitmap tmp9 = output_free(imageFiltered2, img );


            // The result replaces the preview image; the button later commits that image's Tag.
            previewForm.picture1.Image = pic_size_small(tmp9);

        }


    }
}
//end of the partial class simple_edit declaration


/*this code is the part of the simple_edit class
 *file cloud.cs contains the effects of the cloud that comes in the tool
 *  List of caud filters included are 
 *  color_remappingspeice------Completed
 *  convolution spiece-------Completed
 *  gama correction----------Completed
 *  invert-------------Completed
*/
