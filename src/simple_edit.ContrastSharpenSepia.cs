/*
 * Applies grayscale, contrast, sharpen and sepia edits to the image in the selected ImageTabPage,
 * using AForge filters. The contrast, sharpen and sepia Click handlers branch on the form's Text.
 * For "Rectangular Selection" or "Free Form Selection" they build a new PreviewForm, subscribe its
 * checkbox, button and, for contrast, trackbar to the matching handlers below, and show a filtered
 * preview. For "Cursor" they filter the whole tab image at once. The checkbox and trackbar
 * handlers rebuild the preview from the current selection and trackbar value, and the btn_Click
 * handlers copy the preview's Tag image back to the tab; all of them read the shared previewForm,
 * tab_control, rct_selection and free_selection fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using AForge.Imaging.Filters;

partial class simple_edit : Form
{
    /// <summary>
    /// Rebuilds the grayscale preview for a free-form selection when the preview checkbox toggles.
    /// The trackbar value sets all three Grayscale coefficients to value/300: a value of 100 gives
    /// 0.333 each, an even average of red, green and blue, while 150 gives 0.5 each, scaling that
    /// sum to 1.5. The two branches are separate if statements, so Unchecked runs the first,
    /// Checked runs the second, and Indeterminate leaves the preview as it was.
    /// </summary>
    private void gray_scale_free_CheckedChanged (object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double num1 = Convert.ToDouble(previewForm.trackbar1.Value);
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            tab1.Picture.Invalidate();
            // Unchecked: the filter runs over the whole image, GetSelectedAreaImage cuts the
            // polygon in free_selection.points from the filtered result, and output_free combines
            // that cut-out with the unfiltered bitmap1.
            Bitmap bitmap1 = this.reform_24bppRgb(tab1.Picture.Image);
            Grayscale grayscale = new Grayscale(num1 / 300.0, num1 / 300.0, num1 / 300.0);
            Bitmap bitmap2 = grayscale.Apply(this.reform_24bppRgb(bitmap1));
            Bitmap selectedAreaImage = this.free_selection.GetSelectedAreaImage(bitmap2, Color.Transparent, this.free_selection.points);
            Bitmap bitmap3 = this.output_free(bitmap1, selectedAreaImage);
            this.previewForm.picture1.Image = this.pic_size_small(bitmap3);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        double num = Convert.ToDouble(this.previewForm.trackbar1.Value);
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        tab.Picture.Invalidate();
        // Checked: the polygon is cut from the unfiltered tab image instead, the grayscale covers
        // the whole image, and output_free receives the filtered image first and the cut-out
        // second.
        Bitmap selectedAreaImage1 = this.free_selection.GetSelectedAreaImage(tab.Picture.Image, Color.Transparent, this.free_selection.points);
        Grayscale grayscale1 = new Grayscale(num / 300.0, num / 300.0, num / 300.0);
        Bitmap image = grayscale1.Apply(this.reform_24bppRgb(tab.Picture.Image));
        Bitmap bitmap = this.output_free(image, selectedAreaImage1);
        this.previewForm.picture1.Image = this.pic_size_small(bitmap);
    }

    /// <summary>
    /// Trackbar handler for the rectangular grayscale preview; its body matches
    /// gray_scale_rect_CheckedChanged, so the preview follows both the slider and the checkbox with
    /// the same value/300 coefficients.
    /// </summary>
    private void gray_scale_rect_ValueChanged (object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double num1 = Convert.ToDouble(this.previewForm.trackbar1.Value);
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            // Unchecked: the pixels to filter come from rect_checkchange, and output receives the
            // original tab image first and the filtered pixels second.
            Bitmap bitmap1 = this.rect_checkchange();
            Grayscale grayscale = new Grayscale(num1 / 300.0, num1 / 300.0, num1 / 300.0);
            Image image1 = grayscale.Apply(bitmap1);
            Bitmap bitmap2 = this.output(tab1.Picture.Image, image1);
            // The combined bitmap goes through reform_24bppRgb again before pic_size_small
            // produces the image shown in the preview box.
            Image image2 = this.reform_24bppRgb(bitmap2);
            this.previewForm.picture1.Image = this.pic_size_small(image2);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        double num = Convert.ToDouble(this.previewForm.trackbar1.Value);
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        Image image3 = tab.Picture.Image;
        // Checked: the pixels come from rct_selection.selected_image, and output receives the
        // filtered pixels first and the tab image second.
        Image image4 = this.rct_selection.selected_image();
        Bitmap image5 = this.reform_24bppRgb(image4);
        Grayscale grayscale1 = new Grayscale(num / 300.0, num / 300.0, num / 300.0);
        Image image6 = grayscale1.Apply(image5);
        Bitmap bitmap = this.output(image6, tab.Picture.Image);
        Image image7 = this.reform_24bppRgb(bitmap);
        this.previewForm.picture1.Image = this.pic_size_small(image7);
    }

    /// <summary>
    /// Checkbox handler for the rectangular grayscale preview, running the same steps as
    /// gray_scale_rect_ValueChanged; with the box Indeterminate neither branch runs.
    /// </summary>
    private void gray_scale_rect_CheckedChanged (object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double num1 = Convert.ToDouble(this.previewForm.trackbar1.Value);
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            // Unchecked: rect_checkchange supplies the region, grayscale is applied at the current
            // trackbar value, and output merges it over the tab image.
            Bitmap bitmap1 = this.rect_checkchange();
            Grayscale grayscale = new Grayscale(num1 / 300.0, num1 / 300.0, num1 / 300.0);
            Image image1 = grayscale.Apply(bitmap1);
            Bitmap bitmap2 = this.output(tab1.Picture.Image, image1);
            Image image2 = this.reform_24bppRgb(bitmap2);
            this.previewForm.picture1.Image = this.pic_size_small(image2);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        double num = Convert.ToDouble(this.previewForm.trackbar1.Value);
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        Image image3 = tab.Picture.Image;
        // Checked: the region is taken from rct_selection.selected_image and passed through
        // reform_24bppRgb before filtering.
        Image image4 = this.rct_selection.selected_image();
        Bitmap image5 = this.reform_24bppRgb(image4);
        Grayscale grayscale1 = new Grayscale(num / 300.0, num / 300.0, num / 300.0);
        Image image6 = grayscale1.Apply(image5);
        Bitmap bitmap = this.output(image6, tab.Picture.Image);
        Image image7 = this.reform_24bppRgb(bitmap);
        this.previewForm.picture1.Image = this.pic_size_small(image7);
    }

    /// <summary>
    /// Commits the grayscale preview: the tab picture is set to whatever Image the preview image's
    /// Tag holds, so a null Tag leaves the tab without an image. The preview form is then closed.
    /// </summary>
    private void gray_scale_btn_Click (object who, EventArgs e)
    {
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        tab.Picture.Image = (Image)this.previewForm.picture1.Image.Tag;
        this.previewForm.button1.FindForm().Close();
        this.previewForm.FindForm().Close();
    }

    /// <summary>
    /// Starts a contrast edit. The three tests on this.Text are independent, and since the strings
    /// differ, at most one branch acts; any other Text does nothing. An exception thrown in any
    /// branch is caught and reported with the "No Region Selected" message box instead of reaching
    /// the caller.
    /// </summary>
    private void contrast_Click (object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Image image = tab.Picture.Image;
                Image image1 = this.rct_selection.selected_image();
                // Each call replaces previewForm with a new instance and subscribes the
                // rectangular handlers, including the trackbar handler that updates the preview as
                // the slider moves.
                this.previewForm = new PreviewForm(100, 1);
                this.previewForm.ShowInTaskbar = false;
                this.previewForm.checkbox1.CheckedChanged += new EventHandler(this.contrast_rect_CheckedChanged);
                this.previewForm.button1.Click += new EventHandler(this.contrast_btn_Click);
                this.previewForm.trackbar1.ValueChanged += new EventHandler(this.contrast_rect_ValueChanged);
                Image image2 = image1;
                Bitmap image3 = this.reform_24bppRgb(image2);
                // The first preview uses a fixed factor of 0.1, which equals the value/10 mapping
                // of the slider handlers at a trackbar value of 1.
                ContrastCorrection contrastCorrection = new ContrastCorrection(0.1);
                Image image4 = contrastCorrection.Apply(image3);
                Bitmap bitmap1 = this.output(tab.Picture.Image, image4);
                Image image5 = this.reform_24bppRgb(bitmap1);
                this.previewForm.picture1.Image = this.pic_size_small(image5);
                this.previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Image image = tab.Picture.Image;
                this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
                // For free-form selections the checkbox and trackbar are subscribed to the
                // free-form handlers, while the commit button shares contrast_btn_Click with the
                // rectangular path.
                this.previewForm = new PreviewForm(100, 1);
                this.previewForm.ShowInTaskbar = false;
                this.previewForm.checkbox1.CheckedChanged += new EventHandler(this.contrast_free_CheckedChanged);
                this.previewForm.button1.Click += new EventHandler(this.contrast_btn_Click);
                this.previewForm.trackbar1.ValueChanged += new EventHandler(this.contrast_free_ValueChanged);
                // Contrast is applied to the whole image, the selection polygon is cut from the
                // result, and output_free merges it with the unfiltered image1.
                Bitmap image1 = this.reform_24bppRgb(tab.Picture.Image);
                ContrastCorrection contrastCorrection = new ContrastCorrection(0.1);
                Image image2 = contrastCorrection.Apply(this.reform_24bppRgb(image1));
                Bitmap selectedAreaImage = this.free_selection.GetSelectedAreaImage(image2, Color.Transparent, this.free_selection.points);
                Bitmap bitmap1 = this.output_free(image1, selectedAreaImage);
                this.previewForm.picture1.Image = this.pic_size_small(bitmap1);
                this.previewForm.Show();
            }
            if (!(this.Text == "Cursor"))
                return;
            // Cursor mode skips the preview: the whole tab image is filtered and replaced at once
            // with the same 0.1 factor.
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            tab1.Picture.Invalidate();
            Bitmap bitmap = this.reform_24bppRgb(tab1.Picture.Image);
            ContrastCorrection histogramEqualization = new ContrastCorrection(0.1);
            tab1.Picture.Image = histogramEqualization.Apply(bitmap);
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Recomputes the free-form contrast preview when the slider moves. The factor is trackbar
    /// value / 10, so a value of 15 gives 1.5 and a value of 5 gives 0.5. The body matches
    /// contrast_free_CheckedChanged.
    /// </summary>
    private void contrast_free_ValueChanged (object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double num1 = Convert.ToDouble(this.previewForm.trackbar1.Value);
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            tab1.Picture.Invalidate();
            // Unchecked: contrast covers the whole image, then the polygon from
            // free_selection.points is cut from the filtered copy and combined with the unfiltered
            // bitmap1.
            Bitmap bitmap1 = this.reform_24bppRgb(tab1.Picture.Image);
            ContrastCorrection contrastCorrection = new ContrastCorrection(num1 / 10.0);
            Bitmap image = contrastCorrection.Apply(this.reform_24bppRgb(bitmap1));
            Bitmap selectedAreaImage = this.free_selection.GetSelectedAreaImage(image, Color.Transparent, this.free_selection.points);
            Bitmap bitmap2 = this.output_free(bitmap1, selectedAreaImage);
            this.previewForm.picture1.Image = this.pic_size_small(bitmap2);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        double num = Convert.ToDouble(this.previewForm.trackbar1.Value);
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        tab.Picture.Invalidate();
        // Checked: the polygon is cut from free_selection.Image rather than the tab image, and
        // output_free receives the filtered tab image first.
        Bitmap selectedAreaImage1 = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
        ContrastCorrection contrastCorrection1 = new ContrastCorrection(num / 10.0);
        Bitmap image1 = contrastCorrection1.Apply(this.reform_24bppRgb(tab.Picture.Image));
        Bitmap bitmap = this.output_free(image1, selectedAreaImage1);
        this.previewForm.picture1.Image = this.pic_size_small(bitmap);
    }

    /// <summary>
    /// Checkbox handler for the free-form contrast preview; it uses the same value/10 factor as the
    /// slider handler, so toggling keeps the current strength.
    /// </summary>
    private void contrast_free_CheckedChanged (object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double num1 = Convert.ToDouble(this.previewForm.trackbar1.Value);
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            tab1.Picture.Invalidate();
            // Unchecked branch, same steps as the slider handler: filter everything, cut the
            // polygon from the result, merge it with the original.
            Bitmap bitmap1 = this.reform_24bppRgb(tab1.Picture.Image);
            ContrastCorrection contrastCorrection = new ContrastCorrection(num1 / 10.0);
            Bitmap image = contrastCorrection.Apply(this.reform_24bppRgb(bitmap1));
            Bitmap selectedAreaImage = this.free_selection.GetSelectedAreaImage(image, Color.Transparent, this.free_selection.points);
            Bitmap bitmap2 = this.output_free(bitmap1, selectedAreaImage);
            this.previewForm.picture1.Image = this.pic_size_small(bitmap2);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        double num = Convert.ToDouble(this.previewForm.trackbar1.Value);
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        tab.Picture.Invalidate();
        // Checked branch: the cut-out comes from free_selection.Image while the contrast applies
        // to the tab image.
        Bitmap selectedAreaImage1 = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
        ContrastCorrection contrastCorrection1 = new ContrastCorrection(num / 10.0);
        Bitmap image1 = contrastCorrection1.Apply(this.reform_24bppRgb(tab.Picture.Image));
        Bitmap bitmap = this.output_free(image1, selectedAreaImage1);
        this.previewForm.picture1.Image = this.pic_size_small(bitmap);
    }

    /// <summary>
    /// Slider handler for the rectangular contrast preview, with factor trackbar value / 10; for
    /// example, a value of 20 gives a factor of 2.0.
    /// </summary>
    private void contrast_rect_ValueChanged (object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double num1 = Convert.ToDouble(this.previewForm.trackbar1.Value);
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            // Unchecked: rect_checkchange supplies the pixels, and output places the filtered
            // result after the original tab image.
            Bitmap bitmap1 = this.rect_checkchange();
            ContrastCorrection contrastCorrection = new ContrastCorrection(num1 / 10.0);
            Image image1 = contrastCorrection.Apply(bitmap1);
            Bitmap bitmap2 = this.output(tab1.Picture.Image, image1);
            Image image2 = this.reform_24bppRgb(bitmap2);
            this.previewForm.picture1.Image = this.pic_size_small(image2);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        double num = Convert.ToDouble(this.previewForm.trackbar1.Value);
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        Image image3 = tab.Picture.Image;
        // Checked: rct_selection.selected_image supplies the pixels, and output places the
        // filtered result first.
        Image image4 = this.rct_selection.selected_image();
        Bitmap image5 = this.reform_24bppRgb(image4);
        ContrastCorrection contrastCorrection1 = new ContrastCorrection(num / 10.0);
        Image image6 = contrastCorrection1.Apply(image5);
        Bitmap bitmap = this.output(image6, tab.Picture.Image);
        Image image7 = this.reform_24bppRgb(bitmap);
        this.previewForm.picture1.Image = this.pic_size_small(image7);
    }

    /// <summary>
    /// Checkbox handler for the rectangular contrast preview; its body matches
    /// contrast_rect_ValueChanged, so toggling and sliding give the same preview for the same
    /// value.
    /// </summary>
    private void contrast_rect_CheckedChanged (object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            double num1 = Convert.ToDouble(this.previewForm.trackbar1.Value);
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            // Unchecked: filters the rect_checkchange pixels and merges them over the tab image.
            Bitmap bitmap1 = this.rect_checkchange();
            ContrastCorrection contrastCorrection = new ContrastCorrection(num1 / 10.0);
            Image image1 = contrastCorrection.Apply(bitmap1);
            Bitmap bitmap2 = this.output(tab1.Picture.Image, image1);
            Image image2 = this.reform_24bppRgb(bitmap2);
            this.previewForm.picture1.Image = this.pic_size_small(image2);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        double num = Convert.ToDouble(this.previewForm.trackbar1.Value);
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        Image image3 = tab.Picture.Image;
        // Checked: filters the rct_selection pixels, converted through reform_24bppRgb, and merges
        // them with the tab image.
        Image image4 = this.rct_selection.selected_image();
        Bitmap image5 = this.reform_24bppRgb(image4);
        ContrastCorrection contrastCorrection1 = new ContrastCorrection(num / 10.0);
        Image image6 = contrastCorrection1.Apply(image5);
        Bitmap bitmap = this.output(image6, tab.Picture.Image);
        Image image7 = this.reform_24bppRgb(bitmap);
        this.previewForm.picture1.Image = this.pic_size_small(image7);
    }

    /// <summary>
    /// Commits the contrast result by copying the preview image's Tag into the tab picture, then
    /// closes the preview.
    /// </summary>
    private void contrast_btn_Click (object who, EventArgs e)
    {
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        tab.Picture.Image = (Image)this.previewForm.picture1.Image.Tag;
        this.previewForm.button1.FindForm().Close();
        this.previewForm.FindForm().Close();
    }

    /// <summary>
    /// Starts a sharpen edit, with the same three-way branch on this.Text as contrast_Click.
    /// Sharpen takes no parameter here and no trackbar handler is subscribed, so the preview
    /// changes only through the checkbox.
    /// </summary>
    private void sharpen_Click (object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Image image = tab.Picture.Image;
                Image image1 = this.rct_selection.selected_image();
                // The parameterless PreviewForm constructor is used for sharpen, unlike the
                // contrast path.
                this.previewForm = new PreviewForm();
                this.previewForm.ShowInTaskbar = false;
                this.previewForm.checkbox1.CheckedChanged += new EventHandler(this.sharpen_rect_CheckedChanged);
                this.previewForm.button1.Click += new EventHandler(this.sharpen_btn_Click);
                Image image2 = image1;
                // The rectangular region is converted through reform_24bppRgb, sharpened, and
                // merged over the tab image by output.
                Bitmap image3 = this.reform_24bppRgb(image2);
                Sharpen sharpen = new Sharpen();
                Bitmap image4 = sharpen.Apply(image3);
                Bitmap bitmap1 = this.output(tab.Picture.Image, image4);
                Image image5 = this.reform_24bppRgb(bitmap1);
                this.previewForm.picture1.Image = this.pic_size_small(image5);
                this.previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Image image = tab.Picture.Image;
                this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
                this.previewForm = new PreviewForm();
                this.previewForm.ShowInTaskbar = false;
                this.previewForm.checkbox1.CheckedChanged += new EventHandler(this.sharpen_free_CheckedChanged);
                this.previewForm.button1.Click += new EventHandler(this.sharpen_btn_Click);
                // Sharpen runs over the whole image before the polygon is cut out, so pixels at
                // the polygon's edge are computed from their real neighbours outside it.
                Bitmap image1 = this.reform_24bppRgb(tab.Picture.Image);
                Sharpen sharpen = new Sharpen();
                Bitmap image2 = sharpen.Apply(this.reform_24bppRgb(image1));
                Bitmap selectedAreaImage = this.free_selection.GetSelectedAreaImage(image2, Color.Transparent, this.free_selection.points);
                Bitmap bitmap1 = this.output_free(image1, selectedAreaImage);
                this.previewForm.picture1.Image = this.pic_size_small(bitmap1);
                this.previewForm.Show();
            }
            // Only "Cursor" reaches the code below; both selection modes have already shown their
            // preview and return here.
            if (!(this.Text == "Cursor"))
                return;
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            tab1.Picture.Invalidate();
            Bitmap bitmap = this.reform_24bppRgb(tab1.Picture.Image);
            Sharpen sharpen1 = new Sharpen();
            // Cursor mode replaces the tab image with the sharpened whole image and shows no
            // preview.
            tab1.Picture.Image = sharpen1.Apply(bitmap);
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Rebuilds the free-form sharpen preview when the checkbox toggles; Indeterminate runs neither
    /// branch.
    /// </summary>
    private void sharpen_free_CheckedChanged (object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            tab1.Picture.Invalidate();
            // Unchecked: sharpen everything, cut the polygon from the sharpened copy, and merge it
            // with the unfiltered bitmap1.
            Bitmap bitmap1 = this.reform_24bppRgb(tab1.Picture.Image);
            Sharpen sharpen = new Sharpen();
            Bitmap image = sharpen.Apply(this.reform_24bppRgb(bitmap1));
            Bitmap selectedAreaImage = this.free_selection.GetSelectedAreaImage(image, Color.Transparent, this.free_selection.points);
            Bitmap bitmap2 = this.output_free(bitmap1, selectedAreaImage);
            this.previewForm.picture1.Image = this.pic_size_small(bitmap2);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        tab.Picture.Invalidate();
        // Checked: the cut-out comes from free_selection.Image, and output_free receives the
        // sharpened tab image first.
        Bitmap selectedAreaImage1 = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
        Sharpen sharpen1 = new Sharpen();
        Bitmap image1 = sharpen1.Apply(this.reform_24bppRgb(tab.Picture.Image));
        Bitmap bitmap = this.output_free(image1, selectedAreaImage1);
        this.previewForm.picture1.Image = this.pic_size_small(bitmap);
    }

    /// <summary>
    /// Rebuilds the rectangular sharpen preview when the checkbox toggles.
    /// </summary>
    private void sharpen_rect_CheckedChanged (object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            // Unchecked: the region comes from rect_checkchange and is merged after the original
            // tab image.
            Bitmap bitmap1 = this.rect_checkchange();
            Sharpen sharpen = new Sharpen();
            Image image1 = sharpen.Apply(bitmap1);
            Bitmap bitmap2 = this.output(tab1.Picture.Image, image1);
            Image image2 = this.reform_24bppRgb(bitmap2);
            this.previewForm.picture1.Image = this.pic_size_small(image2);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        Image image3 = tab.Picture.Image;
        // Checked: the region comes from rct_selection.selected_image and is merged first.
        Image image4 = this.rct_selection.selected_image();
        Bitmap image5 = this.reform_24bppRgb(image4);
        Sharpen sharpen1 = new Sharpen();
        Image image6 = sharpen1.Apply(image5);
        Bitmap bitmap = this.output(image6, tab.Picture.Image);
        Image image7 = this.reform_24bppRgb(bitmap);
        this.previewForm.picture1.Image = this.pic_size_small(image7);
    }

    /// <summary>
    /// Commits the sharpen result from the preview image's Tag and closes the preview.
    /// </summary>
    private void sharpen_btn_Click (object who, EventArgs e)
    {
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        tab.Picture.Image = (Image)this.previewForm.picture1.Image.Tag;
        this.previewForm.button1.FindForm().Close();
        this.previewForm.FindForm().Close();
    }

    /// <summary>
    /// Starts a sepia edit with the same Text-based branching and exception handling as
    /// contrast_Click; Sepia has no parameter, so only the checkbox drives the preview.
    /// </summary>
    private void sepia_Click (object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Image image = tab.Picture.Image;
                Image image1 = this.rct_selection.selected_image();
                this.previewForm = new PreviewForm();
                this.previewForm.ShowInTaskbar = false;
                this.previewForm.checkbox1.CheckedChanged += new EventHandler(this.sepia_rect_CheckedChanged);
                this.previewForm.button1.Click += new EventHandler(this.sepia_btn_Click);
                Image image2 = image1;
                // The rectangular region goes through reform_24bppRgb, gets the sepia tone, and
                // output merges it over the tab image.
                Bitmap image3 = this.reform_24bppRgb(image2);
                Sepia sepia = new Sepia();
                Image image4 = sepia.Apply(image3);
                Bitmap bitmap1 = this.output(tab.Picture.Image, image4);
                Image image5 = this.reform_24bppRgb(bitmap1);
                this.previewForm.picture1.Image = this.pic_size_small(image5);
                this.previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
                tab.Picture.Invalidate();
                Image image = tab.Picture.Image;
                Image image1 = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
                this.previewForm = new PreviewForm();
                this.previewForm.ShowInTaskbar = false;
                this.previewForm.checkbox1.CheckedChanged += new EventHandler(this.sepia_free_CheckedChanged);
                this.previewForm.button1.Click += new EventHandler(this.sepia_btn_Click);
                // Unlike contrast and sharpen, this path cuts the selection from the unfiltered
                // tab image first and applies Sepia to the cut-out alone.
                Bitmap selectedAreaImage = this.free_selection.GetSelectedAreaImage(tab.Picture.Image, Color.Transparent, this.free_selection.points);
                this.reform_24bppRgb(tab.Picture.Image);
                Sepia sepia = new Sepia();
                Bitmap image2 = sepia.Apply(selectedAreaImage);
                // Bitmap.MakeTransparent makes every pure black (0,0,0) pixel of the sepia result
                // transparent before output_free merges it. This includes any pixel that is black
                // inside the selection.
                image2.MakeTransparent(Color.Black);
                Bitmap bitmap1 = this.output_free(tab.Picture.Image, image2);
                this.previewForm.picture1.Image = this.pic_size_small(bitmap1);
                this.previewForm.Show();
            }
            if (!(this.Text == "Cursor"))
                return;
            // Cursor mode applies sepia to the whole image directly.
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            tab1.Picture.Invalidate();
            Bitmap bitmap = this.reform_24bppRgb(tab1.Picture.Image);
            Sepia sepia1 = new Sepia();
            tab1.Picture.Image = sepia1.Apply(bitmap);
        }
        catch (Exception)
        {
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Rebuilds the free-form sepia preview when the checkbox toggles. This handler has no
    /// try/catch, so exceptions from the selection or filter reach the event's caller.
    /// </summary>
    private void sepia_free_CheckedChanged (object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            tab1.Picture.Invalidate();
            Image image1 = tab1.Picture.Image;
            // Unchecked: the polygon is cut from free_selection.Image and sepia is applied to the
            // cut-out only. Unlike sepia_Click, no MakeTransparent step follows before
            // output_free.
            Bitmap selectedAreaImage1 = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
            Bitmap selectedAreaImage2 = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
            Sepia sepia = new Sepia();
            Bitmap image2 = sepia.Apply(selectedAreaImage2);
            Bitmap bitmap1 = this.output_free(tab1.Picture.Image, image2);
            this.previewForm.picture1.Image = this.pic_size_small(bitmap1);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        tab.Picture.Invalidate();
        // Checked: the polygon is cut from free_selection.Image, and the sepia filter covers the
        // whole tab image.
        Bitmap selectedAreaImage = this.free_selection.GetSelectedAreaImage(this.free_selection.Image, Color.Transparent, this.free_selection.points);
        // output_free is given a new Bitmap built from the cut-out rather than the cut-out itself.
        Bitmap bitmap = new Bitmap(selectedAreaImage);
        Sepia sepia1 = new Sepia();
        // The cast requires the tab image to be a Bitmap and throws InvalidCastException
        // otherwise.
        Bitmap image = sepia1.Apply((Bitmap) tab.Picture.Image);
        Bitmap bitmap2 = this.output_free(image, bitmap);
        this.previewForm.picture1.Image = this.pic_size_small(bitmap2);
    }

    /// <summary>
    /// Rebuilds the rectangular sepia preview when the checkbox toggles, following the same
    /// branches as the other rectangular handlers.
    /// </summary>
    private void sepia_rect_CheckedChanged (object who, EventArgs e)
    {
        if (this.previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage tab1 = (ImageTabPage) this.tab_control.SelectedTab;
            // Unchecked: the rect_checkchange pixels are toned and merged after the original tab
            // image.
            Bitmap bitmap1 = this.rect_checkchange();
            Sepia sepia = new Sepia();
            Image image1 = sepia.Apply(bitmap1);
            Bitmap bitmap2 = this.output(tab1.Picture.Image, image1);
            Image image2 = this.reform_24bppRgb(bitmap2);
            this.previewForm.picture1.Image = this.pic_size_small(image2);
        }
        if (this.previewForm.checkbox1.CheckState != CheckState.Checked)
            return;
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        Image image3 = tab.Picture.Image;
        // Checked: the rct_selection pixels are converted through reform_24bppRgb, toned, and
        // merged first.
        Image image4 = this.rct_selection.selected_image();
        Bitmap image5 = this.reform_24bppRgb(image4);
        Sepia sepia1 = new Sepia();
        Image image6 = sepia1.Apply(image5);
        Bitmap bitmap = this.output(image6, tab.Picture.Image);
        Image image7 = this.reform_24bppRgb(bitmap);
        this.previewForm.picture1.Image = this.pic_size_small(image7);
    }

    /// <summary>
    /// Commits the sepia result by copying the preview image's Tag into the tab picture, then
    /// closes the preview.
    /// </summary>
    private void sepia_btn_Click (object who, EventArgs e)
    {
        ImageTabPage tab = (ImageTabPage) this.tab_control.SelectedTab;
        tab.Picture.Image = (Image)this.previewForm.picture1.Image.Tag;
        this.previewForm.button1.FindForm().Close();
        this.previewForm.FindForm().Close();
    }
}
