/*
 * Applies four AForge effects (jitter, mirror, oil painting and pixellate) to the image in the
 * selected ImageTab, each mixed with the original through a marble texture by TexturedFilter.
 * Every effect has the same set of handlers: a click handler that branches on the form's Text, one
 * checkbox handler for rectangles and one for free-form selections, and an apply button handler.
 * The selection branches create a new PreviewForm, store it in the shared previewForm field, wire
 * its checkbox and button to that effect's handlers and then show it. The cursor branch skips the
 * preview and writes the filtered image straight back to tab.pc.Image. The apply handler copies
 * the preview picture's Tag into the canvas and closes the preview.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Drawing.Imaging;
using AForge.Imaging.Filters;
using AForge;

using AForge.Math.Geometry;

using MSHTML;



partial class simple_edit : Form
{

    /// <summary>
    /// Entry point for the jitter effect. The form's Text acts as the mode, and only the three
    /// exact titles below do anything. Text is not changed inside, so at most one branch runs, and
    /// any other title leaves the image untouched.
    /// </summary>
    private void mbl_jitter_Click(object who, EventArgs e)
    {
        // Any exception thrown in the branch that runs, whatever its cause, is caught below and
        // reported with the same single message.
        try
        {

            if (this.Text == "Rectangular Selection")
            {

                // The cast assumes the selected tab page is an ImageTab. Any other page, or no
                // selected page, throws, and the catch turns that into the message.
                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                // Invalidate only queues a repaint of the canvas control. It does not change the
                // image, and in this branch the canvas image is replaced only by the apply
                // handler.
                tab.pc.Invalidate();
                System.Drawing.Image img1 = (tab.pc.Image);


                Image rectangular_img = rct_selection.selected_image();

                // A new preview form replaces the one held in previewForm. The checkbox and button
                // handlers read that field when they fire, so they act on whatever form it holds
                // at that moment.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // Handlers are attached before the first render and before Show, so the preview is
                // fully wired by the time the user can touch it.
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(mbl_jitter_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(mbl_jitter_btn_Click);


                Image sourceimage = rectangular_img;
                // The selection is converted before filtering because TexturedFilter accepts only
                // certain pixel formats, 24 bpp RGB among them. An unsupported format makes Apply
                // throw.
                Bitmap sourceImage = reform_24bppRgb(sourceimage);
                // TexturedFilter runs Jitter(10) on the whole input, which moves pixels randomly
                // within radius 10. It then mixes that result with the unfiltered input pixel by
                // pixel, weighted by a marble texture generated at the image's size. For example,
                // with weight 0.75, a jittered value of 200 and an original value of 100 give
                // 0.75·200 + 0.25·100 = 175.
                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Jitter(10));
                Bitmap finalimage = filter.Apply(sourceImage);


                // output receives the full canvas image first and the filtered rectangle second.
                // The checked branch of the rectangle checkbox handler passes the two images in
                // the reverse order.
                Bitmap bitmap = output(tab.pc.Image, finalimage);
                Image rectangular_img2 = reform_24bppRgb(bitmap);

                // The preview shows what pic_size_small returns. The apply handler later reads
                // this picture's Image.Tag, so an Image must be stored there for the apply step to
                // commit it.
                previewForm.picture1.Image = pic_size_small(rectangular_img2);


                // Show is modeless, so this handler returns at once and the main form stays usable
                // while the preview is open.
                previewForm.Show();
            }
            // Unlike the rectangle branch, this branch filters the entire canvas image first and
            // uses the selection polygon afterwards to cut the filtered result.
            if (this.Text == "Free Form Selection")
            {

                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                tab.pc.Invalidate();
                System.Drawing.Image img1 = (tab.pc.Image);


                Bitmap free_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);




                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(mbl_jitter_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(mbl_jitter_btn_Click);



                // The converted canvas serves both as the filter input and as the unfiltered image
                // passed to output_free.
                Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);

                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Jitter(10));
                Bitmap finalimage = filter.Apply(reform_24bppRgb(sourceImage));

                // Because the cut happens after filtering, the effect also sees pixels outside the
                // polygon, so jittered pixels near its edge can come from outside the selection.
                Bitmap final_img = free_selection.GetSelectedAreaImage(finalimage, Color.Transparent, free_selection.points);

                // The unfiltered canvas goes first and the filtered cutout second, the same order
                // the unchecked free-form checkbox branch uses.
                Bitmap bitmap = output_free(sourceImage, final_img);


                previewForm.picture1.Image = pic_size_small(bitmap);


                previewForm.Show();

            }
            // Cursor mode has no selection and no preview. The whole canvas is filtered and
            // written back at once, with no apply step to cancel.
            if (this.Text == "Cursor")
            {
                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                tab.pc.Invalidate();


                Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);

                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Jitter(10));
                // Apply returns a new bitmap rather than altering sourceImage, and this assignment
                // is the only step in the cursor path that changes the canvas image.
                tab.pc.Image = filter.Apply(sourceImage);



            }

        }
        catch (Exception ex)
        {
            // The exception object is not inspected. If the failure comes before Show, the newly
            // created preview is never displayed but stays referenced by previewForm.
            MessageBox.Show("No Region Selected");
        }
       
    }


    /// <summary>
    /// Rebuilds the free-form preview when the checkbox changes, reading the current tab, canvas
    /// and polygon again. There is no try block here, so an exception goes to WinForms event
    /// dispatch instead of a message box.
    /// </summary>
    private void mbl_jitter_free_CheckedChanged(object who, EventArgs e)
    {
        // CheckState is not changed between the two tests, so at most one branch runs, and the
        // Indeterminate state matches neither and leaves the preview as it was.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            tab.pc.Invalidate();
            // This branch repeats the click handler's free-form pipeline: filter the whole canvas,
            // cut the result by the polygon, then pass original and cutout to output_free.
            Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);


            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Jitter(10));
            Bitmap finalimage = filter.Apply(reform_24bppRgb(sourceImage));


            Bitmap final_img = free_selection.GetSelectedAreaImage(finalimage, Color.Transparent, free_selection.points);


            Bitmap bitmap = output_free(sourceImage, final_img);
            previewForm.picture1.Image = pic_size_small(bitmap);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            tab.pc.Invalidate();

            // The polygon cuts free_selection.Image, which is not filtered, while the filter runs
            // separately on the whole canvas.
            Bitmap sourceimage = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Jitter(10));
            Bitmap finalimage = filter.Apply(reform_24bppRgb(tab.pc.Image));

            // The filtered whole image goes first and the unfiltered cutout second, the opposite
            // of the unchecked call. How output_free treats its two arguments decides which part
            // of the picture ends up filtered.
            Bitmap bitmap = output_free(finalimage, sourceimage);



            previewForm.picture1.Image = pic_size_small(bitmap);

        }



    }

    /// <summary>
    /// Reads tab_control and rct_selection at event time, so changing the tab or the selection
    /// while the preview is open changes what the next toggle shows.
    /// </summary>
    private void mbl_jitter_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            
            // This source comes from rect_checkchange and goes into Apply without conversion, so
            // it must already be in a pixel format TexturedFilter accepts.
            Bitmap sourceimage = rect_checkchange();


            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Jitter(10));
            Bitmap finalimage = filter.Apply(sourceimage);
         
            // Canvas first and filtered bitmap second, the same order the click handler uses for
            // its first preview.
            Bitmap bitmap = output(tab.pc.Image, finalimage);
            Image rectangular_img2 = reform_24bppRgb(bitmap);

            previewForm.picture1.Image = pic_size_small(rectangular_img2);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            System.Drawing.Image img1 = (tab.pc.Image);


            // The checked branch filters the converted rct_selection.selected_image, as the click
            // handler does.
            Image rectangular_img = rct_selection.selected_image();

           
            Image sourceimage = rectangular_img;
            Bitmap sourceImage = reform_24bppRgb(sourceimage);
            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Jitter(10));
            Bitmap finalimage = filter.Apply(sourceImage);



            // Filtered bitmap first and canvas second. Apart from the source image, this swap is
            // what separates the checked state from the unchecked one.
            Bitmap bitmap = output(finalimage, tab.pc.Image);
            Image rectangular_img2 = reform_24bppRgb(bitmap);



            previewForm.picture1.Image = pic_size_small(rectangular_img2);

        }


    }


    /// <summary>
    /// Commits the preview by replacing the canvas image with the object held in the preview
    /// picture's Image.Tag, not with the displayed picture. A Tag that is not an Image makes the
    /// cast throw, and a null Tag sets the canvas image to null.
    /// </summary>
    private void mbl_jitter_btn_Click(object who, EventArgs e)
    {
        ImageTab tab = (ImageTab)tab_control.SelectedTab;
        tab.pc.Image = (Image)previewForm.picture1.Image.Tag;

        

        // FindForm returns the form hosting button1, and called on a Form it returns that form
        // itself.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();



    }

    /// <summary>
    /// Mirror effect, built like the jitter click handler but with Mirror(false, true) inside
    /// TexturedFilter. Mode selection, preview wiring and the catch-all message behave the same
    /// way.
    /// </summary>
    private void mbl_mirror_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {

                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                tab.pc.Invalidate();
                System.Drawing.Image img1 = (tab.pc.Image);


                Image rectangular_img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(mbl_mirror_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(mbl_mirror_btn_Click);


                Image sourceimage = rectangular_img;
                Bitmap sourceImage = reform_24bppRgb(sourceimage);
                // Mirror(false, true) enables mirroring on one axis only. The marble weights then
                // give a mix of the region and its flipped copy, with flipped content strongest
                // where the texture is high.
                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Mirror(false, true));
                Bitmap finalimage = filter.Apply(sourceImage);


                Bitmap bitmap = output(tab.pc.Image, finalimage);
                Image rectangular_img2 = reform_24bppRgb(bitmap);

                previewForm.picture1.Image = pic_size_small(rectangular_img2);


                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {

                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                tab.pc.Invalidate();
                System.Drawing.Image img1 = (tab.pc.Image);


                Bitmap free_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(mbl_mirror_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(mbl_mirror_btn_Click);



                Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);

                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Mirror(false, true));
                // The whole canvas is mirrored before the cut, so the flipped content inside the
                // polygon comes from the opposite side of the full image, not of the selection.
                Bitmap finalimage = filter.Apply(reform_24bppRgb(sourceImage));

                Bitmap final_img = free_selection.GetSelectedAreaImage(finalimage, Color.Transparent, free_selection.points);

                Bitmap bitmap = output_free(sourceImage, final_img);


                previewForm.picture1.Image = pic_size_small(bitmap);


                previewForm.Show();

            }
            if (this.Text == "Cursor")
            {
                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                tab.pc.Invalidate();


                Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);

                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Mirror(false, true));
                // Mirrors and blends the whole canvas in place, with no preview and no undo step
                // here.
                tab.pc.Image = filter.Apply(sourceImage);



            }

        }
        catch (Exception ex)
        {
            MessageBox.Show("No Region Selected");
        }
    }


    /// <summary>
    /// Free-form checkbox handler for mirror, which repeats the jitter handler's steps with only
    /// the filter changed.
    /// </summary>
    private void mbl_mirror_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            tab.pc.Invalidate();
            Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);


            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(),  new Mirror(false, true));
            Bitmap finalimage = filter.Apply(reform_24bppRgb(sourceImage));


            Bitmap final_img = free_selection.GetSelectedAreaImage(finalimage, Color.Transparent, free_selection.points);


            Bitmap bitmap = output_free(sourceImage, final_img);
            previewForm.picture1.Image = pic_size_small(bitmap);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            tab.pc.Invalidate();

            Bitmap sourceimage = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Mirror(false, true));
            Bitmap finalimage = filter.Apply(reform_24bppRgb(tab.pc.Image));

            // Filtered whole image first and unfiltered cutout second, reversing the unchecked
            // order as in the jitter handler.
            Bitmap bitmap = output_free(finalimage, sourceimage);



            previewForm.picture1.Image = pic_size_small(bitmap);

        }



    }

    /// <summary>
    /// Rectangle checkbox handler for mirror, with the same switch of source and argument order
    /// between the two states.
    /// </summary>
    private void mbl_mirror_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;


            Bitmap sourceimage = rect_checkchange();


            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Mirror(false, true));
            Bitmap finalimage = filter.Apply(sourceimage);




            Bitmap bitmap = output(tab.pc.Image, finalimage);



            Image rectangular_img2 = reform_24bppRgb(bitmap);

            previewForm.picture1.Image = pic_size_small(rectangular_img2);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            System.Drawing.Image img1 = (tab.pc.Image);


            Image rectangular_img = rct_selection.selected_image();


            Image sourceimage = rectangular_img;
            Bitmap sourceImage = reform_24bppRgb(sourceimage);
            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Mirror(false, true));
            Bitmap finalimage = filter.Apply(sourceImage);





            Bitmap bitmap = output(finalimage, tab.pc.Image);
            Image rectangular_img2 = reform_24bppRgb(bitmap);



            previewForm.picture1.Image = pic_size_small(rectangular_img2);

        }


    }


    /// <summary>
    /// Apply handler for mirror. Because every apply handler reads the shared previewForm field,
    /// any one of them commits whichever preview is open when it runs.
    /// </summary>
    private void mbl_mirror_btn_Click(object who, EventArgs e)
    {
        ImageTab tab = (ImageTab)tab_control.SelectedTab;
        tab.pc.Image = (Image)previewForm.picture1.Image.Tag;



        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();



    }



    /// <summary>
    /// Oil painting effect with the same three modes. OilPainting is built with its library
    /// defaults, so no brush size is set here.
    /// </summary>
    private void mbl_oil_painting_Click(object who, EventArgs e)
    {
        try
        {

            if (this.Text == "Rectangular Selection")
            {

                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                tab.pc.Invalidate();
                System.Drawing.Image img1 = (tab.pc.Image);


                Image rectangular_img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(mbl_oil_painting_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(mbl_oil_painting_btn_Click);


                Image sourceimage = rectangular_img;
                Bitmap sourceImage = reform_24bppRgb(sourceimage);
                // OilPainting replaces each pixel with the most frequent intensity in its
                // neighbourhood. It runs over the whole input before the marble blend.
                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new OilPainting());
                Bitmap finalimage = filter.Apply(sourceImage);


                Bitmap bitmap = output(tab.pc.Image, finalimage);
                Image rectangular_img2 = reform_24bppRgb(bitmap);

                previewForm.picture1.Image = pic_size_small(rectangular_img2);


                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {

                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                tab.pc.Invalidate();
                System.Drawing.Image img1 = (tab.pc.Image);


                Bitmap free_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);




                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(mbl_oil_painting_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(mbl_oil_painting_btn_Click);



                Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);

                // In the free-form path, OilPainting processes the full canvas even when the
                // polygon covers only a small part of it.
                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new OilPainting());
                Bitmap finalimage = filter.Apply(reform_24bppRgb(sourceImage));

                Bitmap final_img = free_selection.GetSelectedAreaImage(finalimage, Color.Transparent, free_selection.points);

                Bitmap bitmap = output_free(sourceImage, final_img);


                previewForm.picture1.Image = pic_size_small(bitmap);


                previewForm.Show();

            }
            if (this.Text == "Cursor")
            {
                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                tab.pc.Invalidate();


                Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);

                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new OilPainting());
                // Cursor mode paints the whole canvas and assigns the result immediately.
                tab.pc.Image = filter.Apply(sourceImage);



            }

        }
        catch (Exception ex)
        {
            MessageBox.Show("No Region Selected");
        }
    }


    /// <summary>
    /// Free-form checkbox handler for oil painting. Each toggle reruns the filter on the full
    /// canvas.
    /// </summary>
    private void mbl_oil_painting_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            tab.pc.Invalidate();
            Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);


            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new OilPainting());
            Bitmap finalimage = filter.Apply(reform_24bppRgb(sourceImage));


            Bitmap final_img = free_selection.GetSelectedAreaImage(finalimage, Color.Transparent, free_selection.points);


            Bitmap bitmap = output_free(sourceImage, final_img);
            previewForm.picture1.Image = pic_size_small(bitmap);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            tab.pc.Invalidate();

            Bitmap sourceimage = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new OilPainting());
            Bitmap finalimage = filter.Apply(reform_24bppRgb(tab.pc.Image));

            // Filtered whole image first and unfiltered cutout second, reversed from the unchecked
            // call.
            Bitmap bitmap = output_free(finalimage, sourceimage);



            previewForm.picture1.Image = pic_size_small(bitmap);

        }



    }

    /// <summary>
    /// Rectangle checkbox handler for oil painting, with the same switch of source and argument
    /// order.
    /// </summary>
    private void mbl_oil_painting_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;


            Bitmap sourceimage = rect_checkchange();


            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new OilPainting());
            Bitmap finalimage = filter.Apply(sourceimage);




            // Canvas first and filtered bitmap second, as in the first preview.
            Bitmap bitmap = output(tab.pc.Image, finalimage);



            Image rectangular_img2 = reform_24bppRgb(bitmap);

            previewForm.picture1.Image = pic_size_small(rectangular_img2);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            System.Drawing.Image img1 = (tab.pc.Image);


            Image rectangular_img = rct_selection.selected_image();


            Image sourceimage = rectangular_img;
            Bitmap sourceImage = reform_24bppRgb(sourceimage);
            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new OilPainting());
            Bitmap finalimage = filter.Apply(sourceImage);





            // Filtered bitmap first and canvas second, which is the checked state's ordering.
            Bitmap bitmap = output(finalimage, tab.pc.Image);
            Image rectangular_img2 = reform_24bppRgb(bitmap);



            previewForm.picture1.Image = pic_size_small(rectangular_img2);

        }


    }


    /// <summary>
    /// Apply handler for oil painting. It commits the preview's Tag image and closes the preview.
    /// </summary>
    private void mbl_oil_painting_btn_Click(object who, EventArgs e)
    {
        ImageTab tab = (ImageTab)tab_control.SelectedTab;
        tab.pc.Image = (Image)previewForm.picture1.Image.Tag;



        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();



    }




    /// <summary>
    /// Pixellate effect with the same structure. The default Pixellate constructor decides the
    /// block size.
    /// </summary>
    private void mbl_pixelate_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {

                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                tab.pc.Invalidate();
                System.Drawing.Image img1 = (tab.pc.Image);


                Image rectangular_img = rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(mbl_pixelate_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(mbl_pixelate_btn_Click);


                Image sourceimage = rectangular_img;
                Bitmap sourceImage = reform_24bppRgb(sourceimage);
                // Pixellate fills square blocks with their average colour. The blocks are aligned
                // to the corner of the image it receives, which here is the selected rectangle.
                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Pixellate());
                Bitmap finalimage = filter.Apply(sourceImage);


                Bitmap bitmap = output(tab.pc.Image, finalimage);
                Image rectangular_img2 = reform_24bppRgb(bitmap);

                previewForm.picture1.Image = pic_size_small(rectangular_img2);


                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {

                ImageTab tab = (ImageTab)tab_control.SelectedTab;
                tab.pc.Invalidate();
                System.Drawing.Image img1 = (tab.pc.Image);


                Bitmap free_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);




                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(mbl_pixelate_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(mbl_pixelate_btn_Click);



                Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);

                // In the free-form path the whole canvas is pixellated, so the blocks align to the
                // canvas corner, not the polygon.
                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Pixellate());
                Bitmap finalimage = filter.Apply(reform_24bppRgb(sourceImage));

                Bitmap final_img = free_selection.GetSelectedAreaImage(finalimage, Color.Transparent, free_selection.points);

                Bitmap bitmap = output_free(sourceImage, final_img);


                previewForm.picture1.Image = pic_size_small(bitmap);


                previewForm.Show();

            }
            if (this.Text == "Cursor")
            {
                ImageTab tab = (ImageTab)tab_control.SelectedTab; ;
                tab.pc.Invalidate();


                Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);

                AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Pixellate());
                // Cursor mode pixellates the whole canvas and assigns the result immediately.
                tab.pc.Image = filter.Apply(sourceImage);



            }

        }
        catch (Exception ex)
        {
            MessageBox.Show("No Region Selected");
        }
    }


    /// <summary>
    /// Free-form checkbox handler for pixellate, which repeats the jitter handler's steps with this
    /// filter.
    /// </summary>
    private void mbl_pixelate_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            tab.pc.Invalidate();
            Bitmap sourceImage = reform_24bppRgb(tab.pc.Image);


            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Pixellate());
            Bitmap finalimage = filter.Apply(reform_24bppRgb(sourceImage));


            Bitmap final_img = free_selection.GetSelectedAreaImage(finalimage, Color.Transparent, free_selection.points);


            Bitmap bitmap = output_free(sourceImage, final_img);
            previewForm.picture1.Image = pic_size_small(bitmap);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            tab.pc.Invalidate();

            Bitmap sourceimage = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Pixellate());
            Bitmap finalimage = filter.Apply(reform_24bppRgb(tab.pc.Image));

            // Filtered whole image first and unfiltered cutout second, reversed from the unchecked
            // call.
            Bitmap bitmap = output_free(finalimage, sourceimage);



            previewForm.picture1.Image = pic_size_small(bitmap);

        }



    }

    /// <summary>
    /// Rectangle checkbox handler for pixellate, with the same switch of source and argument order.
    /// </summary>
    private void mbl_pixelate_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;


            Bitmap sourceimage = rect_checkchange();


            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Pixellate());
            Bitmap finalimage = filter.Apply(sourceimage);




            // Canvas first and filtered bitmap second, matching the first preview.
            Bitmap bitmap = output(tab.pc.Image, finalimage);



            Image rectangular_img2 = reform_24bppRgb(bitmap);

            previewForm.picture1.Image = pic_size_small(rectangular_img2);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {

            ImageTab tab = (ImageTab)tab_control.SelectedTab; ;

            System.Drawing.Image img1 = (tab.pc.Image);


            Image rectangular_img = rct_selection.selected_image();


            Image sourceimage = rectangular_img;
            Bitmap sourceImage = reform_24bppRgb(sourceimage);
            AForge.Imaging.Filters.TexturedFilter filter = new AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.MarbleTexture(), new Pixellate());
            Bitmap finalimage = filter.Apply(sourceImage);





            // Filtered bitmap first and canvas second for the checked state.
            Bitmap bitmap = output(finalimage, tab.pc.Image);
            Image rectangular_img2 = reform_24bppRgb(bitmap);



            previewForm.picture1.Image = pic_size_small(rectangular_img2);

        }


    }


    /// <summary>
    /// Apply handler for pixellate. It assumes a preview is open and its picture's Tag holds an
    /// Image.
    /// </summary>
    private void mbl_pixelate_btn_Click(object who, EventArgs e)
    {
        ImageTab tab = (ImageTab)tab_control.SelectedTab;
        tab.pc.Image = (Image)previewForm.picture1.Image.Tag;



        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();



    }
}
