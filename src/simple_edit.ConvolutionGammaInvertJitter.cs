/*
 * Applies four AForge filters (convolution, gamma correction, invert and jitter) to the picture in
 * the selected tab, choosing the path by the form's Text, which holds the current tool mode. In
 * "Cursor" mode the filter runs on the whole picture and replaces it at once. In the two selection
 * modes a new PreviewForm is built, its checkbox, trackbar and button are wired to this file's
 * handlers, and a first preview is shown. The handlers re-run the same filter when the trackbar or
 * checkbox changes, reading the shared previewForm field. The button handlers copy the preview
 * image's Tag back into the picture box.
 */
using AForge.Imaging.Filters;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using mshtml;

partial class simple_edit : Form{

// convolution

void convolution_Click(object who,EventArgs e){
// Any exception in the mode branches, such as a missing selection or a filter error, lands in the
// catch below and shows the same message.
try{
	
	// These are three separate ifs rather than else-if, but Text holds one string, so at most one
	// branch runs; any other mode does nothing.
	if(this.Text == "Rectangular Selection")
	{
	
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	t1.Picture.Invalidate(); //refreshes picture box to get acctual picture
	Image bmp = t1.Picture.Image;
	
	// The rectangle cut-out, not the whole picture, is what gets filtered in this branch.
	Image selected_image = rct_selection.selected_image();
	
	// A fresh preview form is created on each click, so the handlers below attach only to its new
	// controls; earlier previews keep their own subscriptions.
	previewForm = new PreviewForm(100,1);
	previewForm.ShowInTaskbar = false;
	previewForm.checkbox1.CheckedChanged+=new EventHandler(convolution_rect_CheckedChanged);
	previewForm.button1.Click +=new EventHandler(convolution_btn_Click);
	previewForm.trackbar1.ValueChanged+=new EventHandler(convolution_rect_ValueChanged);
	
	Image i_img = selected_image;
	Bitmap bmap = reform_24bppRgb(i_img);
	
	// The weights sum to 1 (-2-1+0-1+1+1+0+1+2), so with divisor 1 a flat area of value 100 stays
	// 100. The negative top-left and positive bottom-right weights only change pixels where
	// brightness varies along that diagonal.
	int[,] matrix = {
  {-2, -1,  0 }, 
  {-1,  1,  1 }, 
  {0,  1,  2 }
};
	// The second argument is the divisor; the trackbar handlers replace this 1 with the trackbar
	// value.
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,1);
	
	Bitmap result = filter.Apply(bmap);
	
	// output combines the current picture with the filtered cut-out, and its result, not the raw
	// filter output, is what gets previewed.
	Bitmap final = output(t1.Picture.Image, result);
	
	Image shrinked_image = reform_24bppRgb(final);
	// The apply button later reads picture1.Image.Tag, so whatever pic_size_small attaches as Tag
	// becomes the image written back to the tab.
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	
	
	// Show is modeless, so this method returns at once and all later work happens in the preview's
	// event handlers.
	previewForm.Show();
	}
	
	if(this.Text == "Free Form Selection")
	{
	
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	t1.Picture.Invalidate(); //refreshes picture box to get acctual picture
	Image bmp = t1.Picture.Image;
	
	// The polygon in free_selection.points defines the region; pixels outside it are filled with
	// Color.Transparent.
	Bitmap selected_image = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
	
	previewForm = new PreviewForm(100,1);
	previewForm.ShowInTaskbar = false;
	previewForm.checkbox1.CheckedChanged+=new EventHandler(convolution_free_CheckedChanged);
	previewForm.button1.Click +=new EventHandler(convolution_btn_Click);
	previewForm.trackbar1.ValueChanged+=new EventHandler(convolution_free_ValueChanged);
	
	Bitmap bmap = reform_24bppRgb(t1.Picture.Image);
	
	int[,] matrix = {
  {-2, -1,  0 }, 
  {-1,  1,  1 }, 
  {0,  1,  2 }
};
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,1);
	
	// The whole picture is filtered first, and the polygon is then cut from the filtered result,
	// so only the area inside the outline carries the effect.
	Bitmap result = filter.Apply(reform_24bppRgb(bmap));
	
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(result,Color.Transparent,free_selection.points);
	
	// output_free receives the unfiltered full picture first and the filtered polygon cut-out
	// second.
	Bitmap final = output_free(bmap, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	
	
	previewForm.Show();
	}
	
	
	// Cursor mode has no selection or preview; the fixed divisor of 1 is used and the tab's image
	// is replaced directly.
	if(this.Text == "Cursor")
	{
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	t1.Picture.Invalidate(); //refreshes picture box to get acctual picture
	
	Bitmap b = reform_24bppRgb(t1.Picture.Image);
	
	int[,] matrix = {
  {-2, -1,  0 },
  {-1,  1,  1 },
  {0,  1,  2 }
};
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,1);
	
	// Apply returns a new bitmap, so the picture box gets a separate image object rather than an
	// edited copy of b.
	t1.Picture.Image = filter.Apply(b);
	}
	
}
catch(Exception exc)
{
	// The exception itself is discarded, so every failure in this method is reported as a missing
	// region.
	MessageBox.Show("No Region Selected");
}
}

