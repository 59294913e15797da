/*
 * Applies AForge effects (grayscale, brightness, contrast, sharpen and sepia) through a
 * TexturedFilter driven by a LabyrinthTexture, which mixes filtered and unfiltered pixels in
 * proportion to the texture. The brightness, contrast, sharpen and sepia Click handlers read the
 * form caption to pick a mode. In rectangle or free-form mode they build a fresh PreviewForm, wire
 * its checkbox and button to the matching handlers, and show a shrunken preview. In cursor mode
 * they filter the whole picture at once. The checkbox handlers rebuild the preview with the two
 * images swapped in the composite, and the button handlers commit the preview's Tag image to the
 * active tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;

internal partial class simple_edit : Form
{
    /// <summary>
    /// Rebuilds the rectangle-mode grayscale preview whenever the preview checkbox toggles. It
    /// reads the shared previewForm field, so it always acts on whichever preview window was
    /// created most recently.
    /// </summary>
    private void lbr_gray_scale_rect_CheckedChanged(object who, EventArgs e)
	{

        // Unchecked: the bitmap from rect_checkchange is filtered as it comes, with no
        // reform_24bppRgb step, and is passed to output second, after the tab's full image.
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            Bitmap selected_area_image = rect_checkchange();
            // The grayscale weights are 0.2/1.2 ≈ 0.167 for red, 0.4/1.2 ≈ 0.333 for green and
            // 0.6/1.2 = 0.5 for blue. They sum to 1, so a white pixel (255,255,255) maps to 255
            // and no mix can leave the byte range.
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));
            Bitmap tmpp = filter.Apply(selected_area_image);

            // The tab image is the first argument and the filtered selection the second; the
            // checked branch reverses this order.
            Bitmap newsize3 = output(tp.Picture.Image, tmpp);
            
            var prename = reform_24bppRgb(newsize3);

            this.previewForm.picture1.Image = pic_size_small(prename);
        
        }
        // Checked: the filtered selection is passed to output first and the tab image second, so
        // the two images trade the roles they play in the composite.
        if (this.previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            Image image = tp.Picture.Image;

            Image selected_area_image = this.rct_selection.selected_image();

            Image bmp = selected_area_image;
            // Unlike the unchecked branch, the selection goes through reform_24bppRgb before the
            // filter sees it.
            Bitmap ab = reform_24bppRgb(bmp);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Grayscale(0.2 / 1.2, 0.4 / 1.2, 0.6 / 1.2));  
            Bitmap tmppp = filter.Apply(ab);

            Bitmap newsize = output(tmppp, tp.Picture.Image);


            var pname2 = reform_24bppRgb(newsize);
            this.previewForm.picture1.Image =pic_size_small(pname2);
        }
	}

    /// <summary>
    /// Commits the grayscale preview. The image stored in the preview picture's Tag, not the
    /// shrunken preview bitmap, becomes the tab's picture. The cast requires Tag to hold an Image,
    /// and picture1 must have an image or the property access throws.
    /// </summary>
    private void lbr_gray_scale_btn_Click(object who, EventArgs e)
	{
			var tp = (ImageTab)this.tab_control.SelectedTab;

			tp.Picture.Image = (Image)this.previewForm.picture1.Image.Tag;
			// Both Close calls resolve through FindForm: first the form that owns button1, then
			// previewForm itself.
			this.previewForm.button1.FindForm().Close();
			this.previewForm.FindForm().Close();
    }

    /// <summary>
    /// Dispatches on this.Text, which is compared against exact caption strings. A caption that
    /// matches none of the three does nothing. An exception from any branch, such as reading a
    /// selection that doesn't exist, ends in the same message box.
    /// </summary>
    private void lbr_brightness_Click(object who, EventArgs e)
	{
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Image image = tp.Picture.Image;

                // The selection is read before previewForm is replaced. If this read throws, no
                // new preview is created or wired.
                Image selected_area_image = this.rct_selection.selected_image();
                // A new PreviewForm is made on each Click, and the handlers are attached to this
                // instance only. The shared previewForm field is what the checkbox and button
                // handlers read later.
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_brightness_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_brightness_btn_Click);


                Image bmp = selected_area_image;
                Bitmap ab = reform_24bppRgb(bmp);
                // With a TexturedFilter, each output pixel is filtered × texture + source × (1 −
                // texture). Where the labyrinth texture is 0 the selection is unchanged; where it
                // is 1 it gets the full BrightnessCorrection(0.5).
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new BrightnessCorrection(0.5));
                Bitmap tmpp = filter.Apply(ab);

                // The same argument order as the unchecked checkbox branch: the full tab image
                // first and the filtered selection second.
                Bitmap newsize3 = output(tp.Picture.Image, tmpp);

                Image prename = reform_24bppRgb(newsize3);
                this.previewForm.picture1.Image = pic_size_small(prename);
                // Show is non-modal, so this handler returns at once. The image is committed
                // later, if ever, by lbr_brightness_btn_Click.
                this.previewForm.Show();
            }
            // Free-form mode filters the whole picture first. It then cuts the selection shape out
            // of the filtered result with GetSelectedAreaImage, filling outside the points with
            // Color.Transparent, and output_free combines that cut-out with the unfiltered
            // picture.
            if (this.Text == "Free Form Selection")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Image image = tp.Picture.Image;

                // This read of the free selection comes before previewForm is replaced, so a
                // failing selection throws into the catch before any window is built.
                Image selected_area_image = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_brightness_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_brightness_btn_Click);


                Image bmp = tp.Picture.Image;
                Bitmap ab = reform_24bppRgb(bmp);
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new BrightnessCorrection(0.5));
                // ab is passed through reform_24bppRgb a second time before filtering.
                Bitmap tmpp = filter.Apply(reform_24bppRgb(ab));
                Bitmap newsize3 = this.free_selection.GetSelectedAreaImage(tmpp, Color.Transparent, this.free_selection.points);
                // The unfiltered picture is first and the filtered cut-out second, matching the
                // unchecked branch of lbr_brightness_free_CheckedChanged.
                Bitmap newsize = output_free(ab, newsize3);

                this.previewForm.picture1.Image = pic_size_small(newsize);
                this.previewForm.Show();
            }
            // Cursor mode has no preview. The filtered whole image replaces the tab's picture
            // immediately, and no PreviewForm is created or wired.
            if (this.Text == "Cursor")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Bitmap ab = reform_24bppRgb(tp.Picture.Image);
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new BrightnessCorrection(0.5));
                tp.Picture.Image = filter.Apply(ab);

            }
        }
        catch (Exception e100)
        {
            // Every failure in the branches above shows this same text, whatever its actual cause.
            MessageBox.Show("No Region Selected");
        }
    }


    /// <summary>
    /// Rebuilds the free-form brightness preview when the checkbox toggles. It reads the current
    /// free_selection points each time, so a changed selection is reflected on the next toggle.
    /// </summary>
    private void lbr_brightness_free_CheckedChanged(object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            tp.Picture.Invalidate();
            // original is the unfiltered base. The filter works on a second reform_24bppRgb pass
            // of it, not on original itself.
            Bitmap original = reform_24bppRgb(tp.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new BrightnessCorrection(0.5));
            Bitmap tmpp = filter.Apply(reform_24bppRgb(original));
            // Only pixels inside the selection points are kept from the filtered image; the rest
            // are set to Color.Transparent.
            Bitmap newsize3 = this.free_selection.GetSelectedAreaImage(tmpp, Color.Transparent, this.free_selection.points);

            Bitmap newsize = output_free(original, newsize3);

            this.previewForm.picture1.Image = pic_size_small(newsize);

        }
        // Checked: the unfiltered selection shape is cut out and the whole picture is filtered.
        // output_free gets the filtered whole first and the unfiltered cut-out second, the reverse
        // of the unchecked roles.
        if (this.previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            tp.Picture.Invalidate();

            // The cut-out comes from free_selection.Image, not from the tab picture, so it shows
            // whatever image the free selection holds.
            Bitmap tmp2 = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);

            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new BrightnessCorrection(0.5));

            Bitmap tmp3 = filter.Apply(reform_24bppRgb(tp.Picture.Image));
            Bitmap newsize = output_free(tmp3, tmp2);


            this.previewForm.picture1.Image = pic_size_small(newsize);
        }
    }

    /// <summary>
    /// The same rectangle preview logic as the grayscale handler, but with
    /// BrightnessCorrection(0.5) as the textured effect.
    /// </summary>
    private void lbr_brightness_rect_CheckedChanged(object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            // In the unchecked path, rect_checkchange supplies the selection and it is filtered
            // without a reform_24bppRgb step.
            Bitmap selected_area_image = rect_checkchange();


            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new BrightnessCorrection(0.5));
            Bitmap tmpp = filter.Apply(selected_area_image);


            Bitmap newsize3 = output(tp.Picture.Image, tmpp);


            Image prename = reform_24bppRgb(newsize3);
            this.previewForm.picture1.Image = pic_size_small(prename);

        }
        // The checked path reverses output's arguments, putting the filtered selection first and
        // the tab image second.
        if (this.previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            Image image = tp.Picture.Image;

            Image selected_area_image = this.rct_selection.selected_image();

            Image pname = selected_area_image;
            Bitmap ab = reform_24bppRgb(pname);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new BrightnessCorrection(0.5));
            Bitmap tmppp = filter.Apply(ab);
            Bitmap newsize = output(tmppp, tp.Picture.Image);
   
    
    
            Image pname2 = reform_24bppRgb(newsize);
            this.previewForm.picture1.Image = pic_size_small(pname2);
        }
    }

    /// <summary>
    /// Commits the brightness preview's Tag image to the selected tab and closes the preview. It
    /// relies on the same Tag precondition as the grayscale commit.
    /// </summary>
    private void lbr_brightness_btn_Click(object who, EventArgs e)
    {
        var tp = (ImageTab)this.tab_control.SelectedTab;

        tp.Picture.Image = (Image)this.previewForm.picture1.Image.Tag;
        this.previewForm.button1.FindForm().Close();
        this.previewForm.FindForm().Close();
           
    }
    /// <summary>
    /// The same three-mode dispatch as lbr_brightness_Click, but it applies ContrastCorrection(0.5)
    /// and wires the contrast checkbox and button handlers.
    /// </summary>
    private void lbr_contrast_Click(object who, EventArgs e)
	{
        try
        {

            if (this.Text == "Rectangular Selection")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Image image = tp.Picture.Image;

                Image selected_area_image = this.rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // The checkbox handler chosen depends on the mode: rect here, free in the
                // free-form branch. Both share lbr_contrast_btn_Click.
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_contrast_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_contrast_btn_Click);


                Image bmp = selected_area_image;
                Bitmap ab = reform_24bppRgb(bmp);
                // Because of the texture weighting, contrast is raised fully only where the
                // labyrinth texture is 1 and fades toward the untouched source where it nears 0.
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ContrastCorrection(0.5));
                Bitmap tmpp = filter.Apply(ab);

                Bitmap newsize3 = output(tp.Picture.Image, tmpp);

                Image prename = reform_24bppRgb(newsize3);
                this.previewForm.picture1.Image = pic_size_small(prename);
                this.previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Image image = tp.Picture.Image;

                // If this free-selection read throws, the catch runs before a PreviewForm is
                // created.
                Image selected_area_image = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_contrast_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_contrast_btn_Click);


                Image bmp = tp.Picture.Image;
                Bitmap ab = reform_24bppRgb(bmp);
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ContrastCorrection(0.5));
                Bitmap tmpp = filter.Apply(reform_24bppRgb(ab));
                Bitmap newsize3 = this.free_selection.GetSelectedAreaImage(tmpp, Color.Transparent, this.free_selection.points);
                Bitmap newsize = output_free(ab, newsize3);

                this.previewForm.picture1.Image = pic_size_small(newsize);
                this.previewForm.Show();
            }
            // Cursor mode writes the contrast-filtered whole image straight into the tab, with no
            // preview or undo step here.
            if (this.Text == "Cursor")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Bitmap ab = reform_24bppRgb(tp.Picture.Image);
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ContrastCorrection(0.5));
                tp.Picture.Image = filter.Apply(ab);

            }
        }
        catch (Exception exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form contrast preview toggle. Unchecked filters inside the shape; checked swaps the
    /// roles in output_free, as the brightness version does.
    /// </summary>
    private void lbr_contrast_free_CheckedChanged(object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            tp.Picture.Invalidate();
            Bitmap original = reform_24bppRgb(tp.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ContrastCorrection(0.5));
            // The filter gets a second reform_24bppRgb pass of original, and original stays
            // unfiltered as the base.
            Bitmap tmpp = filter.Apply(reform_24bppRgb(original));
            Bitmap newsize3 = this.free_selection.GetSelectedAreaImage(tmpp, Color.Transparent, this.free_selection.points);

            Bitmap newsize = output_free(original, newsize3);

            this.previewForm.picture1.Image = pic_size_small(newsize);

        }
        // Checked: the filtered whole picture goes first and the unfiltered cut-out from
        // free_selection.Image goes second.
        if (this.previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            tp.Picture.Invalidate();

            Bitmap tmp2 = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);

            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ContrastCorrection(0.5));

            Bitmap tmp3 = filter.Apply(reform_24bppRgb(tp.Picture.Image));
            Bitmap newsize = output_free(tmp3, tmp2);


            this.previewForm.picture1.Image = pic_size_small(newsize);
        }
    }

    /// <summary>
    /// Rectangle contrast preview toggle. The unchecked path puts the tab image first in output,
    /// and the checked path puts the filtered selection first.
    /// </summary>
    private void lbr_contrast_rect_CheckedChanged(object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            // rect_checkchange supplies the unchecked selection, and it is filtered without a
            // reform_24bppRgb step.
            Bitmap selected_area_image = rect_checkchange();


            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ContrastCorrection(0.5));
            Bitmap tmpp = filter.Apply(selected_area_image);


            Bitmap newsize3 = output(tp.Picture.Image, tmpp);


            Image prename = reform_24bppRgb(newsize3);
            this.previewForm.picture1.Image = pic_size_small(prename);

        }
        if (this.previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            Image image = tp.Picture.Image;

            // The checked path reads the selection from rct_selection and reforms it before
            // filtering.
            Image selected_area_image = this.rct_selection.selected_image();

            Image pname = selected_area_image;
            Bitmap ab = reform_24bppRgb(pname);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new ContrastCorrection(0.5));
            Bitmap tmppp = filter.Apply(ab);
            Bitmap newsize = output(tmppp, tp.Picture.Image);



            Image pname2 = reform_24bppRgb(newsize);
            this.previewForm.picture1.Image = pic_size_small(pname2);
        }
    }
    /// <summary>
    /// Commits the contrast preview's Tag image and closes the preview window. Tag must hold an
    /// Image for the cast to succeed.
    /// </summary>
    private void lbr_contrast_btn_Click(object who, EventArgs e)
    {
        var tp = (ImageTab)this.tab_control.SelectedTab;

        tp.Picture.Image = (Image)this.previewForm.picture1.Image.Tag;
        this.previewForm.button1.FindForm().Close();
        this.previewForm.FindForm().Close();

    }
    /// <summary>
    /// The same three-mode dispatch, using Sharpen inside the textured filter. Sharpen's 3×3 kernel
    /// is 0 −1 0 / −1 5 −1 / 0 −1 0. A flat area of 100s stays 100 (5·100 − 4·100), while a 120
    /// pixel among 100s becomes 5·120 − 400 = 200.
    /// </summary>
    private void lbr_sharpen_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Image image = tp.Picture.Image;

                Image selected_area_image = this.rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // Wires the rectangle sharpen toggle and the shared sharpen commit button to this
                // new preview.
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_sharpen_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_sharpen_btn_Click);


                Image bmp = selected_area_image;
                Bitmap ab = reform_24bppRgb(bmp);
                // The texture weights the sharpened result against the source, so edges are
                // sharpened fully only where the labyrinth texture is high.
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sharpen());
                Bitmap tmpp = filter.Apply(ab);

                Bitmap newsize3 = output(tp.Picture.Image, tmpp);

                Image prename = reform_24bppRgb(newsize3);
                this.previewForm.picture1.Image = pic_size_small(prename);
                this.previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Image image = tp.Picture.Image;

                Image selected_area_image = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                // Free-form mode wires the free sharpen toggle instead of the rect one.
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_sharpen_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_sharpen_btn_Click);


                Image bmp = tp.Picture.Image;
                Bitmap ab = reform_24bppRgb(bmp);
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sharpen());
                // The whole picture is sharpened, then cut to the selection shape. Pixels near the
                // shape's border can take in neighbours from outside it.
                Bitmap tmpp = filter.Apply(reform_24bppRgb(ab));
                Bitmap newsize3 = this.free_selection.GetSelectedAreaImage(tmpp, Color.Transparent, this.free_selection.points);
                Bitmap newsize = output_free(ab, newsize3);

                this.previewForm.picture1.Image = pic_size_small(newsize);
                this.previewForm.Show();
            }
            // Cursor mode sharpens the whole image in place, with no preview.
            if (this.Text == "Cursor")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Bitmap ab = reform_24bppRgb(tp.Picture.Image);
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sharpen());
                tp.Picture.Image = filter.Apply(ab);

            }
        }
        catch (Exception exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form sharpen preview toggle. It is structured the same as the brightness and contrast
    /// free-form handlers.
    /// </summary>
    private void lbr_sharpen_free_CheckedChanged(object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            tp.Picture.Invalidate();
            Bitmap original = reform_24bppRgb(tp.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sharpen());
            Bitmap tmpp = filter.Apply(reform_24bppRgb(original));
            Bitmap newsize3 = this.free_selection.GetSelectedAreaImage(tmpp, Color.Transparent, this.free_selection.points);

            Bitmap newsize = output_free(original, newsize3);

            this.previewForm.picture1.Image = pic_size_small(newsize);
        
        }
        // Checked: the sharpened whole goes to output_free first and the unsharpened cut-out
        // second.
        if (this.previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            tp.Picture.Invalidate();

            Bitmap tmp2 = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);

            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sharpen());

            Bitmap tmp3 = filter.Apply(reform_24bppRgb(tp.Picture.Image));
            Bitmap newsize = output_free(tmp3, tmp2);


            this.previewForm.picture1.Image = pic_size_small(newsize);
            }
    }

    /// <summary>
    /// Rectangle sharpen preview toggle. The checkbox state decides which image output receives
    /// first.
    /// </summary>
    private void lbr_sharpen_rect_CheckedChanged(object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            Bitmap selected_area_image = rect_checkchange();


            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sharpen());
            Bitmap tmpp = filter.Apply(selected_area_image);


            // Unchecked: the tab image is first and the sharpened selection second.
            Bitmap newsize3 = output(tp.Picture.Image, tmpp);


            Image prename = reform_24bppRgb(newsize3);
            this.previewForm.picture1.Image = pic_size_small(prename);
        
        }
        if (this.previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            Image image = tp.Picture.Image;

            Image selected_area_image = this.rct_selection.selected_image();

            Image pname = selected_area_image;
            Bitmap ab = reform_24bppRgb(pname);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sharpen());
            Bitmap tmppp = filter.Apply(ab);
            // Checked: the sharpened selection is first and the tab image second.
            Bitmap newsize = output(tmppp, tp.Picture.Image);



            Image pname2 = reform_24bppRgb(newsize);
            this.previewForm.picture1.Image = pic_size_small(pname2);
        }
    }
    /// <summary>
    /// Commits the sharpen preview's Tag image to the active tab and closes the preview window.
    /// </summary>
    private void lbr_sharpen_btn_Click(object who, EventArgs e)
    {
        var tp = (ImageTab)this.tab_control.SelectedTab;

        tp.Picture.Image = (Image)this.previewForm.picture1.Image.Tag;
        this.previewForm.button1.FindForm().Close();
        this.previewForm.FindForm().Close();

    }
    /// <summary>
    /// The same three-mode dispatch with Sepia as the textured effect. It wires
    /// lbr_sepia_rect_CheckedChanged or lbr_sepia_free_CheckedChanged along with
    /// lbr_sepia_btn_Click.
    /// </summary>
    private void lbr_sepia_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Image image = tp.Picture.Image;

                // If this rectangle read throws, control goes to the catch before the sepia
                // preview is created.
                Image selected_area_image = this.rct_selection.selected_image();

                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_sepia_rect_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_sepia_btn_Click);

                Image bmp = selected_area_image;
                Bitmap ab = reform_24bppRgb(bmp);
                // Sepia is mixed with the source by the labyrinth texture, so the sepia tone
                // appears in proportion to the texture value at each pixel.
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sepia());
                Bitmap tmpp = filter.Apply(ab);

                Bitmap newsize3 = output(tp.Picture.Image, tmpp);

                Image prename = reform_24bppRgb(newsize3);
                this.previewForm.picture1.Image = pic_size_small(prename);
                this.previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Image image = tp.Picture.Image;

                // This read runs before the sepia preview is built, so a failing free selection
                // shows the message with no window.
                Image selected_area_image = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new System.EventHandler(this.lbr_sepia_free_CheckedChanged);
                previewForm.button1.Click += new System.EventHandler(this.lbr_sepia_btn_Click);


                Image bmp = tp.Picture.Image;
                Bitmap ab = reform_24bppRgb(bmp);
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sepia());
                Bitmap tmpp = filter.Apply(reform_24bppRgb(ab));
                Bitmap newsize3 = this.free_selection.GetSelectedAreaImage(tmpp, Color.Transparent, this.free_selection.points);
                // The unfiltered picture is first and the sepia cut-out second, matching the
                // unchecked free-form toggle.
                Bitmap newsize = output_free(ab, newsize3);

                this.previewForm.picture1.Image = pic_size_small(newsize);
                this.previewForm.Show();
            }
            // Cursor mode applies sepia to the whole image at once and replaces the tab's picture.
            if (this.Text == "Cursor")
            {
                var tp = (ImageTab)this.tab_control.SelectedTab;
                tp.Picture.Invalidate();

                Bitmap ab = reform_24bppRgb(tp.Picture.Image);
                TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sepia());
                tp.Picture.Image = filter.Apply(ab);

            }
        }
        catch (Exception exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Free-form sepia preview toggle, following the same pattern as the other free-form handlers.
    /// </summary>
    private void lbr_sepia_free_CheckedChanged(object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            tp.Picture.Invalidate();
            Bitmap original = reform_24bppRgb(tp.Picture.Image);
            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sepia());
            // Sepia runs on a second reform_24bppRgb pass of original, which stays the unfiltered
            // base.
            Bitmap tmpp = filter.Apply(reform_24bppRgb(original));
            Bitmap newsize3 = this.free_selection.GetSelectedAreaImage(tmpp, Color.Transparent, this.free_selection.points);

            Bitmap newsize = output_free(original, newsize3);

            this.previewForm.picture1.Image = pic_size_small(newsize);
        
        }
        // Checked: the sepia-filtered whole picture goes first and the untouched cut-out from
        // free_selection.Image second.
        if (this.previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            var tp = (ImageTab)this.tab_control.SelectedTab;
            tp.Picture.Invalidate();

            Bitmap tmp2 = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);

            TexturedFilter filter = new TexturedFilter(new LabyrinthTexture(), new Sepia());

            // The whole tab image is filtered here, not only the selection. Which pixels show
            // sepia depends on how output_free layers the cut-out over it.
            Bitmap tmp3 = filter.Apply(reform_24bppRgb(tp.Picture.Image));
            Bitmap newsize = output_free(tmp3, tmp2);


            this.previewForm.picture1.Image = pic_size_small(newsize);
        
        }
    }
}
