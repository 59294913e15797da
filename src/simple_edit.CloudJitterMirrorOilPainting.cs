/*
 * Applies AForge filters to the active tab's image, each wrapped in a TexturedFilter with a clouds
 * texture so the effect is blended with the source in a cloud pattern. An effect's Click handler
 * branches on the form's Text. For a rectangular or free-form selection it creates a PreviewForm,
 * hooks that effect's checkbox and button handlers and shows a shrunken preview; in "Cursor" mode
 * it filters the whole image and writes it straight back. The checkbox handlers rebuild the
 * preview in one of two compositions, and the button handlers copy the preview image's Tag into
 * the tab and close the preview.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;

partial class simple_edit : Form
{
	#region Cloud Invert EventHandling
	///////////////Cloud Invert
	private void cld_invert_rect_CheckedChanged(object who, EventArgs e)
	{
		// CheckState 0 is Unchecked. An Indeterminate state matches neither branch, so the preview
		// is left unchanged. The handler reads the shared previewForm field rather than its
		// sender, so it always redraws the newest preview.
		if (previewForm.checkbox1.CheckState == 0)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
			//na wejsciu Bitmap (previewForm.picture1.Image)
			//na wyjsciu Image

			Bitmap img = rect_checkchange();

			// TexturedFilter runs the wrapped filter and mixes its output with the source pixel by
			// pixel, weighted by the generated cloud texture. Here the wrapped filter is Invert,
			// so inverted colours show only where the texture is strong.
			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Invert());
			Bitmap retbit = imgfilter.Apply(img);
			// The tab's full image is passed first and the filtered rectangle second. This is the
			// same order the effect's Click handler uses, so the unchecked state reproduces the
			// first preview.
			Bitmap tmp_bmp = output(tab_act.pc.Image, retbit);
			Image retimg = reform_24bppRgb(tmp_bmp);
			// Only the result of pic_size_small is shown. Committing later reads the Tag of this
			// preview image, not the displayed pixels.
			previewForm.picture1.Image = pic_size_small(retimg);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			// The checked state starts from the rectangle selection's own image rather than from
			// rect_checkchange().
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
			Image img_org = tab_act.pc.Image;
			Image img_check = rct_selection.selected_image();
			Image img1 = img_check;
			// The selection is converted to 24bpp RGB, a pixel format the AForge filters accept.
			// An unsupported format would make Apply throw.
			Bitmap bm1 = reform_24bppRgb(img1);
			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Invert());
			Bitmap filtered_bitmap = imgfilter.Apply(bm1);
			// The arguments to output are swapped compared with the unchecked branch: the filtered
			// selection comes first and the whole tab image second. Reordering them changes which
			// image output builds on.
			Bitmap tmp_bmp = output(filtered_bitmap, tab_act.pc.Image);
			Image retimg = reform_24bppRgb(tmp_bmp);
			previewForm.picture1.Image = pic_size_small(retimg);
		}

	}

	/// <summary>
	/// Commits the current preview to the active tab and closes the preview window.
	/// </summary>
	private void cld_invert_btn_Click(object who, EventArgs e)
	{
		ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

		// The committed image is whatever the preview image's Tag holds. If picture1.Image is null
		// this throws, and a Tag that is not an Image fails the cast.
		tab_act.pc.Image = (Image)previewForm.picture1.Image.Tag;

		// FindForm on the button returns the preview form that hosts it, so both calls close the
		// same window.
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	#endregion

	#region Cloud Jitter EventHandling
	///////////////Cloud Jitter
	private void cld_jitter_Click(object who, EventArgs e)
	{
		// The catch takes every exception, not only a missing selection. A filter or format
		// failure also ends with the "No Region Selected" message.
		try
		{
			// The form's Text names the active selection tool and must match exactly. If it
			// matches none of the three strings, the click does nothing.
			if (this.Text == "Rectangular Selection")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

				// Invalidate only queues a repaint of the picture control; nothing later in this
				// branch waits for it.
				tab_act.pc.Invalidate();
				Image org_img = tab_act.pc.Image;
				Image my_img = rct_selection.selected_image();

				// A fresh PreviewForm replaces the shared field. Its handlers are attached before
				// any filtering, so if the filter throws, the form exists but is never shown.
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged +=
					new EventHandler(cld_jitter_rect_CheckedChanged);
				previewForm.button1.Click +=
					new EventHandler(cld_jitter_btn_Click);

				Image tmpimg = my_img;
				Bitmap clone_bit = reform_24bppRgb(tmpimg);

				// Jitter moves each pixel to a random neighbour within a 10-pixel radius. The
				// clouds texture then decides where the jittered pixels replace the originals.
				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Jitter(10));
				Bitmap tmp_bmp = imgfilter.Apply(clone_bit);

				// The preview passes the tab image first and the filtered rectangle second.
				// cld_jitter_rect_CheckedChanged repeats this order for the unchecked state.
				Bitmap test = output(tab_act.pc.Image, tmp_bmp);

				Image tmp_retimg = reform_24bppRgb(test);
				previewForm.picture1.Image = pic_size_small(tmp_retimg);
				previewForm.Show();
			}

			if (this.Text == "Free Form Selection")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

				tab_act.pc.Invalidate();
				Image org_img = tab_act.pc.Image;
				Bitmap my_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged +=
					new EventHandler(cld_jitter_free_CheckedChanged);
				previewForm.button1.Click +=
					new EventHandler(cld_jitter_btn_Click);


				// Free-form mode filters the whole image, not a cropped selection, so the
				// selection outline keeps its coordinates in the filtered copy.
				Bitmap clone_bit = reform_24bppRgb(tab_act.pc.Image);

				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Jitter(10));
				Bitmap tmp_bmp = imgfilter.Apply(reform_24bppRgb(clone_bit));
				// The free-form outline cuts the filtered area out of the whole-image result.
				// Pixels outside free_selection.points are set to Color.Transparent.
				Bitmap selected_image = free_selection.GetSelectedAreaImage(tmp_bmp, Color.Transparent, free_selection.points);
				// output_free receives the unfiltered image first and the cut-out filtered area
				// second to build the preview.
				Bitmap retimage = output_free(clone_bit, selected_image);

				previewForm.picture1.Image = pic_size_small(retimage);
				previewForm.Show();
			}

			// "Cursor" mode has no selection and no preview. The filter is applied to the whole
			// image and the result replaces the tab image at once.
			if (this.Text == "Cursor")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

				tab_act.pc.Invalidate();

				Bitmap tmpimg = reform_24bppRgb(tab_act.pc.Image);
				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Jitter(10));
				// Apply returns a new bitmap, which becomes the tab's image; the converted copy
				// tmpimg is not shown.
				tab_act.pc.Image = imgfilter.Apply(tmpimg);
			}
		}
		catch
		{
			MessageBox.Show("No Region Selected");
		}
	}

	/// <summary>
	/// Rebuilds the free-form preview for the checkbox state, reusing the same outline each time.
	/// </summary>
	private void cld_jitter_free_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == 0)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
			tab_act.pc.Invalidate();

			Bitmap img = reform_24bppRgb(tab_act.pc.Image);

			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Jitter(10));

			Bitmap tmp_bmp = imgfilter.Apply(reform_24bppRgb(img));
			// Unchecked: the filtered whole image is masked to the outline and passed as the
			// second argument of output_free, after the unfiltered image.
			Bitmap selected_image = free_selection.GetSelectedAreaImage(tmp_bmp, Color.Transparent, free_selection.points);
			Bitmap retimage = output_free(img, selected_image);

			previewForm.picture1.Image = pic_size_small(retimage);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
			tab_act.pc.Invalidate();

			// Checked: the unfiltered selected area is cut from free_selection.Image and passed
			// second, while the filtered whole image is passed first. This is the reverse of the
			// unchecked composition.
			Bitmap selected_image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);
			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Jitter(10));
			Bitmap tmpbit = imgfilter.Apply(reform_24bppRgb(tab_act.pc.Image));

			Bitmap retimage = output_free(tmpbit, selected_image);

			previewForm.picture1.Image = pic_size_small(retimage);
		}
	}

	/// <summary>
	/// Rectangle version of the jitter checkbox handler. It has the same two compositions as
	/// cld_invert_rect_CheckedChanged, with Jitter(10) as the wrapped filter.
	/// </summary>
	private void cld_jitter_rect_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == 0)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

			//na wejsciu Bitmap (previewForm.picture1.Image)
			//na wyjsciu Image

			Bitmap img = rect_checkchange();

			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Jitter(10));
			Bitmap retbit = imgfilter.Apply(img);
			Bitmap tmp_bmp = output(tab_act.pc.Image, retbit);
			Image retimg = reform_24bppRgb(tmp_bmp);
			previewForm.picture1.Image = pic_size_small(retimg);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
			Image img_org = tab_act.pc.Image;
			Image img_check = rct_selection.selected_image();
			Image img1 = img_check;
			Bitmap bm1 = reform_24bppRgb(img1);
			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Jitter(10));
			Bitmap filtered_bitmap = imgfilter.Apply(bm1);
			// As in the invert handler, the filtered selection comes first here and the tab image
			// second.
			Bitmap tmp_bmp = output(filtered_bitmap, tab_act.pc.Image);
			Image retimg = reform_24bppRgb(tmp_bmp);
			previewForm.picture1.Image = pic_size_small(retimg);
		}
	}

	/// <summary>
	/// Same commit as the invert button: the Tag image becomes the tab image and the preview
	/// closes.
	/// </summary>
	private void cld_jitter_btn_Click(object who, EventArgs e)
	{
		ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

		tab_act.pc.Image = (Image)previewForm.picture1.Image.Tag;

		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	#endregion

	#region Cloud Mirror EventHandling
	///////////////Cloud Mirror
	private void cld_mirror_Click(object who, EventArgs e)
	{
		try
		{
			if (this.Text == "Rectangular Selection")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

				tab_act.pc.Invalidate();
				Image org_img = tab_act.pc.Image;
				Image my_img = rct_selection.selected_image();

				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged +=
					new EventHandler(cld_mirror_rect_CheckedChanged);
				previewForm.button1.Click +=
					new EventHandler(cld_mirror_btn_Click);

				Image tmpimg = my_img;
				Bitmap clone_bit = reform_24bppRgb(tmpimg);

				// Mirror gets false for its first axis flag and true for its second, so only one
				// axis is flipped before the cloud blend.
				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Mirror(false, true));
				Bitmap tmp_bmp = imgfilter.Apply(clone_bit);
				Bitmap test = output(tab_act.pc.Image, tmp_bmp);

				Image tmp_retimg = reform_24bppRgb(test);
				previewForm.picture1.Image = pic_size_small(tmp_retimg);
				previewForm.Show();
			}

			if (this.Text == "Free Form Selection")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

				tab_act.pc.Invalidate();
				Image org_img = tab_act.pc.Image;
				Bitmap my_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged +=
					new EventHandler(cld_mirror_free_CheckedChanged);
				previewForm.button1.Click +=
					new EventHandler(cld_mirror_btn_Click);

				Bitmap clone_bit = reform_24bppRgb(tab_act.pc.Image);

				// The whole image is filtered so that the mirrored content lines up with
				// free_selection.points when the outline is cut out below.
				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Mirror(false, true));
				Bitmap tmp_bmp = imgfilter.Apply(reform_24bppRgb(clone_bit));
				Bitmap selected_image = free_selection.GetSelectedAreaImage(tmp_bmp, Color.Transparent, free_selection.points);
				Bitmap retimage = output_free(clone_bit, selected_image);

				previewForm.picture1.Image = pic_size_small(retimage);
				previewForm.Show();
			}

			if (this.Text == "Cursor")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

				tab_act.pc.Invalidate();

				Bitmap tmpimg = reform_24bppRgb(tab_act.pc.Image);
				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Mirror(false, true));
				// The mirrored and blended bitmap replaces the tab image directly, with no preview
				// or confirmation step.
				tab_act.pc.Image = imgfilter.Apply(tmpimg);

			}
		}
		catch
		{
			MessageBox.Show("No Region Selected");
		}
	}

	/// <summary>
	/// Free-form mirror preview handler. Its two branches pass output_free the unfiltered and
	/// filtered images in opposite orders, as in the jitter version.
	/// </summary>
	private void cld_mirror_free_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == 0)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

			tab_act.pc.Invalidate();

			Bitmap img = reform_24bppRgb(tab_act.pc.Image);

			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Mirror(false, true));

			Bitmap tmp_bmp = imgfilter.Apply(reform_24bppRgb(img));
			Bitmap selected_image = free_selection.GetSelectedAreaImage(tmp_bmp, Color.Transparent, free_selection.points);
			Bitmap retimage = output_free(img, selected_image);

			previewForm.picture1.Image = pic_size_small(retimage);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

			tab_act.pc.Invalidate();

			Bitmap selected_image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Mirror(false, true));
			Bitmap tmpbit = imgfilter.Apply(reform_24bppRgb(tab_act.pc.Image));

			// The filtered whole image is the first argument and the unfiltered selection the
			// second.
			Bitmap retimage = output_free(tmpbit, selected_image);

			previewForm.picture1.Image = pic_size_small(retimage);
		}
	}

	/// <summary>
	/// Rectangle mirror preview handler, following the same two compositions as the invert and
	/// jitter handlers.
	/// </summary>
	private void cld_mirror_rect_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == 0)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

			//na wejsciu Bitmap (previewForm.picture1.Image)
			//na wyjsciu Image

			Bitmap img = rect_checkchange();

			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Mirror(false, true));
			Bitmap retbit = imgfilter.Apply(img);
			Bitmap tmp_bmp = output(tab_act.pc.Image, retbit);
			Image retimg = reform_24bppRgb(tmp_bmp);
			previewForm.picture1.Image = pic_size_small(retimg);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
			Image img_org = tab_act.pc.Image;
			Image img_check = rct_selection.selected_image();
			Image img1 = img_check;
			Bitmap bm1 = reform_24bppRgb(img1);
			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Mirror(false, true));
			Bitmap filtered_bitmap = imgfilter.Apply(bm1);
			// The swapped output order is what separates the checked preview from the unchecked
			// one.
			Bitmap tmp_bmp = output(filtered_bitmap, tab_act.pc.Image);
			Image retimg = reform_24bppRgb(tmp_bmp);
			previewForm.picture1.Image = pic_size_small(retimg);
		}
	}

	/// <summary>
	/// Commits the mirror preview's Tag image and closes the preview.
	/// </summary>
	private void cld_mirror_btn_Click(object who, EventArgs e)
	{
		ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

		tab_act.pc.Image = (Image)previewForm.picture1.Image.Tag;

		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	#endregion

	#region Cloud Oil Painting EventHandling
	///////////////Cloud Oil Painting
	private void cld_oil_painting_Click(object who, EventArgs e)
	{
		try
		{
			if (this.Text == "Rectangular Selection")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

				tab_act.pc.Invalidate();
				Image org_img = tab_act.pc.Image;
				Image my_img = rct_selection.selected_image();

				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged +=
					new EventHandler(cld_oil_painting_rect_CheckedChanged);
				previewForm.button1.Click +=
					new EventHandler(cld_oil_painting_btn_Click);

				Image tmpimg = my_img;
				Bitmap clone_bit = reform_24bppRgb(tmpimg);

				// OilPainting is used with its default settings, then blended by the clouds
				// texture.
				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.OilPainting());
				Bitmap tmp_bmp = imgfilter.Apply(clone_bit);
				Bitmap test = output(tab_act.pc.Image, tmp_bmp);

				Image tmp_retimg = reform_24bppRgb(test);
				previewForm.picture1.Image = pic_size_small(tmp_retimg);
				previewForm.Show();

			}

			if (this.Text == "Free Form Selection")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

				tab_act.pc.Invalidate();
				Image org_img = tab_act.pc.Image;
				Bitmap my_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged +=
					new EventHandler(cld_oil_painting_free_CheckedChanged);
				previewForm.button1.Click +=
					new EventHandler(cld_oil_painting_btn_Click);

				Bitmap clone_bit = reform_24bppRgb(tab_act.pc.Image);

				// Filtering runs over the whole converted image before the free-form outline is
				// applied to the result.
				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.OilPainting());
				Bitmap tmp_bmp = imgfilter.Apply(reform_24bppRgb(clone_bit));
				Bitmap selected_image = free_selection.GetSelectedAreaImage(tmp_bmp, Color.Transparent, free_selection.points);
				Bitmap retimage = output_free(clone_bit, selected_image);

				previewForm.picture1.Image = pic_size_small(retimage);
				previewForm.Show();
			}

			if (this.Text == "Cursor")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
				tab_act.pc.Invalidate();

				Bitmap tmpimg = reform_24bppRgb(tab_act.pc.Image);
				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.OilPainting());
				// Cursor mode writes the oil-painted, cloud-blended image straight into the tab.
				tab_act.pc.Image = imgfilter.Apply(tmpimg);
			}
		}
		catch
		{
			MessageBox.Show("No Region Selected");
		}
	}

	/// <summary>
	/// Free-form oil painting preview handler; only the wrapped filter differs from the jitter and
	/// mirror versions.
	/// </summary>
	private void cld_oil_painting_free_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == 0)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
			tab_act.pc.Invalidate();

			Bitmap img = reform_24bppRgb(tab_act.pc.Image);

			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.OilPainting());

			Bitmap tmp_bmp = imgfilter.Apply(reform_24bppRgb(img));
			Bitmap selected_image = free_selection.GetSelectedAreaImage(tmp_bmp, Color.Transparent, free_selection.points);
			Bitmap retimage = output_free(img, selected_image);

			previewForm.picture1.Image = pic_size_small(retimage);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

			tab_act.pc.Invalidate();

			Bitmap selected_image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.OilPainting());
			Bitmap tmpbit = imgfilter.Apply(reform_24bppRgb(tab_act.pc.Image));

			Bitmap retimage = output_free(tmpbit, selected_image);

			previewForm.picture1.Image = pic_size_small(retimage);
		}
	}

	/// <summary>
	/// Rectangle oil painting preview handler, with unchecked and checked compositions as in the
	/// other rectangle handlers.
	/// </summary>
	private void cld_oil_painting_rect_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == 0)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

			//na wejsciu Bitmap (previewForm.picture1.Image)
			//na wyjsciu Image

			Bitmap img = rect_checkchange();

			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.OilPainting());
			Bitmap retbit = imgfilter.Apply(img);
			Bitmap tmp_bmp = output(tab_act.pc.Image, retbit);
			Image retimg = reform_24bppRgb(tmp_bmp);
			previewForm.picture1.Image = pic_size_small(retimg);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
			Image img_org = tab_act.pc.Image;
			Image img_check = rct_selection.selected_image();
			Image img1 = img_check;
			Bitmap bm1 = reform_24bppRgb(img1);
			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new AForge.Imaging.Filters.OilPainting());
			Bitmap filtered_bitmap = imgfilter.Apply(bm1);
			// The filtered selection goes first and the tab image second, the reverse of the
			// unchecked branch above.
			Bitmap tmp_bmp = output(filtered_bitmap, tab_act.pc.Image);
			Image retimg = reform_24bppRgb(tmp_bmp);
			previewForm.picture1.Image = pic_size_small(retimg);
		}
	}

	/// <summary>
	/// Commits the oil painting preview's Tag image and closes the preview.
	/// </summary>
	private void cld_oil_painting_btn_Click(object who, EventArgs e)
	{
		ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

		tab_act.pc.Image = (Image)previewForm.picture1.Image.Tag;

		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}
	#endregion
	#region Cloud Pixelation EventHandling
	///////////////Cloud Pixellate
	private void cld_pixelate_Click(object who, EventArgs e)
	{
		try
		{
			if (this.Text == "Rectangular Selection")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

				tab_act.pc.Invalidate();
				Image org_img = tab_act.pc.Image;
				Image my_img = rct_selection.selected_image();

				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged +=
					new EventHandler(cld_pixelate_rect_CheckedChanged);
				previewForm.button1.Click +=
					new EventHandler(cld_pixelate_btn_Click);

				Image tmpimg = my_img;
				Bitmap clone_bit = reform_24bppRgb(tmpimg);

				// Pixellate is used with its default block size, then mixed with the original
				// through the clouds texture.
				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Pixellate());
				Bitmap tmp_bmp = imgfilter.Apply(clone_bit);
				Bitmap test = output(tab_act.pc.Image, tmp_bmp);

				Image tmp_retimg = reform_24bppRgb(test);
				previewForm.picture1.Image = pic_size_small(tmp_retimg);
				previewForm.Show();
			}

			if (this.Text == "Free Form Selection")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

				tab_act.pc.Invalidate();
				Image org_img = tab_act.pc.Image;
				Bitmap my_img = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;

				previewForm.checkbox1.CheckedChanged +=
					new EventHandler(cld_pixelate_free_CheckedChanged);
				previewForm.button1.Click +=
					new EventHandler(cld_pixelate_btn_Click);

				Bitmap clone_bit = reform_24bppRgb(tab_act.pc.Image);

				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Pixellate());
				Bitmap tmp_bmp = imgfilter.Apply(reform_24bppRgb(clone_bit));
				Bitmap selected_image = free_selection.GetSelectedAreaImage(tmp_bmp, Color.Transparent, free_selection.points);
				Bitmap retimage = output_free(clone_bit, selected_image);

				previewForm.picture1.Image = pic_size_small(retimage);
				previewForm.Show();
			}

			// No selection is needed in this mode, so the only failures the catch can report come
			// from conversion or filtering.
			if (this.Text == "Cursor")
			{
				ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
				tab_act.pc.Invalidate();

				Bitmap tmpimg = reform_24bppRgb(tab_act.pc.Image);
				TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Pixellate());
				tab_act.pc.Image = imgfilter.Apply(tmpimg);
			}
		}
		catch
		{
			MessageBox.Show("No Region Selected");
		}
	}

	/// <summary>
	/// Free-form pixellate preview handler, using the same two compositions as the other free-form
	/// handlers.
	/// </summary>
	private void cld_pixelate_free_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == 0)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;
			tab_act.pc.Invalidate();

			Bitmap img = reform_24bppRgb(tab_act.pc.Image);

			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Pixellate());

			Bitmap tmp_bmp = imgfilter.Apply(reform_24bppRgb(img));
			Bitmap selected_image = free_selection.GetSelectedAreaImage(tmp_bmp, Color.Transparent, free_selection.points);
			Bitmap retimage = output_free(img, selected_image);

			previewForm.picture1.Image = pic_size_small(retimage);
		}
		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTab tab_act = (ImageTab)tab_control.SelectedTab;

			tab_act.pc.Invalidate();

			// Checked state: the unfiltered selected area is taken from free_selection.Image,
			// while the whole tab image is pixellated.
			Bitmap selected_image = free_selection.GetSelectedAreaImage(free_selection.Image, Color.Transparent, free_selection.points);

			TexturedFilter imgfilter = new TexturedFilter(new CloudsTexture(), new Pixellate());
			Bitmap tmpbit = imgfilter.Apply(reform_24bppRgb(tab_act.pc.Image));

			Bitmap retimage = output_free(tmpbit, selected_image);

			// The refreshed preview replaces the previous one in picture1; later commits read the
			// Tag of this new image.
			previewForm.picture1.Image = pic_size_small(retimage);
		}
	}
	#endregion
}
