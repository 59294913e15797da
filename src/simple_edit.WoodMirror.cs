/*
 * Previews and applies a mirror effect mixed through an AForge wood texture, for freehand and
 * rectangular selections. Both CheckedChanged handlers read the shared previewDialog's checkbox
 * and redraw its picture from the selected tab. They pass the filtered and unfiltered images to
 * output_free or output in one order when unchecked, and in the swapped order when checked. The
 * button handler writes the preview picture's Tag image into the tab and closes the dialog.
 */
using AForge.Imaging.Filters;
using System;
using System.Drawing;
using System.Windows.Forms;

partial class simple_edit : Form
{
    /// <summary>
    /// The two ifs test the state separately, so an Indeterminate state matches neither and leaves
    /// the preview unchanged.
    /// </summary>
    private void wd_mirror_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            Bitmap get_pc_img = reform_24bppRgb(tab.Picture.Image);
            // Only the second axis flag is set, so the image flips about one axis. TexturedFilter
            // then uses the wood texture to weight this result against the unfiltered source.
            Mirror filter = new Mirror(false, true);
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap selected_img = filter1.Apply(reform_24bppRgb(get_pc_img));
            Bitmap filled_img = free_selection.GetSelectedAreaImage(selected_img, Color.Transparent, free_selection.points);
            Bitmap dispaly = output_free(get_pc_img, filled_img);
            previewDialog.picture.Image = pic_size_small(dispaly);
        }
        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            tab.Picture.Invalidate();
            // The cut comes from the unfiltered free_selection.Image and is passed second. The
            // filtered full image becomes output_free's base.
            Bitmap editing_rect_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Mirror filter = new Mirror(false, true);
            var filter1 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter1.Apply(reform_24bppRgb(tab.Picture.Image));
            Bitmap pc_filled_img = output_free(apply_img, editing_rect_img);
            previewDialog.picture.Image = pic_size_small(pc_filled_img);
        }
    }
    private void wd_mirror_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {
            var tab = (ImageTabPage)tab_control.SelectedTab;
            Bitmap selected_img = rect_checkchange();
            Mirror filter = new Mirror(false, true);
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
            Mirror filter = new Mirror(false, true);
            var filter2 = new TexturedFilter(new AForge.Imaging.Textures.WoodTexture(), filter);
            Bitmap apply_img = filter2.Apply(image_0);
            Bitmap pc_filled_img = output(apply_img, tab.Picture.Image);
            Image img4 = reform_24bppRgb(pc_filled_img);
            previewDialog.picture.Image = pic_size_small(img4);
        }
    }
    private void wd_mirror_btn_Click(object who, EventArgs e)
    {
        var tab = (ImageTabPage)tab_control.SelectedTab;
        // Commits the Tag of the preview picture, not the scaled preview itself.
        tab.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        // FindForm yields the dialog hosting the button, so this ends its modal display.
        previewDialog.button.FindForm().Close();
    }
}
