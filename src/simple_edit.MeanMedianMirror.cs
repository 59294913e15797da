/*
 * Applies jitter, mean, median and mirror filters to the picture in the selected tab, either to a
 * rectangular selection, to a free-form polygon selection, or to the whole picture, depending on
 * the form's Text. For the selection modes, the mean, median and mirror click handlers store a new
 * PreviewForm in the shared previewForm field, wire its checkbox, trackbar and button to the
 * matching handlers here, and show a reduced preview. In Cursor mode they write the filtered
 * bitmap straight to the tab. The CheckedChanged and ValueChanged handlers rebuild the preview
 * from the current checkbox and trackbar state. The jitter, mean and median button handlers copy
 * the Image held in the preview picture's Tag back to the tab and close the preview.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Imaging.Filters;

internal partial class simple_edit : Form
{
    /// <summary>
    /// Rebuilds the free-form jitter preview when the trackbar moves. It reads previewForm, so the
    /// preview window must already have been created and wired. If the checkbox is Indeterminate,
    /// neither branch runs and the preview stays as it was. Jitter takes each pixel from a random
    /// neighbour within the radius, so two calls with the same radius still give different
    /// previews.
    /// </summary>
    private void jitter_free_ValueChanged(object who, EventArgs e)
    {
        // Unchecked: the whole picture is jittered, and the polygon in free_selection.points is
        // cut out of the jittered copy. That cut-out goes to output_free as the second argument,
        // with the unfiltered source as the first.
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            // AForge keeps the Jitter radius between 1 and 10, so a trackbar value of 0 acts as 1
            // and anything above 10 acts as 10.
            int radius = previewForm.trackbar1.Value;
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            page.Picture.Invalidate();
            Bitmap source = reform_24bppRgb(page.Picture.Image);
            Jitter filter = new Jitter(radius);
            Bitmap filtered = filter.Apply(reform_24bppRgb(source));
            // Color.Transparent is passed as the colour argument for the cut-out, and the polygon
            // comes from the shared free_selection.points list.
            Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
            Bitmap result = output_free(source, selected);
            previewForm.picture1.Image = pic_size_small(result);
        }
        // Checked: the roles swap. The cut-out now comes from free_selection.Image, which this
        // method does not filter, and the jittered full picture becomes the first output_free
        // argument instead of the source.
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            int radius = previewForm.trackbar1.Value;
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            page.Picture.Invalidate();
            Bitmap selected = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Jitter filter = new Jitter(radius);
            Bitmap filtered = filter.Apply(reform_24bppRgb(page.Picture.Image));
            Bitmap result = output_free(filtered, selected);
            previewForm.picture1.Image = pic_size_small(result);
        }
    }

    /// <summary>
    /// Runs the same two computations as jitter_free_ValueChanged, so toggling the checkbox and
    /// moving the trackbar both rebuild the preview from both controls' current state. A change to
    /// one handler must be copied to the other to keep them in step.
    /// </summary>
    private void jitter_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            int jitterRadius = previewForm.trackbar1.Value;
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            currentPage.Picture.Invalidate();
            Bitmap original = reform_24bppRgb(currentPage.Picture.Image);
            Jitter jitter = new Jitter(jitterRadius);
            Bitmap jittered = jitter.Apply(reform_24bppRgb(original));
            Bitmap area = free_selection.GetSelectedAreaImage(jittered, Color.Transparent, free_selection.points);
            Bitmap preview = output_free(original, area);
            previewForm.picture1.Image = pic_size_small(preview);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            int jitterRadius = previewForm.trackbar1.Value;
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            currentPage.Picture.Invalidate();
            Bitmap area = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Jitter jitter = new Jitter(jitterRadius);
            Bitmap jittered = jitter.Apply(reform_24bppRgb(currentPage.Picture.Image));
            Bitmap preview = output_free(jittered, area);
            previewForm.picture1.Image = pic_size_small(preview);
        }
    }

    /// <summary>
    /// Rectangular jitter preview. Unchecked jitters the rect_checkchange() bitmap and passes the
    /// page image first and the jittered bitmap second to output. Checked jitters
    /// rct_selection.selected_image() and swaps that argument order.
    /// </summary>
    private void jitter_rect_ValueChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            int radius = previewForm.trackbar1.Value;
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            Bitmap region = rect_checkchange();
            Jitter filter = new Jitter(radius);
            Bitmap filtered = filter.Apply(region);
            Bitmap combined = output(page.Picture.Image, filtered);
            // The composite passes through reform_24bppRgb before it is scaled for the preview,
            // whereas the free-form path hands the output_free result to pic_size_small directly.
            Image result = reform_24bppRgb(combined);
            previewForm.picture1.Image = pic_size_small(result);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            int radius = previewForm.trackbar1.Value;
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            Image selected = rct_selection.selected_image();
            Bitmap source = reform_24bppRgb(selected);
            Jitter filter = new Jitter(radius);
            Bitmap filtered = filter.Apply(source);
            Bitmap combined = output(filtered, page.Picture.Image);
            Image result = reform_24bppRgb(combined);
            previewForm.picture1.Image = pic_size_small(result);
        }
    }

    /// <summary>
    /// Same computation as jitter_rect_ValueChanged, triggered by the checkbox instead of the
    /// trackbar.
    /// </summary>
    private void jitter_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            int jitterRadius = previewForm.trackbar1.Value;
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            Bitmap selectedRegion = rect_checkchange();
            Jitter jitter = new Jitter(jitterRadius);
            Bitmap jittered = jitter.Apply(selectedRegion);
            Bitmap merged = output(currentPage.Picture.Image, jittered);
            Image preview = reform_24bppRgb(merged);
            previewForm.picture1.Image = pic_size_small(preview);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            int jitterRadius = previewForm.trackbar1.Value;
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            Image selectedImage = rct_selection.selected_image();
            Bitmap converted = reform_24bppRgb(selectedImage);
            Jitter jitter = new Jitter(jitterRadius);
            Bitmap jittered = jitter.Apply(converted);
            Bitmap merged = output(jittered, currentPage.Picture.Image);
            Image preview = reform_24bppRgb(merged);
            previewForm.picture1.Image = pic_size_small(preview);
        }
    }

    /// <summary>
    /// Commits the previewed result: the tab image becomes whatever Image sits in the preview
    /// picture's Tag, not the small preview bitmap itself. A null Tag sets the tab image to null,
    /// and a Tag that is not an Image makes the cast throw; nothing here catches it.
    /// </summary>
    private void jitter_btn_Click(object who, EventArgs e)
    {
        ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
        page.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        // Both calls close the window hosting the preview controls. The previewForm field keeps
        // referring to the closed window until a click handler replaces it.
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Opens a mean-filter preview for the current selection mode, or filters the whole picture at
    /// once in Cursor mode. The mode is an exact comparison on the form's Text, and any other text
    /// does nothing. Every exception raised inside, not only one from a missing selection, ends in
    /// the same message box.
    /// </summary>
    private void mean_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Image selected = rct_selection.selected_image();
                // previewForm is replaced and its events are wired before any filtering runs. If a
                // later step throws, the new window is never shown, but the field already points
                // at it.
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mean_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mean_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(mean_rect_ValueChanged);
                Bitmap source = reform_24bppRgb(selected);
                // A 3×3 kernel of ones averages each pixel with its eight neighbours: for example,
                // neighbours 10, 20, …, 90 sum to 450, and dividing by the kernel sum 9 gives 50.
                int[,] kernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
                Mean filter = new Mean();
                filter.Kernel = kernel;
                Bitmap filtered = filter.Apply(source);
                // Only the selected rectangle is filtered. output receives the page image first
                // and the filtered rectangle second.
                Bitmap combined = output(page.Picture.Image, filtered);
                Image result = reform_24bppRgb(combined);
                previewForm.picture1.Image = pic_size_small(result);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
                page.Picture.Invalidate();
                // The returned bitmap is discarded, but the call runs before the preview form is
                // created, so if it throws, control goes to the catch and no window is opened.
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mean_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mean_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(mean_free_ValueChanged);
                // The whole picture is averaged, and the polygon is cut from the averaged copy
                // afterwards, so pixels just inside the polygon edge are mixed with neighbours
                // outside it.
                Bitmap source = reform_24bppRgb(page.Picture.Image);
                int[,] kernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
                Mean filter = new Mean();
                filter.Kernel = kernel;
                Bitmap filtered = filter.Apply(reform_24bppRgb(source));
                Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
                Bitmap result = output_free(source, selected);
                previewForm.picture1.Image = pic_size_small(result);
                previewForm.Show();
            }
            // Cursor mode has no preview: the filtered bitmap replaces the tab image immediately.
            if (this.Text == "Cursor")
            {
                ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Bitmap source = reform_24bppRgb(page.Picture.Image);
                int[,] kernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
                Mean filter = new Mean();
                filter.Kernel = kernel;
                page.Picture.Image = filter.Apply(source);
            }
        }
        catch (Exception)
        {
            // Catches everything from all three branches, so a failed cast of the selected tab or
            // a filter error is also reported with this message.
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// The mean handlers never read the trackbar value; each call rebuilds the same fixed 3×3
    /// average, so only the checkbox state and the current selection change the result.
    /// </summary>
    private void mean_free_ValueChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            page.Picture.Invalidate();
            Bitmap source = reform_24bppRgb(page.Picture.Image);
            int[,] kernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
            Mean filter = new Mean();
            filter.Kernel = kernel;
            Bitmap filtered = filter.Apply(reform_24bppRgb(source));
            Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
            Bitmap result = output_free(source, selected);
            previewForm.picture1.Image = pic_size_small(result);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            page.Picture.Invalidate();
            // Checked: the cut-out is taken from the unfiltered free_selection.Image, and the
            // averaged full picture becomes the first output_free argument, the reverse of the
            // unchecked branch.
            Bitmap selected = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            int[,] kernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
            Mean filter = new Mean();
            filter.Kernel = kernel;
            Bitmap filtered = filter.Apply(reform_24bppRgb(page.Picture.Image));
            Bitmap result = output_free(filtered, selected);
            previewForm.picture1.Image = pic_size_small(result);
        }
    }

    /// <summary>
    /// Mirrors mean_free_ValueChanged for checkbox toggles. Both bodies must stay identical for the
    /// preview to look the same whichever control changed last.
    /// </summary>
    private void mean_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            currentPage.Picture.Invalidate();
            Bitmap original = reform_24bppRgb(currentPage.Picture.Image);
            int[,] meanKernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
            Mean mean = new Mean();
            mean.Kernel = meanKernel;
            Bitmap smoothed = mean.Apply(reform_24bppRgb(original));
            Bitmap area = free_selection.GetSelectedAreaImage(smoothed, Color.Transparent, free_selection.points);
            Bitmap preview = output_free(original, area);
            previewForm.picture1.Image = pic_size_small(preview);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            currentPage.Picture.Invalidate();
            Bitmap area = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            int[,] meanKernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
            Mean mean = new Mean();
            mean.Kernel = meanKernel;
            Bitmap smoothed = mean.Apply(reform_24bppRgb(currentPage.Picture.Image));
            Bitmap preview = output_free(smoothed, area);
            previewForm.picture1.Image = pic_size_small(preview);
        }
    }

    /// <summary>
    /// Rectangular mean preview. Unchecked averages the rect_checkchange() region, checked averages
    /// rct_selection.selected_image(), and the two branches pass the filtered bitmap to output in
    /// opposite positions.
    /// </summary>
    private void mean_rect_ValueChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            // The unchecked branch takes its region from rect_checkchange(), while the checked
            // branch reads rct_selection directly and converts it with reform_24bppRgb itself.
            Bitmap region = rect_checkchange();
            int[,] kernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
            Mean filter = new Mean();
            filter.Kernel = kernel;
            Bitmap filtered = filter.Apply(region);
            Bitmap combined = output(page.Picture.Image, filtered);
            Image result = reform_24bppRgb(combined);
            previewForm.picture1.Image = pic_size_small(result);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            Image selected = rct_selection.selected_image();
            Bitmap source = reform_24bppRgb(selected);
            int[,] kernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
            Mean filter = new Mean();
            filter.Kernel = kernel;
            Bitmap filtered = filter.Apply(source);
            Bitmap combined = output(filtered, page.Picture.Image);
            Image result = reform_24bppRgb(combined);
            previewForm.picture1.Image = pic_size_small(result);
        }
    }

    /// <summary>
    /// Same as mean_rect_ValueChanged, raised by the checkbox.
    /// </summary>
    private void mean_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            Bitmap selectedRegion = rect_checkchange();
            int[,] meanKernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
            Mean mean = new Mean();
            mean.Kernel = meanKernel;
            Bitmap smoothed = mean.Apply(selectedRegion);
            Bitmap merged = output(currentPage.Picture.Image, smoothed);
            Image preview = reform_24bppRgb(merged);
            previewForm.picture1.Image = pic_size_small(preview);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            Image selectedImage = rct_selection.selected_image();
            Bitmap converted = reform_24bppRgb(selectedImage);
            int[,] meanKernel = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
            Mean mean = new Mean();
            mean.Kernel = meanKernel;
            Bitmap smoothed = mean.Apply(converted);
            Bitmap merged = output(smoothed, currentPage.Picture.Image);
            Image preview = reform_24bppRgb(merged);
            previewForm.picture1.Image = pic_size_small(preview);
        }
    }

    /// <summary>
    /// Same commit as jitter_btn_Click: the preview picture's Tag, not the displayed thumbnail,
    /// becomes the tab image, and the preview window is then closed.
    /// </summary>
    private void mean_btn_Click(object who, EventArgs e)
    {
        ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
        page.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Median preview, wired like mean_Click, except that its trackbar handlers use the trackbar
    /// value as the median window size. The first preview is always built with Median(1), whatever
    /// the trackbar's starting position.
    /// </summary>
    private void median_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Image selected = rct_selection.selected_image();
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(median_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(median_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(median_rect_ValueChanged);
                Bitmap source = reform_24bppRgb(selected);
                // AForge makes the median size odd and keeps it between 3 and 25 by OR-ing it with
                // 1 and clamping, so Median(1) runs a 3×3 window: 1|1 = 1, which is raised to 3.
                Median filter = new Median(1);
                Bitmap filtered = filter.Apply(source);
                Bitmap combined = output(page.Picture.Image, filtered);
                Image result = reform_24bppRgb(combined);
                previewForm.picture1.Image = pic_size_small(result);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
                page.Picture.Invalidate();
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm(100, 1);
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(median_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(median_btn_Click);
                previewForm.trackbar1.ValueChanged += new EventHandler(median_free_ValueChanged);
                Bitmap source = reform_24bppRgb(page.Picture.Image);
                // The median is taken over the whole picture before the polygon is cut, so pixels
                // near the edge of the selection can take values from just outside it.
                Median filter = new Median(1);
                Bitmap filtered = filter.Apply(reform_24bppRgb(source));
                Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
                Bitmap result = output_free(source, selected);
                previewForm.picture1.Image = pic_size_small(result);
                previewForm.Show();
            }
            if (this.Text == "Cursor")
            {
                ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Bitmap source = reform_24bppRgb(page.Picture.Image);
                Median filter = new Median(1);
                // Replaces the tab image directly; Cursor mode has no preview or apply step.
                page.Picture.Image = filter.Apply(source);
            }
        }
        catch (Exception)
        {
            // Any exception in the three branches, including one from the filter itself, produces
            // this message.
            MessageBox.Show("No Region Selected");
        }
    }

    /// <summary>
    /// Rebuilds the free-form median preview, using the trackbar value as the window size. The
    /// filter coerces the value: 4 becomes 4|1 = 5, 2 becomes 3, 0 becomes 1 and then 3, and 40
    /// becomes 41 and then 25.
    /// </summary>
    private void median_free_ValueChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            int size = previewForm.trackbar1.Value;
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            page.Picture.Invalidate();
            Bitmap source = reform_24bppRgb(page.Picture.Image);
            Median filter = new Median(size);
            Bitmap filtered = filter.Apply(reform_24bppRgb(source));
            Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
            Bitmap result = output_free(source, selected);
            previewForm.picture1.Image = pic_size_small(result);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            int size = previewForm.trackbar1.Value;
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            page.Picture.Invalidate();
            // Checked: the unfiltered cut-out from free_selection.Image goes second and the
            // median-filtered full picture goes first, the opposite of the unchecked branch.
            Bitmap selected = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Median filter = new Median(size);
            Bitmap filtered = filter.Apply(reform_24bppRgb(page.Picture.Image));
            Bitmap result = output_free(filtered, selected);
            previewForm.picture1.Image = pic_size_small(result);
        }
    }

    /// <summary>
    /// Checkbox twin of median_free_ValueChanged; keep both bodies identical.
    /// </summary>
    private void median_free_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            int medianSize = previewForm.trackbar1.Value;
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            currentPage.Picture.Invalidate();
            Bitmap original = reform_24bppRgb(currentPage.Picture.Image);
            Median median = new Median(medianSize);
            Bitmap smoothed = median.Apply(reform_24bppRgb(original));
            Bitmap area = free_selection.GetSelectedAreaImage(smoothed, Color.Transparent, free_selection.points);
            Bitmap preview = output_free(original, area);
            previewForm.picture1.Image = pic_size_small(preview);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            int medianSize = previewForm.trackbar1.Value;
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            currentPage.Picture.Invalidate();
            Bitmap area = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
            Median median = new Median(medianSize);
            Bitmap smoothed = median.Apply(reform_24bppRgb(currentPage.Picture.Image));
            Bitmap preview = output_free(smoothed, area);
            previewForm.picture1.Image = pic_size_small(preview);
        }
    }

    /// <summary>
    /// Rectangular median preview. Larger trackbar values widen the window up to 25×25, so each
    /// output pixel looks at more neighbours: 25 at size 5 and 625 at size 25. Each recompute gets
    /// slower accordingly.
    /// </summary>
    private void median_rect_ValueChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            int size = previewForm.trackbar1.Value;
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            Bitmap region = rect_checkchange();
            // The coerced size applies only to the rect_checkchange() region, and output then
            // places it over the page image.
            Median filter = new Median(size);
            Bitmap filtered = filter.Apply(region);
            Bitmap combined = output(page.Picture.Image, filtered);
            Image result = reform_24bppRgb(combined);
            previewForm.picture1.Image = pic_size_small(result);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            int size = previewForm.trackbar1.Value;
            ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
            Image selected = rct_selection.selected_image();
            Bitmap source = reform_24bppRgb(selected);
            Median filter = new Median(size);
            Bitmap filtered = filter.Apply(source);
            Bitmap combined = output(filtered, page.Picture.Image);
            Image result = reform_24bppRgb(combined);
            previewForm.picture1.Image = pic_size_small(result);
        }
    }

    /// <summary>
    /// Same as median_rect_ValueChanged, raised by the checkbox instead of the trackbar.
    /// </summary>
    private void median_rect_CheckedChanged(object who, EventArgs e)
    {
        if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
        {
            int medianSize = previewForm.trackbar1.Value;
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            Bitmap selectedRegion = rect_checkchange();
            Median median = new Median(medianSize);
            Bitmap smoothed = median.Apply(selectedRegion);
            Bitmap merged = output(currentPage.Picture.Image, smoothed);
            Image preview = reform_24bppRgb(merged);
            previewForm.picture1.Image = pic_size_small(preview);
        }
        if (previewForm.checkbox1.CheckState == CheckState.Checked)
        {
            int medianSize = previewForm.trackbar1.Value;
            ImageTabPage currentPage = (ImageTabPage)tab_control.SelectedTab;
            Image selectedImage = rct_selection.selected_image();
            Bitmap converted = reform_24bppRgb(selectedImage);
            Median median = new Median(medianSize);
            Bitmap smoothed = median.Apply(converted);
            Bitmap merged = output(smoothed, currentPage.Picture.Image);
            Image preview = reform_24bppRgb(merged);
            previewForm.picture1.Image = pic_size_small(preview);
        }
    }

    /// <summary>
    /// Same commit-and-close sequence as the jitter and mean button handlers.
    /// </summary>
    private void median_btn_Click(object who, EventArgs e)
    {
        ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
        page.Picture.Image = (Image)previewForm.picture1.Image.Tag;
        previewForm.button1.FindForm().Close();
        previewForm.FindForm().Close();
    }

    /// <summary>
    /// Mirror preview. The preview form is built with the parameterless constructor, and only the
    /// checkbox and button are wired, so the flip has no adjustable amount. Cursor mode writes the
    /// flipped whole picture to the tab without a preview.
    /// </summary>
    private void mirror_Click(object who, EventArgs e)
    {
        try
        {
            if (this.Text == "Rectangular Selection")
            {
                ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Image selected = rct_selection.selected_image();
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mirror_rect_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mirror_btn_Click);
                Bitmap source = reform_24bppRgb(selected);
                // Mirror(false, true) turns the first axis flag off and the second on, so one flip
                // is applied. Swapping the flags changes the flip axis, and setting both would
                // flip along both axes.
                Mirror filter = new Mirror(false, true);
                Bitmap filtered = filter.Apply(source);
                // In rectangular mode only the selected rectangle is flipped, so its contents are
                // reversed within the rectangle and nothing moves across the picture.
                Bitmap combined = output(page.Picture.Image, filtered);
                Image result = reform_24bppRgb(combined);
                previewForm.picture1.Image = pic_size_small(result);
                previewForm.Show();
            }
            if (this.Text == "Free Form Selection")
            {
                ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
                page.Picture.Invalidate();
                // As in the mean and median handlers, the cut-out is computed and thrown away
                // before the preview exists; any exception it raises skips window creation.
                free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
                previewForm = new PreviewForm();
                previewForm.ShowInTaskbar = false;
                previewForm.checkbox1.CheckedChanged += new EventHandler(mirror_free_CheckedChanged);
                previewForm.button1.Click += new EventHandler(mirror_btn_Click);
                Bitmap source = reform_24bppRgb(page.Picture.Image);
                Mirror filter = new Mirror(false, true);
                Bitmap filtered = filter.Apply(reform_24bppRgb(source));
                // The whole picture is flipped before the polygon is cut, so the selection shows
                // mirrored pixels taken from the opposite side of the picture rather than its own
                // contents reversed.
                Bitmap selected = free_selection.GetSelectedAreaImage(filtered, Color.Transparent, free_selection.points);
                Bitmap result = output_free(source, selected);
                previewForm.picture1.Image = pic_size_small(result);
                previewForm.Show();
            }
            if (this.Text == "Cursor")
            {
                ImageTabPage page = (ImageTabPage)tab_control.SelectedTab;
                page.Picture.Invalidate();
                Bitmap source = reform_24bppRgb(page.Picture.Image);
                Mirror filter = new Mirror(false, true);
                // The flipped bitmap replaces the tab image straight away.
                page.Picture.Image = filter.Apply(source);
            }
        }
        catch (Exception)
        {
            // Reached from any of the three branches; the message is the same whatever failed.
            MessageBox.Show("No Region Selected");
        }
    }
}
