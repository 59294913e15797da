/*
 * Holds the main form's handlers for the web search box, the toolbar and menus, opening and saving
 * files, switching drawing tools, zooming and rotating, and the brightness and grayscale dialogs.
 * Each open image lives in an ImageTab whose tab text holds the image's file path; tool switches,
 * saving and zooming read that path back from the selected tab. A tool switch builds a new tool
 * control, hands it the current image, and puts a new ImageTab in place of the old one at the same
 * index. The form's own Text doubles as the active tool's name, and ReapplyActiveTool and
 * gray_scale_Click branch on it. The search flow runs across SearchWindow closing, a naming dialog
 * and a file copy before the copied file is loaded into a new tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO;

using mshtml;


using AForge.Imaging.Filters;
using System.Drawing.Imaging;


partial class simple_edit:Form
     {
		/// <summary>
		/// Empty handler: losing focus leaves whatever text the search box holds.
		/// </summary>
		private void search_LostFocus(object who, EventArgs e)
		{
		}	
		
		/// <summary>
		/// Clicking the box wipes it, so the user types over the prompt text rather than after it.
		/// </summary>
		private void search_Click(object who, EventArgs e)
		{
				search.Clear();
				
		}
		
		/// <summary>
		/// Clicking the form, the toolbar or the tab control puts back the prompt text that
		/// search_Click wipes.
		/// </summary>
		private void this_Click(object who, EventArgs e)
		{
			search.Text = "Search More Images On Web";
		}
		
		private void toolbar_Click(object who, EventArgs e)
		{
			search.Text = "Search More Images On Web";			
		}
		
		private void tab_control_Click(object who, EventArgs e)
		{
			search.Text = "Search More Images On Web";
		}
				
		/// <summary>
		/// Opens a SearchWindow for the box's text and hooks its closing to ob_Closed, which starts
		/// the step of naming and loading a file. Any error is shown with the text f_new_click
		/// appended.
		/// </summary>
		private void btn_search_Click(object who, EventArgs e)
		{						
			SearchWindow ob = new SearchWindow(search.Text);
			try{				
				if(search.Text != null)
				{
					ob.Show();
					// The close handler is what carries the flow on; without it the naming dialog
					// never appears.
					ob.FormClosed += new FormClosedEventHandler(ob_Closed);
				}
			}
			catch ( System.Exception ex  )
			{
				MessageBox.Show( ex.Message + "f_new_click"  );
			} 
		}
		
		/// <summary>
		/// After the search window closes, asks for a name in a modal TextInputForm whose action
		/// button runs btn_Click. The form is kept in name_form because btn_Click and
		/// name_form_FormClosed both read its text.
		/// </summary>
		private void ob_Closed(object who, EventArgs e)
		{
			name_form = new TextInputForm();			
			name_form.ActionButton.Click += new EventHandler( btn_Click );
			name_form.ShowDialog();
		}
		
		/// <summary>
		/// Copies the fixed file C:\hello.bmp to C:\ plus the typed name plus .bmp, then closes the
		/// naming form. For the name cat the target is C:\cat.bmp.
		/// </summary>
		private void btn_Click( object who, EventArgs e )
		{
			try
			{
				// File.Copy with two arguments throws if the target already exists; the message is
				// shown and the naming form stays open so another name can be tried.
				File.Copy("C:\\hello.bmp", "C:\\" + name_form.InputText.Text + ".bmp");
				// The handler is attached just before Close, so the load step runs only once the
				// copy has succeeded.
				name_form.FormClosed += new FormClosedEventHandler(name_form_FormClosed);
				name_form.Close();
			}
			catch ( System.Exception ex  )
			{
				MessageBox.Show( ex.Message );
			}
		}
		
		/// <summary>
		/// Loads the just-copied file into a new tab and selects it, using the same size rule as
		/// open_file_dialogue.
		/// </summary>
		private void name_form_FormClosed(object who, FormClosedEventArgs e)
		{
			try{
				// This path becomes the tab text that later tool switches, saving and zooming read
				// back.
				image_path = "C:\\" + name_form.InputText.Text + ".bmp";
				original = Image.FromFile("C:\\" + name_form.InputText.Text + ".bmp"); 
				b_original = new  Bitmap(original);	
				// Images wider than 1000 or taller than 600 are drawn at exactly 1000 by 600, with
				// no aspect ratio kept; 1200 by 500 becomes 1000 by 600. Smaller images are copied
				// at their own size.
				if(b_original.Width > 1000 || b_original.Height > 600)
				{
					this.Text = "Cursor";				
					largeSize = new Size(1000 , 600);
					b_resize = new Bitmap(original, largeSize);
					normal = new AutoSizePictureBox();
					ImageTab tb = new ImageTab(normal);
					tb.Text = image_path;
					tab_control.TabPages.Add(tb);
					tb.pc.Image = b_resize;
					tab_control.SelectedTab = tb;
					normal.Refresh();
				}
				else
				{
					resizedSize = new Size(original.Width, original.Height );
					b_resize = new Bitmap(original, resizedSize);
					this.Text = "Cursor";				
					normal = new AutoSizePictureBox();
					ImageTab tb1 = new ImageTab(normal);
					tb1.Text = image_path;
					tab_control.TabPages.Add(tb1);
					tb1.pc.Image = b_resize;
					tab_control.SelectedTab = tb1;
					normal.Refresh();
				}
				// The bitmaps built from original are separate images, so original can be disposed
				// while the tab keeps showing b_resize.
				original.Dispose();
			}
			catch ( System.Exception ex  )
			{
				MessageBox.Show( ex.Message + "f_new_click" );
			} 
			
		}
		
		/// <summary>
		/// On each timer tick, forces the selected tab's picture to repaint at once; if no ImageTab
		/// is selected the error is swallowed.
		/// </summary>
		private void timer_Tick(object who, EventArgs e)
		{
			try
			{
				ImageTab pic_view = (ImageTab) tab_control.SelectedTab;		
				pic_view.pc.Update();
			}
			catch(Exception)
			{}
		}
		
		/// <summary>
		/// Builds the right-click menu of mainPictureBox: a Background entry with five colour
		/// subitems. No click handlers are attached here.
		/// </summary>
		public void CreateContextMenu()
		{		
			#region Right Click Menu Region
	
			pic_shortcut = new ContextMenu();
			mainPictureBox.ContextMenu = pic_shortcut;
			
			back_color = new MenuItem("Background");
			pic_shortcut.MenuItems.Add(back_color);
			
			black = new MenuItem("Black");			
			back_color.MenuItems.Add(black);
			
			red = new MenuItem("Red");
			back_color.MenuItems.Add(red);
			
			skyBlueMenuItem = new MenuItem("Sky Blue");
			back_color.MenuItems.Add(skyBlueMenuItem);
			
			gray = new MenuItem("Gray");
			back_color.MenuItems.Add(gray);
			
			white = new MenuItem("White");
			back_color.MenuItems.Add(white);
			
			#endregion
		}
		
		/// <summary>
		/// Maps the clicked toolbar button, by its index in the toolbar, to an action. Indices with
		/// no case, such as 2, 4 and 10, do nothing, and any error from an action is swallowed.
		/// </summary>
		private void toolbar_ButtonClick(object who, ToolBarButtonClickEventArgs e)
		{
			try
			{
				ImageTab selectingtab= (ImageTab)tab_control.SelectedTab;
				
		        switch (toolbar.Buttons.IndexOf(e.Button))
		        {
		        	case 0 : 
                    		  open_file_dialogue();																	
			        		  break;
			        case 1 :  f_save_Click(who, e);																						              				
			        		  break;			
			        case 3 : 
			        		  refresh();					
			        		  break;	
			        case 5 : 
			        		  cursor2();																			
			                  break;			                  
			        case 6 : 
			        		  ActivatePenTool();																			
			                  break;			                  
			        case 7 : 
			        		  brush2();																			
			                  break;			                  
			        case 8 : 
			        		  // Button 8 re-creates the Brush or Pen tool so a new colour can be
			        		  // picked; with any other active tool it does nothing.
			        		  ReapplyActiveTool();																			
			                  break;			                  
			        case 9 : 
			        		  eraser2();																		
			                  break;			                  
			        case 11: 
			        		  rct_selection2();																			
			                  break;			                  
			        case 12: 
			        		  free_selection2();																			
			                  break;			                  
			        default: 
			        		  break;
		        }				       
			}
			catch(Exception)
			{}
		}
		
		/// <summary>
		/// Repaints the selected tab page.
		/// </summary>
		private void refresh()
		{
			tab_control.SelectedTab.Refresh();
		}
		
		/// <summary>
		/// Shows an open dialog and loads the chosen file into a new, selected tab, sized by the
		/// same 1000 by 600 rule as name_form_FormClosed. The dialog result is not checked; on
		/// Cancel the file name is empty and nothing is loaded.
		/// </summary>
		public void open_file_dialogue()
		{
			openDialog = new OpenFileDialog();	
			openDialog.ShowDialog();
			try
			{
				if(!string.IsNullOrEmpty(openDialog.FileName))
				{
					int i = 1;
					// The path becomes the new tab's text, which later handlers read back.
					image_path = openDialog.FileName;
					original = Image.FromFile(openDialog.FileName); 
				    b_original = new  Bitmap(original);	
				
					if(b_original.Width > 1000 || b_original.Height > 600)
					{
						this.Text = "Cursor";				
						largeSize = new Size(1000 , 600);
						b_resize = new Bitmap(original, largeSize);
						normal = new AutoSizePictureBox();
						ImageTab tb = new ImageTab(normal);
						tb.Text = image_path;
						tab_control.TabPages.Add(tb);
						tb.pc.Image = b_resize;
						tab_control.SelectedTab = tb;
						normal.Refresh();
					}
					else
					{
						resizedSize = new Size(original.Width, original.Height );
						b_resize = new Bitmap(original, resizedSize);
						this.Text = "Cursor";				
						normal = new AutoSizePictureBox();
						ImageTab tb1 = new ImageTab(normal);
						tb1.Text = image_path;
						tab_control.TabPages.Add(tb1);
						tb1.pc.Image = b_resize;
						tab_control.SelectedTab = tb1;
						normal.Refresh();
					}
					original.Dispose();
					i++;
				}
			}
			catch ( System.Exception ex  )
		 	{
				MessageBox.Show( ex.Message + "f_new_click" );
		 	}
		}
		
		private void tab_control_selected(object who, EventArgs e)
		{
		}
		
		/// <summary>
		/// The New menu item opens a file the same way as toolbar button 0.
		/// </summary>
		private void f_new_Click( object who, EventArgs e )
		{					
			open_file_dialogue();
		}
		
		/// <summary>
		/// Disposing the tab page also removes it from the tab control.
		/// </summary>
		private void f_close_Click( object who, EventArgs e )
		{			
			ImageTab close = (ImageTab) tab_control.SelectedTab;
			close.Dispose();
		}
		
		private void cursor1_Click( object who, EventArgs e )
		{			
			cursor2();
		}
		
		/// <summary>
		/// Switches the selected tab to the plain view: builds a new AutoSizePictureBox, hands it
		/// the tab's image and puts it in a new ImageTab at the same index. Needs a selected tab,
		/// since the tab text is read before any try block.
		/// </summary>
		private void cursor2()
		{
			image_path = tab_control.SelectedTab.Text;
			try
			{
				try
				{
					normal = new AutoSizePictureBox();
					this.Text = "Cursor";
					rct_selection = null;//the selections end with their tools
					free_selection = null;
				}
				catch(Exception)
				{}
				ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
				try
				{
					// Both branches rebuild the tab the same way; the 1000 by 600 check does not
					// change what is shown.
					if(pic_view.pc.Image.Width > 1000 || pic_view.pc.Image.Height > 600)
					{
						Size ss = new Size(1000, 600);
						Bitmap bb = new Bitmap(pic_view.pc.Image,ss);
						normal.Image = pic_view.pc.Image;
						// The index is taken first so the new tab can go back into the same slot
						// once the old one is removed.
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);
					
					
		                ImageTab tb = new ImageTab(normal);
		                // Panel and picture are set to the image's size so the whole image fits in
		                // them.
		                tb.pnl.Size = tb.pc.Image.Size;
						tb.pc.Size = tb.pc.Image.Size;		
						tb.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb);
						
						tab_control.SelectedTab = tb;	
						pic_view.Refresh();
					}
					
					else
					{
						normal.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
					
						ImageTab tb1 = new ImageTab(normal);
						tb1.pnl.Size = tb1.pc.Image.Size;
						tb1.pc.Size = tb1.pc.Image.Size;
						tb1.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb1);
						
						tab_control.SelectedTab = tb1;	
						pic_view.Refresh();
					}
				}
				catch(System.Exception)
				{}
			}
			catch(System.Exception)
			{}
		}
		
		/// <summary>
		/// Shows a colour dialog with custom colours allowed and returns its Color. The dialog
		/// result is not checked, so Cancel still returns whatever colour the dialog holds.
		/// </summary>
		private Color color_box()
		{
			colorDialog = new ColorDialog();
			colorDialog.AllowFullOpen = true;						
			colorDialog.ShowDialog();
			return colorDialog.Color ;
		}
		
		private void color_box_Click(object who, EventArgs e)
		{
			ReapplyActiveTool();
		}
		
		/// <summary>
		/// Re-runs the set-up of the active tool, found by the form's Text. Only Brush and Pen are
		/// matched; each re-run asks for a new colour.
		/// </summary>
		public void ReapplyActiveTool()
		{
			if(this.Text == "Brush")
			{
				brush2();
			}
			if(this.Text == "Pen")
			{
				ActivatePenTool();
			}
		}
		
		private void pen1_Click(object who, EventArgs e)
		{		
			ActivatePenTool();
		}
		
		/// <summary>
		/// Switches the selected tab to a pencil tool with a colour picked through color_box, then
		/// rebuilds the tab the same way cursor2 does. If making the tool throws, penTool keeps its
		/// earlier value and the form's Text is not changed.
		/// </summary>
		private void ActivatePenTool()
		{
			image_path = tab_control.SelectedTab.Text;
			try
			{
				try
				{
					penTool = new pencil(color_box());
					this.Text = "Pen";
				}
				catch(Exception)
				{}
				ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
				try
				{
					if(pic_view.pc.Image.Width > 1000 || pic_view.pc.Image.Height > 600)
					{
						Size ss = new Size(1000, 600);
						Bitmap bb = new Bitmap(pic_view.pc.Image,ss);
						penTool.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
						
						ImageTab tb = new ImageTab(penTool);
		                tb.pnl.Size = tb.pc.Image.Size;
						tb.pc.Size = tb.pc.Image.Size;		
						tb.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb);

						tab_control.SelectedTab = tb;	
						pic_view.Refresh();
					}
					
					else
					{
						penTool.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
					
						ImageTab tb1 = new ImageTab(penTool);
						tb1.pnl.Size = tb1.pc.Image.Size;
						tb1.pc.Size = tb1.pc.Image.Size;
						tb1.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb1);

						tab_control.SelectedTab = tb1;	
						pic_view.Refresh();
					}
				}
				catch(System.Exception)
				{
				}
			}
			catch(System.Exception)
			{}
		}
		
		private void brsh1_Click(object who, EventArgs e)
		{
			brush2();			
		}
		
		/// <summary>
		/// Switches the selected tab to a brush tool with a picked colour; the rest of the steps
		/// match ActivatePenTool.
		/// </summary>
		private void brush2()
		{		
			image_path = tab_control.SelectedTab.Text;
			try
			{
				try
				{
					brushTool = new brush(color_box());
					this.Text = "Brush";
				}
				catch(Exception)
				{}

				ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
				try
				{
					if(pic_view.pc.Image.Width > 1000 || pic_view.pc.Image.Height > 600)
					{
						Size ss = new Size(1000, 600);
						Bitmap bb = new Bitmap(pic_view.pc.Image,ss);
						brushTool.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
						
						ImageTab tb = new ImageTab(brushTool);
		                tb.pnl.Size = tb.pc.Image.Size;
						tb.pc.Size = tb.pc.Image.Size;		
						tb.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb);

						tab_control.SelectedTab = tb;	
						pic_view.Refresh();
					}
					
					else
					{
						brushTool.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
					
						ImageTab tb1 = new ImageTab(brushTool);
						tb1.pnl.Size = tb1.pc.Image.Size;
						tb1.pc.Size = tb1.pc.Image.Size;
						tb1.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb1);

						tab_control.SelectedTab = tb1;	
						pic_view.Refresh();
					}
				}
				catch(System.Exception)
				{
				}
			}
			catch(System.Exception)
			{}
		}
		
		private void rct_selection1_Click(object who, EventArgs e)
		{
			rct_selection2();
		}
		
		/// <summary>
		/// Switches the selected tab to a rectangular selection tool, rebuilding the tab as cursor2
		/// does.
		/// </summary>
		private void rct_selection2()
		{
			image_path = tab_control.SelectedTab.Text;
			try
			{
				try
				{
					rct_selection = new rect_select();
					this.Text = "Rectangular Selection";
					// Only one selection tool is kept at a time; clearing the free selection keeps
					// the two from both being set.
					free_selection = null;
				}catch(Exception){}
				ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
				try
				{
					if(pic_view.pc.Image.Width > 1000 || pic_view.pc.Image.Height > 600)
					{
						Size ss = new Size(1000, 600);
						Bitmap bb = new Bitmap(pic_view.pc.Image,ss);
						rct_selection.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
						
						ImageTab tb = new ImageTab(rct_selection);
		                tb.pnl.Size = tb.pc.Image.Size;
						tb.pc.Size = tb.pc.Image.Size;		
						tb.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb);

						tab_control.SelectedTab = tb;	
						pic_view.Refresh();
					}
					
					else
					{
						rct_selection.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
								
						ImageTab tb1 = new ImageTab(rct_selection);
						tb1.pnl.Size = tb1.pc.Image.Size;
						tb1.pc.Size = tb1.pc.Image.Size;
						tb1.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb1);

						tab_control.SelectedTab = tb1;	
						pic_view.Refresh();
					}
				}
				catch(System.Exception)
				{}
			}
			catch(System.Exception)
			{}
		}
		
		private void free_selection1_Click(object who, EventArgs e)
		{
			free_selection2();
		}
		
		/// <summary>
		/// Switches the selected tab to a free-form selection tool and clears the rectangular one,
		/// rebuilding the tab as cursor2 does.
		/// </summary>
		private void free_selection2()
		{
			image_path = tab_control.SelectedTab.Text;
			try
			{
				try
				{
					free_selection = new  free_select();
					this.Text = "Free Form Selection";
					rct_selection = null;
				}
				catch(Exception)
				{}
				ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
				try
				{
					if(pic_view.pc.Image.Width > 1000 || pic_view.pc.Image.Height > 600)
					{
						Size ss = new Size(1000, 600);
						Bitmap bb = new Bitmap(pic_view.pc.Image,ss);
						free_selection.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
					
						ImageTab tb = new ImageTab(free_selection);
		                tb.pnl.Size = tb.pc.Image.Size;
						tb.pc.Size = tb.pc.Image.Size;		
						tb.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb);

						tab_control.SelectedTab = tb;	
						pic_view.Refresh();
					}
					
					else
					{
						free_selection.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
						
						ImageTab tb1 = new ImageTab(free_selection);
						tb1.pnl.Size = tb1.pc.Image.Size;
						tb1.pc.Size = tb1.pc.Image.Size;
						tb1.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb1);

						tab_control.SelectedTab = tb1;	
						pic_view.Refresh();
					}
				}
				catch(System.Exception)
				{}
			}
			catch(System.Exception)
			{}
		}
		
		private void eraser1_Click(object who, EventArgs e)
		{
			eraser2();
		}
		
		/// <summary>
		/// The eraser is a brush fixed to white, so it paints white over the image.
		/// </summary>
		private void eraser2()
		{
			image_path = tab_control.SelectedTab.Text;
			try
			{
				try
				{
					ImageTab current_tab = (ImageTab) tab_control.SelectedTab;
					brushTool = new brush(Color.White);
					// Eraser is not one of the names ReapplyActiveTool checks, so toolbar button 8
					// leaves it alone.
					this.Text = "Eraser";
				}
				catch(Exception)
				{}
				
				ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
				try
				{
					if(pic_view.pc.Image.Width > 1000 || pic_view.pc.Image.Height > 600)
					{
						Size ss = new Size(1000, 600);
						Bitmap bb = new Bitmap(pic_view.pc.Image,ss);
						brushTool.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
						
						ImageTab tb = new ImageTab(brushTool);
						
		                tb.pnl.Size = tb.pc.Image.Size;
						tb.pc.Size = tb.pc.Image.Size;		
						tb.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb);

						tab_control.SelectedTab = tb;	
						pic_view.Refresh();
					}
					
					else
					{
						brushTool.Image = pic_view.pc.Image;
						int val = tab_control.TabPages.IndexOf(tab_control.SelectedTab);		
					
						ImageTab tb1 = new ImageTab(brushTool);
						tb1.pnl.Size = tb1.pc.Image.Size;
						tb1.pc.Size = tb1.pc.Image.Size;
						tb1.Text = image_path;
						tab_control.TabPages.RemoveAt(val);
						tab_control.TabPages.Insert(val, tb1);

						tab_control.SelectedTab = tb1;	
						pic_view.Refresh();
					}
				}
				catch(System.Exception)
				{
				}
			}
			catch(System.Exception)
			{}
		}
		
		/// <summary>
		/// Writes the selected tab's image to the chosen name with .bmp appended, always in BMP
		/// format, whichever filter was picked. Nothing is written if the dialog is cancelled.
		/// </summary>
		private void f_save_as_Click( object who, EventArgs e )
		{
			
			try
			{
				saveDialog = new SaveFileDialog();
				saveDialog.OverwritePrompt = true;
				saveDialog.Filter = "JPeg Image|*.jpg|Bitmap Image|*.bmp|Gif Image|*.gif";
				if(saveDialog.ShowDialog() != DialogResult.OK) return;
				ImageTab save = (ImageTab) tab_control.SelectedTab;
				Image save_img = save.pc.Image;
				save_img.Save(saveDialog.FileName + ".bmp", ImageFormat.Bmp);
			}
			catch( System.Exception ex )
			{
				MessageBox.Show(  ex.Message );
			}
			
		}
		
		/// <summary>
		/// Writes the selected tab's image back over the file named by the tab text, in that file's
		/// own format. Nothing happens if the tab text is not an existing file.
		/// </summary>
		private void f_save_Click( object who, EventArgs e )
		{
				
				ImageTab save = (ImageTab) tab_control.SelectedTab;
				image_path = tab_control.SelectedTab.Text;
				try
				{
					if(File.Exists(image_path))
					{
						Image save_img = save.pc.Image;
						ImageFormat format;
						// The file is read inside a using block so it is released before Save
						// writes to the same path; an image loaded from a file keeps that file
						// open until disposed.
						using (Image file = Image.FromFile(image_path)) format = file.RawFormat;//keeping the file's own format
						save_img.Save(image_path, format);
					}
				}
				catch( System.Exception ex )
				{
					MessageBox.Show( ex.Message );
				}
		}
		
		/// <summary>
		/// Repaints the selected tab.
		/// </summary>
		private void f_refresh_Click( object who, EventArgs e )
		{
			ImageTab refresh = (ImageTab) tab_control.SelectedTab;
			refresh.Refresh();			
		}
		
		private void f_exit_Click( object who, EventArgs e )
		{
			Close();
		}
		
		/// <summary>
		/// Shows the selected image in a full_mode window, scaled back to the pixel size of the
		/// file named by the tab text.
		/// </summary>
		private void full_screen_Click( object who, EventArgs e )
		{
			full_mode ob = new full_mode();
			ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
			// The tab text must be a readable image file; if not, this throws and the handler has
			// no catch.
			Image test_image = Image.FromFile(pic_view.Text);
			Image image = pic_view.pc.Image;
			Bitmap bb = new Bitmap(image, test_image.Size);   
			test_image.Dispose();//letting go of the file
			ob.ImageBox.Image = bb;
			ob.ImageBox.Size = ob.ImageBox.Image.Size;
			ob.Show();
		}
		
		/// <summary>
		/// Halves the file's own size, not the displayed one, and redraws the current image at that
		/// size. A file of 801 by 601 gives 400 by 300, since integer division drops the remainder.
		/// </summary>
		private void zoom_50_Click( object who, EventArgs e )
		{
			ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
			Image test_image = Image.FromFile(pic_view.Text);
			Image image = pic_view.pc.Image;
			Size ss = new Size( test_image.Width / 2, test_image.Height / 2 );
			test_image.Dispose();//letting go of the file
			Bitmap bb = new Bitmap(image, ss);   
			// Picture and panel grow or shrink with the new bitmap so all of it stays visible.
			pic_view.pc.Size = bb.Size;
			pic_view.pnl.Size = bb.Size;
			
			pic_view.pc.Image = bb;
		}
		
		/// <summary>
		/// Redraws the current image at the pixel size of the file on disk.
		/// </summary>
		private void zoom_100_Click( object who, EventArgs e )
		{
			ImageTab pic_view = (ImageTab) tab_control.SelectedTab; 
			Image test_image = Image.FromFile(pic_view.Text);
			Image image = pic_view.pc.Image;
			Size ss = new Size( test_image.Width , test_image.Height );
			test_image.Dispose();//letting go of the file
			Bitmap bb = new Bitmap(image, ss);   
			pic_view.pc.Size = bb.Size;
			pic_view.pnl.Size = bb.Size;
			
			pic_view.pc.Image = bb;
		}
		
		/// <summary>
		/// Scales to one and a half times the file's size; 801 by 601 gives 801 plus 400 by 601
		/// plus 300, so 1201 by 901.
		/// </summary>
		private void zoom_150_Click( object who, EventArgs e )
		{
			ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
			Image test_image = Image.FromFile(pic_view.Text);
			Image image = pic_view.pc.Image;
			Size ss = new Size( test_image.Width + test_image.Width / 2, test_image.Height + test_image.Height / 2 );
			test_image.Dispose();//letting go of the file
			Bitmap bb = new Bitmap(image, ss);   
			
			pic_view.pc.Size = bb.Size;
			pic_view.pnl.Size = bb.Size;
			
			pic_view.pc.Image = bb;
		}
		
		/// <summary>
		/// Doubles the file's size; 600 by 400 gives 1200 by 800.
		/// </summary>
		private void zoom_200_Click( object who, EventArgs e )
		{
			ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
			Image test_image = Image.FromFile(pic_view.Text);
			Image image = pic_view.pc.Image;
			Size ss = new Size( test_image.Width * 2 , test_image.Height * 2 );
			test_image.Dispose();//letting go of the file
			Bitmap bb = new Bitmap(image, ss);  
			
			pic_view.pc.Size = bb.Size;
			pic_view.pnl.Size = bb.Size;
			
			pic_view.pc.Image = bb;
		}
		
		/// <summary>
		/// Goes back to the default view: 1000 by 600 if the displayed image is larger in either
		/// direction, otherwise the file's own size.
		/// </summary>
		private void zoom_default_Click( object who, EventArgs e )
		{
			ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
			Image test_image = Image.FromFile(pic_view.Text);
			Image image = pic_view.pc.Image;
			Size ss;
			Bitmap bb;
			// The check uses the displayed image, so after zoom_200 even a small file may land on
			// 1000 by 600.
			if(image.Width > 1000 || image.Height > 600)
			{
				ss = new Size( 1000 , 600 );
				bb = new Bitmap(image, ss);   
			    pic_view.pc.Size = bb.Size;
			    pic_view.pnl.Size = bb.Size;
			    pic_view.pc.Image = bb;
			}
			else
			{
				Size ss1 = new Size( test_image.Width , test_image.Height  );
				Bitmap bb1 = new Bitmap(image, ss1);   
				pic_view.pc.Size = bb1.Size;
				pic_view.pnl.Size = bb1.Size;
				pic_view.pc.Image = bb1;
			}
			test_image.Dispose();//letting go of the file
		}
		
		/// <summary>
		/// Turns a copy of the displayed image 90 degrees clockwise and swaps picture and panel
		/// sizes to match, so 1000 by 600 becomes 600 by 1000. The file on disk changes only if it
		/// is saved.
		/// </summary>
		private void rotate_Click( object who, EventArgs e )
		{
			ImageTab pic_view = (ImageTab) tab_control.SelectedTab;
			Bitmap bb = new Bitmap(pic_view.pc.Image);
			bb.RotateFlip(RotateFlipType.Rotate90FlipNone);
			pic_view.pc.Size = bb.Size;
			pic_view.pnl.Size = bb.Size;
			
			pic_view.pc.Image = bb;
		}
		
		/// <summary>
		/// Closes the selected tab by disposing it, as f_close_Click does.
		/// </summary>
		private void close1_Click(object who, EventArgs e)
		{
			ImageTab di = (ImageTab)tab_control.SelectedTab;
			di.Dispose();
		}
		
		/// <summary>
		/// Returns a small preview copy of the selected image for the brightness dialog, built from
		/// a clone so the shown image is not touched.
		/// </summary>
		public  Bitmap p_resize()
		{
			ImageTab pic_view = (ImageTab)tab_control.SelectedTab;
			Image img = reform_24bppRgb((Image)pic_view.pc.Image.Clone());
			// An image taller than 200 or wider than 400 is drawn at exactly 400 by 200; a smaller
			// one keeps its size.
			if(img.Height > 200 || img.Width >400)
			{
				resizedSize = new Size(400	, 200);
			}
			else
			{
				resizedSize = new Size(pic_view.pc.Image.Width, pic_view.pc.Image.Height );
			}
			b_resize2 = new Bitmap(img, resizedSize);
			return b_resize2;
		}
		
		/// <summary>
		/// Builds a modal brightness dialog: a preview on the right, a track bar that updates it,
		/// and a Done button that applies the setting to the real image.
		/// </summary>
		private void brightness_Click(object who, EventArgs e)
		{
			frm_bright = new Form();
    		frm_bright.Size = new Size(500,300);
			
			pic2_bright = new PictureBox();
			pic2_bright.Size = new Size(300,200);
			pic2_bright.Location = new Point(250,10);
			pic2_bright.BackColor = Color.Gray;
			pic2_bright.Image = p_resize();
			pic2_bright.Parent = frm_bright;
			
			tb_bright = new TrackBar();
			tb_bright.Location = new Point(10,10);
			// The track bar runs from 1 to 100 and is turned into a brightness amount in
			// tb_bright_ValueChanged and btn_scnd_frm_done_bright_Click.
			tb_bright.Maximum = 100;
			tb_bright.Minimum = 1;
			tb_bright.ValueChanged += new EventHandler( tb_bright_ValueChanged );
			tb_bright.Parent = frm_bright;
			
			btn_scnd_frm_done_bright = new Button();
			btn_scnd_frm_done_bright.Location = new Point(10,100);
			btn_scnd_frm_done_bright.Text = "Done";
			btn_scnd_frm_done_bright.Click += new EventHandler( btn_scnd_frm_done_bright_Click );
			btn_scnd_frm_done_bright.Parent = frm_bright;
			
			frm_bright.ShowDialog();
		}
		
		/// <summary>
		/// Applies the track bar's brightness to the full selected image, then closes the dialog
		/// through the button's own form.
		/// </summary>
		private void btn_scnd_frm_done_bright_Click(object who , EventArgs e)
		{
			ImageTab pic_view = (ImageTab)tab_control.SelectedTab;
			// The value is divided by 10, rounded, then divided by 20, so the amount moves in
			// steps of 0.05 from 0 to 0.5. For 37: 3.7 rounds to 4, giving 0.2. Math.Round rounds
			// halves to even, so 25 gives 2 and 0.1.
			Bitmap bb = new BrightnessCorrection(Math.Round(tb_bright.Value / 10.0) / 20).Apply(reform_24bppRgb(pic_view.pc.Image));
			pic_view.pc.Image = bb;
			btn_scnd_frm_done_bright.FindForm().Close();
		}
		
		/// <summary>
		/// Redraws the preview with the same brightness mapping as the Done button, but on a fresh
		/// small copy each time so changes never stack up. Errors are swallowed.
		/// </summary>
		private void tb_bright_ValueChanged( object who, EventArgs e )
		{
			try
			{
				double value = Math.Round(tb_bright.Value / 10.0);
				int org_val = tb_bright.Value;
				ImageTab pic_view = (ImageTab)tab_control.SelectedTab;
				Bitmap inputImage1 = reform_24bppRgb(p_resize());
				BrightnessCorrection Br_cr = new BrightnessCorrection(value/20);
				pic2_bright.Image = Br_cr.Apply(inputImage1);
			}
			catch(Exception)
			{}
		}
			
		/// <summary>
		/// Turns the image or the selection grey, chosen by the active tool in the form's Text. For
		/// a selection it opens a preview form whose checkbox, button and track bar drive later
		/// updates; in Cursor mode it changes the whole image at once. Any error, such as no
		/// selection yet, shows No Region Selected.
		/// </summary>
		private void gray_scale_Click(object who, EventArgs e)
		{
			try
			{		
				if(this.Text == "Rectangular Selection")
				{
					ImageTab pic_view = (ImageTab)tab_control.SelectedTab;
					pic_view.pc.Invalidate();
					
					Image pic = pic_view.pc.Image;
					Image Selected_image = rct_selection.selected_image();
					 
					previewForm = new PreviewForm(100,1);
					
					previewForm.ShowInTaskbar = false;
					previewForm.checkbox1.CheckedChanged += new EventHandler(gray_scale_rect_CheckedChanged);
					previewForm.button1.Click +=  new EventHandler(gray_scale_btn_Click);
					previewForm.trackbar1.ValueChanged  += new EventHandler(gray_scale_rect_ValueChanged);
					
					Image inputImage = Selected_image;
					Bitmap inputImage1 = reform_24bppRgb(inputImage);
					// Equal weights of one third each give the plain mean of red, green and blue.
					AForge.Imaging.Filters.Grayscale ggg = new AForge.Imaging.Filters.Grayscale(1 / 3.0,1 / 3.0,1 / 3.0);
					Bitmap gray_filter_image = ggg.Apply(inputImage1);
					
					// The grey selection is combined with the full image by output, so the preview
					// shows the whole picture.
					Bitmap mern = output(pic_view.pc.Image,gray_filter_image);
					Image fine = reform_24bppRgb(mern);
					
					previewForm.picture1.Image = pic_size_small(fine);
					
					previewForm.Show();
				}
			
				if(this.Text == "Free Form Selection")
				{				
					ImageTab pic_view = (ImageTab)tab_control.SelectedTab;
					pic_view.pc.Invalidate();
					Image pic = pic_view.pc.Image;
					
					free_selection.GetSelectedAreaImage(pic_view.pc.Image,Color.Transparent,free_selection.points);
					previewForm = new PreviewForm(100,1);
					previewForm.ShowInTaskbar = false;

					previewForm.checkbox1.CheckedChanged += new EventHandler(gray_scale_free_CheckedChanged);
					previewForm.button1.Click +=  new EventHandler(gray_scale_btn_Click);
					previewForm.trackbar1.ValueChanged  += new EventHandler(gray_scale_free_ValueChanged);
		
					// For a free selection the whole image is greyed first and the selected area
					// is then cut from the grey copy, with transparent fill outside the outline.
					Bitmap nine = reform_24bppRgb(pic_view.pc.Image);
					AForge.Imaging.Filters.Grayscale gray_scale_free = new AForge.Imaging.Filters.Grayscale(1 / 3.0,1 / 3.0,1 / 3.0);
					Bitmap gray_scale_free_image = gray_scale_free.Apply(reform_24bppRgb(nine)); 
					Bitmap seven  = free_selection.GetSelectedAreaImage(gray_scale_free_image,Color.Transparent,free_selection.points);
					
					// output_free lays the grey cut-out over the unchanged image, so only the
					// selection looks grey.
					Bitmap ten = output_free(nine,seven);
					previewForm.picture1.Image = pic_size_small(ten);

					previewForm.Show();
				}

				// With no selection tool active, the whole image is greyed with no preview.
				if(this.Text == "Cursor")
				{
					ImageTab pic_view = (ImageTab)tab_control.SelectedTab;
					Bitmap input = reform_24bppRgb(pic_view.pc.Image);
					AForge.Imaging.Filters.Grayscale grayscale = new AForge.Imaging.Filters.Grayscale(1 / 3.0,1 / 3.0,1 / 3.0);
					pic_view.pc.Image = grayscale.Apply(input);
					pic_view.pc.Invalidate();
				}
			}
			catch(Exception)
			{
				MessageBox.Show("No Region Selected");
			}
		}

		/// <summary>
		/// Redraws the free-selection grayscale preview when the track bar moves. Unchecked greys
		/// the selection only; checked keeps the selection in colour and greys the rest.
		/// </summary>
		private void gray_scale_free_ValueChanged(object who, EventArgs e)
		{
			if(previewForm.checkbox1.CheckState == CheckState.Unchecked)
			{
				double value = Convert.ToDouble(previewForm.trackbar1.Value);
				ImageTab pic_view = (ImageTab)tab_control.SelectedTab;
				pic_view.pc.Invalidate();
				Bitmap fr = reform_24bppRgb(pic_view.pc.Image);
				// Each weight is the value divided by 300, so 100 gives one third each, matching
				// the first preview, and 150 gives 0.5 each, which makes the image lighter.
				AForge.Imaging.Filters.Grayscale gray_scale_free = new AForge.Imaging.Filters.Grayscale(value / 300.0,value / 300.0,value / 300.0);
				Bitmap gray_scale_free_image = gray_scale_free.Apply(reform_24bppRgb(fr)); 
				
				Bitmap seven  = free_selection.GetSelectedAreaImage(gray_scale_free_image,Color.Transparent,free_selection.points);
				Bitmap ten = output_free(fr,seven);
				
				previewForm.picture1.Image = pic_size_small(ten);
			}
			// Both checks read the state again, so one call runs just one branch.
			if(previewForm.checkbox1.CheckState == CheckState.Checked)
			{
				double value = Convert.ToDouble(previewForm.trackbar1.Value);
				ImageTab pic_view = (ImageTab)tab_control.SelectedTab;
				pic_view.pc.Invalidate();
				
				// Here the cut-out comes from the unchanged image, so the selection keeps its
				// colours.
				Bitmap seven_r  = free_selection.GetSelectedAreaImage(pic_view.pc.Image,Color.Transparent,free_selection.points);
				AForge.Imaging.Filters.Grayscale gray_scale_free_r = new AForge.Imaging.Filters.Grayscale(value / 300.0,value / 300.0,value / 300.0);
				Bitmap gray_scale_free_image_r = gray_scale_free_r.Apply(reform_24bppRgb(pic_view.pc.Image)); 
					
				// The colour cut-out is laid over the fully grey image, the reverse of the
				// unchecked branch.
				Bitmap ten_r = output_free(gray_scale_free_image_r,seven_r);
				previewForm.picture1.Image = pic_size_small(ten_r);
			}
		}
		
	}