void convolution_free_ValueChanged(object who,EventArgs e){
	// The two checkbox states pick which part gets the effect. Unchecked filters inside the
	// polygon; Checked filters the whole picture and lays the unfiltered polygon over it.
	if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
	{
	
	// The trackbar value becomes the convolution divisor, so a larger value darkens the result:
	// flat value 100 with v = 4 becomes 25.
	int v = previewForm.trackbar1.Value;
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	t.Picture.Invalidate();
	
	Bitmap b = reform_24bppRgb(t.Picture.Image);
	
	int[,] matrix = {
  {-2, -1,  0 }, 
  {-1,  1,  1 }, 
  {0,  1,  2 }
};
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,v);
	
	Bitmap result = filter.Apply(reform_24bppRgb(b));
	
	// Cutting the polygon from the filtered bitmap means the outline's points must match the
	// full-size picture coordinates.
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(result,Color.Transparent,free_selection.points);
	
	Bitmap final = output_free(b, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	
	
	
	
	}
	
	// A second if rather than else means an Indeterminate checkbox state runs neither branch and
	// leaves the preview unchanged.
	if(previewForm.checkbox1.CheckState == CheckState.Checked)
	{
	
	int v = previewForm.trackbar1.Value;
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	t.Picture.Invalidate();
	
	// Here the cut-out comes from the unfiltered free_selection.Image, reversing the roles of the
	// Unchecked branch.
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
	
	int[,] matrix = {
  {-2, -1,  0 }, 
  {-1,  1,  1 }, 
  {0,  1,  2 }
};
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,v);
	
	Bitmap result = filter.Apply(reform_24bppRgb(t.Picture.Image));
	
	
	
	// The filtered full picture is now the base and the unfiltered polygon is the overlay, which
	// gives the inverse of the Unchecked result.
	Bitmap final = output_free(result, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	
   
	
	}

}
void convolution_free_CheckedChanged(object who,EventArgs e){
	// This repeats the ValueChanged logic so that toggling the checkbox re-renders the preview
	// with the current trackbar value.
	if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
	{
	
	int v = previewForm.trackbar1.Value;
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	t.Picture.Invalidate();
	
	Bitmap b = reform_24bppRgb(t.Picture.Image);
	
	int[,] matrix = {
  {-2, -1,  0 }, 
  {-1,  1,  1 }, 
  {0,  1,  2 }
};
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,v);
	
	Bitmap result = filter.Apply(reform_24bppRgb(b));
	
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(result,Color.Transparent,free_selection.points);
	
	Bitmap final = output_free(b, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	}
	
	if(previewForm.checkbox1.CheckState == CheckState.Checked)
	{
	
	int v = previewForm.trackbar1.Value;
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	t.Picture.Invalidate();
	
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
	
	int[,] matrix = {
  {-2, -1,  0 }, 
  {-1,  1,  1 }, 
  {0,  1,  2 }
};
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,v);
	
	Bitmap result = filter.Apply(reform_24bppRgb(t.Picture.Image));
	
	
	
	Bitmap final = output_free(result, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	}

}

