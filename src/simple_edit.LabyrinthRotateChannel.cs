/*
 * Rotates the RGB channels of the active tab through a labyrinth texture, so colours are swapped
 * only where the texture allows. The click handler branches on the form's title. In rectangle and
 * free-form modes it builds a first result and opens a preview bound to this file's checkbox and
 * button handlers. In cursor mode it overwrites the tab image at once. The checkbox handler
 * rebuilds the preview from the current tab image, with the selection and its surroundings
 * exchanging roles, and the button handler commits the preview image's Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;

partial class simple_edit
{
	/// <summary>
	/// Unchecked keeps the effect inside the polygon by masking the rotated copy and placing it
	/// over the unrotated image. Checked masks the original polygon pixels from
	/// free_selection.Image and places them over a fully rotated image, so the change lands outside
	/// the selection.
	/// </summary>
	void lbr_rotate_channel_free_CheckedChanged(object who,EventArgs e)
	{
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab active_tab = (ImageTab)tab_control.SelectedTab;

            active_tab.pc.Invalidate();
            Bitmap newimage = reform_24bppRgb(active_tab.pc.Image);
            // RotateChannels moves each pixel's red, green and blue values one position around the
            // three channels, and the texture decides how strongly that result replaces the
            // original.
            TexturedFilter filt = new TexturedFilter(new LabyrinthTexture(), new RotateChannels());
            Bitmap outlineImage = filt.Apply(reform_24bppRgb(newimage));
            Bitmap auByteMaskImage = free_selection.GetSelectedAreaImage(outlineImage,
                                         Color.Transparent, free_selection.points);
            Bitmap image = output_free(newimage, auByteMaskImage);
            previewForm.picture1.Image = pic_size_small(image);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab active_tab = (ImageTab)tab_control.SelectedTab;
            active_tab.pc.Invalidate();
            Bitmap auByteMaskImage = free_selection.GetSelectedAreaImage(free_selection.Image,
                                        Color.Transparent, free_selection.points);
            TexturedFilter filt = new TexturedFilter(new LabyrinthTexture(), new RotateChannels());
            Bitmap outlineImage = filt.Apply(reform_24bppRgb(active_tab.pc.Image));
            Bitmap image = output_free(outlineImage, auByteMaskImage);
            previewForm.picture1.Image = pic_size_small(image);
        }
	}
	
	/// <summary>
	/// The unchecked branch reads its source from rect_checkchange and calls output(tab image,
	/// filtered). The checked branch filters selected_image() and reverses that argument order, so
	/// the two states differ in which image acts as the base.
	/// </summary>
	void lbr_rotate_channel_rect_CheckedChanged(object who,EventArgs e)
	{	
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab active_tab = (ImageTab)tab_control.SelectedTab;
            Bitmap newimage = rect_checkchange();
            TexturedFilter filt = new TexturedFilter(new LabyrinthTexture(), new RotateChannels());
            Bitmap outlineImage = filt.Apply(newimage);
            Bitmap image = output(active_tab.pc.Image, outlineImage);
            Image imgage = reform_24bppRgb(image);
            previewForm.picture1.Image = pic_size_small(imgage);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab active_tab = (ImageTab)tab_control.SelectedTab;
            Image im1 = active_tab.pc.Image;
            Image im2 = rct_selection.selected_image();
            Image imgage = im2;
            Bitmap newimage = reform_24bppRgb(imgage);
            TexturedFilter filt = new TexturedFilter(new LabyrinthTexture(), new RotateChannels());
            Bitmap outlineImage = filt.Apply(newimage);
            Bitmap image = output(outlineImage, active_tab.pc.Image);
            Image imaage = reform_24bppRgb(image);
            previewForm.picture1.Image = pic_size_small(imaage);
        }
     }

    /// <summary>
    /// Replaces the tab image with the object stored in the preview image's Tag, then closes the
    /// preview window.
    /// </summary>
    void lbr_rotate_channel_btn_Click(object who, EventArgs e)
    {
        ImageTab active_tab = (ImageTab)tab_control.SelectedTab;
        active_tab.pc.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }
	
	void lbr_rotate_channel_Click(object who,EventArgs e)
	{
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab active_tab = (ImageTab)tab_control.SelectedTab;

                active_tab.pc.Invalidate();

                Image img1 = active_tab.pc.Image;

                Image img2 = rct_selection.selected_image();

                // The checkbox and button events of this new form are bound to the rotate-channel
                // handlers, which read previewForm and so work on this instance.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += lbr_rotate_channel_rect_CheckedChanged;
                previewForm.button1.Click += lbr_rotate_channel_btn_Click;

                Image imaee = img2;

                TexturedFilter filt = new TexturedFilter(new LabyrinthTexture(), new RotateChannels());
                Bitmap outlineImage = filt.Apply(reform_24bppRgb(imaee));
                Bitmap image = output(active_tab.pc.Image, outlineImage);
                Image imaage = reform_24bppRgb(image);
                // The preview shows a reduced version of the merged 24bpp result, while later
                // commits read the preview image's Tag.
                previewForm.picture1.Image = pic_size_small(imaage);
                previewForm.Show();
            }


            if (this.Text == "Free Form Selection")
            {
                ImageTab active_tab = (ImageTab)tab_control.SelectedTab;
                active_tab.pc.Invalidate();

                Image img1 = active_tab.pc.Image;

                free_selection.GetSelectedAreaImage(free_selection.Image,
                                         Color.Transparent, free_selection.points);

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += lbr_rotate_channel_free_CheckedChanged;
                previewForm.button1.Click += lbr_rotate_channel_btn_Click;

                Bitmap newimage = reform_24bppRgb(active_tab.pc.Image);

                TexturedFilter filt = new TexturedFilter(new LabyrinthTexture(), new RotateChannels());

                // The whole image is rotated, and only afterwards is the result cut to
                // free_selection.points. Pixels outside the polygon are therefore rotated but then
                // discarded by the mask.
                Bitmap outlineImage = filt.Apply(reform_24bppRgb(newimage));
                Bitmap auByteMaskImage = free_selection.GetSelectedAreaImage(outlineImage,
                                         Color.Transparent, free_selection.points);

                Bitmap image = output_free(newimage, auByteMaskImage);
                previewForm.picture1.Image = pic_size_small(image);
                previewForm.Show();
            }

            // Example: with the title "Cursor", no preview form is created, and the rotated bitmap
            // replaces the tab image directly.
            if (this.Text == "Cursor")
            {
                ImageTab active_tab = (ImageTab)tab_control.SelectedTab;
                active_tab.pc.Invalidate();
                Bitmap img1 = reform_24bppRgb(active_tab.pc.Image);
                TexturedFilter filt = new TexturedFilter(new LabyrinthTexture(), new RotateChannels());
                active_tab.pc.Image = filt.Apply(img1);
            }
            

        }
        catch (Exception)
        {
            // Exceptions from any branch, including a failed cast of the selected tab, all produce
            // this same message.
            MessageBox.Show("No Region Selected");
        }
      
	}
}
