/*
 * Applies wood-textured grayscale, brightness, contrast and sharpen effects to the image in the
 * selected tab, and handles the checkbox and apply button of a textile-textured salt-and-pepper
 * preview. Every effect uses AForge's TexturedFilter, which filters the image and then mixes the
 * filtered and unfiltered pixels according to a generated texture. Each effect's menu handler
 * tries the rectangle selection first, then the freehand selection, and as a last resort filters
 * the whole image in place. The first two paths open a modal preview dialog stored in the shared
 * previewDialog field. The dialog's checkbox handler rebuilds the preview with the two images
 * passed to the compositing helper in the opposite order. Its button handler copies the full-size
 * result from the preview image's Tag back into the tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MSHTML; 

using AForge;
using AForge.Imaging;
using AForge.Imaging.Textures; 
using AForge.Imaging.Filters;
using AForge.Imaging.ColorReduction;
using AForge.Imaging.Formats;

partial class simple_edit : Form
{

	/// <summary>
	/// Rebuilds the salt-and-pepper preview on previewForm, not previewDialog, each time its
	/// checkbox changes. The two states differ in where the filtered pixels come from and in which
	/// image goes first to output, so toggling switches the preview between the two compositions.
	/// </summary>
	private void ttl_salt_pepper_noise_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            // Unchecked state: the pixels to filter come from rect_checkchange, and the unfiltered
            // tab image is passed to output as the first argument.
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Bitmap image1 = rect_checkchange();
            // A textile texture weights the noise, so specks appear where the texture is strong
            // and the source shows through where it is weak.
            var filter1 = new TexturedFilter(new TextileTexture(), new SaltAndPepperNoise());
            Bitmap image2 = filter1.Apply(image1);
            Bitmap image3 = output(tb.pc.Image, image2);
            // The composite is converted to 24bpp RGB again before it is shrunk, so the preview
            // has the same pixel format as the images the filters work on.
            Image image4 = reform_24bppRgb(image3);
            previewForm.picture1.Image = pic_size_small(image4);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            // Checked state: the rectangle selection itself is filtered, and the filtered bitmap
            // becomes output's first argument, the reverse of the unchecked order.
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Image image5 = tb.pc.Image;
            Image image6 = rct_selection.selected_image();
            Image image7 = image6;
            // AForge filters accept only certain pixel formats, so the selection is converted to
            // 24bpp RGB before filtering, whatever format it came in.
            Bitmap image8 = reform_24bppRgb(image7); 
            var filter1 = new TexturedFilter(new TextileTexture(), new SaltAndPepperNoise());
            Bitmap image9 = filter1.Apply(image8);
            Bitmap image10 = output(image9, tb.pc.Image);
            Image image11 = reform_24bppRgb(image10);
            previewForm.picture1.Image = pic_size_small(image11);
        }
    }
    /// <summary>
    /// Commits the salt-and-pepper preview. It does not run the filter again, so the tab receives
    /// exactly the textured result the user saw.
    /// </summary>
    private void ttl_salt_pepper_noise_btn_Click(object who, EventArgs e)
    {
        ImageTab tb = (ImageTab)tab_control.SelectedTab; 
        // Casts the preview image's Tag to Image. This is the only source of the full-size result
        // here, so the handler depends on Tag holding an Image when the button is pressed.
        tb.pc.Image = (Image)previewForm.picture1.Image.Tag; 
        // Closes the form that hosts the button, then whatever form previewForm belongs to.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Wood-textured grayscale entry point, run as a cascade. Any exception in the rectangle path
    /// falls through to the freehand path. Any exception there falls through to an in-place filter
    /// of the whole tab image, with no preview.
    /// </summary>
    private void wd_gray_scale_Click(object who, EventArgs e)
    {
        try
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab; 
            tb.pc.Invalidate(); 
            Image image1 = tb.pc.Image;
            Image image2 = rct_selection.selected_image();
            // With the || chain, any non-null selection opens the dialog whatever its size. When
            // selected_image returns null, the next operand reads image2.Width, which throws a
            // NullReferenceException, and the catch moves on to the freehand path.
            if (image2 != null || image2.Width > 0 || image2.Height > 0)
            {
                // A new dialog is made on every call, so the handlers attached below are never
                // attached twice. Because previewDialog is a field, the checkbox and button
                // handlers always act on the most recently opened dialog.
                previewDialog = new SelectionOptionsForm();
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += new EventHandler(wd_gray_scale_rect_CheckedChanged);
                previewDialog.button.Click += new EventHandler(wd_gray_scale_btn_Click);
                Image image3 = image2;
                Bitmap image4 = reform_24bppRgb(image3);
                // The grayscale weights for red, green and blue are 0.2/1.2≈0.167, 0.4/1.2≈0.333
                // and 0.6/1.2=0.5. They sum to 1.0, so white (255,255,255) stays 255, and blue
                // counts three times as much as red.
                var filter = new TexturedFilter(new WoodTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
                Bitmap image5 = filter.Apply(image4);
                // The tab image is passed first, the same order as the unchecked branch of
                // wd_gray_scale_rect_CheckedChanged. The opening preview therefore matches the
                // checkbox's unchecked state.
                Bitmap image6 = output(tb.pc.Image, image5);
                Image image7 = reform_24bppRgb(image6);
                previewDialog.picture.Image = pic_size_small(image7);
                // Blocks until the dialog closes. While it is open, the checkbox can rebuild the
                // preview and the button can commit it.
                previewDialog.ShowDialog();
            }

        }
        catch (Exception ex)
        {
            try
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.pc.Invalidate();
                Image image1 = tb.pc.Image;
                // Cuts the freehand area out of the current image and leaves everything outside
                // the point list transparent. A null result with zero-width bounds skips the
                // dialog without error.
                Image image2 = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
                if (image2 != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new EventHandler(wd_gray_scale_free_CheckedChanged);
                    previewDialog.button.Click += new EventHandler(wd_gray_scale_btn_Click);
                    // Filters the whole image first and then cuts the freehand area from the
                    // filtered copy, so the texture stays aligned with full-image coordinates
                    // rather than the selection's bounds.
                    Bitmap image3 = reform_24bppRgb(tb.pc.Image);
                    var filter = new TexturedFilter(new WoodTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
                    Bitmap image4 = filter.Apply(reform_24bppRgb(image3));
                    Bitmap image5 = free_selection.GetSelectedAreaImage(image4, Color.Transparent, free_selection.points);
                    // output_free gets the unfiltered full image first and the filtered cutout
                    // second.
                    Bitmap image6 = output_free(image3, image5);
                    previewDialog.picture.Image = pic_size_small(image6);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception ex1)
            {
                // Last resort: the filter is applied to the whole image and written straight into
                // the tab, with no preview and no undo step here. An exception at this level
                // leaves the handler uncaught.
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.pc.Invalidate();
                Bitmap image1 = reform_24bppRgb(tb.pc.Image);
                var filter = new TexturedFilter(new WoodTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
                tb.pc.Image = filter.Apply(image1);
            }
        }
    }

    /// <summary>
    /// Rebuilds the freehand preview when the checkbox changes. Both states filter the whole image,
    /// but they swap which image is the base and which is the cutout given to output_free.
    /// </summary>
    private void wd_gray_scale_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked) {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.pc.Invalidate();
            // Unchecked state: the same steps as the freehand path in wd_gray_scale_Click, an
            // unfiltered base with a filtered cutout on top.
            Bitmap image1 = reform_24bppRgb(tb.pc.Image);
            var filter = new TexturedFilter(new WoodTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap image2 = filter.Apply(reform_24bppRgb(image1));
            Bitmap image3 = free_selection.GetSelectedAreaImage(image2, Color.Transparent, free_selection.points);
            Bitmap image4 = output_free(image1, image3);
            previewDialog.picture.Image = pic_size_small(image4);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked) {
        ImageTab tb = (ImageTab)tab_control.SelectedTab;
        tb.pc.Invalidate();
        // Checked state: the cutout comes unfiltered from free_selection.Image rather than from
        // the tab image, and the filtered full image becomes the base.
        Bitmap image1 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
        var filter = new TexturedFilter(new WoodTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
        Bitmap image2 = filter.Apply(reform_24bppRgb(tb.pc.Image));
        Bitmap image3 = output_free(image2, image1);
        previewDialog.picture.Image = pic_size_small(image3);
        } 
    }

    /// <summary>
    /// Rectangle-selection counterpart for wood grayscale. It follows the same steps as the
    /// salt-and-pepper checkbox handler, using previewDialog and the grayscale filter instead.
    /// </summary>
    private void wd_gray_scale_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            // Unchecked: filters the bitmap from rect_checkchange and passes the tab image first
            // to output.
            Bitmap image1 = rect_checkchange();
            var filter = new TexturedFilter(new WoodTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap image2 = filter.Apply(image1);
            Bitmap image3 = output(tb.pc.Image, image2);
            Image image4 = reform_24bppRgb(image3);
            previewDialog.picture.Image = pic_size_small(image4);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Image image5 = tb.pc.Image;
            // Checked: filters the selection itself and passes the filtered bitmap first,
            // reversing the argument order.
            Image image6 = rct_selection.selected_image();
            Image image7 = image6;
            Bitmap image8 = reform_24bppRgb(image7);
            var filter = new TexturedFilter(new WoodTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap image9 = filter.Apply(image8);
            Bitmap image10 = output(image9, tb.pc.Image);
            Image image11 = reform_24bppRgb(image10);
            previewDialog.picture.Image = pic_size_small(image11);
        }
    }

    /// <summary>
    /// Commits the previewed result from the Tag and closes only the form that hosts the dialog's
    /// button.
    /// </summary>
    private void wd_gray_scale_btn_Click(object who, EventArgs e)
    {
        ImageTab tb = (ImageTab)tab_control.SelectedTab;
        tb.pc.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }

    /// <summary>
    /// Same three-stage cascade as wd_gray_scale_Click, with the grayscale filter replaced by a
    /// wood-textured brightness correction.
    /// </summary>
    private void wd_brightness_Click(object who, EventArgs e)
    {
        try
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.pc.Invalidate();
            Image image1 = tb.pc.Image;
            Image image2 = rct_selection.selected_image();
            // As in the grayscale handler, a null selection throws on the Width read and sends
            // control to the freehand path.
            if (image2 != null || image2.Width > 0 || image2.Height > 0)
            {
                previewDialog = new SelectionOptionsForm();
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += new EventHandler(wd_brightness_rect_CheckedChanged);
                previewDialog.button.Click += new EventHandler(wd_brightness_btn_Click);
                Image image3 = image2;
                Bitmap image4 = reform_24bppRgb(image3);
                // Under TexturedFilter the brightness change is strongest where the wood texture
                // is strong and fades where it is weak, producing grain-shaped light bands.
                var filter = new TexturedFilter(new WoodTexture(), new BrightnessCorrection(0.5));
                Bitmap image5 = filter.Apply(image4);
                Bitmap image6 = output(tb.pc.Image, image5);
                Image image7 = reform_24bppRgb(image6);
                previewDialog.picture.Image = pic_size_small(image7);
                previewDialog.ShowDialog();
            }

        }
        catch (Exception ex)
        {
            try
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.pc.Invalidate();
                Image image1 = tb.pc.Image;
                // The freehand area comes from the current tab image, and the cutout is
                // transparent outside free_selection.points.
                Image image2 = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
                if (image2 != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new EventHandler(wd_brightness_free_CheckedChanged);
                    previewDialog.button.Click += new EventHandler(wd_brightness_btn_Click);
                    Bitmap image3 = reform_24bppRgb(tb.pc.Image);
                    var filter = new TexturedFilter(new WoodTexture(), new BrightnessCorrection(0.5));
                    // The whole image is filtered before cutting, keeping the wood grain aligned
                    // with the full picture.
                    Bitmap image4 = filter.Apply(reform_24bppRgb(image3));
                    Bitmap image5 = free_selection.GetSelectedAreaImage(image4, Color.Transparent, free_selection.points);
                    Bitmap image6 = output_free(image3, image5);
                    previewDialog.picture.Image = pic_size_small(image6);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception ex1)
            {
                // Whole-image fallback, written in place without a dialog.
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.pc.Invalidate();
                Bitmap image1 = reform_24bppRgb(tb.pc.Image);
                var filter = new TexturedFilter(new WoodTexture(), new BrightnessCorrection(0.5));
                tb.pc.Image = filter.Apply(image1);
            }
        }
    }

    /// <summary>
    /// Freehand checkbox handler for brightness. Unchecked puts a brightened cutout over the
    /// original image. Checked puts an unfiltered cutout from free_selection.Image over the
    /// brightened image.
    /// </summary>
    private void wd_brightness_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.pc.Invalidate();
            Bitmap image1 = reform_24bppRgb(tb.pc.Image);
            var filter = new TexturedFilter(new WoodTexture(), new BrightnessCorrection(0.5));
            Bitmap image2 = filter.Apply(reform_24bppRgb(image1));
            Bitmap image3 = free_selection.GetSelectedAreaImage(image2, Color.Transparent, free_selection.points);
            Bitmap image4 = output_free(image1, image3);
            previewDialog.picture.Image = pic_size_small(image4);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.pc.Invalidate();
            Bitmap image1 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            var filter = new TexturedFilter(new WoodTexture(), new BrightnessCorrection(0.5));
            Bitmap image2 = filter.Apply(reform_24bppRgb(tb.pc.Image));
            Bitmap image3 = output_free(image2, image1);
            previewDialog.picture.Image = pic_size_small(image3);
        }
    }

    /// <summary>
    /// Rectangle checkbox handler for brightness, with the same unchecked and checked argument
    /// orders for output as the grayscale version.
    /// </summary>
    private void wd_brightness_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Bitmap image1 = rect_checkchange();
            var filter = new TexturedFilter(new WoodTexture(), new BrightnessCorrection(0.5));
            Bitmap image2 = filter.Apply(image1);
            Bitmap image3 = output(tb.pc.Image, image2);
            Image image4 = reform_24bppRgb(image3);
            previewDialog.picture.Image = pic_size_small(image4);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Image image5 = tb.pc.Image;
            Image image6 = rct_selection.selected_image();
            Image image7 = image6;
            Bitmap image8 = reform_24bppRgb(image7);
            var filter = new TexturedFilter(new WoodTexture(), new BrightnessCorrection(0.5));
            Bitmap image9 = filter.Apply(image8);
            Bitmap image10 = output(image9, tb.pc.Image);
            Image image11 = reform_24bppRgb(image10);
            previewDialog.picture.Image = pic_size_small(image11);
        }
    }

    /// <summary>
    /// Applies the brightness preview's full-size Tag image to the tab and closes the dialog's
    /// form.
    /// </summary>
    private void wd_brightness_btn_Click(object who, EventArgs e)
    {
        ImageTab tb = (ImageTab)tab_control.SelectedTab;
        tb.pc.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }

    /// <summary>
    /// Contrast cascade, identical to the brightness cascade except for the filter passed to
    /// TexturedFilter.
    /// </summary>
    private void wd_contrast_Click(object who, EventArgs e)
    {
        try
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.pc.Invalidate();
            Image image1 = tb.pc.Image;
            Image image2 = rct_selection.selected_image();
            if (image2 != null || image2.Width > 0 || image2.Height > 0)
            {
                previewDialog = new SelectionOptionsForm();
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += new EventHandler(wd_contrast_rect_CheckedChanged);
                previewDialog.button.Click += new EventHandler(wd_contrast_btn_Click);
                Image image3 = image2;
                Bitmap image4 = reform_24bppRgb(image3);
                // Contrast correction weighted by the wood texture, so contrast changes only as
                // strongly as the texture allows at each pixel.
                var filter = new TexturedFilter(new WoodTexture(), new ContrastCorrection(0.5));
                Bitmap image5 = filter.Apply(image4);
                Bitmap image6 = output(tb.pc.Image, image5);
                Image image7 = reform_24bppRgb(image6);
                previewDialog.picture.Image = pic_size_small(image7);
                previewDialog.ShowDialog();
            }

        }
        catch (Exception ex)
        {
            try
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.pc.Invalidate();
                Image image1 = tb.pc.Image;
                // Freehand fallback, reached after any exception in the rectangle path, including
                // the null-selection case.
                Image image2 = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
                if (image2 != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new EventHandler(wd_contrast_free_CheckedChanged);
                    previewDialog.button.Click += new EventHandler(wd_contrast_btn_Click);
                    Bitmap image3 = reform_24bppRgb(tb.pc.Image);
                    var filter = new TexturedFilter(new WoodTexture(), new ContrastCorrection(0.5));
                    // Filters the full 24bpp image, then takes the freehand cutout from that
                    // filtered copy for the preview.
                    Bitmap image4 = filter.Apply(reform_24bppRgb(image3));
                    Bitmap image5 = free_selection.GetSelectedAreaImage(image4, Color.Transparent, free_selection.points);
                    Bitmap image6 = output_free(image3, image5);
                    previewDialog.picture.Image = pic_size_small(image6);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception ex1)
            {
                // Direct whole-image contrast change, used when both selection paths have thrown.
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.pc.Invalidate();
                Bitmap image1 = reform_24bppRgb(tb.pc.Image);
                var filter = new TexturedFilter(new WoodTexture(), new ContrastCorrection(0.5));
                tb.pc.Image = filter.Apply(image1);
            }
        }
    }

    /// <summary>
    /// Freehand checkbox handler for contrast. It swaps the base and the cutout between the checked
    /// and unchecked states, as the brightness version does.
    /// </summary>
    private void wd_contrast_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.pc.Invalidate();
            Bitmap image1 = reform_24bppRgb(tb.pc.Image);
            var filter = new TexturedFilter(new WoodTexture(), new ContrastCorrection(0.5));
            Bitmap image2 = filter.Apply(reform_24bppRgb(image1));
            Bitmap image3 = free_selection.GetSelectedAreaImage(image2, Color.Transparent, free_selection.points);
            Bitmap image4 = output_free(image1, image3);
            previewDialog.picture.Image = pic_size_small(image4);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.pc.Invalidate();
            Bitmap image1 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            var filter = new TexturedFilter(new WoodTexture(), new ContrastCorrection(0.5));
            Bitmap image2 = filter.Apply(reform_24bppRgb(tb.pc.Image));
            Bitmap image3 = output_free(image2, image1);
            previewDialog.picture.Image = pic_size_small(image3);
        }
    }

    /// <summary>
    /// Rectangle checkbox handler for contrast. It follows the same two argument orders for output
    /// as the other rectangle handlers.
    /// </summary>
    private void wd_contrast_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Bitmap image1 = rect_checkchange();
            var filter = new TexturedFilter(new WoodTexture(), new ContrastCorrection(0.5));
            Bitmap image2 = filter.Apply(image1);
            Bitmap image3 = output(tb.pc.Image, image2);
            Image image4 = reform_24bppRgb(image3);
            previewDialog.picture.Image = pic_size_small(image4);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            Image image5 = tb.pc.Image;
            Image image6 = rct_selection.selected_image();
            Image image7 = image6;
            Bitmap image8 = reform_24bppRgb(image7);
            var filter = new TexturedFilter(new WoodTexture(), new ContrastCorrection(0.5));
            Bitmap image9 = filter.Apply(image8);
            Bitmap image10 = output(image9, tb.pc.Image);
            Image image11 = reform_24bppRgb(image10);
            previewDialog.picture.Image = pic_size_small(image11);
        }
    }

    /// <summary>
    /// Commits the contrast preview from the Tag and closes the dialog's form.
    /// </summary>
    private void wd_contrast_btn_Click(object who, EventArgs e)
    {
        ImageTab tb = (ImageTab)tab_control.SelectedTab;
        tb.pc.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }

    /// <summary>
    /// Sharpen cascade. It attaches wd_sharpen_rect_CheckedChanged and wd_sharpen_btn_Click to the
    /// dialog and otherwise follows the other effects step for step.
    /// </summary>
    private void wd_sharpen_Click(object who, EventArgs e)
    {
        try
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.pc.Invalidate();
            Image image1 = tb.pc.Image;
            Image image2 = rct_selection.selected_image();
            if (image2 != null || image2.Width > 0 || image2.Height > 0)
            {
                previewDialog = new SelectionOptionsForm();
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += new EventHandler(wd_sharpen_rect_CheckedChanged);
                previewDialog.button.Click += new EventHandler(wd_sharpen_btn_Click);
                Image image3 = image2;
                Bitmap image4 = reform_24bppRgb(image3);
                // Sharpen is a fixed convolution, so the texture decides how much of the sharpened
                // result replaces each original pixel.
                var filter = new TexturedFilter(new WoodTexture(), new Sharpen());
                Bitmap image5 = filter.Apply(image4);
                Bitmap image6 = output(tb.pc.Image, image5);
                Image image7 = reform_24bppRgb(image6);
                previewDialog.picture.Image = pic_size_small(image7);
                previewDialog.ShowDialog();
            }

        }
        catch (Exception ex)
        {
            try
            {
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.pc.Invalidate();
                Image image1 = tb.pc.Image;
                // Transparent-edged freehand cutout of the current image. The dialog opens if the
                // cutout exists or the point list has nonzero width.
                Image image2 = free_selection.GetSelectedAreaImage(image1, Color.Transparent, free_selection.points);
                if (image2 != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new EventHandler(wd_sharpen_free_CheckedChanged);
                    previewDialog.button.Click += new EventHandler(wd_sharpen_btn_Click);
                    Bitmap image3 = reform_24bppRgb(tb.pc.Image);
                    var filter = new TexturedFilter(new WoodTexture(), new Sharpen());
                    // The whole image is sharpened before the cutout, so pixels at the selection's
                    // edge see their real neighbours rather than transparency.
                    Bitmap image4 = filter.Apply(reform_24bppRgb(image3));
                    Bitmap image5 = free_selection.GetSelectedAreaImage(image4, Color.Transparent, free_selection.points);
                    Bitmap image6 = output_free(image3, image5);
                    previewDialog.picture.Image = pic_size_small(image6);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception ex1)
            {
                // Whole-image sharpen fallback with no preview, assigned directly to the tab.
                ImageTab tb = (ImageTab)tab_control.SelectedTab;
                tb.pc.Invalidate();
                Bitmap image1 = reform_24bppRgb(tb.pc.Image);
                var filter = new TexturedFilter(new WoodTexture(), new Sharpen());
                tb.pc.Image = filter.Apply(image1);
            }
        }
    }

    /// <summary>
    /// Freehand checkbox handler for sharpen. Unchecked shows a sharpened cutout over the original
    /// image. Checked shows an unsharpened cutout from free_selection.Image over the sharpened
    /// image.
    /// </summary>
    private void wd_sharpen_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.pc.Invalidate();
            Bitmap image1 = reform_24bppRgb(tb.pc.Image);
            var filter = new TexturedFilter(new WoodTexture(), new Sharpen());
            Bitmap image2 = filter.Apply(reform_24bppRgb(image1));
            Bitmap image3 = free_selection.GetSelectedAreaImage(image2, Color.Transparent, free_selection.points);
            Bitmap image4 = output_free(image1, image3);
            previewDialog.picture.Image = pic_size_small(image4);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            ImageTab tb = (ImageTab)tab_control.SelectedTab;
            tb.pc.Invalidate();
            // Source for the unfiltered cutout is free_selection.Image, not the tab's picture box,
            // so the two must stay in step for the preview to line up.
            Bitmap image1 = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            var filter = new TexturedFilter(new WoodTexture(), new Sharpen());
            Bitmap image2 = filter.Apply(reform_24bppRgb(tb.pc.Image));
            Bitmap image3 = output_free(image2, image1);
            previewDialog.picture.Image = pic_size_small(image3);
        }
    }
}
