/*
 * Applies AForge textured effects (a wood texture combined with simple posterization or with
 * salt-and-pepper noise) to the image in the selected tab, recolours whole images by swapping
 * colour channels, and converts images between GDI+ pixel formats. wd_salt_pepper_noise_Click
 * chooses a rectangular selection, a free-form selection or the whole image. For a selection it
 * creates previewDialog and attaches the checkbox and button handlers. The checkbox handlers
 * rebuild a scaled preview, showing the effect inside or outside the selection. The button
 * handlers copy the preview image's Tag into the tab and close the dialog. Every filter pass works
 * on a 24bpp RGB copy made by reform_24bppRgb, and output composites the rectangular-selection
 * results.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

partial class simple_edit : Form
 {

    /// <summary>
    /// Rebuilds the free-selection preview when the dialog's checkbox changes. Unchecked filters a
    /// copy of the whole image, cuts the selection polygon out of the filtered copy and passes it
    /// with the unfiltered copy to output_free. Checked passes the filtered whole image first and
    /// an unfiltered cut of the selection second, swapping the roles.
    /// </summary>
    private void wd_postarization_free_CheckedChanged(
        object who,
        EventArgs e)
    {
        // The two states are tested separately, so an Indeterminate checkbox matches neither
        // branch and leaves the preview as it was.
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
         {
            // The 'as' cast gives null when the selected tab is not an ImageTabPage, and the
            // df.Picture access below would then throw.
            ImageTabPage df = tab_control.SelectedTab as ImageTabPage;


            df.Picture.Invalidate();
            // m keeps the unfiltered pixels for output_free, because Apply returns a new image
            // rather than changing its argument.
            Bitmap m = reform_24bppRgb(df.Picture.Image);

            // The wood texture generator controls, pixel by pixel, how much of the posterized
            // result reaches the output.
            AForge.Imaging.Filters.TexturedFilter pz = new
                 AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
                     new AForge.Imaging.Filters.SimplePosterization());
            Bitmap mm = pz.Apply(reform_24bppRgb(m));


            // Only the part of the filtered copy inside the free selection's points is taken, with
            // Color.Transparent passed as the colour argument.
            Bitmap mc = free_selection.GetSelectedAreaImage(mm, Color.Transparent, free_selection.points);

            Bitmap hj = output_free(m, mc);

            // The commit handlers apply the Tag of this image, so whatever pic_size_small stores
            // there decides what is written to the tab.
            previewDialog.picture.Image = pic_size_small(hj);
        }

        if (previewDialog.checkbox.CheckState == CheckState.Checked)
         {

            ImageTabPage df = tab_control.SelectedTab as ImageTabPage;


            // Invalidate only asks the picture control to repaint; the tab's image itself is not
            // changed until a commit handler runs.
            df.Picture.Invalidate();
            // This branch cuts from free_selection.Image, the selection tool's own image, rather
            // than from the tab's picture.
            Bitmap mc = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            AForge.Imaging.Filters.TexturedFilter pz = new
                 AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
                     new AForge.Imaging.Filters.SimplePosterization());
            Bitmap mm = pz.Apply(reform_24bppRgb(df.Picture.Image));

            // Argument order is the reverse of the unchecked branch: the filtered image first, the
            // unfiltered selection cut second.
            Bitmap hj = output_free(mm, mc);

            previewDialog.picture.Image = pic_size_small(hj);
        }

    }

    /// <summary>
    /// Rectangular-selection version of the preview toggle. Unchecked filters the bitmap from
    /// rect_checkchange and draws it over the tab image inside the selection rectangle. Checked
    /// filters the selected region and draws the tab's original pixels back over it inside the same
    /// rectangle.
    /// </summary>
    private void wd_postarization_rect_CheckedChanged(
       object who,
       EventArgs e)
    {


        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {

            ImageTabPage df = tab_control.SelectedTab as ImageTabPage;


            // rect_checkchange supplies the bitmap to filter; output later copies only the
            // selection rectangle of the filtered result.
            Bitmap mm = this.rect_checkchange();

            AForge.Imaging.Filters.TexturedFilter pz = new
                 AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
                     new AForge.Imaging.Filters.SimplePosterization());
            Bitmap mk = pz.Apply(mm);


            // The tab image is the base and the filtered bitmap the overlay, so the result has the
            // tab image's size and only the selection rectangle changes.
            Bitmap hj = output(df.Picture.Image, mk);

            // output builds its result with new Bitmap(width, height), which is 32bpp ARGB, so it
            // is brought back to 24bpp RGB before the preview, dropping the alpha channel.
            Image img = reform_24bppRgb(hj);

            previewDialog.picture.Image = pic_size_small(img);
        }

        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {

            ImageTabPage df = tab_control.SelectedTab as ImageTabPage;

            Image im = df.Picture.Image;


            // selected_image supplies the pixels of the rectangular selection that are filtered in
            // this branch.
            Image mc = rct_selection.selected_image();

            Image g = mc;

            Bitmap mx = reform_24bppRgb(g);

            AForge.Imaging.Filters.TexturedFilter pz = new
                 AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
                     new AForge.Imaging.Filters.SimplePosterization());
            Bitmap mm = pz.Apply(mx);


            // Here the filtered image is the base and the tab image the overlay, so inside the
            // selection rectangle the original pixels cover the effect, and the canvas has the
            // filtered image's size.
            Bitmap hj = output(mm, df.Picture.Image);

            Image img = reform_24bppRgb(hj);

            previewDialog.picture.Image = pic_size_small(img);
        }
    }


    /// <summary>
    /// Commits the previewed result: the tab's image becomes the preview image's Tag, and the
    /// dialog owning the button is closed. A null Tag sets the tab image to null; a Tag that is not
    /// an Image throws InvalidCastException.
    /// </summary>
    private void wd_postarization_btn_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        df.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }


    /// <summary>
    /// Tries three paths in turn through nested catch blocks: a preview for the rectangular
    /// selection, then a preview for the free selection, then the filter applied straight to the
    /// whole image with no preview. Any exception in one path moves control to the next.
    /// </summary>
    private void wd_salt_pepper_noise_Click(object who, EventArgs e)
    {
        try
        {
            ImageTabPage df = tab_control.SelectedTab as ImageTabPage;


            df.Picture.Invalidate();

            Image m = df.Picture.Image;





            Image mc = rct_selection.selected_image();
            // When mc is null the second operand is evaluated, and mc.Width throws
            // NullReferenceException, which sends control to the free-selection path. When mc is
            // not null the block always runs.
            if (mc != null || mc.Width > 0 || mc.Height > 0)
            {



                // A new dialog replaces previewDialog on each call and the handlers attach to that
                // instance; the checkbox and button handlers read previewDialog, so they act on
                // the latest dialog.
                previewDialog = new SelectionOptionsForm();
                previewDialog.ShowInTaskbar = false;
                previewDialog.checkbox.CheckedChanged += new EventHandler(wd_salt_pepper_noise_rect_CheckedChanged);
                previewDialog.button.Click += new EventHandler(wd_salt_pepper_noise_btn_Click);
                Image img = mc;
                // The selected region is converted to 24bpp RGB before filtering, like every other
                // filter input here.
                Bitmap mz = reform_24bppRgb(img);


                AForge.Imaging.Filters.TexturedFilter pz = new
                    AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
                        new AForge.Imaging.Filters.SaltAndPepperNoise());
                Bitmap mn = pz.Apply(mz);

                // The filtered selection is drawn over the full tab image inside the selection
                // rectangle, giving the initial preview with the effect inside the selection.
                Bitmap mm = output(df.Picture.Image, mn);

                Image img1 = reform_24bppRgb(mm);

                previewDialog.picture.Image = pic_size_small(img1);
                // ShowDialog blocks until the form closes, for example when the commit button
                // closes it.
                previewDialog.ShowDialog();

            }
        }

        catch(Exception)
        {
            try
            {
                ImageTabPage df = tab_control.SelectedTab as ImageTabPage;


                df.Picture.Invalidate();

                Image m = df.Picture.Image;


                // Free-selection path: the area inside free_selection.points is cut from the tab
                // image to check that a free selection exists.
                Image mc = free_selection.GetSelectedAreaImage(m, Color.Transparent, free_selection.points);
                // If mc is null the bounds of the points decide. When those bounds have zero
                // width, nothing is shown, and the whole-image fallback below is not reached
                // because no exception occurs.
                if (mc != null || free_selection.GetPointListBounds(free_selection.points).Width > 0)
                {


                    previewDialog = new SelectionOptionsForm();
                    previewDialog.ShowInTaskbar = false;
                    previewDialog.checkbox.CheckedChanged += new EventHandler(wd_salt_pepper_noise_free_CheckedChanged);
                    previewDialog.button.Click += new EventHandler(wd_salt_pepper_noise_btn_Click);
                    Bitmap b = reform_24bppRgb(df.Picture.Image);
                    AForge.Imaging.Filters.TexturedFilter pz = new
                        AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
                            new AForge.Imaging.Filters.SaltAndPepperNoise());
                    // The noise filter runs over the whole 24bpp copy, and only the polygon area
                    // of the result is kept on the next line.
                    Bitmap a = pz.Apply(reform_24bppRgb(b));


                    Bitmap mn = free_selection.GetSelectedAreaImage(a, Color.Transparent, free_selection.points);

                    // b stays unfiltered, so output_free receives the original and the filtered
                    // cut, matching the unchecked branch of the free toggle handler.
                    Bitmap mm = output_free(b, mn);

                    previewDialog.picture.Image = pic_size_small(mm);
                    previewDialog.ShowDialog();

                }
            }


            catch(Exception)
            {
                // Last fallback: no preview and no dialog. The filtered image replaces the tab
                // image at once, and an exception raised here leaves the handler.
                ImageTabPage df = tab_control.SelectedTab as ImageTabPage;


                df.Picture.Invalidate();
                Bitmap b = reform_24bppRgb(df.Picture.Image);
                AForge.Imaging.Filters.TexturedFilter pz = new
                    AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
                        new AForge.Imaging.Filters.SaltAndPepperNoise());
                // Apply returns a new bitmap, so b is not changed, and the tab's old image is
                // replaced rather than edited.
                df.Picture.Image = pz.Apply(b);
            }
        }


    }




    /// <summary>
    /// Same flow as wd_postarization_free_CheckedChanged, with SaltAndPepperNoise as the textured
    /// filter's inner filter; unchecked shows noise inside the free selection and checked passes
    /// the noisy whole image first.
    /// </summary>
    private void wd_salt_pepper_noise_free_CheckedChanged(
        object who,
        EventArgs e)
    {
        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {

            ImageTabPage df = tab_control.SelectedTab as ImageTabPage;


            df.Picture.Invalidate();
            Bitmap m = reform_24bppRgb(df.Picture.Image);


            AForge.Imaging.Filters.TexturedFilter pz = new
     AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
         new AForge.Imaging.Filters.SaltAndPepperNoise());
            // m stays unfiltered for output_free, while the noise is applied to a further 24bpp
            // copy.
            Bitmap mm = pz.Apply(reform_24bppRgb(m));


            Bitmap mc = free_selection.GetSelectedAreaImage(mm, Color.Transparent, free_selection.points);

            Bitmap hj = output_free(m, mc);

            previewDialog.picture.Image = pic_size_small(hj);
        }

        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {

            ImageTabPage df = tab_control.SelectedTab as ImageTabPage;


            df.Picture.Invalidate();
            // The unfiltered cut comes from free_selection.Image, the selection tool's own image,
            // as in the posterization handler.
            Bitmap mc = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);


            AForge.Imaging.Filters.TexturedFilter pz = new
                AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
                    new AForge.Imaging.Filters.SaltAndPepperNoise());
            Bitmap mm = pz.Apply(reform_24bppRgb(df.Picture.Image));

            // The noisy whole image goes first and the unfiltered selection cut second, the
            // reverse of the unchecked branch.
            Bitmap hj = output_free(mm, mc);

            previewDialog.picture.Image = pic_size_small(hj);
        }

    }


    /// <summary>
    /// Same flow as wd_postarization_rect_CheckedChanged with SaltAndPepperNoise. Unchecked draws
    /// the noisy region over the tab image inside the rectangle; checked draws the tab's original
    /// pixels over the noisy region.
    /// </summary>
    private void wd_salt_pepper_noise_rect_CheckedChanged(
       object who,
       EventArgs e)
    {


        if (previewDialog.checkbox.CheckState == CheckState.Unchecked)
        {

            ImageTabPage df = tab_control.SelectedTab as ImageTabPage;


            Bitmap mm = this.rect_checkchange();

            AForge.Imaging.Filters.TexturedFilter pz = new
                 AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
                     new AForge.Imaging.Filters.SaltAndPepperNoise());
            Bitmap mk = pz.Apply(mm);


            // The tab image is the base and the noisy bitmap the overlay, so only the selection
            // rectangle changes.
            Bitmap hj = output(df.Picture.Image, mk);

            Image img = reform_24bppRgb(hj);

            previewDialog.picture.Image = pic_size_small(img);
        }

        if (previewDialog.checkbox.CheckState == CheckState.Checked)
        {

            ImageTabPage df = tab_control.SelectedTab as ImageTabPage;

            Image im = df.Picture.Image;


            Image mc = rct_selection.selected_image();

            Image g = mc;

            Bitmap mx = reform_24bppRgb(g);

            AForge.Imaging.Filters.TexturedFilter pz = new
                 AForge.Imaging.Filters.TexturedFilter(new AForge.Imaging.Textures.WoodTexture(),
                     new AForge.Imaging.Filters.SaltAndPepperNoise());
            Bitmap mm = pz.Apply(mx);


            // The noisy image is the base, so the tab's original pixels cover the noise inside the
            // selection rectangle.
            Bitmap hj = output(mm, df.Picture.Image);

            Image img = reform_24bppRgb(hj);

            previewDialog.picture.Image = pic_size_small(img);
        }
    }


    /// <summary>
    /// Commit for the salt-and-pepper dialog: writes the preview image's Tag into the tab and
    /// closes the dialog, as the posterization commit does.
    /// </summary>
    private void wd_salt_pepper_noise_btn_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        df.Picture.Image = (Image)previewDialog.picture.Image.Tag;
        previewDialog.button.FindForm().Close();
    }








    /// <summary>
    /// Form setup in designer style. SuspendLayout and ResumeLayout(false) group the size, name and
    /// Load handler assignments without forcing an immediate layout pass.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        //
        // simple_edit
        //
        this.ClientSize = new System.Drawing.Size(292, 266);
        this.Name = "simple_edit";
        this.Load += new System.EventHandler(this.simple_edit_Load);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Attached to Load by InitializeComponent; it has no body, so loading the form does nothing
    /// extra.
    /// </summary>
    private void simple_edit_Load(object sender, EventArgs e)
    {

    }


    /*==============================COLOR CHANGE ALL PICTURE===============================*/
    private void clr1_Click(object who, EventArgs e)
    {
        // Each clr handler copies the tab image, rebuilds every pixel from a fixed mix of its
        // channels and writes the copy back; the tab keeps its old image if the loop throws.
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // The three-argument FromArgb sets alpha to 255, so the result is opaque. Red
                    // and green take the source alpha and blue keeps blue: A=128,R=10,G=20,B=30
                    // becomes R=128,G=128,B=30.
                    Color nearestColor = Color.FromArgb(pixel.A, pixel.A,
                        pixel.B);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }


            df.Picture.Image = originalImage;

        }
        catch (ArgumentException)
        {
            // Only ArgumentException is caught here; other exceptions leave the handler.
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr2_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Red takes alpha, green takes blue and blue takes alpha; the result is
                    // opaque.
                    Color nearestColor = Color.FromArgb(pixel.A, pixel.B,
                        pixel.A);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }



            df.Picture.Image = originalImage;

        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr3_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Red takes alpha, and green and blue both take blue; the result is opaque.
                    Color nearestColor = Color.FromArgb(pixel.A, pixel.B,
                        pixel.B);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }


            df.Picture.Image = originalImage;


        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr4_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Red and green take blue and blue takes alpha, so a fully opaque source pixel
                    // always gets blue 255.
                    Color nearestColor = Color.FromArgb(pixel.B, pixel.B,
                        pixel.A);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }


            df.Picture.Image = originalImage;


        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr5_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Red and green take blue and blue takes green: R=10,G=20,B=30 becomes
                    // 30,30,20.
                    Color nearestColor = Color.FromArgb(pixel.B, pixel.B,
                        pixel.G);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }


            df.Picture.Image = originalImage;


        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr6_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Red takes blue, green keeps green and blue keeps blue.
                    Color nearestColor = Color.FromArgb(pixel.B, pixel.G,
                        pixel.B);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }

            df.Picture.Image = originalImage;


        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr7_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Swaps red and blue: R=10,G=20,B=30 becomes 30,20,10.
                    Color nearestColor = Color.FromArgb(pixel.B, pixel.G,
                        pixel.R);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }

            df.Picture.Image = originalImage;

        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr8_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Red takes green, and green and blue both take blue.
                    Color nearestColor = Color.FromArgb(pixel.G, pixel.B,
                        pixel.B);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }

            df.Picture.Image = originalImage;

        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr9_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Red takes green, green takes blue and blue keeps green.
                    Color nearestColor = Color.FromArgb(pixel.G, pixel.B,
                        pixel.G);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }

            df.Picture.Image = originalImage;


        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr10_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Rotates the channels: R=10,G=20,B=30 becomes 20,30,10.
                    Color nearestColor = Color.FromArgb(pixel.G, pixel.B,
                        pixel.R);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }

            df.Picture.Image = originalImage;


        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr11_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Red takes green, and green and blue both take red.
                    Color nearestColor = Color.FromArgb(pixel.G, pixel.R,
                        pixel.R);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }

            df.Picture.Image = originalImage;


        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }


    private void clr12_Click(object who, EventArgs e)
    {
        ImageTabPage df = tab_control.SelectedTab as ImageTabPage;
        try
        {
            Bitmap originalImage = new Bitmap(df.Picture.Image);
            for (int i = 0; i < originalImage.Width; i++)
            {
                for (int j = 0; j < originalImage.Height; j++)
                {
                    Color pixel = originalImage.GetPixel(i, j);
                    // Red keeps red, green takes red and blue keeps blue, so the green channel is
                    // lost.
                    Color nearestColor = Color.FromArgb(pixel.R, pixel.R,
                        pixel.B);
                    originalImage.SetPixel(i, j, nearestColor);
                }
            }


            df.Picture.Image = originalImage;


        }
        catch (ArgumentException)
        {
            MessageBox.Show("There was an error." +
                "Check the path to the image file.");
        }
    }



    /*====================CHANGE PIXEL FORMAT=====================*/

    public Bitmap reform_cononical(Image img)
    {
        // Each reform helper copies the image into a new Bitmap, then clones a rectangle covering
        // the whole image into the named PixelFormat, so the result has the input's width and
        // height.
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Canonical);
        return resImage;
    }


    public Bitmap reform_dontcare(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        // Passes PixelFormat.Undefined, the same value reform_undefined uses.
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Undefined);
        return resImage;
    }

    public Bitmap reform_extended(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Extended);
        return resImage;
    }


    public Bitmap reform_16bppArgb1555(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format16bppArgb1555);
        return resImage;
    }


    public Bitmap reform_16bppgrayscale(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format16bppGrayScale);
        return resImage;
    }

    public Bitmap reform_16bpprgb555(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format16bppRgb555);
        return resImage;
    }


    public Bitmap reform_16bpprgb565(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format16bppRgb565);
        return resImage;
    }


    public Bitmap reform_1bppindexed(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format1bppIndexed);
        return resImage;
    }


    public Bitmap reform_24bppRgb(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        // 24bpp RGB has no alpha channel, so transparency is lost; every filter path in this form
        // uses this conversion.
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format24bppRgb);
        return resImage;
    }


    public Bitmap reform_32bppArgb(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format32bppArgb);
        return resImage;
    }

    public Bitmap reform_32bppPargb(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format32bppPArgb);
        return resImage;
    }


    public Bitmap reform_32bppRgb(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format32bppRgb);
        return resImage;
    }


    public Bitmap reform_48bppRgb(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format48bppRgb);
        return resImage;
    }

    public Bitmap reform_4bppindexed(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format4bppIndexed);
        return resImage;
    }

    public Bitmap reform_64bppArgb(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format64bppArgb);
        return resImage;
    }

    public Bitmap reform_64bppPargb(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format64bppPArgb);
        return resImage;
    }

    public Bitmap reform_8bppindexed(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Format8bppIndexed);
        return resImage;
    }

    public Bitmap reform_gdi(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Gdi);
        return resImage;
    }

    public Bitmap reform_indexed(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Indexed);
        return resImage;
    }

    public Bitmap reform_max(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Max);
        return resImage;
    }

    public Bitmap reform_PAlpha(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.PAlpha);
        return resImage;
    }

    public Bitmap reform_undefined(Image img)
    {
        Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
        Bitmap bitmap = new Bitmap(img);
        Bitmap resImage = bitmap.Clone(rect, PixelFormat.Undefined);
        return resImage;
    }



    /// <summary>
    /// Composites two images using the rectangular selection. The canvas takes f_image's size and
    /// f_image is drawn on it at 1:1. The rectangle rct_selection.Selection is then copied from
    /// s_image to the same position: with Selection at X=10, Y=20, W=50, H=30, s_image pixels from
    /// (10,20) to (60,50) cover the same pixels of the canvas.
    /// </summary>
    public Bitmap output(Image f_image, Image s_image)
    {
        // new Bitmap(width, height) is 32bpp ARGB, which is why callers convert the result back to
        // 24bpp.
        Bitmap pict = new Bitmap(f_image.Width, f_image.Height);
        using (Graphics G = Graphics.FromImage(pict))
        {
            G.DrawImage(f_image,
            new Rectangle(0, 0, f_image.Width, f_image.Height),
            new Rectangle(0, 0, f_image.Width, f_image.Height),
            GraphicsUnit.Pixel);

            // Source and destination rectangles are equal, so the overlay is not scaled; a
            // selection with zero width or height leaves the base unchanged.
            G.DrawImage(s_image,
            new Rectangle(this.rct_selection.Selection.X, this.rct_selection.Selection.Y, this.rct_selection.Selection.Width,
            this.rct_selection.Selection.Height),
            new Rectangle(rct_selection.Selection.X, this.rct_selection.Selection.Y, this.rct_selection.Selection.Width,
            this.rct_selection.Selection.Height),
            GraphicsUnit.Pixel);

        }
        return pict;
    }

}