void convolution_rect_ValueChanged(object who,EventArgs e){
	
	
	// There is no try/catch in the trackbar handlers, so an exception here is not turned into the
	// message box.
	if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
	{
	
	int v = previewForm.trackbar1.Value;
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	// In the Unchecked state the bitmap to filter comes from rect_checkchange rather than from the
	// rectangle selection.
	Bitmap bmap = rect_checkchange();
	
	int[,] matrix = {
  {-2, -1,  0 }, 
  {-1,  1,  1 }, 
  {0,  1,  2 }
};
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,v);
	
	Bitmap result = filter.Apply(bmap);
	
	Bitmap final = output(t.Picture.Image, result);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	}
	
	// The Checked state filters the rectangle cut-out, like the initial preview but with the
	// trackbar divisor.
	if(previewForm.checkbox1.CheckState == CheckState.Checked)
	{
	
			int v = previewForm.trackbar1.Value;
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	Image c_img = t.Picture.Image;
	
	
	Image selected_image = rct_selection.selected_image();
	Image i_img = selected_image;
	Bitmap bmap = reform_24bppRgb(i_img);
	
	int[,] matrix = {
  {-2, -1,  0 }, 
  {-1,  1,  1 }, 
  {0,  1,  2 }
};
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,v);
	
	Bitmap result = filter.Apply(bmap);
	
	// The argument order is swapped relative to the Unchecked branch: output receives the filtered
	// cut-out first and the current picture second.
	Bitmap final = output(result, t.Picture.Image);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	
	
	}
	
	}

void convolution_rect_CheckedChanged(object who,EventArgs e){
	
	
	
	// Same two-branch rendering as convolution_rect_ValueChanged, run when the checkbox toggles.
	if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
	{
	
	int v = previewForm.trackbar1.Value;
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	Bitmap bmap = rect_checkchange();
	
	int[,] matrix = {
  {-2, -1,  0 }, 
  {-1,  1,  1 }, 
  {0,  1,  2 }
};
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,v);
	
	Bitmap result = filter.Apply(bmap);
	
	Bitmap final = output(t.Picture.Image, result);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	}
	
	if(previewForm.checkbox1.CheckState == CheckState.Checked)
	{
	
			int v = previewForm.trackbar1.Value;
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	Image c_img = t.Picture.Image;
	
	
	Image selected_image = rct_selection.selected_image();
	Image i_img = selected_image;
	Bitmap bmap = reform_24bppRgb(i_img);
	
	int[,] matrix = {
  {-2, -1,  0 }, 
  {-1,  1,  1 }, 
  {0,  1,  2 }
};
	AForge.Imaging.Filters.Convolution filter = new Convolution(matrix,v);
	
	Bitmap result = filter.Apply(bmap);
	
	Bitmap final = output(result, t.Picture.Image);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	
	
	}
	
	
}

void convolution_btn_Click(object who,EventArgs e){
	// The target is whichever tab is selected when the button is pressed, which may differ from
	// the tab that opened the preview.
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	
	// The preview shows a shrunken image, so the image to apply is taken from its Tag; a null Tag
	// would set the picture to null.
	t1.Picture.Image = (Image)previewForm.picture1.Image.Tag;
	
	// Both calls close the form that owns the button, which is the preview.
	previewForm.button1.FindForm().Close();
	previewForm.FindForm().Close();
}

// GammaCorrection

