/*
 * Applies AForge filters (sepia, a hue change, an exponential color remap, a 3×3 convolution and
 * gamma correction) through a TexturedFilter, which blends each filter's output with the source
 * pixels using a generated labyrinth texture. Each Click handler reads the form's Text to pick a
 * mode. In the two selection modes it builds a PreviewForm, hooks that form's checkbox and button
 * to matching handlers, and shows a reduced preview; in "Cursor" mode it filters the whole picture
 * and stores it at once. The CheckedChanged handlers rebuild the preview when the checkbox flips,
 * handing filtered and unfiltered images to output or output_free in opposite orders for the two
 * states. The button handlers copy the Image held in the preview image's Tag into the selected tab
 * and close the preview. All handlers share the previewForm field and the tab_control,
 * rct_selection and free_selection state, so the checkbox and button handlers need previewForm
 * already set.
 */
using System;

using System.Windows.Forms;  // Main
using System.Drawing;

using System.Drawing.Imaging;
using AForge; // Image Processing
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;

partial class simple_edit : Form
{
    /// <summary>
    /// Rebuilds the sepia preview when the preview's checkbox changes. It reads the previewForm
    /// field rather than the sender, so it acts on whichever preview form was created most
    /// recently. An Indeterminate state, if the checkbox allows one, matches neither branch and
    /// leaves the preview unchanged.
    /// </summary>
    void lbr_sepia_rect_CheckedChanged(object who, EventArgs e)
    {

        // Unchecked: the area from rect_checkchange is filtered and passed to output second, after
        // the tab's full picture.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            Bitmap rect_selected = rect_checkchange();
            // TexturedFilter applies Sepia to its whole input, then mixes that result with the
            // unfiltered pixels using the labyrinth texture as a per-pixel weight, so the tint
            // follows a maze pattern. A fresh texture generator is built on every call.
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new Sepia());
            Bitmap selected_pic = texfil.Apply(rect_selected);
            Bitmap out_pic = output(t.Picture.Image, selected_pic);
            Image out_img = reform_24bppRgb(out_pic);
            previewForm.picture1.Image = pic_size_small(out_img);
        }

        // Checked: the rectangle from rct_selection.selected_image is filtered instead, and the
        // argument order to output is reversed: filtered image first, full picture second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            Image loadimage = t.Picture.Image;

            Image A = rct_selection.selected_image();
            Image B = A;
            // Only this branch sends its input through reform_24bppRgb before filtering; the
            // unchecked branch filters rect_checkchange's result directly.
            Bitmap C = reform_24bppRgb(B);
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new Sepia());
            Bitmap selected_pic = texfil.Apply(C);
            Bitmap out_pic = output(selected_pic, t.Picture.Image);
            Image out_img = reform_24bppRgb(out_pic);
            // Only the reduced copy from pic_size_small is displayed. The button handler later
            // commits whatever Image sits in this preview image's Tag.
            previewForm.picture1.Image = pic_size_small(out_img);
        }
    }

    /// <summary>
    /// Commits the sepia result by reading the picture from the preview image's Tag. A null Tag
    /// sets the tab's picture to null, and a Tag of another type throws InvalidCastException. This
    /// handler has no try/catch, so that exception is not caught here.
    /// </summary>
    void lbr_sepia_btn_Click(object who, EventArgs e)
    {
        ImageTab t = (ImageTab)tab_control.SelectedTab;
        t.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        // button1.FindForm() closes the form that contains the button, and previewForm.FindForm()
        // returns previewForm itself, because a Form is its own FindForm result.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Entry point for the labyrinth hue effect. The exact, case-sensitive value of this.Text
    /// selects rectangular, free-form or whole-image mode, and any other text does nothing.
    /// </summary>
    void lbr_hue_Click(object who, EventArgs e)//HueModifier
    {
        // Any exception from any branch, whatever its cause, ends in the same message box, and the
        // handler then returns.
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image loadimage = t.Picture.Image;
                // The selection is read before the preview form is created. If reading it throws,
                // previewForm keeps its old value and no new form opens.
                Image A = rct_selection.selected_image();
                // Each click replaces the shared previewForm field with a new form. Its checkbox
                // and button are wired to this effect's handlers before the first preview is
                // drawn.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_hue_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_hue_btn_Click);
                Image B = A;
                Bitmap C = reform_24bppRgb(B);
                // AForge keeps HueModifier's Hue within 0–359, so 500 acts as 359. Filtered pixels
                // take that hue, and the labyrinth texture decides how much of each one replaces
                // the original.
                TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new HueModifier(500));
                Bitmap selected_pic = texfil.Apply(C);
                // output receives the full picture first and the filtered selection second. That
                // is the same order the rect CheckedChanged handler uses for an unchecked box.
                Bitmap out_pic = output(t.Picture.Image, selected_pic);
                Image out_img = reform_24bppRgb(out_pic);
                previewForm.picture1.Image = pic_size_small(out_img);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate(); 
                Image loadimage = t.Picture.Image;
                // Reading the free selection before creating the form means that a failure here
                // lands in the catch with no form built.
                Bitmap B = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_hue_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_hue_btn_Click);
                // In free-form mode the whole picture is filtered first and only then cut to the
                // selection outline with a transparent fill. As a result, the texture is generated
                // at the full image size rather than at the selection's size.
                Bitmap D = reform_24bppRgb(t.Picture.Image);
                TexturedFilter texfil1 = new TexturedFilter(new LabyrinthTexture(), new HueModifier(500));
                Bitmap E = texfil1.Apply(reform_24bppRgb(D));
                Bitmap selected_pic = free_selection.GetSelectedAreaImage(E, Color.Transparent, free_selection.points);
                // output_free gets the unfiltered full picture D first and the filtered cut-out
                // second.
                Bitmap out_pic = output_free(D, selected_pic);
                // Unlike the rectangular branch, this composite goes to pic_size_small without
                // another reform_24bppRgb pass.
                previewForm.picture1.Image = pic_size_small(out_pic);
                previewForm.Show();
            }
            // Cursor mode has no preview: the filtered whole picture replaces the tab's image
            // immediately, and no checkbox or button handlers are wired.
            if (this.Text == "Cursor")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Bitmap B = reform_24bppRgb(t.Picture.Image);
                TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new HueModifier(500));
                t.Picture.Image = texfil.Apply(B);
            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }
    }

    /// <summary>
    /// Rebuilds the free-form hue preview from the shared previewForm field. There is no try/catch
    /// here, unlike in the Click handler, so anything thrown leaves the event handler.
    /// </summary>
    void lbr_hue_free_CheckedChanged(object who, EventArgs e)
    {
        // Unchecked: follows the same pipeline as the free-form Click branch, with the filtered
        // cut-out passed to output_free after the unfiltered picture.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {

            ImageTab t = (ImageTab)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap A = reform_24bppRgb(t.Picture.Image);
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new HueModifier(500));
            Bitmap B = texfil.Apply(reform_24bppRgb(A));
            Bitmap C = free_selection.GetSelectedAreaImage(B, Color.Transparent, free_selection.points);
            Bitmap D = output_free(A, C);
            previewForm.picture1.Image = pic_size_small(D);

        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            t.Picture.Invalidate();
            // Checked: the unfiltered cut-out from free_selection.Image goes second and the
            // filtered whole picture first, reversing the unchecked order.
            Bitmap A = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new HueModifier(500));
            Bitmap B = texfil.Apply(reform_24bppRgb(t.Picture.Image));
            Bitmap C = output_free(B, A);
            previewForm.picture1.Image = pic_size_small(C);
        }
    }

    /// <summary>
    /// Uses the same two-state rebuild as the sepia handler, with HueModifier(500) as the filter.
    /// </summary>
    void lbr_hue_rect_CheckedChanged(object who, EventArgs e)
    {

        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            // rect_checkchange supplies the unchecked-state input. Unlike the checked branch's
            // selected_image, it is filtered without a reform_24bppRgb pass first.
            Bitmap A = rect_checkchange();
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new HueModifier(500));
            Bitmap B = texfil.Apply(A);
            Bitmap C = output(t.Picture.Image, B);
            Image D = reform_24bppRgb(C);
            previewForm.picture1.Image = pic_size_small(D);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            Image loadimage = t.Picture.Image;
            Image A = rct_selection.selected_image();
            Image B = A;
            Bitmap C = reform_24bppRgb(B);
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new HueModifier(500));
            Bitmap D = texfil.Apply(C);
            Bitmap E = output(D, t.Picture.Image);
            Image F = reform_24bppRgb(E);
            previewForm.picture1.Image = pic_size_small(F);
        }


    }

    /// <summary>
    /// Commits the hue result from the preview image's Tag and closes the preview, with the same
    /// null and cast behaviour as the sepia button handler.
    /// </summary>
    void lbr_hue_btn_Click(object who, EventArgs e)
    {
        ImageTab t = (ImageTab)tab_control.SelectedTab;
        t.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Labyrinth color remapping, with the same three-mode dispatch and catch-all message as the
    /// hue Click, using a per-level lookup table as the filter.
    /// </summary>
    void lbr_color_remapping_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image loadimage = t.Picture.Image;
                Image A = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_color_remapping_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_color_remapping_btn_Click);
                Image B = A;
                Bitmap C = reform_24bppRgb(B);
                // Builds an exponential curve, map[i] = 2^((i+2)/32), truncated by the byte cast
                // and capped at 255. For example, i=0 gives 1, i=30 gives 2, i=94 gives 8, i=222
                // gives 128, and i=254 gives 256, which the cap turns into 255. Most levels
                // therefore become much darker, and only the top few stay near full brightness.
                // The cap runs before the cast, so no value wraps past 255.
                byte[] map = new byte[256];
                for (int i = 0; i < 256; i++)
                    map[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
                // The same table serves red, green and blue, so each channel is remapped
                // identically.
                TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new ColorRemapping(map, map, map));
                Bitmap selected_pic = texfil.Apply(C);
                Bitmap out_pic = output(t.Picture.Image, selected_pic);
                Image out_img = reform_24bppRgb(out_pic);
                previewForm.picture1.Image = pic_size_small(out_img);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image loadimage = t.Picture.Image;
                Bitmap B = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // The free-form wiring mirrors the hue branch, so the remapping checkbox and
                // button handlers serve this preview.
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_color_remapping_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_color_remapping_btn_Click);
                Bitmap D = reform_24bppRgb(t.Picture.Image);
                // The table is rebuilt in every handler, and all copies use the same formula. A
                // change to the curve must therefore be repeated in each copy, or the previews and
                // the cursor result will differ.
                byte[] map = new byte[256];
                for (int i = 0; i < 256; i++)
                    map[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
                TexturedFilter texfil1 = new TexturedFilter(new LabyrinthTexture(), new ColorRemapping(map, map, map));
                Bitmap E = texfil1.Apply(reform_24bppRgb(D));
                Bitmap selected_pic = free_selection.GetSelectedAreaImage(E, Color.Transparent, free_selection.points);
                Bitmap out_pic = output_free(D, selected_pic);
                previewForm.picture1.Image = pic_size_small(out_pic);
                previewForm.Show();
            }
            // Cursor mode writes the remapped picture straight to the tab, with no preview.
            if (this.Text == "Cursor")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Bitmap B = reform_24bppRgb(t.Picture.Image);
                byte[] map = new byte[256];
                for (int i = 0; i < 256; i++)
                    map[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
                TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new ColorRemapping(map, map, map));
                t.Picture.Image = texfil.Apply(B);
            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }
    }

    /// <summary>
    /// Rebuilds the free-form remapping preview when the checkbox changes, reading the shared
    /// previewForm field and rebuilding the same table.
    /// </summary>
    void lbr_color_remapping_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap A = reform_24bppRgb(t.Picture.Image);
            byte[] map = new byte[256];
            for (int i = 0; i < 256; i++)
                map[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));


            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new ColorRemapping(map, map, map));
            Bitmap B = texfil.Apply(reform_24bppRgb(A));
            Bitmap C = free_selection.GetSelectedAreaImage(B, Color.Transparent, free_selection.points);
            Bitmap D = output_free(A, C);
            previewForm.picture1.Image = pic_size_small(D);

        }
        // Checked: the whole picture is remapped and passed first, with the unfiltered free-form
        // cut-out second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap A = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            byte[] map = new byte[256];
            for (int i = 0; i < 256; i++)
                map[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new ColorRemapping(map, map, map));
            Bitmap B = texfil.Apply(reform_24bppRgb(t.Picture.Image));
            Bitmap C = output_free(B, A);
            previewForm.picture1.Image = pic_size_small(C);
        }
    }

    /// <summary>
    /// Rectangular remapping preview rebuild. The unchecked branch starts from rect_checkchange and
    /// the checked branch from rct_selection.selected_image, with output's argument order reversed
    /// between them.
    /// </summary>
    void lbr_color_remapping_rect_CheckedChanged(object who, EventArgs e)
    {

        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            Bitmap A = rect_checkchange();
            byte[] map = new byte[256];
            for (int i = 0; i < 256; i++)
                map[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new ColorRemapping(map, map, map));
            Bitmap B = texfil.Apply(A);
            Bitmap C = output(t.Picture.Image, B);
            Image D = reform_24bppRgb(C);
            previewForm.picture1.Image = pic_size_small(D);
        }

        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            Image loadimage = t.Picture.Image;

            Image A = rct_selection.selected_image();
            Image B = A;
            Bitmap C = reform_24bppRgb(B);
            byte[] map = new byte[256];
            for (int i = 0; i < 256; i++)
                map[i] = (byte)Math.Min(255, Math.Pow(2, (2 + i) / 32.0));
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new ColorRemapping(map, map, map));
            Bitmap D = texfil.Apply(C);
            Bitmap E = output(D, t.Picture.Image);
            Image F = reform_24bppRgb(E);
            previewForm.picture1.Image = pic_size_small(F);
        }
    }

    /// <summary>
    /// Commits the remapped result read from the preview image's Tag, then closes the preview.
    /// </summary>
    void lbr_color_remapping_btn_Click(object who, EventArgs e)
    {
        ImageTab t = (ImageTab)tab_control.SelectedTab;
        t.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Labyrinth convolution, using the same dispatch as the other Click handlers with a fixed 3×3
    /// kernel.
    /// </summary>
    void lbr_convolution_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image loadimage = t.Picture.Image;
                Image A = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_convolution_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_convolution_btn_Click);
                Image B = A;
                Bitmap C = reform_24bppRgb(B);
                // The kernel's weights sum to 1 and the divisor is 5, so a flat area keeps only a
                // fifth of its level: 200 becomes 40. Brightness rising from the top-left toward
                // the bottom-right raises the sum, and the opposite direction lowers it. AForge
                // clamps each result to 0–255.
                int[,] kernel = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

                TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new Convolution(kernel, 5));
                Bitmap selected_pic = texfil.Apply(C);
                Bitmap out_pic = output(t.Picture.Image, selected_pic);
                Image out_img = reform_24bppRgb(out_pic);
                previewForm.picture1.Image = pic_size_small(out_img);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image loadimage = t.Picture.Image;
                Bitmap B = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_convolution_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_convolution_btn_Click);
                // As in the other free-form branches, the whole picture is convolved before being
                // cut to the outline. Pixels just inside the outline are therefore computed from
                // neighbours outside the selection.
                Bitmap D = reform_24bppRgb(t.Picture.Image);
                int[,] kernel = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };
                TexturedFilter texfil1 = new TexturedFilter(new LabyrinthTexture(), new Convolution(kernel, 5));
                Bitmap E = texfil1.Apply(reform_24bppRgb(D));
                Bitmap selected_pic = free_selection.GetSelectedAreaImage(E, Color.Transparent, free_selection.points);
                Bitmap out_pic = output_free(D, selected_pic);
                previewForm.picture1.Image = pic_size_small(out_pic);
                previewForm.Show();
            }
            // Cursor mode convolves and blends the whole picture and stores it directly in the
            // tab.
            if (this.Text == "Cursor")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Bitmap B = reform_24bppRgb(t.Picture.Image);
                int[,] kernel = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };
                TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new Convolution(kernel, 5));
                t.Picture.Image = texfil.Apply(B);
            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }
    }

    /// <summary>
    /// Rebuilds the free-form convolution preview. Both branches convolve the entire picture and
    /// differ only in what output_free receives first.
    /// </summary>
    void lbr_convolution_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap A = reform_24bppRgb(t.Picture.Image);
            int[,] kernel = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new Convolution(kernel, 5));
            Bitmap B = texfil.Apply(reform_24bppRgb(A));
            Bitmap C = free_selection.GetSelectedAreaImage(B, Color.Transparent, free_selection.points);
            Bitmap D = output_free(A, C);
            previewForm.picture1.Image = pic_size_small(D);

        }
        // Checked: the convolved whole picture goes first and the unfiltered cut-out from
        // free_selection.Image second.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            t.Picture.Invalidate();
            Bitmap A = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

            int[,] kernel = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };

            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new Convolution(kernel, 5));
            Bitmap B = texfil.Apply(reform_24bppRgb(t.Picture.Image));
            Bitmap C = output_free(B, A);
            previewForm.picture1.Image = pic_size_small(C);
        }

    }

    /// <summary>
    /// Rebuilds the rectangular convolution preview when the checkbox changes, using the shared
    /// previewForm field.
    /// </summary>
    void lbr_convolution_rect_CheckedChanged(object who, EventArgs e)
    {

        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            Bitmap A = rect_checkchange();
            int[,] kernel = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new Convolution(kernel, 5));
            Bitmap B = texfil.Apply(A);
            Bitmap C = output(t.Picture.Image, B);
            Image D = reform_24bppRgb(C);
            previewForm.picture1.Image = pic_size_small(D);
        }

        // Here the convolution runs on the cut-out rectangle alone, so its border pixels have no
        // outside neighbours to draw on, unlike in the free-form path.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTab t = (ImageTab)tab_control.SelectedTab;
            Image loadimage = t.Picture.Image;

            Image A = rct_selection.selected_image();
            Image B = A;
            Bitmap C = reform_24bppRgb(B);
            int[,] kernel = new int[,] { { -2, -1, 0 }, { -1, 1, 1 }, { 0, 1, 2 } };
            TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new Convolution(kernel, 5));
            Bitmap D = texfil.Apply(C);
            Bitmap E = output(D, t.Picture.Image);
            Image F = reform_24bppRgb(E);
            previewForm.picture1.Image = pic_size_small(F);
        }
    }

    /// <summary>
    /// Commits the convolution result from the preview image's Tag and closes the preview, with the
    /// same null and cast behaviour as the other button handlers.
    /// </summary>
    void lbr_convolution_btn_Click(object who, EventArgs e)
    {
        ImageTab t = (ImageTab)tab_control.SelectedTab;
        t.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Labyrinth gamma correction, dispatched by this.Text like the other effects. It wires
    /// handlers named for gamma correction to the preview's checkbox and button.
    /// </summary>
    void lbr_gama_correction_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image loadimage = t.Picture.Image;
                Image A = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_gama_correction_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_gama_correction_btn_Click);
                Image B = A;
                Bitmap C = reform_24bppRgb(B);
                // AForge raises each level, scaled to 0–1, to the power 1/gamma, so gamma 0.5
                // squares it. For example, 128 becomes about 64, while 0 and 255 stay put, which
                // darkens midtones wherever the texture lets the filter through.
                TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new GammaCorrection(0.5));
                Bitmap selected_pic = texfil.Apply(C);
                Bitmap out_pic = output(t.Picture.Image, selected_pic);
                Image out_img = reform_24bppRgb(out_pic);
                previewForm.picture1.Image = pic_size_small(out_img);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Image loadimage = t.Picture.Image;
                Bitmap B = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(lbr_gama_correction_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(lbr_gama_correction_btn_Click);
                // The whole picture is converted once here and converted again as it is passed to
                // the filter, matching the other free-form branches.
                Bitmap D = reform_24bppRgb(t.Picture.Image);
                TexturedFilter texfil1 = new TexturedFilter(new LabyrinthTexture(), new GammaCorrection(.5));
                Bitmap E = texfil1.Apply(reform_24bppRgb(D));
                Bitmap selected_pic = free_selection.GetSelectedAreaImage(E, Color.Transparent, free_selection.points);
                Bitmap out_pic = output_free(D, selected_pic);
                previewForm.picture1.Image = pic_size_small(out_pic);
                previewForm.Show();
            }
            // Cursor mode applies the gamma-corrected texture blend to the whole picture
            // immediately, with no preview.
            if (this.Text == "Cursor")
            {
                ImageTab t = (ImageTab)tab_control.SelectedTab;
                t.Picture.Invalidate();
                Bitmap B = reform_24bppRgb(t.Picture.Image);
                TexturedFilter texfil = new TexturedFilter(new LabyrinthTexture(), new GammaCorrection(.5));
                t.Picture.Image = texfil.Apply(B);
            }
        }
        catch (Exception) { MessageBox.Show("No Region Selected"); }
    }
}
