/*
 * Turns the selected tab's picture into a black-and-white dither: ordered dithering, Sierra or
 * Stucki error diffusion from AForge, each run on a grayscale copy. The form's Text works as the
 * current tool mode. In the two selection modes a click opens a PreviewForm, hooks its checkbox,
 * trackbar and button to handlers here, and shows a small preview. That preview merges dithered
 * and undithered images through output or output_free. The trackbar sets the grayscale weights,
 * and the checkbox picks which of two merge orders is used. The button copies the image held in
 * the preview picture's Tag into the tab. In Cursor mode the whole picture is dithered at once
 * with no preview, and every handler reads the shared previewForm field.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using AForge;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Math.Geometry;

partial class simple_edit : Form
{

    /// <summary>
    /// Entry point for ordered dithering. It branches on this.Text, so exactly one mode block runs,
    /// and none runs if the text matches no mode.
    /// </summary>
    void ordered_dithering_Click(System.Object who, EventArgs e)
    {

        // Any exception in the mode blocks ends up in the single catch below, whatever its cause.
        // This includes a selection call that fails, a cast of the selected tab to ImageTab, or a
        // filter rejecting a pixel format.
        try
        {

            if (this.Text == "Rectangular Selection")
            {
                // The active tab must be an ImageTab whose pc control holds the working image.
                // Otherwise the cast throws and the catch shows its message.
                ImageTab newtab1 = (ImageTab)tab_control.SelectedTab;
                newtab1.pc.Invalidate();
                Image img11 = newtab1.pc.Image;
                // Only the pixels inside the rectangular selection are dithered here. The full tab
                // image is merged back in at the output step.
                Image img7 = rct_selection.selected_image();
                // Each click builds a fresh preview and overwrites the previewForm field. The
                // handlers below always read that field, so they act on this newest preview.
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                // These three subscriptions are the only link between the preview controls and
                // this file. The checkbox and trackbar both rebuild the preview, and the button
                // commits it.
                previewForm.checkbox1.CheckedChanged += new EventHandler(ordered_dithering_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ordered_dithering_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(ordered_dithering_rect_ValueChanged);


                Image img8 = img7;
                // AForge's Grayscale filter accepts colour formats such as 24bpp RGB, so the
                // selection is normalised first. An indexed or other unsupported input would make
                // Apply throw.
                Bitmap bmp = reform_24bppRgb(img8);
                // Gray is 0.1R + 0.1G + 0.1B, which darkens strongly. For example (200, 100, 60)
                // becomes 20 + 10 + 6 = 36. This matches a trackbar value of 30 in the handlers,
                // since 30 / 300 = 0.1.
                Grayscale filter_gs = new Grayscale(0.1, 0.1, 0.1);
                Bitmap img9 = filter_gs.Apply(bmp);
                // The AForge dithering filters work on 8bpp grayscale images, which is why the
                // grayscale step must come before this one.
                OrderedDithering filter_Effect = new OrderedDithering();
                Bitmap img10 = filter_Effect.Apply(img9);
                // The tab image comes first and the dithered selection second. The checked branch
                // of the rect handlers reverses this order.
                Bitmap bmp8 = this.output(newtab1.pc.Image, img10);
                Image img4 = reform_24bppRgb(bmp8);
                // The preview picture gets the scaled-down version of the merged result.
                previewForm.picture1.Image = pic_size_small(img4);
                previewForm.Show();
            }
            // Free-form mode uses the polygon in free_selection.points rather than a rectangle.
            if (this.Text == "Free Form Selection")
            {
                ImageTab newtab2 = (ImageTab)tab_control.SelectedTab;
                newtab2.pc.Invalidate();
                Image img12 = ((ImageTab)tab_control.SelectedTab).pc.Image;
                // The result of this call is not kept. Because it sits inside the try, a failure
                // here, such as an unusable point list, still ends in the "No Region Selected"
                // message.
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(ordered_dithering_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(ordered_dithering_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(ordered_dithering_free_ValueChanged);




                // The whole tab image is converted and dithered before the free-form region is cut
                // out of it.
                Bitmap img13 = reform_24bppRgb(newtab2.pc.Image);
                Grayscale filter_gs = new Grayscale(0.1, 0.1, 0.1);
                Bitmap img14 = filter_gs.Apply(img13);
                OrderedDithering filter_Effect = new OrderedDithering();
                Bitmap img15 = filter_Effect.Apply(img14);
                // The cut-out keeps only the polygon's pixels and fills the rest with
                // Color.Transparent. output_free then merges it with the undithered tab image.
                Bitmap img16 = (Bitmap)this.free_selection.GetSelectedAreaImage(img15, Color.Transparent, free_selection.points);
                Bitmap bmp10 = output_free(newtab2.pc.Image, img16);
                previewForm.picture1.Image = pic_size_small(bmp10);
                previewForm.Show();
            }
            // Cursor mode has no selection, so the entire image is replaced at once and no preview
            // form is created.
            if (this.Text == "Cursor")
            {
                ImageTab newtab3 = (ImageTab)tab_control.SelectedTab;
                newtab3.pc.Invalidate();
                Image img = newtab3.pc.Image;
                Bitmap img2 = reform_24bppRgb(img);


               
                // The fixed 0.1 weights apply here as well, and no trackbar exists in this mode to
                // change them.
                Grayscale filter_gs = new Grayscale(0.1, 0.1, 0.1);
                Bitmap img9 = filter_gs.Apply(img2);
                OrderedDithering filter1 = new OrderedDithering();
                // The dithered bitmap becomes the tab's image straight away. There is no confirm
                // step in this mode.
                newtab3.pc.Image = filter1.Apply(img9);
               

             
             
            }
        }
        catch (Exception q)
        {
            // The exception's details are dropped, and every failure gets this same text.
            MessageBox.Show("No Region Selected");
        }
    }




    /// <summary>
    /// Rebuilds the free-form preview when the trackbar moves. The two checkbox states lead to two
    /// different merges.
    /// </summary>
    void ordered_dithering_free_ValueChanged(System.Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            // The trackbar value divided by 300 becomes all three grayscale weights. At 100 each
            // weight is 0.333…, so (90, 120, 150) maps to about 120, the channel average. At 30
            // each weight is 0.1, as in the initial preview.
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            newtab.pc.Invalidate();
            Image img3 = newtab.pc.Image;
            Bitmap bmp = reform_24bppRgb(img3);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(bmp);
            OrderedDithering filter_Effect = new OrderedDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            // In the unchecked state the region is cut from the dithered image and passed to
            // output_free as the second argument, together with the undithered tab image.
            Bitmap img4 = (Bitmap)free_selection.GetSelectedAreaImage(img2, Color.Transparent, free_selection.points);
            Bitmap bmp2 = output_free(newtab.pc.Image, img4);
            previewForm.picture1.Image = pic_size_small(bmp2);
        }
        // The two conditions are mutually exclusive for an ordinary two-state checkbox, so only
        // one branch runs. An Indeterminate state would match neither branch and leave the preview
        // unchanged.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            newtab.pc.Invalidate();
            // In the checked state the region is cut from the undithered tab image instead.
            Bitmap img5 = (Bitmap)free_selection.GetSelectedAreaImage(newtab.pc.Image, Color.Transparent, free_selection.points);
            Bitmap bmp3 = reform_24bppRgb(newtab.pc.Image);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(bmp3);
            OrderedDithering filter_Effect = new OrderedDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            // The arguments are reversed relative to the unchecked branch. The whole dithered
            // image goes first and the undithered cut-out second.
            Bitmap bmp4 = output_free(img2, img5);
            previewForm.picture1.Image = pic_size_small(bmp4);

        }
    }
    /// <summary>
    /// Produces the same output as the free ValueChanged handler for the same trackbar and checkbox
    /// values, so toggling the checkbox redraws the preview at the current strength.
    /// </summary>
    void ordered_dithering_free_CheckedChanged(System.Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            newtab.pc.Invalidate();
            Bitmap sb = reform_24bppRgb(newtab.pc.Image);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(sb);
            OrderedDithering filter_Effect = new OrderedDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            Bitmap img4 = (Bitmap)free_selection.GetSelectedAreaImage(img2, Color.Transparent, free_selection.points);
            Bitmap bmp2 = output_free(newtab.pc.Image, img4);
            previewForm.picture1.Image = pic_size_small(bmp2);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            newtab.pc.Invalidate();
            Bitmap img5 = (Bitmap)free_selection.GetSelectedAreaImage(newtab.pc.Image, Color.Transparent, free_selection.points);
            Bitmap bmp3 = reform_24bppRgb(newtab.pc.Image);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(bmp3);
            OrderedDithering filter_Effect = new OrderedDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            Bitmap bmp4 = output_free(img2, img5);
            previewForm.picture1.Image = pic_size_small(bmp4);
        }
    }


    /// <summary>
    /// Rectangular counterpart of the free-form handler. Exceptions here are not caught, because it
    /// runs outside the Click's try block.
    /// </summary>
    void ordered_dithering_rect_ValueChanged(System.Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            // In the unchecked state the source bitmap comes from rect_checkchange rather than
            // directly from selected_image.
            Bitmap sb = rect_checkchange();
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(sb);
            OrderedDithering filter_Effect = new OrderedDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            // Here the tab image is passed first and the dithered bitmap second, the same order as
            // in the initial preview.
            Bitmap bmp2 = output(newtab.pc.Image, img2);
            Image img4 = reform_24bppRgb(bmp2);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            Image img6 = newtab.pc.Image;
            // In the checked state the rectangular selection is dithered straight from
            // rct_selection.
            Image imgx = rct_selection.selected_image();
            Image img3 = imgx;
            Bitmap sb = reform_24bppRgb(img3);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(sb);
            OrderedDithering filter_Effect = new OrderedDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            // The dithered bitmap is passed first and the tab image second, so output combines the
            // two the opposite way from the unchecked branch.
            Bitmap bmp2 = output(img2, newtab.pc.Image);
            Image img4 = reform_24bppRgb(bmp2);
            previewForm.picture1.Image = pic_size_small(img4);
        }
    }
    /// <summary>
    /// Same pipeline as rect ValueChanged, run when the checkbox toggles, so both controls always
    /// produce the same preview for the same state.
    /// </summary>
    void ordered_dithering_rect_CheckedChanged(System.Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            Bitmap sb = rect_checkchange();
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(sb);
            OrderedDithering filter_Effect = new OrderedDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            Bitmap bmp2 = output(newtab.pc.Image, img2);
            Image img4 = reform_24bppRgb(bmp2);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            Image img6 = newtab.pc.Image;
            Image imgx = rct_selection.selected_image();
            Image img3 = imgx;
            Bitmap sb = reform_24bppRgb(img3);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(sb);
            OrderedDithering filter_Effect = new OrderedDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            Bitmap bmp2 = output(img2, newtab.pc.Image);
            Image img4 = reform_24bppRgb(bmp2);
            previewForm.picture1.Image = pic_size_small(img4);
        }
    }

    /// <summary>
    /// Commits the ordered-dither preview to the active tab and dismisses the preview window.
    /// </summary>
    void ordered_dithering_btn_Click(System.Object who, EventArgs e)
    {
        ImageTab newtab = (ImageTab)tab_control.SelectedTab;
        // The tab receives the Image stored in the preview picture's Tag, not the small displayed
        // preview. If Tag is null, the tab image becomes null.
        newtab.pc.Image = (Image)previewForm.picture1.Image.Tag;
        // button1 lives on the preview form, so both FindForm calls find a form to close.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }




    /// <summary>
    /// Sierra version of the ordered-dither click. Only the filter class and the handlers it wires
    /// up differ.
    /// </summary>
    void seirra_dithering_Click(System.Object who, EventArgs e)
    {

        try
        {

            // Same rectangular flow as for ordered dithering: the selection is converted to 24bpp,
            // turned gray at weight 0.1, dithered, merged through output and previewed.
            if (this.Text == "Rectangular Selection")
            {
                ImageTab newtab1 = (ImageTab)tab_control.SelectedTab;
                newtab1.pc.Invalidate();
                Image img11 = newtab1.pc.Image;
                Image img7 = rct_selection.selected_image();
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                // The seirra_ handlers are wired here, so later trackbar and checkbox changes
                // redraw with Sierra dithering.
                previewForm.checkbox1.CheckedChanged += new EventHandler(seirra_dithering_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(seirra_dithering_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(seirra_dithering_rect_ValueChanged);

                Image img8 = img7;
                Bitmap bmp = reform_24bppRgb(img8);
                Grayscale filter_gs = new Grayscale(0.1, 0.1, 0.1);
                Bitmap img9 = filter_gs.Apply(bmp);
                // SierraDithering diffuses each pixel's error to its neighbours, unlike the
                // threshold matrix of OrderedDithering. It needs the same 8bpp grayscale input.
                SierraDithering filter_Effect = new SierraDithering();
                Bitmap img10 = filter_Effect.Apply(img9);
                Bitmap bmp8 = this.output(newtab1.pc.Image, img10);
                Image img4 = reform_24bppRgb(bmp8);
                previewForm.picture1.Image = pic_size_small(img4);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab newtab2 = (ImageTab)tab_control.SelectedTab;
                newtab2.pc.Invalidate();
                Image img12 = ((ImageTab)tab_control.SelectedTab).pc.Image;
                // As in the ordered case, the result is not kept, and a failure here goes to the
                // catch.
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(seirra_dithering_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(seirra_dithering_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(seirra_dithering_free_ValueChanged);

                Bitmap img13 = reform_24bppRgb(newtab2.pc.Image);
                Grayscale filter_gs = new Grayscale(0.1, 0.1, 0.1);
                Bitmap img14 = filter_gs.Apply(img13);
                SierraDithering filter_Effect = new SierraDithering();
                Bitmap img15 = filter_Effect.Apply(img14);
                // The free-form region is cut from the Sierra-dithered full image before it is
                // merged with the undithered tab image.
                Bitmap img16 = (Bitmap)this.free_selection.GetSelectedAreaImage(img15, Color.Transparent, free_selection.points);
                Bitmap bmp10 = output_free(newtab2.pc.Image, img16);
                previewForm.picture1.Image = pic_size_small(bmp10);
                previewForm.Show();
            }
            // Dithers the whole image at once with Sierra and weight 0.1, with no preview.
            if (this.Text == "Cursor")
            {
                ImageTab newtab3 = (ImageTab)tab_control.SelectedTab;
                newtab3.pc.Invalidate();
                Image img = newtab3.pc.Image;
                Bitmap img2 = reform_24bppRgb(img);



                Grayscale filter_gs = new Grayscale(0.1, 0.1, 0.1);
                Bitmap img9 = filter_gs.Apply(img2);
                SierraDithering filter1 = new SierraDithering();
                // The tab image is replaced immediately, with no confirm step.
                newtab3.pc.Image = filter1.Apply(img9);

            }
        }
        catch (Exception q)
        {
            // Same catch-all message as the ordered click.
            MessageBox.Show("No Region Selected");
        }
    }


    /// <summary>
    /// Sierra counterpart of the free-form trackbar handler. It uses the same i / 300 weights, so
    /// for example a value of 150 gives 0.5 per channel.
    /// </summary>
    void seirra_dithering_free_ValueChanged(System.Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            newtab.pc.Invalidate();
            Image img3 = newtab.pc.Image;
            Bitmap bmp = reform_24bppRgb(img3);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(bmp);
            SierraDithering filter_Effect = new SierraDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            Bitmap img4 = (Bitmap)free_selection.GetSelectedAreaImage(img2, Color.Transparent, free_selection.points);
            Bitmap bmp2 = output_free(newtab.pc.Image, img4);
            previewForm.picture1.Image = pic_size_small(bmp2);
        }
        // The checked state cuts the undithered region first and then dithers the whole image.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            newtab.pc.Invalidate();
            Bitmap img5 = (Bitmap)free_selection.GetSelectedAreaImage(newtab.pc.Image, Color.Transparent, free_selection.points);
            Bitmap bmp3 = reform_24bppRgb(newtab.pc.Image);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(bmp3);
            SierraDithering filter_Effect = new SierraDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            // The dithered image goes first and the undithered cut-out second, reversed from the
            // unchecked branch.
            Bitmap bmp4 = output_free(img2, img5);
            previewForm.picture1.Image = pic_size_small(bmp4);

        }
    }
    /// <summary>
    /// Gives the same preview as seirra_dithering_free_ValueChanged for the same control state,
    /// triggered by the checkbox.
    /// </summary>
    void seirra_dithering_free_CheckedChanged(System.Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            newtab.pc.Invalidate();
            Bitmap sb = reform_24bppRgb(newtab.pc.Image);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(sb);
            SierraDithering filter_Effect = new SierraDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            Bitmap img4 = (Bitmap)free_selection.GetSelectedAreaImage(img2, Color.Transparent, free_selection.points);
            Bitmap bmp2 = output_free(newtab.pc.Image, img4);
            previewForm.picture1.Image = pic_size_small(bmp2);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            newtab.pc.Invalidate();
            Bitmap img5 = (Bitmap)free_selection.GetSelectedAreaImage(newtab.pc.Image, Color.Transparent, free_selection.points);
            Bitmap bmp3 = reform_24bppRgb(newtab.pc.Image);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(bmp3);
            SierraDithering filter_Effect = new SierraDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            Bitmap bmp4 = output_free(img2, img5);
            previewForm.picture1.Image = pic_size_small(bmp4);
        }
    }

    /// <summary>
    /// Sierra rectangular trackbar handler. It is not wrapped in try, so a failing selection call
    /// throws out of the event.
    /// </summary>
    void seirra_dithering_rect_ValueChanged(System.Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            Bitmap sb = rect_checkchange();
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(sb);
            SierraDithering filter_Effect = new SierraDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            Bitmap bmp2 = output(newtab.pc.Image, img2);
            Image img4 = reform_24bppRgb(bmp2);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        // Dithers the rectangular selection taken straight from rct_selection.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            Image img6 = newtab.pc.Image;
            Image imgx = rct_selection.selected_image();
            Image img3 = imgx;
            Bitmap sb = reform_24bppRgb(img3);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(sb);
            SierraDithering filter_Effect = new SierraDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            // The dithered bitmap is passed first and the tab image second, reversed from the
            // unchecked branch.
            Bitmap bmp2 = output(img2, newtab.pc.Image);
            Image img4 = reform_24bppRgb(bmp2);
            previewForm.picture1.Image = pic_size_small(img4);
        }
    }
    /// <summary>
    /// Same Sierra rectangular pipeline as the ValueChanged handler, triggered by the checkbox.
    /// </summary>
    void seirra_dithering_rect_CheckedChanged(System.Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            Bitmap sb = rect_checkchange();
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(sb);
            SierraDithering filter_Effect = new SierraDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            Bitmap bmp2 = output(newtab.pc.Image, img2);
            Image img4 = reform_24bppRgb(bmp2);
            previewForm.picture1.Image = pic_size_small(img4);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double i = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab newtab = (ImageTab)tab_control.SelectedTab;
            Image img6 = newtab.pc.Image;
            Image imgx = rct_selection.selected_image();
            Image img3 = imgx;
            Bitmap sb = reform_24bppRgb(img3);
            Grayscale filter_gs = new Grayscale(i / 300, i / 300, i / 300);
            Bitmap img = filter_gs.Apply(sb);
            SierraDithering filter_Effect = new SierraDithering();
            Bitmap img2 = filter_Effect.Apply(img);
            Bitmap bmp2 = output(img2, newtab.pc.Image);
            Image img4 = reform_24bppRgb(bmp2);
            previewForm.picture1.Image = pic_size_small(img4);
        }
    }

    /// <summary>
    /// Commits the Sierra preview. Like the ordered button handler, it copies the preview picture's
    /// Tag into the tab and closes the preview.
    /// </summary>
    void seirra_dithering_btn_Click(System.Object who, EventArgs e)
    {
        ImageTab newtab = (ImageTab)tab_control.SelectedTab;
        // A null Tag leaves the tab with no image, and a null picture1.Image throws here.
        newtab.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }



    /// <summary>
    /// Stucki version of the click. Only the filter class and the wired handlers differ from the
    /// ordered and Sierra clicks.
    /// </summary>
    void stucki_dithering_Click(System.Object who, EventArgs e)
    {

        try
        {

            // Rectangular flow: the selection is converted to 24bpp, turned gray at weight 0.1,
            // Stucki-dithered, merged through output and previewed.
            if (this.Text == "Rectangular Selection")
            {
                ImageTab newtab1 = (ImageTab)tab_control.SelectedTab;
                newtab1.pc.Invalidate();
                Image img11 = newtab1.pc.Image;
                Image img7 = rct_selection.selected_image();
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(stucki_dithering_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(stucki_dithering_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(stucki_dithering_rect_ValueChanged);

                Image img8 = img7;
                Bitmap bmp = reform_24bppRgb(img8);
                Grayscale filter_gs = new Grayscale(0.1, 0.1, 0.1);
                Bitmap img9 = filter_gs.Apply(bmp);
                // StuckiDithering is another error-diffusion filter that requires 8bpp grayscale
                // input, which is why the Grayscale step comes just before it.
                StuckiDithering filter_Effect = new StuckiDithering();
                Bitmap img10 = filter_Effect.Apply(img9);
                Bitmap bmp8 = this.output(newtab1.pc.Image, img10);
                Image img4 = reform_24bppRgb(bmp8);
                previewForm.picture1.Image = pic_size_small(img4);
                previewForm.Show();
            }
            // Free-form flow: the whole image is dithered, the polygon is cut out against
            // Color.Transparent, and the result is merged through output_free.
            if (this.Text == "Free Form Selection")
            {
                ImageTab newtab2 = (ImageTab)tab_control.SelectedTab;
                newtab2.pc.Invalidate();
                Image img12 = ((ImageTab)tab_control.SelectedTab).pc.Image;
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(stucki_dithering_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(stucki_dithering_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(stucki_dithering_free_ValueChanged);

                Bitmap img13 = reform_24bppRgb(newtab2.pc.Image);
                Grayscale filter_gs = new Grayscale(0.1, 0.1, 0.1);
                Bitmap img14 = filter_gs.Apply(img13);
                // The Stucki filter runs on the full grayscale image, and only afterwards is the
                // free-form region cut out.
                StuckiDithering filter_Effect = new StuckiDithering();
                Bitmap img15 = filter_Effect.Apply(img14);
                Bitmap img16 = (Bitmap)this.free_selection.GetSelectedAreaImage(img15, Color.Transparent, free_selection.points);
                Bitmap bmp10 = output_free(newtab2.pc.Image, img16);
                previewForm.picture1.Image = pic_size_small(bmp10);
                previewForm.Show();
            }
            // Cursor mode dithers the full image with Stucki and writes it to the tab with no
            // preview.
            if (this.Text == "Cursor")
            {
                ImageTab newtab3 = (ImageTab)tab_control.SelectedTab;
                newtab3.pc.Invalidate();
                Image img = newtab3.pc.Image;
                Bitmap img2 = reform_24bppRgb(img);



                Grayscale filter_gs = new Grayscale(0.1, 0.1, 0.1);
                Bitmap img9 = filter_gs.Apply(img2);
                // The grayscale bitmap produced above is the only input, so the output shows no
                // colour.
                StuckiDithering filter1 = new StuckiDithering();
                newtab3.pc.Image = filter1.Apply(img9);

            }
        }
        catch (Exception q)
        {
            // Reports any failure in the three mode blocks with the same single message.
            MessageBox.Show("No Region Selected");
        }
    }



}