void gama_correction_Click(object who,EventArgs e){
	// This follows the same mode dispatch as convolution_Click but uses else-if chains, and the
	// filter parameter is a gamma value instead of a divisor.
	try{
		if(this.Text == "Rectangular Selection")
		{
	
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	t1.Picture.Invalidate(); //refreshes picture box to get acctual picture
	Image bmp = t1.Picture.Image;
	
	Image selected_image = rct_selection.selected_image();
	
	// Unlike the free-form branch below, the rectangle preview is built with -10 as its second
	// argument.
	previewForm = new PreviewForm(100,-10);
	previewForm.ShowInTaskbar = false;
	previewForm.checkbox1.CheckedChanged+=new EventHandler(gama_correction_rect_CheckedChanged);
	previewForm.button1.Click +=new EventHandler(gama_correction_btn_Click);
	previewForm.trackbar1.ValueChanged+=new EventHandler(gama_correction_rect_ValueChanged);
	
	Image i_img = selected_image;
	Bitmap bmap = reform_24bppRgb(i_img);
	
	// The first preview always uses gamma 0.1, whatever the trackbar starts at.
	GammaCorrection filter = new GammaCorrection(0.1);
	
	Bitmap result = filter.Apply(bmap);
	
	Bitmap final = output(t1.Picture.Image, result);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	
	
	previewForm.Show();
		}
		else if(this.Text == "Free Form Selection")
		{
		ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
		t1.Picture.Invalidate();
		
		Image i = t1.Picture.Image;
		
		Bitmap selected_image = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
		
	
	
	// The free-form preview is built with the same arguments as the convolution preview.
	previewForm = new PreviewForm(100,1);
	previewForm.ShowInTaskbar = false;
	previewForm.checkbox1.CheckedChanged+=new EventHandler(gama_correction_free_CheckedChanged);
	previewForm.button1.Click +=new EventHandler(gama_correction_btn_Click);
	previewForm.trackbar1.ValueChanged+=new EventHandler(gama_correction_free_ValueChanged);
	
	Bitmap bmap = reform_24bppRgb(t1.Picture.Image);
	
	GammaCorrection filter = new GammaCorrection(0.1);
	
	Bitmap result = filter.Apply(reform_24bppRgb(bmap));
	
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(result,Color.Transparent,free_selection.points);
	
	Bitmap final = output_free(bmap, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	
	
	previewForm.Show();
		}
		else if(this.Text == "Cursor")
		{
		ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
		t1.Picture.Invalidate();
		
		Bitmap bmap = reform_24bppRgb(t1.Picture.Image);
		
		GammaCorrection filter = new GammaCorrection(0.1);
		
		// Cursor mode applies the fixed gamma of 0.1 to the whole picture with no preview.
		t1.Picture.Image = filter.Apply(bmap);
		}
	
	}
	catch(Exception exc)
	{
		MessageBox.Show("No Region Selected");
	}
	
}

void gama_correction_free_ValueChanged(object who,EventArgs e){
	if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
	{
	
	// Converting to double first keeps the division below exact: with an int, 30/20 would give 1
	// instead of 1.5.
	double v = Convert.ToDouble(previewForm.trackbar1.Value);
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	t.Picture.Invalidate();
	
	Bitmap b = reform_24bppRgb(t.Picture.Image);
	
	// The trackbar value is scaled by 1/20, so 20 gives gamma 1.0, 40 gives 2.0 and 2 gives the
	// initial 0.1.
	GammaCorrection filter = new GammaCorrection(v/20);
	
	Bitmap result = filter.Apply(reform_24bppRgb(b));
	
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(result,Color.Transparent,free_selection.points);
	
	Bitmap final = output_free(b, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	
	
	
	
	}
	
	// Checked applies gamma to the whole picture and restores the polygon from the unfiltered
	// free_selection.Image on top.
	if(previewForm.checkbox1.CheckState == CheckState.Checked)
	{
	
	double v = Convert.ToDouble(previewForm.trackbar1.Value);
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	t.Picture.Invalidate();
	
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
	
	GammaCorrection filter = new GammaCorrection(v/20);
	
	Bitmap result = filter.Apply(reform_24bppRgb(t.Picture.Image));
	
	
	
	Bitmap final = output_free(result, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	
   
	
	}

}
void gama_correction_free_CheckedChanged(object who,EventArgs e){
	// This mirrors gama_correction_free_ValueChanged so that a checkbox toggle redraws with the
	// current trackbar gamma.
	if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
	{
	
	double v = Convert.ToDouble(previewForm.trackbar1.Value);
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	t.Picture.Invalidate();
	
	Bitmap b = reform_24bppRgb(t.Picture.Image);
	
	GammaCorrection filter = new GammaCorrection(v/20);
	
	Bitmap result = filter.Apply(reform_24bppRgb(b));
	
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(result,Color.Transparent,free_selection.points);
	
	Bitmap final = output_free(b, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	}
	
	if(previewForm.checkbox1.CheckState == CheckState.Checked)
	{
	
	double v = Convert.ToDouble(previewForm.trackbar1.Value);
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	t.Picture.Invalidate();
	
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
	
	GammaCorrection filter = new GammaCorrection(v/20);
	
	Bitmap result = filter.Apply(reform_24bppRgb(t.Picture.Image));
	
	
	
	Bitmap final = output_free(result, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	}

}

void gama_correction_rect_ValueChanged(object who,EventArgs e){
	
	
	// Gamma here is scaled by the same v/20 as in the free-form handlers, and the base bitmap
	// comes from rect_checkchange.
	if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
	{
	
	double v = Convert.ToDouble(previewForm.trackbar1.Value);
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	Bitmap bmap = rect_checkchange();
	
	GammaCorrection filter = new GammaCorrection(v/20);
	
	Bitmap result = filter.Apply(bmap);
	
	Bitmap final = output(t.Picture.Image, result);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	}
	
	if(previewForm.checkbox1.CheckState == CheckState.Checked)
	{
	
	double v = Convert.ToDouble(previewForm.trackbar1.Value);
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	Image c_img = t.Picture.Image;
	
	
	Image selected_image = rct_selection.selected_image();
	Image i_img = selected_image;
	Bitmap bmap = reform_24bppRgb(i_img);
	
	GammaCorrection filter = new GammaCorrection(v/20);
	
	Bitmap result = filter.Apply(bmap);
	
	// As in the convolution handlers, Checked passes the filtered cut-out first and the tab's
	// picture second.
	Bitmap final = output(result, t.Picture.Image);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	
	
	}
	
	}

void gama_correction_rect_CheckedChanged(object who,EventArgs e){
	
	
	
	// This is the same rendering as gama_correction_rect_ValueChanged, triggered by the checkbox.
	if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
	{
	
	double v = Convert.ToDouble(previewForm.trackbar1.Value);
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	Bitmap bmap = rect_checkchange();
	
	GammaCorrection filter = new GammaCorrection(v/20);
	
	Bitmap result = filter.Apply(bmap);
	
	Bitmap final = output(t.Picture.Image, result);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	}
	
	if(previewForm.checkbox1.CheckState == CheckState.Checked)
	{
	
			double v = Convert.ToDouble(previewForm.trackbar1.Value);
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	Image c_img = t.Picture.Image;
	
	
	Image selected_image = rct_selection.selected_image();
	Image i_img = selected_image;
	Bitmap bmap = reform_24bppRgb(i_img);
	
	GammaCorrection filter = new GammaCorrection(v/20);
	
	Bitmap result = filter.Apply(bmap);
	
	Bitmap final = output(result, t.Picture.Image);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	
	
	}
	
	
}

void gama_correction_btn_Click(object who,EventArgs e){
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	
	// Uses the same Tag hand-off as the convolution apply button.
	t1.Picture.Image = (Image)previewForm.picture1.Image.Tag;
	
	// Only one Close call is made here; the preview is the form found from itself.
	previewForm.FindForm().Close();
}

void image_warp_Click(object who,EventArgs e){
}

// Invert
void invert_Click(object who,EventArgs e){
	// Invert has no parameter, so its previews get no trackbar handler; only the checkbox and the
	// apply button are wired.
	try{
	if(this.Text == "Rectangular Selection" )
	{
	
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	t1.Picture.Invalidate(); //refreshes picture box to get acctual picture
	Image bmp = t1.Picture.Image;
	
	Image selected_image = rct_selection.selected_image();
	
	// The parameterless constructor is used because there is no strength to choose.
	previewForm = new PreviewForm();
	previewForm.ShowInTaskbar = false;
	previewForm.checkbox1.CheckedChanged+=new EventHandler(invert_rect_CheckedChanged);
	previewForm.button1.Click +=new EventHandler(invert_btn_Click);
	
	Image i_img = selected_image;
	Bitmap bmap = reform_24bppRgb(i_img);
	
	// Each channel becomes 255 minus its value, for example 200 becomes 55, so applying it twice
	// returns the original.
	Invert filter = new Invert();
	
	Bitmap result = filter.Apply(bmap);
	
	Bitmap final = output(t1.Picture.Image, result);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	
	
	previewForm.Show();
	}
	
	else if(this.Text =="Free Form Selection")
	{
	
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	t1.Picture.Invalidate(); //refreshes picture box to get acctual picture
	Image bmp = t1.Picture.Image;
	
	Bitmap selected_image = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
	
	previewForm = new PreviewForm();
	previewForm.ShowInTaskbar = false;
	previewForm.checkbox1.CheckedChanged+=new EventHandler(invert_free_CheckedChanged);
	previewForm.button1.Click +=new EventHandler(invert_btn_Click);
	
	Bitmap bmap = reform_24bppRgb(t1.Picture.Image);
	
	Invert filter = new Invert();
	
	Bitmap result = filter.Apply(reform_24bppRgb(bmap));
	
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(result,Color.Transparent,free_selection.points);
	
	// The unfiltered picture is the base and the inverted polygon is the overlay, so only the
	// inside of the outline is inverted.
	Bitmap final = output_free(bmap, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	
	
	previewForm.Show();
	}
	
	else if(this.Text =="Cursor")
	{
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	t1.Picture.Invalidate(); //refreshes picture box to get acctual picture
	
	Bitmap bmap = reform_24bppRgb(t1.Picture.Image);
	
	Invert filter = new Invert();
	
	// Cursor mode inverts the whole picture at once.
	t1.Picture.Image = filter.Apply(bmap);
	}
	
	
	}
	catch(Exception exc)
	{
		MessageBox.Show("No Region Selected");
	}
	
	}
	
	void invert_free_CheckedChanged(object who,EventArgs e){
	// Unchecked inverts inside the polygon; Checked inverts everything and restores the original
	// polygon on top.
	if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
	{
	
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	t.Picture.Invalidate();
	
	Bitmap b = reform_24bppRgb(t.Picture.Image);
	
	Invert filter = new Invert();
	
	Bitmap result = filter.Apply(reform_24bppRgb(b));
	
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(result,Color.Transparent,free_selection.points);
	
	Bitmap final = output_free(b, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	}
	
	if(previewForm.checkbox1.CheckState == CheckState.Checked)
	{
	
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	t.Picture.Invalidate();
	
	// The cut-out is taken from free_selection.Image before any filtering, so it stays
	// un-inverted.
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
	
	Invert filter = new Invert();
	
	Bitmap result = filter.Apply(reform_24bppRgb(t.Picture.Image));
	
	
	
	Bitmap final = output_free(result, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	}

}

void invert_rect_CheckedChanged(object who,EventArgs e){
	
	
	
	// The Unchecked state takes its source bitmap from rect_checkchange, as in the other rectangle
	// handlers.
	if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
	{
	
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	
	Bitmap bmap = rect_checkchange();
	
	Invert filter = new Invert();
	
	Bitmap result = filter.Apply(bmap);
	
	Bitmap final = output(t.Picture.Image, result);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	}
	
	if(previewForm.checkbox1.CheckState == CheckState.Checked)
	{
	
	
	ImageTabPage t = (ImageTabPage)tab_control.SelectedTab;
	Image c_img = t.Picture.Image;
	
	
	Image selected_image = rct_selection.selected_image();
	Image i_img = selected_image;
	Bitmap bmap = reform_24bppRgb(i_img);
	
	Invert filter = new Invert();
	
	Bitmap result = filter.Apply(bmap);
	
	// output gets the inverted cut-out first, the reverse of the Unchecked order.
	Bitmap final = output(result, t.Picture.Image);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	
	
	}
	
	
	}

void invert_btn_Click(object who,EventArgs e){
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	
	// Writes the full-size image stored in the preview's Tag back to the selected tab.
	t1.Picture.Image = (Image)previewForm.picture1.Image.Tag;
	
	previewForm.button1.FindForm().Close();
	previewForm.FindForm().Close();
}
//jitter

void jitter_Click(object who,EventArgs e){
	// Jitter follows the convolution flow, including independent ifs per mode and a
	// trackbar-driven preview.
	try{
	
	if(this.Text == "Rectangular Selection")
	{
	
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	t1.Picture.Invalidate(); //refreshes picture box to get acctual picture
	Image bmp = t1.Picture.Image;
	
	Image selected_image = rct_selection.selected_image();
	
	previewForm = new PreviewForm(100,1);
	previewForm.ShowInTaskbar = false;
	previewForm.checkbox1.CheckedChanged+=new EventHandler(jitter_rect_CheckedChanged);
	previewForm.button1.Click +=new EventHandler(jitter_btn_Click);
	previewForm.trackbar1.ValueChanged+=new EventHandler(jitter_rect_ValueChanged);
	
	Image i_img = selected_image;
	Bitmap bmap = reform_24bppRgb(i_img);
	
	// A radius of 1 is used for the first preview. Jitter moves pixels randomly within that
	// radius, so each Apply gives a different result.
	Jitter filter = new Jitter(1);
	
	Bitmap result = filter.Apply(bmap);
	
	Bitmap final = output(t1.Picture.Image, result);
	
	Image shrinked_image = reform_24bppRgb(final);
	previewForm.picture1.Image = pic_size_small(shrinked_image);
	
	
	previewForm.Show();
	}
	
	if(this.Text == "Free Form Selection")
	{
	
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	t1.Picture.Invalidate(); //refreshes picture box to get acctual picture
	Image bmp = t1.Picture.Image;
	
	Bitmap selected_image = free_selection.GetSelectedAreaImage(free_selection.Image,Color.Transparent,free_selection.points);
	
	previewForm = new PreviewForm(100,1);
	previewForm.ShowInTaskbar = false;
	previewForm.checkbox1.CheckedChanged+=new EventHandler(jitter_free_CheckedChanged);
	previewForm.button1.Click +=new EventHandler(jitter_btn_Click);
	previewForm.trackbar1.ValueChanged+=new EventHandler(jitter_free_ValueChanged);
	
	Bitmap bmap = reform_24bppRgb(t1.Picture.Image);
	
	Jitter filter = new Jitter(1);
	
	Bitmap result = filter.Apply(reform_24bppRgb(bmap));
	
	// The polygon is cut from the jittered full picture, so pixels moved in from outside the
	// outline can appear inside it.
	Bitmap selected_free_image = free_selection.GetSelectedAreaImage(result,Color.Transparent,free_selection.points);
	
	Bitmap final = output_free(bmap, selected_free_image);
	
	previewForm.picture1.Image = pic_size_small(final);
	
	
	previewForm.Show();
	}
	
	// Cursor mode jitters the whole picture with the fixed radius of 1 and no preview.
	if(this.Text == "Cursor")
	{
	ImageTabPage t1 = (ImageTabPage)tab_control.SelectedTab;
	t1.Picture.Invalidate(); //refreshes picture box to get acctual picture
	
	Bitmap bmap = reform_24bppRgb(t1.Picture.Image);
	
	Jitter filter = new Jitter(1);
	
	
	t1.Picture.Image = filter.Apply(bmap);
	}
	
	}
	catch(Exception exc)
	{
		// As in the other click handlers, every exception is reported as a missing region.
		MessageBox.Show("No Region Selected");
	}
	
}
}
