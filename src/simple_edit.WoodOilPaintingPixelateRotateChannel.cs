/*
 * Four wood-textured effects (oil painting, pixelate, channel rotation and Gaussian blur) share
 * one flow. Each Click handler tries a rectangular selection, falls back to a freehand one when
 * that throws, and as a last resort filters the whole tab image with no preview. Each preview path
 * puts a new SelectionOptionsForm in the shared previewDialog field and wires its checkbox and
 * button to that effect's handlers before showing it modally. The CheckedChanged handlers rebuild
 * the scaled preview from the selected tab. The btn_Click handlers copy the preview picture's Tag
 * into the tab and close the dialog.
 */
using AForge.Imaging.Filters;
using System;
using System.Drawing;
using System.Windows.Forms;

partial class simple_edit : Form
{
    /// <summary>
    /// The try blocks form a fallback chain. Any exception in the rectangle path, including one
    /// from filtering or merging, moves control to the freehand path. Any exception there applies
    /// the filter to the whole image directly.
    /// </summary>
    private void wd_oil_painting_Click(object who, EventArgs e)
    {
        try
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            var img = tab.Picture.Image;
            var rect_img = rct_selection.selected_image();
            // The test passes whenever rect_img is non-null. When it is null, reading Width
            // throws, and that exception is what routes control to the freehand branch.
            if (rect_img != null || rect_img.Width > 0 || rect_img.Height > 0)
            {
                // Each call replaces the dialog held in previewDialog, and the CheckedChanged
                // handlers read that field, so they act on the dialog opened here.
                previewDialog = new SelectionOptionsForm();
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += wd_oil_painting_rect_CheckedChanged;
                previewDialog.button.Click += wd_oil_painting_btn_Click;
                Image img2 = rect_img;
                Image input_img = img2;
                Bitmap image_0 = reform_24bppRgb(input_img);
                // The parameterless OilPainting uses the library's default brush size.
                // TexturedFilter generates a wood texture at the image's size and uses it to mix
                // this output with the unfiltered source.
                OilPainting filter = new OilPainting();
                var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                Bitmap apply_img = filter1.Apply(image_0);
                // The first preview matches the checkbox's unchecked branch: the tab's image goes
                // first and the filtered rectangle second.
                Bitmap pc_filled_img = output(tab.Picture.Image, apply_img);
                Image img3 = reform_24bppRgb(pc_filled_img);
                previewDialog.picture.Image = pic_size_small(img3);
                // ShowDialog blocks until the form closes, so this handler returns only after the
                // user applies or dismisses the preview.
                previewDialog.ShowDialog();
            }
        }
        catch (Exception)
        {
            try
            {
                var tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                var img = tab.Picture.Image;
                Bitmap editing_rect_img = free_selection.GetSelectedAreaImage(img, Color.Transparent, free_selection.points);
                // The preview opens when the cut is non-null or when the points span a nonzero
                // width. An exception from either call drops to the whole-image fallback below.
                if (editing_rect_img != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += wd_oil_painting_free_CheckedChanged;
                    previewDialog.button.Click += wd_oil_painting_btn_Click;
                    Bitmap reform_img_1 = reform_24bppRgb(tab.Picture.Image);
                    OilPainting filter = new OilPainting();
                    var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                    // The whole image is filtered before the freehand cut, so the cut keeps the
                    // full-image coordinates that free_selection.points use. output_free then
                    // places it over the unfiltered reform_img_1.
                    Bitmap reform_img_2 = filter1.Apply(reform_24bppRgb(reform_img_1));
                    Bitmap apply_img = free_selection.GetSelectedAreaImage(reform_img_2, Color.Transparent, free_selection.points);
                    Bitmap pc_filled_img = output_free(reform_img_1, apply_img);
                    previewDialog.picture.Image = pic_size_small(pc_filled_img);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception)
            {
                // This is the last fallback, used when no selection worked. The filtered result
                // replaces the tab's image at once, and an exception thrown here propagates out of
                // the handler.
                var tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Bitmap get_pc_img = reform_24bppRgb(tab.Picture.Image);
                OilPainting filter = new OilPainting();
                var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                Bitmap input_img = get_pc_img;
                tab.Picture.Image = filter1.Apply(input_img);
            }
        }
    }
    /// <summary>
    /// Has the same two branches as the mirror effect's freehand handler, with OilPainting as the
    /// inner filter. Each toggle rebuilds the filter and reruns it on the full image.
    /// </summary>
    private void wd_oil_painting_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap get_pc_img = reform_24bppRgb(tab.Picture.Image);
            OilPainting filter = new OilPainting();
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap reform_img = filter1.Apply(reform_24bppRgb(get_pc_img));
            Bitmap selected_img = free_selection.GetSelectedAreaImage(reform_img, Color.Transparent, free_selection.points);
            Bitmap filled_img = output_free(get_pc_img, selected_img);
            previewDialog.picture.Image = pic_size_small(filled_img);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            // The region is cut from the unfiltered free_selection.Image and passed second, with
            // the filtered full image as the base. This is the reverse of the unchecked branch.
            Bitmap editing_rect_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            OilPainting filter = new OilPainting();
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter1.Apply(reform_24bppRgb(tab.Picture.Image));
            Bitmap pc_filled_img = output_free(apply_img, editing_rect_img);
            previewDialog.picture.Image = pic_size_small(pc_filled_img);
        }
    }
    /// <summary>
    /// In the rectangle counterpart, the unchecked branch filters the pixels from rect_checkchange
    /// and the checked one filters those from rct_selection.selected_image. The two branches call
    /// output with swapped argument order.
    /// </summary>
    private void wd_oil_painting_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            Bitmap selected_img = rect_checkchange();
            OilPainting filter = new OilPainting();
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter1.Apply(selected_img);
            Bitmap bitmap1 = output(tab.Picture.Image, apply_img);
            Image img = bitmap1;
            Bitmap bitmap2 = reform_24bppRgb(img);
            previewDialog.picture.Image = pic_size_small(bitmap2);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            var img = tab.Picture.Image;
            Image rect_img = rct_selection.selected_image();
            Image img3 = rect_img;
            Bitmap image_0 = reform_24bppRgb(img3);
            OilPainting filter = new OilPainting();
            var filter2 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter2.Apply(image_0);
            Bitmap pc_filled_img = output(apply_img, tab.Picture.Image);
            Image img4 = reform_24bppRgb(pc_filled_img);
            previewDialog.picture.Image = pic_size_small(img4);
        }
    }
    /// <summary>
    /// Commits whatever image the preview picture's Tag holds, not the scaled preview. It then
    /// closes the dialog's own form, which ends the ShowDialog call in wd_oil_painting_Click.
    /// </summary>
    private void wd_oil_painting_btn_Click(object who, EventArgs e)
    {
        var tab = (ImageTabPage)tab_control.SelectedTab;
        tab.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }
    /// <summary>
    /// Uses the same three-stage fallback as wd_oil_painting_Click, with Pixellate in place of
    /// OilPainting.
    /// </summary>
    private void wd_pixelate_Click(object who, EventArgs e)
    {
        try
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            var img = tab.Picture.Image;
            var rect_img = rct_selection.selected_image();
            if (rect_img != null || rect_img.Width > 0 || rect_img.Height > 0)
            {
                previewDialog = new SelectionOptionsForm();
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += wd_pixelate_rect_CheckedChanged;
                previewDialog.button.Click += wd_pixelate_btn_Click;
                Image img2 = rect_img;
                Image input_img = img2;
                Bitmap image_0 = reform_24bppRgb(input_img);
                // The parameterless Pixellate uses the library's default block size. The wood
                // texture then weights how much of the blocky result shows at each pixel.
                Pixellate filter = new Pixellate();
                var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                Bitmap apply_img = filter1.Apply(image_0);
                Bitmap pc_filled_img = output(tab.Picture.Image, apply_img);
                Image img3 = reform_24bppRgb(pc_filled_img);
                previewDialog.picture.Image = pic_size_small(img3);
                previewDialog.ShowDialog();
            }
        }
        catch (Exception)
        {
            try
            {
                var tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                var img = tab.Picture.Image;
                Bitmap editing_rect_img = free_selection.GetSelectedAreaImage(img, Color.Transparent, free_selection.points);
                // As in the oil painting path, a null cut still opens the preview if the point
                // list's bounds have a nonzero width.
                if (editing_rect_img != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += wd_pixelate_free_CheckedChanged;
                    previewDialog.button.Click += wd_pixelate_btn_Click;
                    Bitmap reform_img_1 = reform_24bppRgb(tab.Picture.Image);
                    Pixellate filter = new Pixellate();
                    var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                    Bitmap reform_img_2 = filter1.Apply(reform_24bppRgb(reform_img_1));
                    Bitmap apply_img = free_selection.GetSelectedAreaImage(reform_img_2, Color.Transparent, free_selection.points);
                    Bitmap pc_filled_img = output_free(reform_img_1, apply_img);
                    previewDialog.picture.Image = pic_size_small(pc_filled_img);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception)
            {
                var tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Bitmap get_pc_img = reform_24bppRgb(tab.Picture.Image);
                Pixellate filter = new Pixellate();
                var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                Bitmap input_img = get_pc_img;
                // With no usable selection, the pixelated, textured image replaces the tab's image
                // immediately, without a preview.
                tab.Picture.Image = filter1.Apply(input_img);
            }
        }
    }
    /// <summary>
    /// Each toggle reads tab.Picture.Image afresh, so the preview follows the tab's current image
    /// rather than the one shown when the dialog opened.
    /// </summary>
    private void wd_pixelate_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap get_pc_img = reform_24bppRgb(tab.Picture.Image);
            Pixellate filter = new Pixellate();
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap reform_img = filter1.Apply(reform_24bppRgb(get_pc_img));
            Bitmap selected_img = free_selection.GetSelectedAreaImage(reform_img, Color.Transparent, free_selection.points);
            Bitmap filled_img = output_free(get_pc_img, selected_img);
            previewDialog.picture.Image = pic_size_small(filled_img);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap editing_rect_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Pixellate filter = new Pixellate();
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter1.Apply(reform_24bppRgb(tab.Picture.Image));
            Bitmap pc_filled_img = output_free(apply_img, editing_rect_img);
            previewDialog.picture.Image = pic_size_small(pc_filled_img);
        }
    }
    /// <summary>
    /// An Indeterminate checkbox state matches neither if, so the preview stays as it was.
    /// </summary>
    private void wd_pixelate_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            Bitmap selected_img = rect_checkchange();
            Pixellate filter = new Pixellate();
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter1.Apply(selected_img);
            Bitmap bitmap1 = output(tab.Picture.Image, apply_img);
            Image img = bitmap1;
            Bitmap bitmap2 = reform_24bppRgb(img);
            previewDialog.picture.Image = pic_size_small(bitmap2);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            var img = tab.Picture.Image;
            Image rect_img = rct_selection.selected_image();
            Image img3 = rect_img;
            Bitmap image_0 = reform_24bppRgb(img3);
            Pixellate filter = new Pixellate();
            var filter2 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter2.Apply(image_0);
            Bitmap pc_filled_img = output(apply_img, tab.Picture.Image);
            Image img4 = reform_24bppRgb(pc_filled_img);
            previewDialog.picture.Image = pic_size_small(img4);
        }
    }
    /// <summary>
    /// Works like the other btn_Click handlers: the Tag image goes into the tab and the dialog's
    /// form closes.
    /// </summary>
    private void wd_pixelate_btn_Click(object who, EventArgs e)
    {
        var tab = (ImageTabPage)tab_control.SelectedTab;
        tab.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }
    /// <summary>
    /// Uses the same fallback chain with RotateChannels, which cycles the red, green and blue
    /// channels of each pixel inside the wood mask.
    /// </summary>
    private void wd_rotate_channel_Click(object who, EventArgs e)
    {
        try
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            var img = tab.Picture.Image;
            var rect_img = rct_selection.selected_image();
            // As in the other Click handlers, a null rect_img throws on the Width read and moves
            // control to the freehand branch.
            if (rect_img != null || rect_img.Width > 0 || rect_img.Height > 0)
            {
                previewDialog = new SelectionOptionsForm();
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += wd_rotate_channel_rect_CheckedChanged;
                previewDialog.button.Click += wd_rotate_channel_btn_Click;
                Image img2 = rect_img;
                Image input_img = img2;
                Bitmap image_0 = reform_24bppRgb(input_img);
                // Values are moved between channels rather than scaled, so a pixel's channel
                // values stay the same set in a new order wherever the texture lets the result
                // through.
                RotateChannels filter = new RotateChannels();
                var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                Bitmap apply_img = filter1.Apply(image_0);
                Bitmap pc_filled_img = output(tab.Picture.Image, apply_img);
                Image img3 = reform_24bppRgb(pc_filled_img);
                previewDialog.picture.Image = pic_size_small(img3);
                previewDialog.ShowDialog();
            }
        }
        catch (Exception)
        {
            try
            {
                var tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                var img = tab.Picture.Image;
                Bitmap editing_rect_img = free_selection.GetSelectedAreaImage(img, Color.Transparent, free_selection.points);
                if (editing_rect_img != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += wd_rotate_channel_free_CheckedChanged;
                    previewDialog.button.Click += wd_rotate_channel_btn_Click;
                    Bitmap reform_img_1 = reform_24bppRgb(tab.Picture.Image);
                    RotateChannels filter = new RotateChannels();
                    var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                    // reform_img_1 stays unfiltered as output_free's base, while the filtered copy
                    // only feeds the freehand cut.
                    Bitmap reform_img_2 = filter1.Apply(reform_24bppRgb(reform_img_1));
                    Bitmap apply_img = free_selection.GetSelectedAreaImage(reform_img_2, Color.Transparent, free_selection.points);
                    Bitmap pc_filled_img = output_free(reform_img_1, apply_img);
                    previewDialog.picture.Image = pic_size_small(pc_filled_img);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception)
            {
                var tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Bitmap get_pc_img = reform_24bppRgb(tab.Picture.Image);
                RotateChannels filter = new RotateChannels();
                var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                Bitmap input_img = get_pc_img;
                tab.Picture.Image = filter1.Apply(input_img);
            }
        }
    }
    /// <summary>
    /// When unchecked, the freehand cut of the filtered image is laid over the unfiltered base.
    /// When checked, the two swap roles.
    /// </summary>
    private void wd_rotate_channel_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap get_pc_img = reform_24bppRgb(tab.Picture.Image);
            RotateChannels filter = new RotateChannels();
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap reform_img = filter1.Apply(reform_24bppRgb(get_pc_img));
            Bitmap selected_img = free_selection.GetSelectedAreaImage(reform_img, Color.Transparent, free_selection.points);
            Bitmap filled_img = output_free(get_pc_img, selected_img);
            previewDialog.picture.Image = pic_size_small(filled_img);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap editing_rect_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            RotateChannels filter = new RotateChannels();
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter1.Apply(reform_24bppRgb(tab.Picture.Image));
            Bitmap pc_filled_img = output_free(apply_img, editing_rect_img);
            previewDialog.picture.Image = pic_size_small(pc_filled_img);
        }
    }
    /// <summary>
    /// In this rectangle preview for channel rotation, the checked branch reads
    /// rct_selection.selected_image directly, while the unchecked one goes through
    /// rect_checkchange.
    /// </summary>
    private void wd_rotate_channel_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            Bitmap selected_img = rect_checkchange();
            RotateChannels filter = new RotateChannels();
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter1.Apply(selected_img);
            Bitmap bitmap1 = output(tab.Picture.Image, apply_img);
            Image img = bitmap1;
            Bitmap bitmap2 = reform_24bppRgb(img);
            previewDialog.picture.Image = pic_size_small(bitmap2);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            var img = tab.Picture.Image;
            Image rect_img = rct_selection.selected_image();
            Image img3 = rect_img;
            Bitmap image_0 = reform_24bppRgb(img3);
            RotateChannels filter = new RotateChannels();
            var filter2 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter2.Apply(image_0);
            Bitmap pc_filled_img = output(apply_img, tab.Picture.Image);
            Image img4 = reform_24bppRgb(pc_filled_img);
            previewDialog.picture.Image = pic_size_small(img4);
        }
    }
    /// <summary>
    /// The previewDialog field must still refer to the dialog whose button raised this event. That
    /// holds because each Click handler wires a fresh dialog before showing it modally.
    /// </summary>
    private void wd_rotate_channel_btn_Click(object who, EventArgs e)
    {
        var tab = (ImageTabPage)tab_control.SelectedTab;
        tab.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }
    /// <summary>
    /// Uses the same fallback chain with a Gaussian blur as the inner filter, wiring the gaussian
    /// rect, free and button handlers to each new dialog.
    /// </summary>
    private void wd_gaussian_blur_Click(object who, EventArgs e)
    {
        try
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            var img = tab.Picture.Image;
            var rect_img = rct_selection.selected_image();
            if (rect_img != null || rect_img.Width > 0 || rect_img.Height > 0)
            {
                previewDialog = new SelectionOptionsForm();
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += wd_gaussian_blur_rect_CheckedChanged;
                previewDialog.button.Click += wd_gaussian_blur_btn_Click;
                Image img2 = rect_img;
                Image input_img = img2;
                Bitmap image_0 = reform_24bppRgb(input_img);
                // A sigma of 0.5 gives a light blur, and with only sigma passed the filter keeps
                // its default kernel size. The wood texture decides how much of the softened
                // pixels replaces the originals.
                GaussianBlur filter = new GaussianBlur(0.5);
                var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                Bitmap apply_img = filter1.Apply(image_0);
                Bitmap pc_filled_img = output(tab.Picture.Image, apply_img);
                Image img3 = reform_24bppRgb(pc_filled_img);
                previewDialog.picture.Image = pic_size_small(img3);
                previewDialog.ShowDialog();
            }
        }
        catch (Exception)
        {
            try
            {
                var tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                var img = tab.Picture.Image;
                // This is reached when the rectangle path threw, and the freehand cut is taken
                // from the tab's current image.
                Bitmap editing_rect_img = free_selection.GetSelectedAreaImage(img, Color.Transparent, free_selection.points);
                if (editing_rect_img != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                {
                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += wd_gaussian_blur_free_CheckedChanged;
                    previewDialog.button.Click += wd_gaussian_blur_btn_Click;
                    Bitmap reform_img_1 = reform_24bppRgb(tab.Picture.Image);
                    GaussianBlur filter = new GaussianBlur(0.5);
                    var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                    Bitmap reform_img_2 = filter1.Apply(reform_24bppRgb(reform_img_1));
                    Bitmap apply_img = free_selection.GetSelectedAreaImage(reform_img_2, Color.Transparent, free_selection.points);
                    Bitmap pc_filled_img = output_free(reform_img_1, apply_img);
                    previewDialog.picture.Image = pic_size_small(pc_filled_img);
                    previewDialog.ShowDialog();
                }
            }
            catch (Exception)
            {
                // In the final fallback, the blurred, textured result replaces the whole tab image
                // with no dialog, and any exception here propagates out of the handler.
                var tab = (ImageTabPage)tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Bitmap get_pc_img = reform_24bppRgb(tab.Picture.Image);
                GaussianBlur filter = new GaussianBlur(0.5);
                var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
                Bitmap input_img = get_pc_img;
                tab.Picture.Image = filter1.Apply(input_img);
            }
        }
    }
}
