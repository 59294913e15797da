/*
 * Previews and applies four marble-textured effects to the image in the selected ImageTab: an
 * exponential color remap, a 3×3 convolution, gamma correction 0.5 and inversion. For convolution,
 * gamma and invert, a Click handler branches on the form's Text. In rectangular or free-form mode
 * it builds a new PreviewForm, wires its checkbox to the matching rect or free CheckedChanged
 * handler and its button to the matching btn_Click, then shows a first preview; in Cursor mode it
 * writes the filtered whole image straight back to the tab. The CheckedChanged handlers rebuild
 * the preview from scratch, and the checkbox state decides which argument of output or output_free
 * gets the filtered image. The btn_Click handlers commit the Image held in the preview's Tag and
 * close the preview, and every handler reads the shared previewForm field.
 */
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
using System;
using System.Windows.Forms;

internal partial class simple_edit : Form
{
    /// <summary>
    /// Rebuilds the free-form preview for the marble color remap whenever the preview checkbox
    /// changes; an Indeterminate state matches neither branch and leaves the preview as it was.
    /// </summary>
    private void mbl_color_remapping_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tab2 = (ImageTab)tab_control.SelectedTab;
            tab2.pc.Invalidate();
            var src = reform_24bppRgb(tab2.pc.Image);
            // The same 256-entry table is used for red, green and blue, so the remap changes each
            // channel alike.
            byte[] array = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                // Exponential curve with the cap applied before the byte cast, so no entry wraps:
                // input 0 gives 2^(2/32)≈1.04→1, input 222 gives 2^7=128, input 253 gives ≈250,
                // and 254 and 255 reach 256 or more and are clamped to 255, so most inputs end up
                // dark.
                array[i] = (byte)Math.Min(255.0, Math.Pow(2.0, (2 + i) / 32.0));
            }
            // TexturedFilter uses the generated marble texture per pixel to weight how much of the
            // remapped result replaces the source, giving a veined rather than uniform effect.
            TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new ColorRemapping(array, array, array));
            var bitmap = texturedFilter.Apply(reform_24bppRgb(src));
            // Unchecked path: the whole image is filtered first and only the area inside
            // free_selection.points is cut out of it on a transparent background, then paired with
            // the unfiltered src.
            var selectedAreaImage = free_selection.GetSelectedAreaImage(bitmap, System.Drawing.Color.Transparent, free_selection.points);
            var bitmap2 = output_free(src, selectedAreaImage);
            previewForm.picture1.Image = pic_size_small(bitmap2);
        }
        // Checked path swaps the roles: the cut-out comes from free_selection.Image (unfiltered)
        // and the filtered whole image becomes the first argument to output_free.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tab3 = (ImageTab)tab_control.SelectedTab;
            tab3.pc.Invalidate();
            var selectedAreaImage2 = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
            byte[] array2 = new byte[256];
            for (int j = 0; j < 256; j++)
            {
                array2[j] = (byte)Math.Min(255.0, Math.Pow(2.0, (2 + j) / 32.0));
            }
            TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new ColorRemapping(array2, array2, array2));
            var bitmap3 = texturedFilter2.Apply(reform_24bppRgb(tab3.pc.Image));
            var bitmap4 = output_free(bitmap3, selectedAreaImage2);
            previewForm.picture1.Image = pic_size_small(bitmap4);
        }
    }

    /// <summary>
    /// Rebuilds the rectangular-selection preview for the color remap; it uses the same table and
    /// filter as the free-form handler but composes through output instead of output_free.
    /// </summary>
    private void mbl_color_remapping_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tab2 = (ImageTab)tab_control.SelectedTab;
            // Unchecked: the image returned by rect_checkchange is what gets filtered, and it is
            // passed to output as the second argument with the tab image as the first.
            var bitmap = rect_checkchange();
            byte[] array = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                array[i] = (byte)Math.Min(255.0, Math.Pow(2.0, (2 + i) / 32.0));
            }
            TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new ColorRemapping(array, array, array));
            var bitmap2 = texturedFilter.Apply(bitmap);
            var bitmap3 = output(tab2.pc.Image, bitmap2);
            var image2 = reform_24bppRgb(bitmap3);
            previewForm.picture1.Image = pic_size_small(image2);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tab3 = (ImageTab)tab_control.SelectedTab;
            var image3 = tab3.pc.Image;
            // Checked: the rectangle cut by rct_selection is filtered instead and passed as the
            // first argument to output, with the tab image second, reversing the unchecked order.
            var image4 = rct_selection.selected_image();
            var src = reform_24bppRgb(image4);
            byte[] array2 = new byte[256];
            for (int j = 0; j < 256; j++)
            {
                array2[j] = (byte)Math.Min(255.0, Math.Pow(2.0, (2 + j) / 32.0));
            }
            TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new ColorRemapping(array2, array2, array2));
            var bitmap4 = texturedFilter2.Apply(src);
            var bitmap5 = output(bitmap4, tab3.pc.Image);
            var image5 = reform_24bppRgb(bitmap5);
            previewForm.picture1.Image = pic_size_small(image5);
        }
    }

    /// <summary>
    /// Commits the color remap preview to the current tab and closes the preview window.
    /// </summary>
    private void mbl_color_remapping_btn_Click(object who, EventArgs e)
    {
        var tab = (ImageTab)tab_control.SelectedTab;
        // Takes the Image stored in the preview picture's Tag rather than the displayed Image; a
        // null Tag sets the tab image to null, and a null picture1.Image throws here.
        tab.pc.Image = (System.Drawing.Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Starts the marble convolution effect in whichever mode the form's Text names; any exception
    /// thrown in any branch is reported as a missing region.
    /// </summary>
    private void mbl_convolution_Click(object who, EventArgs e)
    {
        try
        {
            // The three checks are separate ifs, but Text can match only one string, so at most
            // one branch runs and an unknown Text does nothing.
            if (Text == "Rectangular Selection")
            {
                var tab = (ImageTab)tab_control.SelectedTab;
                tab.pc.Invalidate();
                var image = tab.pc.Image;
                var image2 = rct_selection.selected_image();
                // A fresh PreviewForm replaces the field each time, so the checkbox and button
                // handlers subscribed next read this new instance through previewForm.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += mbl_convolution_rect_CheckedChanged;
                previewForm.button1.Click += mbl_convolution_btn_Click;
                var src = reform_24bppRgb(image2);
                // Emboss-style kernel whose weights sum to 1 (-2-1+0-1+1+1+0+1+2), so a flat area
                // keeps its value before division.
                int[,] kernel = new int[3, 3]
                {
                { -2, -1, 0 },
                { -1, 1, 1 },
                { 0, 1, 2 }
                };
                // With divisor 5, a flat region of value 200 becomes 200×1/5 = 40, so the filtered
                // parts come out much darker, while edges along the diagonal push results up or
                // down and are clamped to 0–255.
                TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new Convolution(kernel, 5));
                var bitmap = texturedFilter.Apply(src);
                var bitmap2 = output(tab.pc.Image, bitmap);
                var image3 = reform_24bppRgb(bitmap2);
                previewForm.picture1.Image = pic_size_small(image3);
                previewForm.Show();
            }
            // Free-form mode mirrors the unchecked free preview: filter the whole image, cut the
            // selected shape from the result, and hand it with the unfiltered image to
            // output_free.
            if (Text == "Free Form Selection")
            {
                var tab2 = (ImageTab)tab_control.SelectedTab;
                tab2.pc.Invalidate();
                var image4 = tab2.pc.Image;
                free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += mbl_convolution_free_CheckedChanged;
                previewForm.button1.Click += mbl_convolution_btn_Click;
                var src2 = reform_24bppRgb(tab2.pc.Image);
                int[,] kernel2 = new int[3, 3]
                {
                { -2, -1, 0 },
                { -1, 1, 1 },
                { 0, 1, 2 }
                };
                TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new Convolution(kernel2, 5));
                var bitmap4 = texturedFilter2.Apply(reform_24bppRgb(src2));
                var source = free_selection.GetSelectedAreaImage(bitmap4, System.Drawing.Color.Transparent, free_selection.points);
                var bitmap5 = output_free(src2, source);
                previewForm.picture1.Image = pic_size_small(bitmap5);
                previewForm.Show();
            }
            // Cursor mode has no preview: the whole tab image is filtered and replaced at once, so
            // the change takes effect without any confirmation step.
            if (Text == "Cursor")
            {
                var tab3 = (ImageTab)tab_control.SelectedTab;
                tab3.pc.Invalidate();
                var src3 = reform_24bppRgb(tab3.pc.Image);
                int[,] kernel3 = new int[3, 3]
                {
                { -2, -1, 0 },
                { -1, 1, 1 },
                { 0, 1, 2 }
                };
                TexturedFilter texturedFilter3 = new TexturedFilter(new MarbleTexture(), new Convolution(kernel3, 5));
                tab3.pc.Image = texturedFilter3.Apply(src3);
            }
        }
        catch (Exception)
        {
            // Shown for every caught exception, not only for a missing selection, so other
            // failures surface with this same message.
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Recomputes the free-form convolution preview when the checkbox changes; the kernel and
    /// divisor must stay equal to those in mbl_convolution_Click or the first preview and the
    /// toggled ones would differ.
    /// </summary>
    private void mbl_convolution_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tab2 = (ImageTab)tab_control.SelectedTab;
            tab2.pc.Invalidate();
            var src = reform_24bppRgb(tab2.pc.Image);
            int[,] kernel = new int[3, 3]
            {
            { -2, -1, 0 },
            { -1, 1, 1 },
            { 0, 1, 2 }
            };
            TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new Convolution(kernel, 5));
            var bitmap = texturedFilter.Apply(reform_24bppRgb(src));
            // The filtered whole image is masked to the free-form shape with transparent fill
            // outside it before output_free combines it with src.
            var selectedAreaImage = free_selection.GetSelectedAreaImage(bitmap, System.Drawing.Color.Transparent, free_selection.points);
            var bitmap2 = output_free(src, selectedAreaImage);
            previewForm.picture1.Image = pic_size_small(bitmap2);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tab3 = (ImageTab)tab_control.SelectedTab;
            tab3.pc.Invalidate();
            // Checked: the unfiltered selection from free_selection.Image goes second and the
            // filtered whole image first, swapping which input carries the effect.
            var selectedAreaImage2 = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
            int[,] kernel2 = new int[3, 3]
            {
            { -2, -1, 0 },
            { -1, 1, 1 },
            { 0, 1, 2 }
            };
            TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new Convolution(kernel2, 5));
            var bitmap3 = texturedFilter2.Apply(reform_24bppRgb(tab3.pc.Image));
            var bitmap4 = output_free(bitmap3, selectedAreaImage2);
            previewForm.picture1.Image = pic_size_small(bitmap4);
        }

    }

    /// <summary>
    /// Recomputes the rectangular convolution preview; unchecked filters rect_checkchange's image,
    /// checked filters the rct_selection rectangle and reverses the argument order of output.
    /// </summary>
    private void mbl_convolution_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tab2 = (ImageTab)tab_control.SelectedTab;
            var bitmap = rect_checkchange();
            int[,] kernel = new int[3, 3]
            {
            { -2, -1, 0 },
            { -1, 1, 1 },
            { 0, 1, 2 }
            };
            TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new Convolution(kernel, 5));
            var bitmap2 = texturedFilter.Apply(bitmap);
            var bitmap3 = output(tab2.pc.Image, bitmap2);
            var image = reform_24bppRgb(bitmap3);
            previewForm.picture1.Image = pic_size_small(image);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tab3 = (ImageTab)tab_control.SelectedTab;
            var image2 = tab3.pc.Image;
            var image3 = rct_selection.selected_image();
            var src = reform_24bppRgb(image3);
            int[,] kernel2 = new int[3, 3]
            {
            { -2, -1, 0 },
            { -1, 1, 1 },
            { 0, 1, 2 }
            };
            TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new Convolution(kernel2, 5));
            var bitmap4 = texturedFilter2.Apply(src);
            var bitmap5 = output(bitmap4, tab3.pc.Image);
            var image4 = reform_24bppRgb(bitmap5);
            previewForm.picture1.Image = pic_size_small(image4);
        }
    }

    /// <summary>
    /// Commits the convolution result held in the preview's Tag to the selected tab and closes the
    /// preview.
    /// </summary>
    private void mbl_convolution_btn_Click(object who, EventArgs e)
    {
        var tab = (ImageTab)tab_control.SelectedTab;
        tab.pc.Image = (System.Drawing.Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    /// <summary>
    /// Starts the marble gamma correction effect; the flow matches mbl_convolution_Click with
    /// GammaCorrection(0.5) as the inner filter.
    /// </summary>
    private void mbl_gama_correction_Click(object who, EventArgs e)
    {
        try
        {
            if (Text == "Rectangular Selection")
            {
                var tab = (ImageTab)tab_control.SelectedTab;
                tab.pc.Invalidate();
                var image = tab.pc.Image;
                var image2 = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += mbl_gama_correction_rect_CheckedChanged;
                previewForm.button1.Click += mbl_gama_correction_btn_Click;
                var src = reform_24bppRgb(image2);
                // The same gamma value 0.5 appears in every gamma path, so the preview, the
                // toggled previews and Cursor mode produce matching tones only while all copies
                // stay equal.
                TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new GammaCorrection(0.5));
                var bitmap = texturedFilter.Apply(src);
                var bitmap2 = output(tab.pc.Image, bitmap);
                var image3 = reform_24bppRgb(bitmap2);
                previewForm.picture1.Image = pic_size_small(image3);
                previewForm.Show();
            }
            if (Text == "Free Form Selection")
            {
                var tab2 = (ImageTab)tab_control.SelectedTab;
                tab2.pc.Invalidate();
                _ = tab2.pc.Image;
                // This local shares the field's name and refers to the same object, so the calls
                // below act on the form's free_selection.
                var free_selection = this.free_selection;
                var image = free_selection.Image;
                System.Drawing.Color transparent = System.Drawing.Color.Transparent;
                var points = this.free_selection.points;
                free_selection.GetSelectedAreaImage(image, transparent, points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += mbl_gama_correction_free_CheckedChanged;
                previewForm.button1.Click += mbl_gama_correction_btn_Click;
                var src = reform_24bppRgb(tab2.pc.Image);
                TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new GammaCorrection(0.5));
                var src2 = texturedFilter.Apply(reform_24bppRgb(src));
                var free_selection2 = this.free_selection;
                // The filtered image is masked by the selection's points; the transparent fill
                // marks everything outside the shape.
                var source = free_selection2.GetSelectedAreaImage(src2, System.Drawing.Color.Transparent, this.free_selection.points);
                var bitmap3 = output_free(src, source);
                previewForm.picture1.Image = pic_size_small(bitmap3);
                previewForm.Show();
            }
            // Cursor mode applies the textured gamma filter to the whole image and writes it back
            // without a preview.
            if (Text == "Cursor")
            {
                var tab3 = (ImageTab)tab_control.SelectedTab;
                tab3.pc.Invalidate();
                var src3 = reform_24bppRgb(tab3.pc.Image);
                TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new GammaCorrection(0.5));
                tab3.pc.Image = texturedFilter2.Apply(src3);
            }
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Recomputes the free-form gamma preview on a checkbox change, swapping which output_free
    /// argument is the filtered image between the two states.
    /// </summary>
    private void mbl_gama_correction_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tab2 = (ImageTab)tab_control.SelectedTab;
            tab2.pc.Invalidate();
            var src = reform_24bppRgb(tab2.pc.Image);
            TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new GammaCorrection(0.5));
            var bitmap = texturedFilter.Apply(reform_24bppRgb(src));
            var selectedAreaImage = free_selection.GetSelectedAreaImage(bitmap, System.Drawing.Color.Transparent, free_selection.points);
            var bitmap2 = output_free(src, selectedAreaImage);
            previewForm.picture1.Image = pic_size_small(bitmap2);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tab3 = (ImageTab)tab_control.SelectedTab;
            tab3.pc.Invalidate();
            var selectedAreaImage2 = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
            TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new GammaCorrection(0.5));
            var bitmap3 = texturedFilter2.Apply(reform_24bppRgb(tab3.pc.Image));
            var bitmap4 = output_free(bitmap3, selectedAreaImage2);
            previewForm.picture1.Image = pic_size_small(bitmap4);
        }
    }
    /// <summary>
    /// Recomputes the rectangular gamma preview; unchecked filters rect_checkchange's image into
    /// output's second argument, checked filters rct_selection's rectangle into its first.
    /// </summary>
    private void mbl_gama_correction_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {

            var tab3 = (ImageTab)tab_control.SelectedTab;
            var bitmap = rect_checkchange();
            TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new GammaCorrection(0.5));
            var bitmap2 = texturedFilter.Apply(bitmap);
            var bitmap3 = output(tab3.pc.Image, bitmap2);
            var image = reform_24bppRgb(bitmap3);
            previewForm.picture1.Image = pic_size_small(image);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tab4 = (ImageTab)tab_control.SelectedTab;
            var image2 = tab4.pc.Image;
            var image3 = rct_selection.selected_image();
            var src = reform_24bppRgb(image3);
            TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new GammaCorrection(0.5));
            var bitmap4 = texturedFilter2.Apply(src);
            var bitmap5 = output(bitmap4, tab4.pc.Image);
            var image4 = reform_24bppRgb(bitmap5);
            previewForm.picture1.Image = pic_size_small(image4);
        }
    }

    /// <summary>
    /// Commits the gamma preview's Tag image to the selected tab and closes the preview.
    /// </summary>
    private void mbl_gama_correction_btn_Click(object who, EventArgs e)
    {
        var tab = (ImageTab)tab_control.SelectedTab;
        tab.pc.Image = (System.Drawing.Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
    /// <summary>
    /// Starts the marble invert effect with the same three-mode dispatch and catch as the other
    /// Click handlers.
    /// </summary>
    private void mbl_invert_Click(object who, EventArgs e)
    {
        try
        {
            if (Text == "Rectangular Selection")
            {
                var tab3 = (ImageTab)tab_control.SelectedTab;
                tab3.pc.Invalidate();
                var image = tab3.pc.Image;
                var image2 = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += mbl_invert_rect_CheckedChanged;
                previewForm.button1.Click += mbl_invert_btn_Click;
                var src = reform_24bppRgb(image2);
                // Invert maps each channel value v to 255 − v, so 40 becomes 215; the marble
                // texture then blends that with the original per pixel.
                TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new Invert());
                var bitmap = texturedFilter.Apply(src);
                var bitmap2 = output(tab3.pc.Image, bitmap);
                var image3 = reform_24bppRgb(bitmap2);
                previewForm.picture1.Image = pic_size_small(image3);
                previewForm.Show();
            }
            if (Text == "Free Form Selection")
            {
                var tab2 = (ImageTab)tab_control.SelectedTab;
                tab2.pc.Invalidate();
                var image = tab2.pc.Image;
                free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += mbl_invert_free_CheckedChanged;
                previewForm.button1.Click += mbl_invert_btn_Click;
                var src = reform_24bppRgb(tab2.pc.Image);
                TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new Invert());
                var bitmap3 = texturedFilter.Apply(reform_24bppRgb(src));
                var selectedAreaImage = free_selection.GetSelectedAreaImage(bitmap3, System.Drawing.Color.Transparent, free_selection.points);
                var bitmap4 = output_free(src, selectedAreaImage);
                previewForm.picture1.Image = pic_size_small(bitmap4);
                previewForm.Show();
            }
            // Cursor mode inverts through the texture across the whole image and replaces the tab
            // image directly.
            if (Text == "Cursor")
            {
                var tab4 = (ImageTab)tab_control.SelectedTab;
                tab4.pc.Invalidate();
                var src2 = reform_24bppRgb(tab4.pc.Image);
                TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new Invert());
                tab4.pc.Image = texturedFilter2.Apply(src2);
            }
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }
    /// <summary>
    /// Recomputes the free-form invert preview; both states build the filter anew and differ only
    /// in which output_free argument is filtered.
    /// </summary>
    private void mbl_invert_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tab2 = (ImageTab)tab_control.SelectedTab;
            tab2.pc.Invalidate();
            var src = reform_24bppRgb(tab2.pc.Image);
            TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new Invert());
            var bitmap = texturedFilter.Apply(reform_24bppRgb(src));
            var selectedAreaImage = free_selection.GetSelectedAreaImage(bitmap, System.Drawing.Color.Transparent, free_selection.points);
            var bitmap2 = output_free(src, selectedAreaImage);
            previewForm.picture1.Image = pic_size_small(bitmap2);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tab3 = (ImageTab)tab_control.SelectedTab;
            tab3.pc.Invalidate();
            var selectedAreaImage2 = free_selection.GetSelectedAreaImage(free_selection.Image, System.Drawing.Color.Transparent, free_selection.points);
            TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new Invert());
            var bitmap3 = texturedFilter2.Apply(reform_24bppRgb(tab3.pc.Image));
            var bitmap4 = output_free(bitmap3, selectedAreaImage2);
            previewForm.picture1.Image = pic_size_small(bitmap4);
        }
    }
    /// <summary>
    /// Recomputes the rectangular invert preview, reversing output's argument order between
    /// unchecked and checked as the other rect handlers do.
    /// </summary>
    private void mbl_invert_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tab2 = (ImageTab)tab_control.SelectedTab;
            var bitmap = rect_checkchange();
            TexturedFilter texturedFilter = new TexturedFilter(new MarbleTexture(), new Invert());
            var bitmap2 = texturedFilter.Apply(bitmap);
            var bitmap3 = output(tab2.pc.Image, bitmap2);
            var image = reform_24bppRgb(bitmap3);
            previewForm.picture1.Image = pic_size_small(image);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tab3 = (ImageTab)tab_control.SelectedTab;
            var image2 = tab3.pc.Image;
            var image3 = rct_selection.selected_image();
            var src = reform_24bppRgb(image3);
            TexturedFilter texturedFilter2 = new TexturedFilter(new MarbleTexture(), new Invert());
            var bitmap4 = texturedFilter2.Apply(src);
            var bitmap5 = output(bitmap4, tab3.pc.Image);
            var image4 = reform_24bppRgb(bitmap5);
            previewForm.picture1.Image = pic_size_small(image4);
        }
    }

    /// <summary>
    /// Commits the invert preview's Tag image to the selected tab and closes the preview.
    /// </summary>
    private void mbl_invert_btn_Click(object who, EventArgs e)
    {
        var tab = (ImageTab)tab_control.SelectedTab;
        tab.pc.Image = (System.Drawing.Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
}
