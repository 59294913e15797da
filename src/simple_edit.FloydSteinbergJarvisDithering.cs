/*
 * Converts the image in the selected tab to black and white with one of three AForge
 * error-diffusion filters (Burkes, Floyd-Steinberg, Jarvis-Judice-Ninke), applied to the whole
 * image, a rectangular selection or a free-form selection. The form's Text picks the mode. Cursor
 * mode writes the result straight back to the tab, while the two selection modes build a new
 * previewForm, subscribe the filter's handlers to its checkbox, trackbar and button, and show a
 * first render. Those handlers read the shared previewForm field, so the click handler must run
 * before any of them. Each render converts to grayscale, dithers, merges the result with the tab
 * image through output or output_free, and shrinks it with pic_size_small. The button then commits
 * the Tag of the preview image to the tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using mshtml;
using AForge;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Imaging.ColorReduction;
using AForge.Imaging.Textures;
using AForge.Imaging.Formats;
using Image = System.Drawing.Image;

partial class simple_edit : Form
{

    /// <summary>
    /// Re-renders the Burkes preview for a rectangular selection when the checkbox flips. The
    /// trackbar sets the grayscale weights, and the checkbox picks both the source image and the
    /// order in which the two images are handed to output. No branch runs for
    /// CheckState.Indeterminate, so the preview is left as it was.
    /// </summary>
    void burkes_dithering_rect_CheckedChanged(Object who, EventArgs e)
    {
        // Unchecked: the source is whatever rect_checkchange returns, and the tab image goes first
        // to output with the dithered image second.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            // The trackbar's int Value is widened to double so that the division by 300 below is
            // not integer division, which would give 0 for every value under 300.
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            Bitmap rect_image = rect_checkchange();

            // All three channel weights are equal, so their sum scales brightness. A value of 30
            // gives 0.1 each, so white (255,255,255) sums to 76.5. A value of 100 gives about
            // 0.333 each, which keeps white near 255.
            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(rect_image);
            BurkesDithering filter2 = new BurkesDithering();
            // AForge's error-diffusion filters take 8bpp grayscale input, which is why the
            // Grayscale pass must come first. Burkes spreads each pixel's rounding error over 7
            // neighbours in two rows, weighted out of 32.
            Bitmap burkes_dithering_image = filter2.Apply(baseImage);
            // Argument order matters: this branch passes (tab image, dithered), and the checked
            // branch passes them the other way round.
            Bitmap burkes_dithering_image2 = output(tab1.pc.Image, burkes_dithering_image);

            // The merged bitmap is converted again with reform_24bppRgb before pic_size_small
            // makes the preview shown in picture1.
            Image img3 = reform_24bppRgb(burkes_dithering_image2);
            previewForm.picture1.Image = pic_size_small(img3);
        }
        // Checked: the source is rct_selection.selected_image() rather than rect_checkchange(),
        // and output receives (dithered, tab image).
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);

            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            Image rect_image = tab1.pc.Image;

            Image img = rct_selection.selected_image();
            Bitmap img2 = reform_24bppRgb(img);
            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(img2);

            BurkesDithering filter2 = new BurkesDithering();
            Bitmap burkes_dithering_image = filter2.Apply(baseImage);

            // Reversed argument order compared with the unchecked branch.
            Bitmap burkes_dithering_image2 = output(burkes_dithering_image, tab1.pc.Image);

            Image img3 = reform_24bppRgb(burkes_dithering_image2);
            previewForm.picture1.Image = pic_size_small(img3);
        }
    }
    /// <summary>
    /// Commits the Burkes preview. The image written to the tab is the object kept in the Tag of
    /// the preview picture, not the shrunken preview itself, and the preview form is then closed.
    /// </summary>
    void burkes_dithering_btn_Click(Object who, EventArgs e)
    {
        ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
        // If picture1.Image is null this throws before anything is closed, and nothing catches it
        // here.
        tab1.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Entry point for Floyd-Steinberg dithering. Any exception raised in any mode is caught below
    /// and reported with a single message box.
    /// </summary>
    private void floyed_steinberg_dithering_Click(object who, EventArgs e)
    {
        try
        {
            // These are plain string comparisons against the form's caption. The handler assigns
            // no new caption, so at most one of the three branches runs, and an unmatched caption
            // does nothing.
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
                tab1.pc.Invalidate();
                Image rect_image = tab1.pc.Image;
                Image img = rct_selection.selected_image();

                // A fresh preview form is made on each click, and the shared field now points to
                // it, which is the form every later event handler reads.
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                // All three handlers are subscribed to the new form's controls, so the checkbox
                // and the trackbar both re-render through the rectangular-selection path.
                previewForm.checkbox1.CheckedChanged += new EventHandler(floyed_steinberg_dithering_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(floyed_steinberg_dithering_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(floyed_steinberg_dithering_rect_ValueChanged);

                Bitmap img2 = reform_24bppRgb(img);
                // The fixed first-render weights of 0.1 match what the trackbar handlers compute
                // for a value of 30 (30 / 300).
                Grayscale filter = new Grayscale(0.1, 0.1, 0.1);
                Bitmap baseImage = filter.Apply(img2);

                // Floyd-Steinberg spreads each pixel's error over 4 neighbours (right and three
                // below), weighted out of 16.
                FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
                Bitmap burkes_dithering_image = filter2.Apply(baseImage);

                // Same argument order as the unchecked trackbar branch, so the first render
                // matches an unchecked box.
                Bitmap burkes_dithering_image2 = output(tab1.pc.Image, burkes_dithering_image);

                Image img3 = reform_24bppRgb(burkes_dithering_image2);
                previewForm.picture1.Image = pic_size_small(img3);
                previewForm.Show();
            }
            // Free-form mode dithers the whole tab image and only afterwards cuts out the selected
            // area, so the error diffusion near the selection edge also sees pixels outside it.
            if (this.Text == "Free Form Selection")
            {
                ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
                tab1.pc.Invalidate();
                Image rect_image = tab1.pc.Image;

                Bitmap fpbt = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(floyed_steinberg_dithering_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(floyed_steinberg_dithering_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(floyed_steinberg_dithering_free_ValueChanged);

                // The source here is the full tab image, not a cut-out.
                Bitmap img2 = reform_24bppRgb(tab1.pc.Image);
                Grayscale filter = new Grayscale(0.1, 0.1, 0.1);
                Bitmap baseImage = filter.Apply(img2);

                FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
                Bitmap burkes_dithering_image = filter2.Apply(baseImage);

                // The polygon in free_selection.points picks the area from the dithered bitmap,
                // with Color.Transparent passed as the fill colour, and output_free combines that
                // cut-out with the tab image.
                Bitmap fpbt2 = free_selection.GetSelectedAreaImage(burkes_dithering_image, Color.Transparent, free_selection.points);
                Bitmap burkes_dithering_image2 = output_free(tab1.pc.Image, fpbt2);
                previewForm.picture1.Image = pic_size_small(burkes_dithering_image2);
                previewForm.Show();
            }
            // Cursor mode has no selection and no preview: the whole image is dithered and
            // replaced at once, with no way to cancel.
            if (this.Text == "Cursor")
            {
                //Just to refresh image.
                ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
                tab1.pc.Invalidate();

                Bitmap img = reform_24bppRgb(tab1.pc.Image);
                Grayscale filter = new Grayscale(0.1, 0.1, 0.1);
                Bitmap baseImage = filter.Apply(img);
                FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
                // The 8bpp dithered bitmap replaces the tab image directly, with no
                // reform_24bppRgb pass afterwards.
                tab1.pc.Image = filter2.Apply(baseImage);
            }
        }
        catch (Exception)
        {
            // The same message is shown for every failure, including format or null errors inside
            // the filters, not only a missing selection.
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Re-renders the free-form Floyd-Steinberg preview when the trackbar moves. Unlike the click
    /// handler there is no try/catch here, so any failure escapes to the event source.
    /// </summary>
    void floyed_steinberg_dithering_free_ValueChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            tab1.pc.Invalidate();

            // Unchecked: the whole tab image is dithered, the selected area is cut from the
            // result, and output_free gets (tab image, cut-out).
            Bitmap fpbt = reform_24bppRgb(tab1.pc.Image);
            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(fpbt);

            FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
            Bitmap burkes_dithering_image = filter2.Apply(baseImage);

            // The cut-out is taken from the dithered bitmap, so only pixels inside
            // free_selection.points carry the effect.
            Bitmap fpbt2 = free_selection.GetSelectedAreaImage(burkes_dithering_image, Color.Transparent, free_selection.points);
            Bitmap burkes_dithering_image2 = output_free(tab1.pc.Image, fpbt2);
            previewForm.picture1.Image = pic_size_small(burkes_dithering_image2);
        }
        // Checked: the selected area is cut from the undithered tab image, and output_free gets
        // (dithered whole image, undithered cut-out), which is the reverse of the unchecked
        // branch.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);

            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            tab1.pc.Invalidate();

            Bitmap fpbt = free_selection.GetSelectedAreaImage(tab1.pc.Image, Color.Transparent, free_selection.points);
            Bitmap img2 = reform_24bppRgb(tab1.pc.Image);

            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(img2);

            FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
            Bitmap burkes_dithering_image = filter2.Apply(baseImage);
            // With the arguments swapped, the dithered image is the base and the original
            // selection area is the piece passed in second.
            Bitmap burkes_dithering_image2 = output_free(burkes_dithering_image, fpbt);

            previewForm.picture1.Image = pic_size_small(burkes_dithering_image2);
        }
    }

    /// <summary>
    /// Body is identical to floyed_steinberg_dithering_free_ValueChanged, so toggling the box and
    /// moving the trackbar produce the same render for the same state.
    /// </summary>
    void floyed_steinberg_dithering_free_CheckedChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            tab1.pc.Invalidate();

            Bitmap fpbt = reform_24bppRgb(tab1.pc.Image);
            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(fpbt);

            FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
            Bitmap burkes_dithering_image = filter2.Apply(baseImage);

            Bitmap fpbt2 = free_selection.GetSelectedAreaImage(burkes_dithering_image, Color.Transparent, free_selection.points);
            Bitmap burkes_dithering_image2 = output_free(tab1.pc.Image, fpbt2);
            previewForm.picture1.Image = pic_size_small(burkes_dithering_image2);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);

            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            tab1.pc.Invalidate();

            Bitmap fpbt = free_selection.GetSelectedAreaImage(tab1.pc.Image, Color.Transparent, free_selection.points);
            Bitmap img2 = reform_24bppRgb(tab1.pc.Image);

            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(img2);

            FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
            Bitmap burkes_dithering_image = filter2.Apply(baseImage);
            Bitmap burkes_dithering_image2 = output_free(burkes_dithering_image, fpbt);

            previewForm.picture1.Image = pic_size_small(burkes_dithering_image2);
        }
    }

    /// <summary>
    /// Rectangular Floyd-Steinberg re-render on a trackbar change. It follows the same two branches
    /// as the Burkes checkbox handler and differs only in the filter.
    /// </summary>
    void floyed_steinberg_dithering_rect_ValueChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            // rect_checkchange() supplies the unchecked source, while the checked branch uses
            // rct_selection.selected_image().
            Bitmap rect_image = rect_checkchange();

            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(rect_image);
            FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
            Bitmap floyed_steingberg_dithering_image = filter2.Apply(baseImage);
            // Unchecked order is (tab image, dithered).
            Bitmap floyed_steingberg_dithering_image2 = output(tab1.pc.Image, floyed_steingberg_dithering_image);

            Image img3 = reform_24bppRgb(floyed_steingberg_dithering_image2);
            previewForm.picture1.Image = pic_size_small(img3);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);

            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            Image rect_image = tab1.pc.Image;

            Image img = rct_selection.selected_image();
            Bitmap img2 = reform_24bppRgb(img);
            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(img2);

            FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
            Bitmap floyed_steingberg_dithering_image = filter2.Apply(baseImage);

            // Checked order is (dithered, tab image).
            Bitmap floyed_steingberg_dithering_image2 = output(floyed_steingberg_dithering_image, tab1.pc.Image);

            Image img3 = reform_24bppRgb(floyed_steingberg_dithering_image2);
            previewForm.picture1.Image = pic_size_small(img3);
        }
    }

    /// <summary>
    /// Same body as floyed_steinberg_dithering_rect_ValueChanged, which keeps the checkbox and the
    /// trackbar consistent.
    /// </summary>
    void floyed_steinberg_dithering_rect_CheckedChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            // The weight is recomputed from the current trackbar value, so toggling the box keeps
            // the brightness already chosen.
            Bitmap rect_image = rect_checkchange();

            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(rect_image);

            FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
            Bitmap floyed_steingberg_dithering_image = filter2.Apply(baseImage);
            Bitmap floyed_steingberg_dithering_image2 = output(tab1.pc.Image, floyed_steingberg_dithering_image);

            Image img3 = reform_24bppRgb(floyed_steingberg_dithering_image2);
            previewForm.picture1.Image = pic_size_small(img3);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);

            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            Image rect_image = tab1.pc.Image;

            Image img = rct_selection.selected_image();
            Bitmap img2 = reform_24bppRgb(img);
            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(img2);

            FloydSteinbergDithering filter2 = new FloydSteinbergDithering();
            Bitmap floyed_steingberg_dithering_image = filter2.Apply(baseImage);

            // The reversed order is the only difference, apart from the source, between the
            // checked and unchecked renders.
            Bitmap floyed_steingberg_dithering_image2 = output(floyed_steingberg_dithering_image, tab1.pc.Image);

            Image img3 = reform_24bppRgb(floyed_steingberg_dithering_image2);
            previewForm.picture1.Image = pic_size_small(img3);
        }
    }
    /// <summary>
    /// Commits the Floyd-Steinberg preview through the picture's Tag and closes the preview form.
    /// It reads the field, so it acts on the most recently created preview form.
    /// </summary>
    void floyed_steinberg_dithering_btn_Click(Object who, EventArgs e)
    {
        ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
        tab1.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    /// <summary>
    /// Entry point for Jarvis-Judice-Ninke dithering. It mirrors the Floyd-Steinberg click handler
    /// step for step and changes only the filter and the handlers it wires.
    /// </summary>
    private void jarvis_judic_ninks_dithering_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
                tab1.pc.Invalidate();
                Image rect_image = tab1.pc.Image;
                Image img = rct_selection.selected_image();

                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                // Wires the JJN rectangular handlers. Wiring the wrong set would preview one
                // filter while the first render used another.
                previewForm.checkbox1.CheckedChanged += new EventHandler(jarvis_judic_ninks_dithering_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(jarvis_judic_ninks_dithering_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(jarvis_judic_ninks_dithering_rect_ValueChanged);

                Bitmap img2 = reform_24bppRgb(img);
                // Initial weights of 0.1 each, the same as a trackbar value of 30.
                Grayscale filter = new Grayscale(0.1, 0.1, 0.1);
                Bitmap baseImage = filter.Apply(img2);

                // Jarvis-Judice-Ninke spreads error over 12 neighbours across three rows, weighted
                // out of 48, which gives smoother gradients at more cost per pixel than
                // Floyd-Steinberg.
                JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
                Bitmap burkes_dithering_image = filter2.Apply(baseImage);

                Bitmap burkes_dithering_image2 = output(tab1.pc.Image, burkes_dithering_image);

                Image img3 = reform_24bppRgb(burkes_dithering_image2);
                previewForm.picture1.Image = pic_size_small(img3);
                previewForm.Show();
            }
            // Free-form JJN: the full image is dithered first and the polygon is cut out
            // afterwards, as in the Floyd-Steinberg free path.
            if (this.Text == "Free Form Selection")
            {
                ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
                tab1.pc.Invalidate();
                Image rect_image = tab1.pc.Image;

                Bitmap fpbt = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                // The free-form handlers take care of later trackbar and checkbox changes for this
                // preview.
                previewForm.checkbox1.CheckedChanged += new EventHandler(jarvis_judic_ninks_dithering_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(jarvis_judic_ninks_dithering_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(jarvis_judic_ninks_dithering_free_ValueChanged);

                Bitmap img2 = reform_24bppRgb(tab1.pc.Image);
                Grayscale filter = new Grayscale(0.1, 0.1, 0.1);
                Bitmap baseImage = filter.Apply(img2);

                JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
                Bitmap burkes_dithering_image = filter2.Apply(baseImage);

                // The selected area is cut from the dithered bitmap and merged onto the tab image
                // by output_free.
                Bitmap fpbt2 = free_selection.GetSelectedAreaImage(burkes_dithering_image, Color.Transparent, free_selection.points);
                Bitmap burkes_dithering_image2 = output_free(tab1.pc.Image, fpbt2);
                previewForm.picture1.Image = pic_size_small(burkes_dithering_image2);
                previewForm.Show();
            }
            // Direct JJN on the whole image, with no preview or confirmation step.
            if (this.Text == "Cursor")
            {
                //Just to refresh image.
                ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
                tab1.pc.Invalidate();

                Bitmap img = reform_24bppRgb(tab1.pc.Image);
                Grayscale filter = new Grayscale(0.1, 0.1, 0.1);
                Bitmap baseImage = filter.Apply(img);
                JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
                // The tab image is replaced by the 8bpp filter output.
                tab1.pc.Image = filter2.Apply(baseImage);
            }
        }
        catch (Exception)
        {
            // A single message covers every exception in the three modes.
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// JJN free-form trackbar handler. Its branch logic is the same as
    /// floyed_steinberg_dithering_free_ValueChanged, and the weights are value / 300 per channel.
    /// </summary>
    void jarvis_judic_ninks_dithering_free_ValueChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            tab1.pc.Invalidate();

            // Unchecked: dither the whole image, cut the polygon from the result, then merge with
            // output_free(tab image, cut-out).
            Bitmap fpbt = reform_24bppRgb(tab1.pc.Image);
            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(fpbt);

            JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
            Bitmap burkes_dithering_image = filter2.Apply(baseImage);

            Bitmap fpbt2 = free_selection.GetSelectedAreaImage(burkes_dithering_image, Color.Transparent, free_selection.points);
            Bitmap burkes_dithering_image2 = output_free(tab1.pc.Image, fpbt2);
            previewForm.picture1.Image = pic_size_small(burkes_dithering_image2);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);

            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            tab1.pc.Invalidate();

            // Checked: the cut-out comes from the undithered image and goes second to output_free
            // after the dithered bitmap.
            Bitmap fpbt = free_selection.GetSelectedAreaImage(tab1.pc.Image, Color.Transparent, free_selection.points);
            Bitmap img2 = reform_24bppRgb(tab1.pc.Image);

            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(img2);

            JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
            Bitmap burkes_dithering_image = filter2.Apply(baseImage);
            Bitmap burkes_dithering_image2 = output_free(burkes_dithering_image, fpbt);

            previewForm.picture1.Image = pic_size_small(burkes_dithering_image2);
        }
    }

    /// <summary>
    /// JJN free-form checkbox handler, with the same body as the trackbar handler above.
    /// </summary>
    void jarvis_judic_ninks_dithering_free_CheckedChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            tab1.pc.Invalidate();

            Bitmap fpbt = reform_24bppRgb(tab1.pc.Image);
            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(fpbt);

            JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
            Bitmap burkes_dithering_image = filter2.Apply(baseImage);

            Bitmap fpbt2 = free_selection.GetSelectedAreaImage(burkes_dithering_image, Color.Transparent, free_selection.points);
            Bitmap burkes_dithering_image2 = output_free(tab1.pc.Image, fpbt2);
            previewForm.picture1.Image = pic_size_small(burkes_dithering_image2);
        }
        // With the box checked the roles of the two images passed to output_free swap.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);

            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            tab1.pc.Invalidate();

            Bitmap fpbt = free_selection.GetSelectedAreaImage(tab1.pc.Image, Color.Transparent, free_selection.points);
            Bitmap img2 = reform_24bppRgb(tab1.pc.Image);

            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(img2);

            JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
            Bitmap burkes_dithering_image = filter2.Apply(baseImage);
            Bitmap burkes_dithering_image2 = output_free(burkes_dithering_image, fpbt);

            previewForm.picture1.Image = pic_size_small(burkes_dithering_image2);
        }
    }

    /// <summary>
    /// JJN rectangular trackbar handler, following the same unchecked/checked split as the other
    /// rectangular handlers.
    /// </summary>
    void jarvis_judic_ninks_dithering_rect_ValueChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            // Unchecked source comes from rect_checkchange().
            Bitmap rect_image = rect_checkchange();

            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(rect_image);
            JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
            Bitmap floyed_steingberg_dithering_image = filter2.Apply(baseImage);
            Bitmap floyed_steingberg_dithering_image2 = output(tab1.pc.Image, floyed_steingberg_dithering_image);

            Image img3 = reform_24bppRgb(floyed_steingberg_dithering_image2);
            previewForm.picture1.Image = pic_size_small(img3);
        }
        // Checked source is rct_selection.selected_image(), and output receives (dithered, tab
        // image).
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);

            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            Image rect_image = tab1.pc.Image;

            Image img = rct_selection.selected_image();
            Bitmap img2 = reform_24bppRgb(img);
            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(img2);

            JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
            Bitmap floyed_steingberg_dithering_image = filter2.Apply(baseImage);

            Bitmap floyed_steingberg_dithering_image2 = output(floyed_steingberg_dithering_image, tab1.pc.Image);

            Image img3 = reform_24bppRgb(floyed_steingberg_dithering_image2);
            previewForm.picture1.Image = pic_size_small(img3);
        }
    }

    /// <summary>
    /// JJN rectangular checkbox handler. Its body is identical to the trackbar handler, so both
    /// controls yield the same preview for a given state.
    /// </summary>
    void jarvis_judic_ninks_dithering_rect_CheckedChanged(Object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            Bitmap rect_image = rect_checkchange();

            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(rect_image);

            JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
            Bitmap floyed_steingberg_dithering_image = filter2.Apply(baseImage);
            // Unchecked order is (tab image, dithered).
            Bitmap floyed_steingberg_dithering_image2 = output(tab1.pc.Image, floyed_steingberg_dithering_image);

            Image img3 = reform_24bppRgb(floyed_steingberg_dithering_image2);
            previewForm.picture1.Image = pic_size_small(img3);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double brightness = Convert.ToDouble(previewForm.trackbar1.Value);

            ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
            Image rect_image = tab1.pc.Image;

            Image img = rct_selection.selected_image();
            Bitmap img2 = reform_24bppRgb(img);
            Grayscale filter = new Grayscale(brightness / 300, brightness / 300, brightness / 300);
            Bitmap baseImage = filter.Apply(img2);

            JarvisJudiceNinkeDithering filter2 = new JarvisJudiceNinkeDithering();
            Bitmap floyed_steingberg_dithering_image = filter2.Apply(baseImage);

            // Checked order is (dithered, tab image).
            Bitmap floyed_steingberg_dithering_image2 = output(floyed_steingberg_dithering_image, tab1.pc.Image);

            Image img3 = reform_24bppRgb(floyed_steingberg_dithering_image2);
            previewForm.picture1.Image = pic_size_small(img3);
        }
    }

    /// <summary>
    /// Commits the JJN preview by writing the Tag of the preview picture into the tab image and
    /// closing the preview form.
    /// </summary>
    void jarvis_judic_ninks_dithering_btn_Click(Object who, EventArgs e)
    {
        ImageTab tab1 = (ImageTab)(tab_control.SelectedTab);
        tab1.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
}
