/*
 * Applies four AForge filters (mirroring, oil painting, pixelation and channel rotation) to the
 * image in the selected tab, either over the whole picture or only inside a rectangular or
 * free-form selection. The oil painting, pixelate and rotate channel click handlers branch on the
 * main form's Text. For a selection they build a new PreviewForm, hook that effect's checkbox,
 * trackbar and button handlers to it, and show a scaled preview. In Cursor mode they filter the
 * full image at once. The checkbox and trackbar handlers rebuild the preview from the unchanged
 * tab image every time they fire, always reading the shared previewForm field, including the
 * mirror handlers. The apply button copies the preview image's Tag into the tab and closes the
 * preview.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using AForge.Imaging.Filters;

partial class simple_edit : Form {

#region mirror
  /// <summary>
  /// Rebuilds the mirror preview for a free-form selection when the checkbox toggles. Unchecked:
  /// mirror the whole image, cut the polygon in free_selection.points out of the mirrored copy, and
  /// pass it second to output_free after the unmirrored image. Checked: the roles swap, with the
  /// fully mirrored image first and the unmirrored selection cut from free_selection.Image second.
  /// The two checks are separate ifs on CheckState, so an Indeterminate state matches neither and
  /// leaves the preview as it was.
  /// </summary>
  private void mirror_free_CheckedChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      Bitmap bm = reform_24bppRgb(tab1.Picture.Image);

      // Mirror(false, true) is built with the same arguments in every mirror handler, so both
      // preview modes show the same flip and only the layering differs.
      Mirror filter = new Mirror(false, true);
      Bitmap output_bm = filter.Apply(reform_24bppRgb(bm));
      Bitmap selected_img2 = (Bitmap)free_selection.GetSelectedAreaImage(output_bm, Color.Transparent, free_selection.points);

      Bitmap result2 = output_free(bm, selected_img2);
      previewForm.picture1.Image = pic_size_small(result2);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      // The selection is cut from free_selection.Image before any filtering, so in checked mode
      // the area inside the polygon keeps its original pixels.
      Bitmap selected_img = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

      Mirror filter = new Mirror(false, true);
      Bitmap output_bm1 = filter.Apply(reform_24bppRgb(tab1.Picture.Image));
      Bitmap result1 = output_free(output_bm1, selected_img);
      previewForm.picture1.Image = pic_size_small(result1);
    }
  }
  /// <summary>
  /// Rectangle counterpart of the free-form handler. Unchecked mirrors the bitmap from
  /// rect_checkchange and hands it to output as the second argument, with the tab image first.
  /// Checked mirrors the selected_image crop and passes it first, with the tab image second. The
  /// composed result goes through reform_24bppRgb again before pic_size_small scales it for the
  /// preview.
  /// </summary>
  private void mirror_rect_CheckedChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Bitmap bm = rect_checkchange();
      Mirror filter = new Mirror(false, true);
      Bitmap bch = filter.Apply(bm);
      Bitmap result =  output(tab1.Picture.Image, bch);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Image selected_img = rct_selection.selected_image();
      Image selected_img2 = selected_img;
      Bitmap bm_sel = reform_24bppRgb(selected_img2);
      Mirror filter = new Mirror(false, true);
      Bitmap bm_res1 = filter.Apply(bm_sel);
      Bitmap result = output(bm_res1, tab1.Picture.Image);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
  }
  /// <summary>
  /// Commits the preview. The tab receives the object stored in the preview image's Tag, not the
  /// scaled preview bitmap, so what pic_size_small keeps there is what gets applied. An image with
  /// no Tag sets the tab's picture to null.
  /// </summary>
  private void mirror_btn_Click(object who, EventArgs e) {
    ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
    tab1.Picture.Image = (Image)previewForm.picture1.Image.Tag;
    // Both Close calls target the form that hosts button1 and previewForm's own form. Afterwards
    // the previewForm field still refers to the closed form until the next effect replaces it.
    previewForm.button1.FindForm().Close();
    previewForm.FindForm().Close();
  }
#endregion

#region oil painting

  /// <summary>
  /// Entry point for oil painting, chosen by the main form's Text. In either selection mode it
  /// replaces previewForm, subscribes the oil painting handlers and renders a first preview with
  /// brush size 1. Once the controls change, the trackbar supplies value / 10. In Cursor mode the
  /// whole image is painted at once with brush size 1 and no preview. Any exception thrown in these
  /// branches, not only a missing selection, ends in the same message box.
  /// </summary>
  private void oil_painting_Click(object who, EventArgs e) {

    try {
      if (this.Text == "Rectangular Selection") {
        ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
        tab1.Picture.Invalidate();
        Image selected_img = rct_selection.selected_image();

        // A fresh PreviewForm is created on every click, so the handlers added below are attached
        // only to this form, and the shared field now points at it.
        previewForm = new PreviewForm(100, 1);
        previewForm.ShowInTaskbar = false;
        // Subscribing before Show means every later checkbox or trackbar change recomputes the
        // preview through the rectangle handlers.
        previewForm.checkbox1.CheckedChanged += new EventHandler(oil_painting_rect_CheckedChanged);
        previewForm.button1.Click += new EventHandler(oil_painting_btn_Click);
        previewForm.trackbar1.ValueChanged += new EventHandler(oil_painting_rect_ValueChanged);

        Image selected_img2 = selected_img;
        Bitmap bm_sel = reform_24bppRgb(selected_img2);
        // The first preview uses brush size 1 regardless of where the trackbar starts. The first
        // trackbar move or checkbox toggle switches to value / 10.
        OilPainting filter = new OilPainting(1);
        Bitmap bm_res = filter.Apply(bm_sel);
        // Same argument order as the unchecked rectangle branch: the tab image first, the filtered
        // selection second.
        Bitmap result = output(tab1.Picture.Image, bm_res);
        Image img_out = reform_24bppRgb(result);
        previewForm.picture1.Image = pic_size_small(img_out);
        previewForm.Show();
      }

      if (this.Text == "Free Form Selection") {
        ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
        tab1.Picture.Invalidate();
        Bitmap selected_img = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

        previewForm = new PreviewForm(100, 1);
        previewForm.ShowInTaskbar = false;
        previewForm.checkbox1.CheckedChanged += new EventHandler(oil_painting_free_CheckedChanged);
        previewForm.button1.Click += new EventHandler(oil_painting_btn_Click);
        previewForm.trackbar1.ValueChanged += new EventHandler(oil_painting_free_ValueChanged);

        // The whole image is filtered first and only then clipped to the polygon. Pixels just
        // inside the selection are therefore painted using their real neighbours outside it.
        Bitmap tab1_bm = reform_24bppRgb(tab1.Picture.Image);

        OilPainting filter = new OilPainting(1);
        Bitmap bm_orig = filter.Apply(reform_24bppRgb(tab1_bm));
        // Cuts the polygon out of the painted copy, with Color.Transparent as the colour argument,
        // and output_free layers it over the unpainted tab1_bm.
        Bitmap bm_res = (Bitmap)free_selection.GetSelectedAreaImage(bm_orig, Color.Transparent, free_selection.points);
        Bitmap result = output_free(tab1_bm, bm_res);
        previewForm.picture1.Image = pic_size_small(result);
        previewForm.Show();
      }

      // Cursor mode has no selection and no preview. The filtered bitmap replaces the tab's
      // picture directly.
      if (this.Text == "Cursor") {
        ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
        tab1.Picture.Invalidate();
        Bitmap bm = reform_24bppRgb(tab1.Picture.Image);

        OilPainting filter = new OilPainting(1);
        tab1.Picture.Image = filter.Apply(bm);
      }
    }
    catch (Exception) {
      // Shown for every exception caught here, including failures in the filter or the image
      // conversions.
      MessageBox.Show("No Region Selected");
    }
  }
  /// <summary>
  /// Recomputes the free-form preview when the trackbar moves. Brush size is the trackbar value
  /// divided by 10 in integer division, so 47 gives 4 and 9 gives 0. The body is identical to
  /// oil_painting_free_CheckedChanged, so the same control state always yields the same preview.
  /// Nothing is written back to the tab until apply, so repeated moves never stack effects.
  /// </summary>
  private void oil_painting_free_ValueChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      int threshold = previewForm.trackbar1.Value;
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      Bitmap bm = reform_24bppRgb(tab1.Picture.Image);
      OilPainting filter = new OilPainting((threshold / 10));
      Bitmap bch = filter.Apply(reform_24bppRgb(bm));
      Bitmap bm_sel = (Bitmap)free_selection.GetSelectedAreaImage(bch,Color.Transparent,free_selection.points);
      Bitmap result = output_free(bm, bm_sel);
      previewForm.picture1.Image = pic_size_small(result);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      int threshold = previewForm.trackbar1.Value;
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      // Checked mode takes the unfiltered selection from free_selection.Image and passes it
      // second, over the fully painted image, which reverses the unchecked roles.
      Bitmap bm = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
      OilPainting filter = new OilPainting((threshold / 10));
      Bitmap bch = filter.Apply(reform_24bppRgb(tab1.Picture.Image));
      Bitmap output = output_free(bch, bm);
      previewForm.picture1.Image = pic_size_small(output);
    }
  }
  /// <summary>
  /// Same recomputation as the ValueChanged handler, triggered by the checkbox. It re-reads the
  /// trackbar, so the brush size carries across a toggle.
  /// </summary>
  private void oil_painting_free_CheckedChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      int threshold = previewForm.trackbar1.Value;
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      Bitmap bm = reform_24bppRgb(tab1.Picture.Image);
      OilPainting filter = new OilPainting((threshold / 10));
      Bitmap bch = filter.Apply(reform_24bppRgb(bm));
      Bitmap bm_sel = (Bitmap)free_selection.GetSelectedAreaImage(bch, Color.Transparent, free_selection.points);
      Bitmap result = output_free(bm, bm_sel);
      previewForm.picture1.Image = pic_size_small(result);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      int threshold = previewForm.trackbar1.Value;
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      Bitmap bm = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
      OilPainting filter = new OilPainting((threshold / 10));
      Bitmap bch = filter.Apply(reform_24bppRgb(tab1.Picture.Image));
      Bitmap output = output_free(bch, bm);
      previewForm.picture1.Image = pic_size_small(output);
    }
  }
  /// <summary>
  /// Rectangle preview on trackbar move. Unchecked paints the rect_checkchange bitmap and passes it
  /// second to output after the tab image. Checked paints the selected_image crop and passes it
  /// first. Either way the result is converted, scaled by pic_size_small and shown, and the tab
  /// image stays unchanged.
  /// </summary>
  private void oil_painting_rect_ValueChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      int threshold = previewForm.trackbar1.Value;
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Bitmap bm = rect_checkchange();
      OilPainting filter = new OilPainting((threshold / 10));
      Bitmap bch = filter.Apply(bm);
      Bitmap result = output(tab1.Picture.Image, bch);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      int threshold = previewForm.trackbar1.Value;
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Image selected_img = rct_selection.selected_image();
      Image selected_img2 = selected_img;
      Bitmap bm_sel = reform_24bppRgb(selected_img2);
      OilPainting filter = new OilPainting((threshold / 10));
      Bitmap bm_res1 = filter.Apply(bm_sel);
      Bitmap result = output(bm_res1, tab1.Picture.Image);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
  }
  /// <summary>
  /// Checkbox twin of oil_painting_rect_ValueChanged with an identical body, so both controls go
  /// through the same computation.
  /// </summary>
  private void oil_painting_rect_CheckedChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      int threshold = previewForm.trackbar1.Value;
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Bitmap bm = rect_checkchange();
      OilPainting filter = new OilPainting((threshold / 10));
      Bitmap bch = filter.Apply(bm);
      Bitmap result = output(tab1.Picture.Image, bch);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      int threshold = previewForm.trackbar1.Value;
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Image selected_img = rct_selection.selected_image();
      Image selected_img2 = selected_img;
      Bitmap bm_sel = reform_24bppRgb(selected_img2);
      OilPainting filter = new OilPainting((threshold / 10));
      Bitmap bm_res1 = filter.Apply(bm_sel);
      Bitmap result = output(bm_res1, tab1.Picture.Image);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
  }
  /// <summary>
  /// Same commit logic as the mirror apply: the preview image's Tag becomes the tab's picture and
  /// the preview form is closed.
  /// </summary>
  private void oil_painting_btn_Click(object who, EventArgs e) {
    ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
    tab1.Picture.Image = (Image)previewForm.picture1.Image.Tag;
    previewForm.button1.FindForm().Close();
    previewForm.FindForm().Close();
  }
#endregion

#region pixelate

  /// <summary>
  /// Same structure as oil_painting_Click, but with Pixellate. The first preview and the Cursor
  /// path both construct Pixellate(0, 0), whereas the preview handlers derive width and height from
  /// the trackbar.
  /// </summary>
  private void pixelate_Click(object who, EventArgs e) {

    try {
      if (this.Text == "Rectangular Selection") {

        ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
        tab1.Picture.Invalidate();
        Image selected_img = rct_selection.selected_image();

        previewForm = new PreviewForm(100, 1);
        previewForm.ShowInTaskbar = false;
        previewForm.checkbox1.CheckedChanged += new EventHandler(pixelate_rect_CheckedChanged);
        previewForm.button1.Click += new EventHandler(pixelate_btn_Click);
        previewForm.trackbar1.ValueChanged += new EventHandler(pixelate_rect_ValueChanged);

        Image selected_img2 = selected_img;
        Bitmap bm_sel = reform_24bppRgb(selected_img2);
        // The crop is filtered on its own here, so the pixel blocks are laid out from the crop's
        // corner rather than from the full image's grid.
        Pixellate filter = new Pixellate(0, 0);
        Bitmap bm_res = filter.Apply(bm_sel);
        Bitmap result = output(tab1.Picture.Image, bm_res);
        Image img_out = reform_24bppRgb(result);
        previewForm.picture1.Image = pic_size_small(img_out);
        previewForm.Show();
      }

      if (this.Text == "Free Form Selection") {
        ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
        tab1.Picture.Invalidate();
        Bitmap selected_img = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

        previewForm = new PreviewForm(100, 1);
        previewForm.ShowInTaskbar = false;
        previewForm.checkbox1.CheckedChanged += new EventHandler(pixelate_free_CheckedChanged);
        previewForm.button1.Click += new EventHandler(pixelate_btn_Click);
        previewForm.trackbar1.ValueChanged += new EventHandler(pixelate_free_ValueChanged);

        Bitmap tab1_bm = reform_24bppRgb(tab1.Picture.Image);

        // Pixellating the full image before clipping lays the blocks out over the whole picture,
        // so the polygon cuts through the blocks instead of defining them.
        Pixellate filter = new Pixellate(0, 0);
        Bitmap bm_orig = filter.Apply(reform_24bppRgb(tab1_bm));
        Bitmap bm_res = (Bitmap)free_selection.GetSelectedAreaImage(bm_orig, Color.Transparent, free_selection.points);
        Bitmap result = output_free(tab1_bm, bm_res);
        previewForm.picture1.Image = pic_size_small(result);
        previewForm.Show();
      }

      if (this.Text == "Cursor") {
        ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
        tab1.Picture.Invalidate();
        Bitmap bm = reform_24bppRgb(tab1.Picture.Image);

        Pixellate filter = new Pixellate(0, 0);

        tab1.Picture.Image = filter.Apply(bm);
      }
    }
    catch (Exception) {
      MessageBox.Show("No Region Selected");
    }
  }
  private void pixelate_free_ValueChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      double threshold = Convert.ToDouble(previewForm.trackbar1.Value);
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      Bitmap bm = reform_24bppRgb(tab1.Picture.Image);
      Pixellate filter = new Pixellate((int)(threshold) / 10, (int)(threshold) / 10);
      Bitmap bch = filter.Apply(reform_24bppRgb(bm));
      Bitmap bm_sel = (Bitmap)free_selection.GetSelectedAreaImage(bch, Color.Transparent, free_selection.points);
      Bitmap result = output_free(bm, bm_sel);

      previewForm.picture1.Image = pic_size_small(result);
    }
    // Checked reverses the layering as in the oil painting handlers: the pixelated full image goes
    // first, the unpixelated selection from free_selection.Image second.
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      double threshold = Convert.ToDouble(previewForm.trackbar1.Value);
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      Bitmap bm = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
      Pixellate filter = new Pixellate((int)(threshold) / 10, (int)(threshold) / 10);
      Bitmap bch = filter.Apply(reform_24bppRgb(tab1.Picture.Image));
      Bitmap output = output_free(bch, bm);
      previewForm.picture1.Image = pic_size_small(output);
    }
  }
  /// <summary>
  /// Checkbox twin of pixelate_free_ValueChanged. It re-reads the trackbar, so the block size is
  /// kept when toggling.
  /// </summary>
  private void pixelate_free_CheckedChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      double threshold = Convert.ToDouble(previewForm.trackbar1.Value);
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      Bitmap bm = reform_24bppRgb(tab1.Picture.Image);
      Pixellate filter = new Pixellate((int)(threshold) / 10, (int)(threshold) / 10);
      Bitmap bch = filter.Apply(reform_24bppRgb(bm));
      Bitmap bm_sel = (Bitmap)free_selection.GetSelectedAreaImage(bch, Color.Transparent, free_selection.points);
      Bitmap result = output_free(bm, bm_sel);

      previewForm.picture1.Image = pic_size_small(result);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      double threshold = Convert.ToDouble(previewForm.trackbar1.Value);
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      Bitmap bm = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
      Pixellate filter = new Pixellate((int)(threshold) / 10, (int)(threshold) / 10);
      Bitmap bch = filter.Apply(reform_24bppRgb(tab1.Picture.Image));
      Bitmap output = output_free(bch, bm);
      previewForm.picture1.Image = pic_size_small(output);
    }
  }
  /// <summary>
  /// Rectangle variant. Unchecked pixelates rect_checkchange's bitmap and passes it second to
  /// output after the tab image. Checked pixelates the selected_image crop and passes it first,
  /// with blocks starting from the crop's own corner because only the crop is filtered.
  /// </summary>
  private void pixelate_rect_ValueChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      double threshold = Convert.ToDouble(previewForm.trackbar1.Value);
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Bitmap bm = rect_checkchange();
      Pixellate filter = new Pixellate((int)(threshold) / 10, (int)(threshold) / 10);
      Bitmap bch = filter.Apply(bm);
      Bitmap result = output(tab1.Picture.Image, bch);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      double threshold = Convert.ToDouble(previewForm.trackbar1.Value);
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Image selected_img = rct_selection.selected_image();
      Image selected_img2 = selected_img;
      Bitmap bm_sel = reform_24bppRgb(selected_img2);
      Pixellate filter = new Pixellate((int)(threshold) / 10, (int)(threshold) / 10);
      Bitmap bm_res1 = filter.Apply(bm_sel);
      Bitmap result = output(bm_res1, tab1.Picture.Image);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
  }
  /// <summary>
  /// Checkbox twin of pixelate_rect_ValueChanged with the same body.
  /// </summary>
  private void pixelate_rect_CheckedChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      double threshold = Convert.ToDouble(previewForm.trackbar1.Value);
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Bitmap bm = rect_checkchange();
      Pixellate filter = new Pixellate((int)(threshold) / 10, (int)(threshold) / 10);
      Bitmap bch = filter.Apply(bm);
      Bitmap result = output(tab1.Picture.Image, bch);
      Image img_out = reform_24bppRgb(result);

      previewForm.picture1.Image = pic_size_small(img_out);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      double threshold = Convert.ToDouble(previewForm.trackbar1.Value);
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Image selected_img = rct_selection.selected_image();
      Image selected_img2 = selected_img;
      Bitmap bm_sel = reform_24bppRgb(selected_img2);
      Pixellate filter = new Pixellate((int)(threshold) / 10, (int)(threshold) / 10);
      Bitmap bm_res1 = filter.Apply(bm_sel);
      Bitmap result = output(bm_res1, tab1.Picture.Image);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
  }
  /// <summary>
  /// Commits the pixelated preview through the preview image's Tag, as the other apply handlers do.
  /// </summary>
  private void pixelate_btn_Click(object who, EventArgs e) {
    ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
    tab1.Picture.Image = (Image)previewForm.picture1.Image.Tag;
    previewForm.button1.FindForm().Close();
    previewForm.FindForm().Close();
  }
#endregion

#region rotate channel
  /// <summary>
  /// Channel rotation has no strength setting. The preview form is built with the parameterless
  /// constructor, and only checkbox and button handlers are subscribed. RotateChannels cycles each
  /// pixel's red, green and blue values, so the first preview already shows the final effect.
  /// </summary>
  private void rotate_channel_Click(object who, EventArgs e) {

    try {
      if (this.Text == "Rectangular Selection") {

        ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
        tab1.Picture.Invalidate();
        Image selected_img = rct_selection.selected_image();

        // No trackbar ValueChanged handler is attached to this form, so moving its trackbar leaves
        // the preview unchanged.
        previewForm = new PreviewForm();
        previewForm.ShowInTaskbar = false;
        previewForm.checkbox1.CheckedChanged += new EventHandler(rotate_channel_rect_CheckedChanged);
        previewForm.button1.Click += new EventHandler(rotate_channel_btn_Click);

        Image selected_img2 = selected_img;
        Bitmap bm_sel = reform_24bppRgb(selected_img2);
        RotateChannels filter = new RotateChannels();
        Bitmap bm_res = filter.Apply(bm_sel);
        Bitmap result = output(tab1.Picture.Image, bm_res);
        Image img_out = reform_24bppRgb(result);
        previewForm.picture1.Image = pic_size_small(img_out);
        previewForm.Show();
      }

      if (this.Text == "Free Form Selection") {
        ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
        tab1.Picture.Invalidate();
        Bitmap selected_img = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

        previewForm = new PreviewForm();
        previewForm.ShowInTaskbar = false;
        previewForm.checkbox1.CheckedChanged += new EventHandler(rotate_channel_free_CheckedChanged);
        previewForm.button1.Click += new EventHandler(rotate_channel_btn_Click);

        Bitmap tab1_bm = reform_24bppRgb(tab1.Picture.Image);

        // As in the other free-form paths, the full image is filtered and the polygon is cut from
        // the result afterwards.
        RotateChannels filter = new RotateChannels();
        Bitmap bm_orig = filter.Apply(reform_24bppRgb(tab1_bm));
        Bitmap bm_res = (Bitmap)free_selection.GetSelectedAreaImage(bm_orig, Color.Transparent, free_selection.points);
        Bitmap result = output_free(tab1_bm, bm_res);
        previewForm.picture1.Image = pic_size_small(result);
        previewForm.Show();
      }

      if (this.Text == "Cursor") {
        ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
        tab1.Picture.Invalidate();
        Bitmap bm = reform_24bppRgb(tab1.Picture.Image);
        RotateChannels filter = new RotateChannels();
        // Cursor mode writes the rotated bitmap straight to the tab, with no preview or
        // confirmation.
        tab1.Picture.Image = filter.Apply(bm);
      }
    }
    catch (Exception) {
      MessageBox.Show("No Region Selected");
    }
  }
  /// <summary>
  /// Same two layerings as the other free-form handlers, using RotateChannels and with no trackbar
  /// value to read.
  /// </summary>
  private void rotate_channel_free_CheckedChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      Bitmap bm = reform_24bppRgb(tab1.Picture.Image);
      RotateChannels filter = new RotateChannels();
      Bitmap bch = filter.Apply(reform_24bppRgb(bm));
      Bitmap bm_sel = (Bitmap)free_selection.GetSelectedAreaImage(bch, Color.Transparent, free_selection.points);
      Bitmap result = output_free(bm, bm_sel);

      previewForm.picture1.Image = pic_size_small(result);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      tab1.Picture.Invalidate();
      Bitmap bm = (Bitmap)free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
      RotateChannels filter = new RotateChannels();
      Bitmap bch = filter.Apply(reform_24bppRgb(tab1.Picture.Image));
      Bitmap output = output_free(bch, bm);

      previewForm.picture1.Image = pic_size_small(output);
    }
  }
  /// <summary>
  /// Rectangle checkbox handler. The checked branch filters the selected_image crop and passes it
  /// to output before the tab image. The unchecked branch uses rect_checkchange's bitmap and the
  /// reverse order.
  /// </summary>
  private void rotate_channel_rect_CheckedChanged(object who, EventArgs e) {
    if (previewForm.checkbox1.CheckState == CheckState.Unchecked) {
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Bitmap bm = rect_checkchange();
      RotateChannels filter = new RotateChannels();
      Bitmap bch = filter.Apply(bm);
      Bitmap result = output(tab1.Picture.Image, bch);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
    if (previewForm.checkbox1.CheckState == CheckState.Checked) {
      ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
      Image selected_img = rct_selection.selected_image();
      Image selected_img2 = selected_img;
      Bitmap bm_sel = reform_24bppRgb(selected_img2);
      RotateChannels filter = new RotateChannels();
      Bitmap bm_res1 = filter.Apply(bm_sel);
      Bitmap result = output(bm_res1, tab1.Picture.Image);
      Image img_out = reform_24bppRgb(result);
      previewForm.picture1.Image = pic_size_small(img_out);
    }
  }
  /// <summary>
  /// Applies the rotated preview via its Tag and closes the preview, as the other apply handlers
  /// do.
  /// </summary>
  private void rotate_channel_btn_Click(object who, EventArgs e) {
    ImageTabPage tab1 = (ImageTabPage)tab_control.SelectedTab;
    tab1.Picture.Image = (Image)previewForm.picture1.Image.Tag;
    previewForm.button1.FindForm().Close();
    previewForm.FindForm().Close();
  }
#endregion
}
