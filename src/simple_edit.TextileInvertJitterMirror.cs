/*
 * Previews and applies textured image effects (gamma correction, invert, jitter, mirror and oil
 * painting) to the picture in the selected ImageTabPage of the simple_edit form. Each effect's
 * Click handler reads the form's Text to pick a mode. For a rectangular or free-form selection it
 * creates a new PreviewForm, wires that effect's CheckedChanged and Click handlers to the
 * preview's checkbox and button, renders a reduced preview and shows it; in Cursor mode it filters
 * the whole image in place with no preview. The CheckedChanged handlers rebuild the preview with
 * the two composite inputs swapped according to the checkbox, and the btn_Click handlers copy the
 * Image held in the preview picture's Tag back to the tab and close the preview. All of them share
 * the previewForm field, so a Click handler must open a preview before its toggle or confirm
 * handler can run.
 */
using System;
using System.Windows.Forms;


using System.Drawing;
using AForge;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Imaging.Textures;
using AForge.Math;

partial class simple_edit : Form
{
	/// <summary>
	/// Rebuilds the gamma preview when the checkbox changes. Unchecked passes the tab image first
	/// and the filtered selection second to output; Checked passes them the other way round. Both
	/// branches replace previewForm.picture1.Image, so previewForm must hold an open preview, and
	/// there is no try/catch here, so any exception goes back to the checkbox event.
	/// </summary>
	void ttl_gama_correction_rect_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			// The Unchecked branch takes its source bitmap from rect_checkchange, while the
			// Checked branch below reads rct_selection.selected_image.
			Bitmap shape = rect_checkchange();


