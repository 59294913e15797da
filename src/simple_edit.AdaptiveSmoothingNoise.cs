/*
 * Provides preview-and-commit image filters for the selected tab, built on AForge.NET:
 * conservative smoothing, adaptive smoothing, additive noise and salt-and-pepper noise. The Click
 * handlers for adaptive smoothing, additive noise and salt-and-pepper noise branch on the main
 * form's caption. In cursor mode they filter the whole image at once. In rectangular or free-form
 * selection mode they open a fresh PreviewForm, wire its checkbox, trackbar and button to that
 * filter's handlers, and show a first result at a fixed starting parameter. The trackbar and
 * checkbox handlers rebuild the filter from the trackbar value divided by ten and recompute the
 * preview from the tab image and the current selection, and the button handler copies the preview
 * image's Tag into the tab. All handlers read the shared previewForm field, so they act on the
 * most recently opened preview.
 */
using System;
using AForge.Imaging;
using AForge.Vision.Motion;
using AForge;
using System.Drawing;
using System.Windows.Forms;
using AForge.Imaging.Filters;
using AForge.Imaging.ColorReduction;
using AForge.Math;
using AForge.Math.Random;
using Image = System.Drawing.Image;
                                                                             

partial class simple_edit : Form
{

    //conservative smoothing
    void conservative_smoothing_rect_CheckedChanged(object who, EventArgs e)
    {
        // Rebuilds the conservative-smoothing preview for a rectangular selection when the
        // checkbox changes. The filter takes no parameter here, so the trackbar plays no part.
        // Unchecked: the bitmap from rect_checkchange is filtered, then output gets the tab image
        // first and the filtered bitmap second.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            // rect_checkchange supplies the pixels to filter in the unchecked mode, while the
            // checked branch below reads rct_selection directly.
            Bitmap l = rect_checkchange();
            ConservativeSmoothing s = new ConservativeSmoothing();
            Bitmap n = s.Apply(l);
            Bitmap out1 = output(t.Picture.Image, n);
            Image im = reform_24bppRgb(out1);
            // pic_size_small produces the picture shown in the preview. The commit handler later
            // reads this image's Tag, not the image itself.
            previewForm.picture1.Image = pic_size_small(im);
        }
        // Checked: the current rectangular selection is filtered and passed first, with the tab
        // image second, which swaps the roles of the two output arguments. An Indeterminate
        // checkbox state matches neither branch and leaves the preview as it was.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            Image current = t.Picture.Image;
            Image x = rct_selection.selected_image();
            Image imm = (x as Image);
            // reform_24bppRgb turns the selected Image into the Bitmap the AForge filter is
            // applied to. The output result goes through it again before it is shrunk for display.
            Bitmap gr = reform_24bppRgb(imm);
            ConservativeSmoothing s = new ConservativeSmoothing();
            Bitmap m = s.Apply(gr);
            Bitmap out1 = output(m, t.Picture.Image);
            Image im = reform_24bppRgb(out1);
            previewForm.picture1.Image = pic_size_small(im);

        }

    }
    void conservative_smoothing_btn_Click(object who, EventArgs e)
    {
        // Commits the preview by assigning the Image held in the preview picture's Tag to the tab.
        // A Tag that is not an Image throws InvalidCastException, and a null Tag clears the tab's
        // picture. The preview is then closed.
        ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
        t.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }


    //Adaptive Smoothing
    void adaptive_smoothing_Click(object who, EventArgs e)
    {
        // Entry point for adaptive smoothing. The branch taken depends on the main form's caption,
        // which names the active tool, and a caption matching none of the three strings does
        // nothing. Any exception from any branch ends in the same "No Region Selected" message.
        // Work done before the throw, such as event wiring on a new preview form, is not undone.
        try
        {
            // Rectangular selection: a new PreviewForm replaces the previous one in the shared
            // field. Its checkbox, trackbar and button are wired to the rect handlers before the
            // first preview is drawn.
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image current = t.Picture.Image;
                Image x = rct_selection.selected_image();
                previewForm = new PreviewForm(50, -50);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(adaptive_smoothing_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(adaptive_smoothing_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(adaptive_smoothing_rect_ValueChanged);
                Image im = (x as Image);
                Bitmap gr = reform_24bppRgb(im);
                // Starting factor 0.1 is what the trackbar handlers compute for a trackbar value
                // of 1 (1 / 10).
                AdaptiveSmoothing s = new AdaptiveSmoothing(0.1);
                Bitmap n = s.Apply(gr);
                // Tab image first and filtered selection second, the same argument order the
                // unchecked-checkbox branches use.
                Bitmap out1 = output(t.Picture.Image, n);
                Image r = reform_24bppRgb(out1);
                previewForm.picture1.Image = pic_size_small(r);
                // Show is non-modal, so this handler returns at once and later trackbar, checkbox
                // and button events drive the preview.
                previewForm.Show();
                
            }
            // Free-form selection: the whole image is filtered, and the selected polygon is then
            // cut from the filtered copy instead of filtering just the selection.
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image current = t.Picture.Image;
                // The result is discarded. This call runs before the preview form is created, so
                // if it throws, the catch shows its message without a new preview being made.
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(50, -50);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(adaptive_smoothing_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(adaptive_smoothing_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(adaptive_smoothing_free_ValueChanged);
                Bitmap gr = reform_24bppRgb(t.Picture.Image);
                AdaptiveSmoothing s = new AdaptiveSmoothing(0.1);
                Bitmap n = s.Apply(reform_24bppRgb(gr));
                // Cuts the free_selection polygon out of the filtered image, passing
                // Color.Transparent and the stored points. output_free then receives the
                // unfiltered gr first and this cut second.
                Bitmap u = free_selection.GetSelectedAreaImage(n, Color.Transparent, free_selection.points);
                Bitmap out1 = output_free(gr, u);
                previewForm.picture1.Image = pic_size_small(out1);
                previewForm.Show();

            }
                // Cursor mode: no preview and no selection. The whole tab image is filtered at
                // factor 0.1 and replaced at once, so there is no way to tune or cancel the result
                // here.
                if (this.Text == "Cursor")
            {
                ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Bitmap gr = reform_24bppRgb(t.Picture.Image);
                AdaptiveSmoothing filter = new AdaptiveSmoothing(0.1);
                t.Picture.Image = filter.Apply(gr);

            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }

    }
    void adaptive_smoothing_free_ValueChanged(object who, EventArgs e)
    {
        // Recomputes the free-form preview when the trackbar moves. The trackbar value over ten is
        // the smoothing factor, so 25 gives 2.5. Every computation starts from the tab image,
        // which these handlers leave unchanged until the commit button, so repeated moves do not
        // pile up. Unchecked: the filtered polygon goes second to output_free, after the
        // unfiltered source.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {

            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap source = reform_24bppRgb(t.Picture.Image);
            AdaptiveSmoothing s = new AdaptiveSmoothing(x / 10);
            Bitmap k = s.Apply(reform_24bppRgb(source));
            Bitmap u = free_selection.GetSelectedAreaImage(k, Color.Transparent, free_selection.points);
            Bitmap out1 = output_free(source, u);
            previewForm.picture1.Image = pic_size_small(out1);
        }
        // Checked: the roles swap. The filtered whole image is passed first, and a polygon cut
        // from free_selection.Image, which is not filtered, is passed second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            t.Picture.Invalidate();
            // This branch takes the selection tool's own Image rather than the tab image as the
            // source of the unfiltered polygon.
            Bitmap u = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            AdaptiveSmoothing s = new AdaptiveSmoothing(x / 10);
            Bitmap m = s.Apply(reform_24bppRgb(t.Picture.Image));
            Bitmap out1 = output_free(m, u);
            previewForm.picture1.Image = pic_size_small(out1);
        }
    }
    void adaptive_smoothing_free_CheckedChanged(object who, EventArgs e)
    {
        // Same computation as the free-form ValueChanged handler, run when the checkbox toggles so
        // the preview switches mode at the current trackbar value.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap source = reform_24bppRgb(t.Picture.Image);
            AdaptiveSmoothing s = new AdaptiveSmoothing(x / 10);
            Bitmap k = s.Apply(reform_24bppRgb(source));
            Bitmap u = free_selection.GetSelectedAreaImage(k, Color.Transparent, free_selection.points);
            Bitmap out1 = output_free(source, u);
            previewForm.picture1.Image = pic_size_small(out1);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap u = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            AdaptiveSmoothing s = new AdaptiveSmoothing(x / 10);
            Bitmap m = s.Apply(reform_24bppRgb(t.Picture.Image));
            Bitmap out1 = output_free(m, u);
            previewForm.picture1.Image = pic_size_small(out1);
        }
    }
    void adaptive_smoothing_rect_ValueChanged(object who, EventArgs e)
    {
        // Rectangular counterpart of the trackbar handler: the factor is the trackbar value over
        // ten, so 30 gives 3.0. Unchecked: the bitmap from rect_checkchange is filtered, then
        // output gets the tab image first and the filtered bitmap second.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            Bitmap l = rect_checkchange();
            AdaptiveSmoothing s = new AdaptiveSmoothing(x / 10);
            Bitmap m = s.Apply(l);
            Bitmap out1 = output(t.Picture.Image, m);
            Image im = reform_24bppRgb(out1);
            previewForm.picture1.Image = pic_size_small(im);
        }
        // Checked: rct_selection's current image is filtered and passed first, with the tab image
        // second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            Image current = t.Picture.Image;
            Image xx = rct_selection.selected_image();
            Image imm = (xx as Image);
            Bitmap gr = reform_24bppRgb(imm);
            AdaptiveSmoothing s = new AdaptiveSmoothing(x / 10);
            Bitmap n = s.Apply(gr);
            Bitmap out1 = output(n, t.Picture.Image);
            Image im = reform_24bppRgb(out1);
            previewForm.picture1.Image = pic_size_small(im);

        }
    }
    void adaptive_smoothing_rect_CheckedChanged(object who, EventArgs e)
    {
        // Same work as the rect ValueChanged handler, triggered by the checkbox instead of the
        // trackbar so switching mode keeps the current factor.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            Bitmap l = rect_checkchange();
            AdaptiveSmoothing s = new AdaptiveSmoothing(x / 10);
            Bitmap m = s.Apply(l);
            Bitmap out1 = output(t.Picture.Image, m);
            Image im = reform_24bppRgb(out1);
            previewForm.picture1.Image = pic_size_small(im);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            Image current = t.Picture.Image;
            Image xx = rct_selection.selected_image();
            Image imm = (xx as Image);
            Bitmap gr = reform_24bppRgb(imm);
            AdaptiveSmoothing s = new AdaptiveSmoothing(x/10);
            Bitmap n = s.Apply(gr);
            Bitmap out1 = output(n, t.Picture.Image);
            Image im = reform_24bppRgb(out1);
            previewForm.picture1.Image = pic_size_small(im);

        }
    }
    void adaptive_smoothing_btn_Click(object who, EventArgs e)
    {
        // Same commit as the conservative smoothing button: the Tag image goes into the tab and
        // the preview closes.
        ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
        t.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }


    //Additive Noise
    void additive_noise_Click(object who, EventArgs e)
    {
        // Same caption-based dispatch as adaptive smoothing, with AdditiveNoise driven by a
        // uniform random number generator instead of a smoothing factor.
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image current = t.Picture.Image;
                Image x = rct_selection.selected_image();
                previewForm = new PreviewForm(500, -500);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(additive_noise_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(additive_noise_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(additive_noise_rect_ValueChanged);
                Image im = (x as Image);
                Bitmap gr = reform_24bppRgb(im);
                // Overwrites the shared noiseIntensityRange field. The range 0.1 to 0.2 is what
                // the trackbar handlers compute for a trackbar value of 1 (1/10 to 2*1/10).
                noiseIntensityRange = new DoubleRange(0.1, 0.2);
                // The generator draws values uniformly from the range, and AdditiveNoise adds them
                // to the pixels. The width of the range controls how far a pixel can shift.
                AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
                AdditiveNoise s = new AdditiveNoise(g);
                Bitmap n = s.Apply(gr);
                Bitmap out1 = output(t.Picture.Image, n);
                Image r = reform_24bppRgb(out1);
                previewForm.picture1.Image = pic_size_small(r);
                previewForm.Show();

            }
            // Free form: noise is added to the whole image, and the polygon is then cut from the
            // noisy copy and passed to output_free after the clean gr.
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image current = t.Picture.Image;
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(500, -500);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(additive_noise_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(additive_noise_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(additive_noise_free_ValueChanged);
                Bitmap gr = reform_24bppRgb(t.Picture.Image);
                noiseIntensityRange = new DoubleRange(0.1, 0.2);
                AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
                AdditiveNoise s = new AdditiveNoise(g);
                Bitmap n = s.Apply(reform_24bppRgb(gr));
                Bitmap u = free_selection.GetSelectedAreaImage(n, Color.Transparent, free_selection.points);
                Bitmap out1 = output_free(gr, u);
                previewForm.picture1.Image = pic_size_small(out1);
                previewForm.Show();

            }
            // Cursor mode: noise in the fixed 0.1 to 0.2 range is applied to the whole tab image
            // at once, with no preview.
            if (this.Text == "Cursor")
            {
                ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Bitmap gr = reform_24bppRgb(t.Picture.Image);
                noiseIntensityRange = new DoubleRange(0.1, 0.2);
                AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
                AdditiveNoise filter = new AdditiveNoise(g);
                t.Picture.Image = filter.Apply(gr);

            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }

    }
    void additive_noise_free_ValueChanged(object who, EventArgs e)
    {
        // The trackbar value x sets the noise range from x/10 to 2x/10, so 4 gives 0.4 to 0.8 and
        // 0 gives the range 0 to 0. The filter and generator are rebuilt on every event.
        // Unchecked: the noisy polygon goes second to output_free, after the clean source.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {

            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap source = reform_24bppRgb(t.Picture.Image);
            // The shared field is reset from the current trackbar value before each generator is
            // built, so the range left by any earlier handler or preview has no effect.
            noiseIntensityRange = new DoubleRange(x /10, 2 * x / 10);
            AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
            AdditiveNoise s = new AdditiveNoise(g);
            Bitmap k = s.Apply(reform_24bppRgb(source));
              Bitmap u = free_selection.GetSelectedAreaImage(k, Color.Transparent, free_selection.points);
            Bitmap out1 = output_free(source, u);
            previewForm.picture1.Image = pic_size_small(out1);
        }
        // Checked: the noisy whole image is passed first and the clean polygon from
        // free_selection.Image second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap u = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            noiseIntensityRange = new DoubleRange(x / 10, 2 * x / 10);
            AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
            AdditiveNoise s = new AdditiveNoise(g);
            Bitmap m = s.Apply(reform_24bppRgb(t.Picture.Image));
            Bitmap out1 = output_free(m, u);
            previewForm.picture1.Image = pic_size_small(out1);
        }
    }
    void additive_noise_free_CheckedChanged(object who, EventArgs e)
    {
        // Mirrors the free-form ValueChanged handler and runs on checkbox toggles, so noise is
        // regenerated at the current range whenever the mode changes.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap source = reform_24bppRgb(t.Picture.Image);
            noiseIntensityRange = new DoubleRange(x / 10, 2 * x / 10);
            AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
            AdditiveNoise s = new AdditiveNoise(g);
            Bitmap k = s.Apply(reform_24bppRgb(source));
            Bitmap u = free_selection.GetSelectedAreaImage(k, Color.Transparent, free_selection.points);
            Bitmap out1 = output_free(source, u);
            previewForm.picture1.Image = pic_size_small(out1);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap u = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            noiseIntensityRange = new DoubleRange(x /10, 2 * x / 10);
            AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
            AdditiveNoise s = new AdditiveNoise(g);
            Bitmap m = s.Apply(reform_24bppRgb(t.Picture.Image));
            Bitmap out1 = output_free(m, u);
            previewForm.picture1.Image = pic_size_small(out1);
        }
    }
    void additive_noise_rect_ValueChanged(object who, EventArgs e)
    {
        // Rectangular noise preview driven by the trackbar. For example, 10 gives a range of 1.0
        // to 2.0. Unchecked: the bitmap from rect_checkchange gets the noise, then output gets the
        // tab image first and the noisy bitmap second.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            Bitmap l = rect_checkchange();

            noiseIntensityRange = new DoubleRange(x / 10, 2 * x / 10);
            AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
            AdditiveNoise s = new AdditiveNoise(g);

            Bitmap m = s.Apply(l);
            Bitmap out1 = output(t.Picture.Image, m);
            Image im = reform_24bppRgb(out1);
            previewForm.picture1.Image = pic_size_small(im);
        }
        // Checked: noise is added to rct_selection's current image, which is passed first, with
        // the tab image second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            Image current = t.Picture.Image;
            Image xx = rct_selection.selected_image();
            Image imm = (xx as Image);
            Bitmap gr = reform_24bppRgb(imm);

            noiseIntensityRange = new DoubleRange(x / 10, 2 * x / 10);
            AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
            AdditiveNoise s = new AdditiveNoise(g);

            Bitmap n = s.Apply(gr);
            Bitmap out1 = output(n, t.Picture.Image);
            Image im = reform_24bppRgb(out1);
            previewForm.picture1.Image = pic_size_small(im);

        }
    }
    void additive_noise_rect_CheckedChanged(object who, EventArgs e)
    {
        // Same work as the rect ValueChanged handler, triggered by the checkbox so the mode switch
        // uses the current noise range.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            Bitmap l = rect_checkchange();

            noiseIntensityRange = new DoubleRange(x /10, 2 * x / 10);
            AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
            AdditiveNoise s = new AdditiveNoise(g);

            Bitmap m = s.Apply(l);
            Bitmap out1 = output(t.Picture.Image, m);
            Image im = reform_24bppRgb(out1);
            previewForm.picture1.Image = pic_size_small(im);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            Image current = t.Picture.Image;
            Image xx = rct_selection.selected_image();
            Image imm = (xx as Image);
            Bitmap gr = reform_24bppRgb(imm);

            noiseIntensityRange = new DoubleRange(x /10 , 2 * x / 10);
            AForge.Math.Random.IRandomNumberGenerator g = new AForge.Math.Random.UniformGenerator(noiseIntensityRange);
            AdditiveNoise s = new AdditiveNoise(g);

            Bitmap n = s.Apply(gr);
            Bitmap out1 = output(n, t.Picture.Image);
            Image im = reform_24bppRgb(out1);
            previewForm.picture1.Image = pic_size_small(im);

        }
    }
    void additive_noise_btn_Click(object who, EventArgs e)
    {
        // Commits the additive noise preview the same way as the other buttons: the Tag image
        // replaces the tab's picture and the preview closes.
        ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
        t.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }


    //salt and pepper noise
    void salt_pepper_noise_Click(object who, EventArgs e)
    {
        // Same caption-based dispatch for salt-and-pepper noise. The fixed starting amount of 0.1
        // matches a trackbar value of 1 in the trackbar handler.
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image current = t.Picture.Image;
                Image x = rct_selection.selected_image();
                previewForm = new PreviewForm(500, 1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(salt_pepper_noise_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(salt_pepper_noise_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(salt_pepper_noise_rect_ValueChanged);
                Image im = (x as Image);
                Bitmap gr = reform_24bppRgb(im);
                // SaltAndPepperNoise takes a single amount value rather than a generator, so no
                // range field is involved.
                SaltAndPepperNoise s = new SaltAndPepperNoise(0.1);
                Bitmap n = s.Apply(gr);
                Bitmap out1 = output(t.Picture.Image, n);
                Image r = reform_24bppRgb(out1);
                previewForm.picture1.Image = pic_size_small(r);
                previewForm.Show();

            }
            // Free form: noise is added to the whole image and the polygon is then cut from the
            // noisy copy.
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image current = t.Picture.Image;
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(500,1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(salt_pepper_noise_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(salt_pepper_noise_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(salt_pepper_noise_free_ValueChanged);
                Bitmap gr = reform_24bppRgb(t.Picture.Image);
                SaltAndPepperNoise s = new SaltAndPepperNoise(0.1);
                Bitmap n = s.Apply(reform_24bppRgb(gr));
                Bitmap u = free_selection.GetSelectedAreaImage(n, Color.Transparent, free_selection.points);
                Bitmap out1 = output_free(gr, u);
                previewForm.picture1.Image = pic_size_small(out1);
                previewForm.Show();

            }
            // Cursor mode: the whole tab image gets salt-and-pepper noise at amount 0.1, replaced
            // at once with no preview.
            if (this.Text == "Cursor")
            {
                ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Bitmap gr = reform_24bppRgb(t.Picture.Image);
                SaltAndPepperNoise filter = new SaltAndPepperNoise(0.1);
                t.Picture.Image = filter.Apply(gr);

            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }

    }
    void salt_pepper_noise_free_ValueChanged(object who, EventArgs e)
    {
        // Noise amount is the trackbar value over ten, so 7 gives 0.7. Every event recomputes from
        // the tab image, so noise never builds up across moves. Unchecked: the noisy polygon is
        // passed second to output_free, after the clean source.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {

            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap source = reform_24bppRgb(t.Picture.Image);
            SaltAndPepperNoise s = new SaltAndPepperNoise(x/10);
            Bitmap k = s.Apply(reform_24bppRgb(source));
            Bitmap u = free_selection.GetSelectedAreaImage(k, Color.Transparent, free_selection.points);
            Bitmap out1 = output_free(source, u);

            previewForm.picture1.Image = pic_size_small(out1);
        }
        // Checked: the noisy whole image is passed first and the clean polygon from
        // free_selection.Image second, reversing the unchecked roles.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            double x = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap u = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            SaltAndPepperNoise s = new SaltAndPepperNoise(x/10);
            Bitmap m = s.Apply(reform_24bppRgb(t.Picture.Image));
            Bitmap out1 = output_free(m, u);
            previewForm.picture1.Image = pic_size_small(out1);
        }
    }
}