			// TexturedFilter runs GammaCorrection with gamma 0.5 and then mixes filtered and
			// source pixels per pixel, weighted by a TextileTexture generated at the bitmap's
			// size. The effect therefore shows as a woven pattern rather than evenly across the
			// selection.
			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new GammaCorrection(0.5));
			Bitmap repaire_shape = filter.Apply(shape);


			// Full tab image first, filtered selection second; the Checked branch reverses this
			// order, which is how the checkbox changes the composite.
			Bitmap new_pc_pic = output(t.Picture.Image, repaire_shape);
				
				
			Image f_pic = reform_24bppRgb( new_pc_pic);
				
			previewForm.picture1.Image = pic_size_small(f_pic);
			


		}


		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			Image pc_pic = t.Picture.Image;


			// The selection is read again on every toggle, so the preview follows the current
			// rectangle; crop_pic and chop_pic are the same Image.
			Image crop_pic = rct_selection.selected_image();
			Image chop_pic = crop_pic;

			Bitmap shape = reform_24bppRgb(chop_pic);

			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new GammaCorrection(0.5));
			Bitmap repaire_shape = filter.Apply(shape);



			// Filtered selection first, full tab image second: the reverse of the Unchecked
			// branch.
			Bitmap new_pc_pic = output(repaire_shape, t.Picture.Image);
			Image f_pic = reform_24bppRgb(new_pc_pic);
	
			previewForm.picture1.Image = pic_size_small(f_pic);
		}

	}


	/// <summary>
	/// Commits the gamma preview. The tab receives the Image stored in the preview picture's Tag,
	/// not the reduced preview bitmap. A null Tag casts to null and leaves the tab with no image,
	/// and a Tag of another type throws InvalidCastException.
	/// </summary>
	void ttl_gama_correction_btn_Click(object who, EventArgs e)
	{
		ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
		t.Picture.Image = (Image)previewForm.picture1.Image.Tag;



		// Both calls target the preview window, because FindForm on button1 returns its containing
		// form and on a Form returns the form itself; the next effect Click builds a new
		// PreviewForm.
		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}



	/// <summary>
	/// Applies a textile-textured Invert. Text, the form's caption, selects the mode; the three ifs
	/// are independent, but only one string can match, and when none matches nothing happens. Any
	/// exception in any branch is caught and reported as "No Region Selected", not only a missing
	/// selection.
	/// </summary>
	void ttl_invert_Click(object who, EventArgs e)
	{
		try
		{
			if (Text == "Rectangular Selection")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();

				Image pc_pic = t.Picture.Image;

				Image crop_pic = rct_selection.selected_image();

				// Each Click stores a new PreviewForm in the shared field. The handlers below are
				// attached only to this instance, so the toggle and confirm handlers act on
				// whichever preview was opened last.
				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				// Rectangle mode wires the rect toggle handler, and the Free Form branch wires the
				// free variant to the same checkbox; both share one confirm handler.
				previewForm.checkbox1.CheckedChanged+= new EventHandler(ttl_invert_rect_CheckedChanged);
				previewForm.button1.Click+= new EventHandler(ttl_invert_btn_Click);

				Image chop_pic = crop_pic;

				Bitmap shape = reform_24bppRgb(chop_pic);

				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Invert());
				// In rectangle mode only the cropped selection bitmap is filtered, so the texture
				// and effect cover just the selection's bounds.
				Bitmap repaire_shape = filter.Apply(shape);




				// The preview opens in the Unchecked arrangement, full image first and filtered
				// selection second, matching the Unchecked branch of
				// ttl_invert_rect_CheckedChanged.
				Bitmap new_pc_pic = output(t.Picture.Image, repaire_shape);

				Image f_pic = reform_24bppRgb(new_pc_pic);
	
				// ttl_invert_btn_Click later commits from the Tag of the image set here.
				previewForm.picture1.Image = pic_size_small(f_pic);
	
				// Show is modeless: this method returns while the preview stays open, and later
				// user actions arrive through the handlers wired above.
				previewForm.Show();


			}


			if (Text == "Free Form Selection")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();
				Image pc_pic = t.Picture.Image;


				
                Bitmap crop_pic = free_selection.GetSelectedAreaImage(
           free_selection.Image, Color.Transparent, free_selection.points);
				



				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_invert_free_CheckedChanged);
				previewForm.button1.Click += new EventHandler(ttl_invert_btn_Click);

				// Free-form mode filters the whole tab image first, then GetSelectedAreaImage cuts
				// the polygon free_selection.points out of the filtered copy with a transparent
				// fill. output_free then receives the unfiltered whole image and that cut-out.
				Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);

				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Invert());
				Bitmap clear_btm = filter.Apply( reform_24bppRgb(chop_pic));
				Bitmap repaire_shape =free_selection.GetSelectedAreaImage(
					clear_btm, Color.Transparent, free_selection.points);
				



				Bitmap new_pc_pic = output_free(chop_pic, repaire_shape);

				previewForm.picture1.Image = pic_size_small(new_pc_pic);
	
				previewForm.Show();


			}


			// Cursor mode has no preview, toggle or confirm step. The textured Invert runs on the
			// whole image, and the result is written straight back to the tab.
			if (Text == "Cursor")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();
				Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);
				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Invert());
				t.Picture.Image =  filter.Apply(chop_pic);


			}

		}
		catch (Exception)
		{MessageBox.Show ( "No Region Selected");}
	}




	/// <summary>
	/// Rebuilds the free-form invert preview. Unchecked filters the whole image, cuts the polygon
	/// from the filtered copy, and passes the unfiltered image first and the filtered cut second to
	/// output_free. Checked cuts the polygon unfiltered from free_selection.Image, and passes the
	/// filtered whole image first and that unfiltered cut second. No try/catch is present, so
	/// exceptions reach the checkbox event.
	/// </summary>
	void ttl_invert_free_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			t.Picture.Invalidate();

			Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);

				
			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Invert());
			Bitmap clear_btm = filter.Apply(reform_24bppRgb(chop_pic));
			Bitmap repaire_shape = free_selection.GetSelectedAreaImage(
				clear_btm, Color.Transparent, free_selection.points);
				



			Bitmap new_pc_pic = output_free(chop_pic, repaire_shape);

			previewForm.picture1.Image = pic_size_small(new_pc_pic);
	
			
		}


		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			t.Picture.Invalidate();



			// The unfiltered cut comes from free_selection.Image rather than from the tab image
			// used for the filtered copy below.
			Bitmap crop_shape = free_selection.GetSelectedAreaImage(
           free_selection.Image, Color.Transparent, free_selection.points);



			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Invert());
			Bitmap clear_btm = filter.Apply(reform_24bppRgb(t.Picture.Image));


			Bitmap crop_pic = output_free(clear_btm, crop_shape);

			
			previewForm.picture1.Image = pic_size_small(crop_pic);
	
			
		}
	}




	/// <summary>
	/// Invert counterpart of the gamma toggle, with the same two branches, sources and argument
	/// orders and Invert in place of GammaCorrection.
	/// </summary>
	void ttl_invert_rect_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			Bitmap shape = rect_checkchange();



			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Invert());
			Bitmap repaire_shape = filter.Apply(shape);


			Bitmap new_pc_pic = output(t.Picture.Image, repaire_shape);
				
				
			Image f_pic = reform_24bppRgb( new_pc_pic);
				
			previewForm.picture1.Image = pic_size_small(f_pic);
			
		}


		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			Image pc_pic = t.Picture.Image;


			Image crop_pic = rct_selection.selected_image();
			Image chop_pic = crop_pic;

			Bitmap shape = reform_24bppRgb(chop_pic);

			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Invert());
			Bitmap repaire_shape = filter.Apply(shape);


			Bitmap new_pc_pic = output(repaire_shape, t.Picture.Image);
			Image f_pic = reform_24bppRgb(new_pc_pic);
			
			previewForm.picture1.Image = pic_size_small(f_pic);
		}

	}


	/// <summary>
	/// Same commit as the gamma handler: the Tag image goes to the tab, then the preview window
	/// closes.
	/// </summary>
	void ttl_invert_btn_Click(object who, EventArgs e)
	{
		ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
		t.Picture.Image = (Image)previewForm.picture1.Image.Tag;



		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}



	/// <summary>
	/// Follows the invert handler step for step with Jitter(10). That filter moves pixels randomly
	/// within a radius of 10, so each run gives a different result. The first preview and every
	/// rebuild by a toggle handler therefore differ, even with the same selection.
	/// </summary>
	void ttl_jitter_Click(object who, EventArgs e)
	{
		try
		{
			if (Text == "Rectangular Selection")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();

				Image pc_pic = t.Picture.Image;

				Image crop_pic = rct_selection.selected_image();

				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged+= new EventHandler(ttl_jitter_rect_CheckedChanged);
				previewForm.button1.Click+= new EventHandler(ttl_jitter_btn_Click);

				Image chop_pic = crop_pic;

				Bitmap shape = reform_24bppRgb(chop_pic);

				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Jitter(10));
				// Because Jitter is random, a later rebuild with the checkbox back at Unchecked
				// shows different noise from this first preview.
				Bitmap repaire_shape = filter.Apply(shape);




				Bitmap new_pc_pic = output(t.Picture.Image, repaire_shape);

				Image f_pic = reform_24bppRgb(new_pc_pic);
	
				previewForm.picture1.Image = pic_size_small(f_pic);
	
				previewForm.Show();


			}


			if (Text == "Free Form Selection")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();
				Image pc_pic = t.Picture.Image;


				
                Bitmap crop_pic = free_selection.GetSelectedAreaImage(
           free_selection.Image, Color.Transparent, free_selection.points);
				



				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_jitter_free_CheckedChanged);
				previewForm.button1.Click += new EventHandler(ttl_jitter_btn_Click);

				Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);

				// As with invert, the whole image is jittered before the polygon is cut. Pixels
				// near the polygon's edge can therefore take values from up to 10 pixels outside
				// it.
				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Jitter(10));
				Bitmap clear_btm = filter.Apply( reform_24bppRgb(chop_pic));
				Bitmap repaire_shape =free_selection.GetSelectedAreaImage(
					clear_btm, Color.Transparent, free_selection.points);
				



				Bitmap new_pc_pic = output_free(chop_pic, repaire_shape);

				previewForm.picture1.Image = pic_size_small(new_pc_pic);
	
				previewForm.Show();


			}


			// Cursor mode jitters the whole image at once, with no preview to compare against or
			// reject.
			if (Text == "Cursor")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();
				Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);
				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Jitter(10));
				t.Picture.Image =  filter.Apply(chop_pic);


			}

		}
		catch (Exception)
		{MessageBox.Show ( "No Region Selected");}
	}




	/// <summary>
	/// Free-form jitter toggle, structured like ttl_invert_free_CheckedChanged; each toggle draws
	/// new random offsets.
	/// </summary>
	void ttl_jitter_free_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			t.Picture.Invalidate();

			Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);

				
			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Jitter(10));
			Bitmap clear_btm = filter.Apply(reform_24bppRgb(chop_pic));
			Bitmap repaire_shape = free_selection.GetSelectedAreaImage(
				clear_btm, Color.Transparent, free_selection.points);
				



			Bitmap new_pc_pic = output_free(chop_pic, repaire_shape);

			previewForm.picture1.Image = pic_size_small(new_pc_pic);

						
		}


		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			t.Picture.Invalidate();



			Bitmap crop_shape = free_selection.GetSelectedAreaImage(
           free_selection.Image, Color.Transparent, free_selection.points);



			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Jitter(10));
			Bitmap clear_btm = filter.Apply(reform_24bppRgb(t.Picture.Image));


			Bitmap crop_pic = output_free(clear_btm, crop_shape);

			
			previewForm.picture1.Image = pic_size_small(crop_pic);
	
			
		}
	}




	/// <summary>
	/// Rectangular jitter toggle, structured like ttl_invert_rect_CheckedChanged, with Jitter(10)
	/// in both branches.
	/// </summary>
	void ttl_jitter_rect_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			Bitmap shape = rect_checkchange();



			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Jitter(10));
			Bitmap repaire_shape = filter.Apply(shape);



			Bitmap new_pc_pic = output(t.Picture.Image, repaire_shape);
				
				
			Image f_pic = reform_24bppRgb( new_pc_pic);
				
			previewForm.picture1.Image = pic_size_small(f_pic);
			
		}


		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			Image pc_pic = t.Picture.Image;


			Image crop_pic = rct_selection.selected_image();
			Image chop_pic = crop_pic;

			Bitmap shape = reform_24bppRgb(chop_pic);

			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Jitter(10));
			Bitmap repaire_shape = filter.Apply(shape);


            Bitmap new_pc_pic = output(repaire_shape, t.Picture.Image);
			Image f_pic = reform_24bppRgb(new_pc_pic);
		
			
			previewForm.picture1.Image = pic_size_small(f_pic);
		}

	}


	/// <summary>
	/// Commits the jitter result held in the preview picture's Tag and closes the preview.
	/// </summary>
	void ttl_jitter_btn_Click(object who, EventArgs e)
	{
		ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
		t.Picture.Image = (Image)previewForm.picture1.Image.Tag;



		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}



	/// <summary>
	/// Follows the invert pattern with Mirror(false, true), where only the second flag is set.
	/// Because TexturedFilter blends through the texture, unmirrored source pixels show through
	/// wherever the texture value is low.
	/// </summary>
	void ttl_mirror_Click(object who, EventArgs e)
	{
		try
		{
			if (Text == "Rectangular Selection")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();

				Image pc_pic = t.Picture.Image;

				Image crop_pic = rct_selection.selected_image();

				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged+= new EventHandler(ttl_mirror_rect_CheckedChanged);
				previewForm.button1.Click+= new EventHandler(ttl_mirror_btn_Click);

				Image chop_pic = crop_pic;

				Bitmap shape = reform_24bppRgb(chop_pic);

				// Here the mirror runs on the cropped selection bitmap, so pixels are reflected
				// within the selection's own bounds.
				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Mirror(false, true));
				Bitmap repaire_shape = filter.Apply(shape);




				Bitmap new_pc_pic = output(t.Picture.Image, repaire_shape);

				Image f_pic = reform_24bppRgb(new_pc_pic);
	
				previewForm.picture1.Image = pic_size_small(f_pic);
	
				previewForm.Show();


			}


			if (Text == "Free Form Selection")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();
				Image pc_pic = t.Picture.Image;


				
                Bitmap crop_pic = free_selection.GetSelectedAreaImage(
           free_selection.Image, Color.Transparent, free_selection.points);
				



				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_mirror_free_CheckedChanged);
				previewForm.button1.Click += new EventHandler(ttl_mirror_btn_Click);

				Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);

				// Free-form mode mirrors the whole image before cutting the polygon. Pixels inside
				// the polygon therefore come from their reflected positions across the full image,
				// unlike rectangle mode, which reflects within the selection's bounds.
				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Mirror(false, true));
				Bitmap clear_btm = filter.Apply( reform_24bppRgb(chop_pic));
				Bitmap repaire_shape =free_selection.GetSelectedAreaImage(
					clear_btm, Color.Transparent, free_selection.points);
				



				Bitmap new_pc_pic = output_free(chop_pic, repaire_shape);

				previewForm.picture1.Image = pic_size_small(new_pc_pic);
	
				previewForm.Show();


			}


			// Cursor mode mirrors the whole image in place with no preview.
			if (Text == "Cursor")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();
				Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);
				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Mirror(false, true));
				t.Picture.Image =  filter.Apply(chop_pic);


			}

		}
		catch (Exception)
		{MessageBox.Show ( "No Region Selected");}
	}




	/// <summary>
	/// Free-form mirror toggle, structured like ttl_invert_free_CheckedChanged; as at the Click,
	/// the mirror spans the full image before the polygon is cut.
	/// </summary>
	void ttl_mirror_free_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			t.Picture.Invalidate();

			Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);

				
			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Mirror(false, true));
			Bitmap clear_btm = filter.Apply(reform_24bppRgb(chop_pic));
			Bitmap repaire_shape = free_selection.GetSelectedAreaImage(
				clear_btm, Color.Transparent, free_selection.points);
				



			Bitmap new_pc_pic = output_free(chop_pic, repaire_shape);

			previewForm.picture1.Image = pic_size_small(new_pc_pic);
	
			
		}


		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			t.Picture.Invalidate();



			Bitmap crop_shape = free_selection.GetSelectedAreaImage(
           free_selection.Image, Color.Transparent, free_selection.points);



			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Mirror(false, true));
			Bitmap clear_btm = filter.Apply(reform_24bppRgb(t.Picture.Image));


			Bitmap crop_pic = output_free(clear_btm, crop_shape);

			
			previewForm.picture1.Image = pic_size_small(crop_pic);
	
			
		}
	}




	/// <summary>
	/// Rectangular mirror toggle, structured like ttl_invert_rect_CheckedChanged, mirroring within
	/// the selection bitmap in both branches.
	/// </summary>
	void ttl_mirror_rect_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			Bitmap shape = rect_checkchange();



			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Mirror(false, true));
			Bitmap repaire_shape = filter.Apply(shape);


			Bitmap new_pc_pic = output(t.Picture.Image, repaire_shape);
				
				
			Image f_pic = reform_24bppRgb( new_pc_pic);
				
			previewForm.picture1.Image = pic_size_small(f_pic);
			
		}


		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			Image pc_pic = t.Picture.Image;


			Image crop_pic = rct_selection.selected_image();
			Image chop_pic = crop_pic;

			Bitmap shape = reform_24bppRgb(chop_pic);

			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new Mirror(false, true));
			Bitmap repaire_shape = filter.Apply(shape);


			Bitmap new_pc_pic = output(repaire_shape, t.Picture.Image);
			Image f_pic = reform_24bppRgb(new_pc_pic);
		
			
			previewForm.picture1.Image = pic_size_small(f_pic);
		}

	}


	/// <summary>
	/// Commits the mirror result held in the preview picture's Tag and closes the preview.
	/// </summary>
	void ttl_mirror_btn_Click(object who, EventArgs e)
	{
		ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
		t.Picture.Image = (Image)previewForm.picture1.Image.Tag;



		previewForm.button1.FindForm().Close();
		previewForm.FindForm().Close();
	}



	/// <summary>
	/// Same three-mode pattern with OilPainting at its default settings. Any exception, including
	/// one from a missing selection, is reported as "No Region Selected".
	/// </summary>
	void ttl_oil_painting_Click(object who, EventArgs e)
	{
		try
		{
			if (Text == "Rectangular Selection")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();

				Image pc_pic = t.Picture.Image;

				Image crop_pic = rct_selection.selected_image();

				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged+= new EventHandler(ttl_oil_painting_rect_CheckedChanged);
				previewForm.button1.Click+= new EventHandler(ttl_oil_painting_btn_Click);

				Image chop_pic = crop_pic;

				Bitmap shape = reform_24bppRgb(chop_pic);

				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new OilPainting());
				// Rectangle mode paints only the cropped selection bitmap, so the brush samples no
				// pixels outside the selection.
				Bitmap repaire_shape = filter.Apply(shape);




				Bitmap new_pc_pic = output(t.Picture.Image, repaire_shape);

				Image f_pic = reform_24bppRgb(new_pc_pic);
	
				previewForm.picture1.Image = pic_size_small(f_pic);
	
				previewForm.Show();


			}


			if (Text == "Free Form Selection")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();
				Image pc_pic = t.Picture.Image;


				
                Bitmap crop_pic = free_selection.GetSelectedAreaImage(
           free_selection.Image, Color.Transparent, free_selection.points);
				



				previewForm = new PreviewForm();
				previewForm.ShowInTaskbar = false;
				previewForm.checkbox1.CheckedChanged += new EventHandler(ttl_oil_painting_free_CheckedChanged);
				previewForm.button1.Click += new EventHandler(ttl_oil_painting_btn_Click);

				Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);

				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new OilPainting());
				// The whole image is painted before the polygon is cut, so colours near the
				// polygon's edge can draw on neighbouring pixels outside it.
				Bitmap clear_btm = filter.Apply( reform_24bppRgb(chop_pic));
				Bitmap repaire_shape =free_selection.GetSelectedAreaImage(
					clear_btm, Color.Transparent, free_selection.points);
				



				Bitmap new_pc_pic = output_free(chop_pic, repaire_shape);

				previewForm.picture1.Image = pic_size_small(new_pc_pic);
	
				previewForm.Show();


			}


			if (Text == "Cursor")
			{
				ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
				t.Picture.Invalidate();
				Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);
				TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new OilPainting());
				// Cursor mode paints the whole image in place with no preview.
				t.Picture.Image =  filter.Apply(chop_pic);


			}

		}
		catch (Exception)
		{MessageBox.Show ( "No Region Selected");}
	}




	/// <summary>
	/// Free-form oil painting toggle, structured like ttl_invert_free_CheckedChanged. Unchecked
	/// composites the unfiltered image with the painted polygon cut; Checked composites the painted
	/// whole image with the unfiltered cut from free_selection.Image.
	/// </summary>
	void ttl_oil_painting_free_CheckedChanged(object who, EventArgs e)
	{
		if (previewForm.checkbox1.CheckState == CheckState.Unchecked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			t.Picture.Invalidate();

			Bitmap chop_pic = reform_24bppRgb(t.Picture.Image);

				
			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new OilPainting());
			Bitmap clear_btm = filter.Apply(reform_24bppRgb(chop_pic));
			Bitmap repaire_shape = free_selection.GetSelectedAreaImage(
				clear_btm, Color.Transparent, free_selection.points);
				



			Bitmap new_pc_pic = output_free(chop_pic, repaire_shape);

			previewForm.picture1.Image = pic_size_small(new_pc_pic);
	
			
		}


		if (previewForm.checkbox1.CheckState == CheckState.Checked)
		{
			ImageTabPage t = (ImageTabPage) tab_control.SelectedTab;
			t.Picture.Invalidate();



			Bitmap crop_shape = free_selection.GetSelectedAreaImage(
           free_selection.Image, Color.Transparent, free_selection.points);



			TexturedFilter filter = new TexturedFilter(
							new TextileTexture(), new OilPainting());
			Bitmap clear_btm = filter.Apply(reform_24bppRgb(t.Picture.Image));


			Bitmap crop_pic = output_free(clear_btm, crop_shape);

			
			previewForm.picture1.Image = pic_size_small(crop_pic);
	
			
		}
	}



} // end of class simple_edit
