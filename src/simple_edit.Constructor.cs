/*
 * Builds the editor window: it maximizes the form, starts a 100 ms UI timer, places a search box
 * and button, a tab control and a flat toolbar at fixed pixel positions, and configures the main
 * picture box. The thirteen toolbar buttons take their icons from an image list whose add order
 * fixes each ImageIndex. It zeroes the filter range fields and creates temp through temp3 as
 * folders under parent. Last it builds the MainMenu tree, wiring most items' Click events and
 * shortcuts to the form's handlers, none of which can run before the constructor returns.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AForge.Imaging.Filters;
using AForge.Imaging;
using AForge;
using AForge.Math.Geometry;
using AForge.Imaging.ComplexFilters;
using Microsoft.Win32;

    /// <summary>
    /// The simple edit class.
    /// </summary>
    partial class simple_edit : Form
    {
        /// <summary>
        /// Root folder for the editor's scratch storage. The constructor combines it with fixed
        /// names to build temp, temp1, temp2 and temp3, so changing this one string moves all four
        /// folders. It is a verbatim string that already ends in a backslash, so Path.Combine joins
        /// it to Temp without adding a second separator. As a field initializer it is assigned
        /// before the constructor body runs, so it already holds its value when the paths are
        /// built.
        /// </summary>
        private string parent = @"c:\LorroFen\";

        /// <summary>
        /// Initializes a new instance of the <see cref="simple_edit"/> class.
        /// </summary>
        public simple_edit()
        {
            // The window opens filling the screen. With MaximizeBox turned off, the title bar
            // offers no maximize button, so the user cannot switch between normal and maximized
            // from there. The child controls below use fixed pixel positions and sizes, so they do
            // not stretch with the window.
            WindowState = FormWindowState.Maximized;
            MaximizeBox = false;

            // PerformLayout runs while the form still has no child controls, so it lays out an
            // empty form. The controls added below take their placement from the explicit Location
            // values given to each one.
            PerformLayout();

            #region timer
            /********************************************************************************/
            try
            {
                // A Windows Forms timer raises Tick on the UI thread through the message loop, so
                // timer_Tick can use controls directly. Enabling it before Interval and Tick are
                // set does no harm, because no tick can be delivered until the constructor returns
                // and the message loop starts pumping. At 100 ms the handler runs about ten times
                // a second for the life of the form. Any exception thrown while creating or wiring
                // the timer is caught and dropped, and construction goes on regardless.
                timer = new System.Windows.Forms.Timer();
                timer.Enabled = true;
                timer.Interval = 100;
                timer.Tick += new EventHandler(timer_Tick);
            }
            catch (Exception)
            {

            }
            #endregion
            /***************************************************************************************/

            #region SEARCH
            //SEARCH TEXTBOX
            /****************************************************************************************/
            this.search = new TextBox();
            this.Controls.Add(this.search);
            // The search box and its button sit side by side near the top right. The box spans x
            // 740 to 940 and the button starts at x 945, which leaves a 5 pixel gap, so moving one
            // means moving the other.
            this.search.Location = new Point(740, 5);
            this.search.Size = new Size(200, 20);
            // LostFocus fires whenever the box loses keyboard focus, and that includes pressing
            // the Search button. The button takes focus on mouse down and raises Click on mouse
            // up, so search_LostFocus runs before btn_search_Click in that case.
            this.search.LostFocus += new EventHandler(this.search_LostFocus);
            this.search.Click += new EventHandler(this.search_Click);

            //SEARCH BTN
            btn_search = new Button();
            // The button keeps the default Button size; only its position and caption are set. Its
            // Click is wired on its own, apart from the text box's Click, so pressing the button
            // and clicking into the box reach different handlers.
            this.Controls.Add(this.btn_search);
            this.btn_search.Location = new Point(945, 4);
            this.btn_search.Text = "Search";
            this.btn_search.Click += new EventHandler(this.btn_search_Click);
            /****************************************************************************************/
            #endregion

            //TAB CONTROL
            /***********************************************************************/
            tab_control = new TabControl();
            // The tab control covers x 5 to 1020 and y 30 to 680, just below the search row, which
            // ends at y 25. No tab pages are created here, so it starts empty.
            tab_control.Size = new Size(1015, 650);
            tab_control.Location = new Point(5, 30);
            this.Controls.Add(this.tab_control);
            // Buttons appearance draws the tab headers as push buttons. HotTrack highlights a
            // header under the mouse. Multiline false keeps every header on a single row.
            tab_control.Appearance = TabAppearance.Buttons;
            tab_control.HotTrack = true;
            tab_control.Multiline = false;
            tab_control.TabStop = true;
            // Click fires when the tab control itself is clicked, not when a click lands on a
            // control hosted inside one of its pages.
            tab_control.Click += new EventHandler(tab_control_Click);
            /***********************************************************************/

            //BITMAPS FOR TOOL IMAGES
            /******************************************************************************/
            new_image = new Bitmap(Resource1._new, new Size(12, 12));
            // Each toolbar icon is a new 12 by 12 Bitmap built from the matching Resource1 image.
            // The Bitmap(Image, Size) constructor resamples the source into a fresh bitmap of that
            // size. These fields must stay in the same order as they are added to image_list
            // below, because the buttons refer to them only by index.
            save_image = new Bitmap(Resource1.save, new Size(12, 12));
            refresh_image = new Bitmap(Resource1.refresh, new Size(12, 12));
            cursor_image = new Bitmap(Resource1.cursor, new Size(12, 12));
            pen_image = new Bitmap(Resource1.pencil, new Size(12, 12));
            brush_image = new Bitmap(Resource1.brush, new Size(12, 12));
            fill_color_image = new Bitmap(Resource1.filler, new Size(12, 12));
            eraser_image = new Bitmap(Resource1.erasor, new Size(12, 12));
            rct_image = new Bitmap(Resource1.rect, new Size(12, 12));
            free_image = new Bitmap(Resource1.free, new Size(12, 12));
            /*******************************************************************************/

            //IMAGE LIST FOR TOOLBAR BUTTONS
            /********************************************************************************/
            image_list = new ImageList();
            // The add order sets the indices that ToolBarButton.ImageIndex uses: new 0, save 1,
            // refresh 2, cursor 3, pen 4, brush 5, fill 6, eraser 7, rectangle 8, free 9.
            // Inserting an image anywhere but at the end shifts every later index, and the wrong
            // icons then appear. ImageSize is not set, so the list keeps its default of 16 by 16
            // and stores each 12 by 12 bitmap stretched to that size.
            image_list.Images.Add(this.new_image);
            image_list.Images.Add(this.save_image);
            image_list.Images.Add(this.refresh_image);
            image_list.Images.Add(cursor_image);
            image_list.Images.Add(pen_image);
            image_list.Images.Add(brush_image);
            image_list.Images.Add(fill_color_image);
            image_list.Images.Add(eraser_image);
            image_list.Images.Add(rct_image);
            image_list.Images.Add(free_image);
            /********************************************************************************/

            //TOOL BAR
            toolbar = new ToolBar();
            // The toolbar is flat, has a single border and uses 25 by 25 buttons. Wrappable lets
            // the buttons run onto a new row when the toolbar is too narrow, instead of being cut
            // off. DropDownArrows only matters for buttons whose style is DropDownButton, and none
            // of the buttons added here use that style.
            toolbar.Appearance = ToolBarAppearance.Flat;
            toolbar.BorderStyle = BorderStyle.FixedSingle;
            toolbar.ButtonSize = new Size(25, 25);
            toolbar.Divider = true;
            toolbar.DropDownArrows = true;
            // ShowToolTips makes each button's ToolTipText appear on hover. The tips set below are
            // the only labels the buttons have, since no button is given Text.
            toolbar.ShowToolTips = true;
            toolbar.TextAlign = ToolBarTextAlign.Right;
            toolbar.Wrappable = true;
            // The image list must be assigned for ImageIndex on the buttons to resolve to icons.
            // Without it, every button would show no image.
            toolbar.ImageList = this.image_list;
            // Two events are wired. Click fires for a click anywhere on the toolbar. ButtonClick
            // fires for a click on a particular button and carries that button in its event args,
            // so toolbar_ButtonClick is where the individual tools are told apart.
            toolbar.Click += new EventHandler(toolbar_Click);
            // A ToolBar docks to the top edge by default, so its position comes from docking
            // rather than from a Location like the other controls.
            this.Controls.Add(toolbar);
            toolbar.ButtonClick += new ToolBarButtonClickEventHandler(this.toolbar_ButtonClick);

            //TOOL BAR BUTTONS
            /*************************************************************************************/
            this.toolbar_new_button = new ToolBarButton();
            // This is the only button whose Style is set explicitly. PushButton is also
            // ToolBarButton's default, so the other tool buttons below behave the same way. Each
            // button is added to Buttons before its tooltip and image index are set; both
            // properties may change after the button is inserted.
            this.toolbar_new_button.Style = ToolBarButtonStyle.PushButton;
            toolbar.Buttons.Add(this.toolbar_new_button);
            toolbar_new_button.ToolTipText = "New Image";
            toolbar_new_button.ImageIndex = 0;

            this.toolbar_save_button = new ToolBarButton();
            toolbar.Buttons.Add(this.toolbar_save_button);
            toolbar_save_button.ToolTipText = "Save Image";
            toolbar_save_button.ImageIndex = 1;

            // Separators take slots in toolbar.Buttons, so a button's position in that collection
            // differs from its ImageIndex. The full order is new 0, save 1, separator 2, refresh
            // 3, separator 4, cursor 5, pencil 6, brush 7, filler 8, eraser 9, separator 10,
            // rectangle 11, free form 12. Code that identifies a clicked button by its collection
            // index has to use these positions, not the image numbers.
            this.seperator1 = new ToolBarButton();
            this.seperator1.Style = ToolBarButtonStyle.Separator;
            toolbar.Buttons.Add(this.seperator1);

            // Refresh uses image 2 but sits at Buttons position 3. It is the first button where
            // the two numbers differ, because of the separator just before it.
            this.toolbar_refresh_button = new ToolBarButton();
            toolbar.Buttons.Add(this.toolbar_refresh_button);
            toolbar_refresh_button.ToolTipText = "Refresh";
            toolbar_refresh_button.ImageIndex = 2;

            this.seperator2 = new ToolBarButton();
            this.seperator2.Style = ToolBarButtonStyle.Separator;
            toolbar.Buttons.Add(this.seperator2);

            // The five drawing tools, cursor through eraser, use images 3 to 7 in the same order
            // in which their bitmaps were added to image_list. That keeps each icon matched to its
            // tooltip.
            toolbar_cursor_button = new ToolBarButton();
            toolbar.Buttons.Add(this.toolbar_cursor_button);
            toolbar_cursor_button.ToolTipText = "Cursor";
            toolbar_cursor_button.ImageIndex = 3;

            toolbar_pen_button = new ToolBarButton();
            toolbar.Buttons.Add(this.toolbar_pen_button);
            toolbar_pen_button.ToolTipText = "Pencil";
            toolbar_pen_button.ImageIndex = 4;

            toolbar_brush_button = new ToolBarButton();
            toolbar.Buttons.Add(this.toolbar_brush_button);
            toolbar_brush_button.ToolTipText = "Brush";
            toolbar_brush_button.ImageIndex = 5;

            toolbar_fill_color_button = new ToolBarButton();
            toolbar.Buttons.Add(this.toolbar_fill_color_button);
            toolbar_fill_color_button.ToolTipText = "Color Filler";
            toolbar_fill_color_button.ImageIndex = 6;

            toolbar_eraser_button = new ToolBarButton();
            toolbar.Buttons.Add(toolbar_eraser_button);
            toolbar_eraser_button.ToolTipText = "Eraser";
            toolbar_eraser_button.ImageIndex = 7;

            this.seperator3 = new ToolBarButton();
            this.seperator3.Style = ToolBarButtonStyle.Separator;
            toolbar.Buttons.Add(this.seperator3);

            // The two selection tools come after the last separator and use images 8 and 9, the
            // last two entries in image_list. A tool added after them would use image index 10,
            // and its bitmap would have to be added to image_list after free_image.
            this.toolbar_rct_button = new ToolBarButton();
            toolbar.Buttons.Add(this.toolbar_rct_button);
            this.toolbar_rct_button.ToolTipText = "Rectangle Selection";
            this.toolbar_rct_button.ImageIndex = 8;


            this.toolbar_free_button = new ToolBarButton();
            toolbar.Buttons.Add(this.toolbar_free_button);
            this.toolbar_free_button.ToolTipText = "Free Form Selection";
            this.toolbar_free_button.ImageIndex = 9;

            /********************************************************************************************/

            /********************************************************************************************/
            channelRangeFirst = new AForge.IntRange(0, 0);
            // The three channel ranges and two noise ranges start with both minimum and maximum at
            // 0, so their Length is 0. They are never null when something later reads them, even
            // before any real bounds have been assigned.
            channelRangeSecond = new AForge.IntRange(0, 0);
            channelRangeThird = new AForge.IntRange(0, 0);
            noiseIntensityRange = new AForge.DoubleRange(0, 0);
            noiseDensityRange = new AForge.DoubleRange(0, 0);

            /********************************************************************************************/
            temp = Path.Combine(parent, "Temp");

            // All three subfolders hang off temp, which is parent combined with Temp, and temp
            // must be assigned before these lines because each one reads it. Tracing with parent
            // as given: temp is parent\Temp, temp1 is parent\Temp\Temp_Image, temp2 is
            // parent\Temp\backup and temp3 is parent\Temp\Temp3.
            temp1 = Path.Combine(temp, "Temp_Image");

            temp2 = Path.Combine(temp, "backup");

            temp3 = Path.Combine(temp, "Temp3");



            // directory's for storing the temporary files...
            /********************************************************************************************************/
            Directory.CreateDirectory(temp);

            // Directory.CreateDirectory creates every missing folder along the path and does
            // nothing if the folder already exists, so files left from an earlier run stay in
            // place. Creating temp first is not strictly needed, since creating temp1 would create
            // it too. These calls sit outside any try block, so an IOException or
            // UnauthorizedAccessException, for example from a missing drive, leaves the
            // constructor and the form is not built.
            Directory.CreateDirectory(temp1);

            Directory.CreateDirectory(temp2);

            // Once this line completes, all four folders exist on disk.
            Directory.CreateDirectory(temp3);
            /*********************************************************************************************************/

            #region picture_box
            mainPictureBox = new PictureBox();
            // The picture box matches the tab control's width of 1015 and starts at x 5, but
            // begins at y 55 and is 630 tall, so its bottom edge is at y 685, against the tab
            // control's 680. The black background fills any part of the box that the image does
            // not cover. It is not added to the form's Controls in this constructor.
            mainPictureBox.BackColor = Color.Black;
            mainPictureBox.Size = new Size(1015, 630);
            mainPictureBox.Location = new Point(5, 55);
            // CenterImage draws the image at its own pixel size in the middle of the box. An image
            // larger than 1015 by 630 is clipped at the edges rather than shrunk.
            mainPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            // WaitOnLoad true makes images set through ImageLocation load synchronously, so the UI
            // thread waits until the load finishes instead of loading in the background.
            mainPictureBox.WaitOnLoad = true;
            #endregion

            #region Menu
            // The MainMenu is attached through Form.Menu, which places a menu bar above the client
            // area. The fixed control coordinates set earlier are therefore measured from just
            // below that bar. The top-level order is File, View, Effect, Transform, Tools, the
            // same order as the MenuItems.Add calls.
            menu = new MainMenu();
            this.Menu = menu;

            //FILE MENU
            /***********************************************************************************/
            file = new MenuItem("File");
            // In the File menu, the items appear in Add order: New, close, save, save as, Print,
            // Refresh, Exit.
            menu.MenuItems.Add(file);

            //file_new
            f_new = new MenuItem("New");
            // Every menu item follows the same pattern: create it with its caption, add it to its
            // parent, attach Click, then set Shortcut and ShowShortcut where needed. The shortcuts
            // used across this menu tree are Ctrl with N, W, S, P, E, F and Q, Ctrl+F1 to Ctrl+F4,
            // F1, F5, and Alt+0 to Alt+4. Any new shortcut has to avoid all of these so that two
            // items do not claim the same key.
            file.MenuItems.Add(f_new);
            f_new.Click += new EventHandler(f_new_Click);
            f_new.Shortcut = Shortcut.CtrlN;
            f_new.ShowShortcut = true;

            //file_close
            f_close = new MenuItem("close");
            file.MenuItems.Add(f_close);
            f_close.Click += new EventHandler(this.f_close_Click);
            f_close.Shortcut = Shortcut.CtrlW;
            f_close.ShowShortcut = true;

            //file_save
            f_save = new MenuItem("save");
            file.MenuItems.Add(f_save);
            f_save.Click += new EventHandler(this.f_save_Click);
            f_save.Shortcut = Shortcut.CtrlS;
            f_save.ShowShortcut = true;

            //file_save_as
            f_save_as = new MenuItem("save as");
            // Save as has no shortcut, so it can only be reached through the menu. Ctrl+S belongs
            // to save, just above it.
            file.MenuItems.Add(f_save_as);
            f_save_as.Click += new EventHandler(this.f_save_as_Click);

            //file print
            f_print = new MenuItem("Print");
            file.MenuItems.Add(f_print);
            f_print.Shortcut = Shortcut.CtrlP;
            f_print.ShowShortcut = true;

            //file refresh
            f_refresh = new MenuItem("Refresh");
            file.MenuItems.Add(f_refresh);
            // Refresh is bound to plain F5, with no modifier key, unlike the other File shortcuts.
            f_refresh.Click += new EventHandler(this.f_refresh_Click);
            f_refresh.Shortcut = Shortcut.F5;
            f_refresh.ShowShortcut = true;

            //file exit
            f_exit = new MenuItem("Exit");
            file.MenuItems.Add(f_exit);
            // Exit runs f_exit_Click on Ctrl+E. Closing the window with its close box or Alt+F4
            // goes through the form's normal closing and does not pass through this handler.
            f_exit.Click += new EventHandler(this.f_exit_Click);
            f_exit.Shortcut = Shortcut.CtrlE;
            f_exit.ShowShortcut = true;
            /*********************************************************************************/

            //VIEW MENU
            /***********************************************************************************/
            view = new MenuItem("View");
            menu.MenuItems.Add(view);

            //view full screen
            full_screen = new MenuItem("Full Screen");
            view.MenuItems.Add(full_screen);
            // Full Screen runs full_screen_Click on Ctrl+F. The window already starts maximized
            // with MaximizeBox off, so this item is the only full-screen control the constructor
            // sets up.
            full_screen.Click += new EventHandler(this.full_screen_Click);
            full_screen.Shortcut = Shortcut.CtrlF;
            full_screen.ShowShortcut = true;

            //view zoom
            zoom = new MenuItem("Zoom");
            // Zoom is a parent item with no Click handler of its own; choosing it only opens its
            // submenu. Its five children are bound in rising order: Ctrl+F1 to Ctrl+F4 give 50,
            // 100, 150 and 200 percent, and plain F1 gives the default zoom.
            view.MenuItems.Add(zoom);

            zoom_50 = new MenuItem("Zoom 50%");
            zoom.MenuItems.Add(this.zoom_50);
            zoom_50.Click += new EventHandler(this.zoom_50_Click);
            zoom_50.Shortcut = Shortcut.CtrlF1;
            zoom_50.ShowShortcut = true;

            zoom_100 = new MenuItem("Zoom 100%");
            zoom.MenuItems.Add(this.zoom_100);
            zoom_100.Click += new EventHandler(this.zoom_100_Click);
            zoom_100.Shortcut = Shortcut.CtrlF2;
            zoom_100.ShowShortcut = true;

            zoom_150 = new MenuItem("Zoom 150%");
            zoom.MenuItems.Add(this.zoom_150);
            zoom_150.Click += new EventHandler(this.zoom_150_Click);
            zoom_150.Shortcut = Shortcut.CtrlF3;
            zoom_150.ShowShortcut = true;

            zoom_200 = new MenuItem("Zoom 200%");
            zoom.MenuItems.Add(this.zoom_200);
            zoom_200.Click += new EventHandler(this.zoom_200_Click);
            zoom_200.Shortcut = Shortcut.CtrlF4;
            zoom_200.ShowShortcut = true;

            zoom_default = new MenuItem("Default Zoom");
            zoom.MenuItems.Add(this.zoom_default);
            zoom_default.Click += new EventHandler(this.zoom_default_Click);
            zoom_default.Shortcut = Shortcut.F1;
            zoom_default.ShowShortcut = true;

            //view rotate
            rotate = new MenuItem("Rotate");
            view.MenuItems.Add(rotate);
            // Rotate is a direct View item with its own Click handler, no submenu and no shortcut.
            rotate.Click += new EventHandler(this.rotate_Click);

            /******************************************************************************************/
            //EFFECT MENU
            /******************************************************************************************/
            effect = new MenuItem("Effect");
            // Effect holds the direct filters first, then the Texture tree, then Filtering, the
            // two blurs, channel extraction, equalization, saturation, posterization, smoothing,
            // noise and dithering, in the order of the Add calls below. Menu items are shown in
            // insertion order, so moving a block of this code moves the item in the menu.
            menu.MenuItems.Add(effect);

            /*******************************************************************************************/
            //GRAY SCALE
            gray_scale = new MenuItem("Gray Scale");
            // The first five effects take Alt+0 to Alt+4 in menu order: Gray Scale 0, Brightness
            // 1, Contrast 2, Sharpen 3, Sepia 4. No other item uses an Alt digit.
            effect.MenuItems.Add(gray_scale);
            gray_scale.Click += new EventHandler(gray_scale_Click);
            gray_scale.Shortcut = Shortcut.Alt0;
            gray_scale.ShowShortcut = true;


            //BRIGHTNESS
            brightness = new MenuItem("Brightness");
            effect.MenuItems.Add(brightness);
            brightness.Click += new EventHandler(brightness_Click);
            brightness.Shortcut = Shortcut.Alt1;
            brightness.ShowShortcut = true;

            //CONTRAST
            contrast = new MenuItem("Contrast");
            effect.MenuItems.Add(contrast);
            contrast.Click += new EventHandler(contrast_Click);
            contrast.Shortcut = Shortcut.Alt2;
            contrast.ShowShortcut = true;

            //SHARPEN
            sharpen = new MenuItem("Sharpen");
            effect.MenuItems.Add(sharpen);
            sharpen.Click += new EventHandler(sharpen_Click);
            sharpen.Shortcut = Shortcut.Alt3;
            sharpen.ShowShortcut = true;

            //SEPIA
            sepia = new MenuItem("Sepia");
            effect.MenuItems.Add(sepia);
            sepia.Click += new EventHandler(sepia_Click);
            sepia.Shortcut = Shortcut.Alt4;
            sepia.ShowShortcut = true;

            //HUE CHANGING
            hue = new MenuItem("Hue");
            effect.MenuItems.Add(hue);
            // Hue is wired through this.hue_Click and has no shortcut; from here on, the direct
            // Effect items are reached only through the menu.
            hue.Click += new EventHandler(this.hue_Click);

            //CANNY EDGE DETECTER
            canny_edge_detecter = new MenuItem("Canny Edge Detecter");
            effect.MenuItems.Add(canny_edge_detecter);

            //COLOR REMAPPING
            color_remapping = new MenuItem("Color Remapping");
            effect.MenuItems.Add(this.color_remapping);
            color_remapping.Click += new EventHandler(color_remapping_Click);

            //CONTRAST STRECHING
            contrast_strething = new MenuItem("Contrast Stretching");
            effect.MenuItems.Add(this.contrast_strething);
            // The field contrast_strething is wired to contrast_stretch_Click. The two names are
            // spelt differently, so searching for one will not turn up the other.
            contrast_strething.Click += new EventHandler(contrast_stretch_Click);

            //CONVOLUTION
            convolution = new MenuItem("Convolution");
            effect.MenuItems.Add(this.convolution);
            convolution.Click += new EventHandler(convolution_Click);

            //GAMMA CORRECTION
            gama_correction = new MenuItem("Gama Correction");
            effect.MenuItems.Add(this.gama_correction);
            gama_correction.Click += new EventHandler(gama_correction_Click);

            //IMAGE WARP
            image_warp = new MenuItem("Image Warp");
            effect.MenuItems.Add(this.image_warp);

            //INVERT
            invert = new MenuItem("Invert");
            effect.MenuItems.Add(this.invert);
            invert.Click += new EventHandler(this.invert_Click);

            //JITTER
            jitter = new MenuItem("Jitter");
            effect.MenuItems.Add(this.jitter);
            jitter.Click += new EventHandler(this.jitter_Click);

            //MEAN
            mean = new MenuItem("Mean");
            effect.MenuItems.Add(this.mean);
            mean.Click += new EventHandler(this.mean_Click);

            //MEDIAN
            median = new MenuItem("Median");
            effect.MenuItems.Add(this.median);
            median.Click += new EventHandler(median_Click);

            //MIRROR
            mirror = new MenuItem("Mirror");
            effect.MenuItems.Add(this.mirror);
            mirror.Click += new EventHandler(this.mirror_Click);

            //OIL PAINTNING
            oil_painting = new MenuItem("Oil Painting");
            effect.MenuItems.Add(this.oil_painting);
            oil_painting.Click += new EventHandler(oil_painting_Click);

            //PIXELATE
            pixelate = new MenuItem("Pixelate");
            effect.MenuItems.Add(this.pixelate);
            pixelate.Click += new EventHandler(pixelate_Click);

            //ROTATE CHANNEL
            rotate_channel = new MenuItem("Rotate Channel");
            effect.MenuItems.Add(rotate_channel);
            rotate_channel.Click += new EventHandler(rotate_channel_Click);

            simple_skeletinazation = new MenuItem("Simple Skeletinazation");
            effect.MenuItems.Add(simple_skeletinazation);
            // simple_skeletinazation is wired to simple_skltn_Click, a shorter name than the field
            // it serves.
            simple_skeletinazation.Click += new EventHandler(this.simple_skltn_Click);
            /**************************************************************************************/

            texture = new MenuItem("Texture");
            // Texture is only a container. It has five children, one each for the cloud, labrynth,
            // marble, textile and wood bases, and each of those holds the same 21 operations in
            // the same order, from gray Scale to Pixelate. The prefixes cld_, lbr_, mbl_, ttl_ and
            // wd_ mark which base a field and its handler belong to, so the five blocks differ
            // only in prefix and parent item.
            effect.MenuItems.Add(texture);

            #region clouds_texture_Menu
            //THIS IS USED TO SHOW CLOUD BASE TEXTURE...
            /***********************************************************************************/
            clouds = new MenuItem("Cloud Based Texture");
            // Each base submenu brings its own 21 fields and 21 handlers. Keeping the five menus
            // parallel means adding a matching field, caption, Add call and handler in every block
            // whenever one operation is added.
            texture.MenuItems.Add(clouds);
            //GRAY SCALE
            cld_gray_scale = new MenuItem("gray Scale");
            clouds.MenuItems.Add(cld_gray_scale);
            // Each cloud item is wired to its own cld_ handler, not to the top-level Effect
            // handler with the same caption. Effect > Gray Scale and this gray Scale item
            // therefore reach different methods.
            cld_gray_scale.Click += new EventHandler(cld_gray_scale_Click);

            //BRIGHTNESS
            cld_brightness = new MenuItem("Brightness");
            clouds.MenuItems.Add(cld_brightness);
            cld_brightness.Click += new EventHandler(cld_brightness_Click);

            //CONTRAST
            cld_contrast = new MenuItem("Contrast");
            clouds.MenuItems.Add(cld_contrast);
            cld_contrast.Click += new EventHandler(cld_contrast_Click);

            //SHARPEN
            cld_sharpen = new MenuItem("Sharpen");
            clouds.MenuItems.Add(cld_sharpen);
            cld_sharpen.Click += new EventHandler(cld_sharpen_Click);

            //SEPIA
            cld_sepia = new MenuItem("Sepia");
            clouds.MenuItems.Add(cld_sepia);
            cld_sepia.Click += new EventHandler(cld_sepia_Click);

            //HUE
            cld_hue = new MenuItem("Hue");
            clouds.MenuItems.Add(cld_hue);
            cld_hue.Click += new EventHandler(cld_hue_Click);

            //COLOR REMAPPING
            cld_color_remapping = new MenuItem("Color Remapping");
            clouds.MenuItems.Add(cld_color_remapping);
            cld_color_remapping.Click += new EventHandler(cld_color_remapping_Click);

            //CONVOLUTION
            cld_convolution = new MenuItem("Convolution");
            clouds.MenuItems.Add(cld_convolution);
            cld_convolution.Click += new EventHandler(cld_convolution_Click);

            //GAMMA CORRECTION
            cld_gama_correction = new MenuItem("Gamma Correction");
            clouds.MenuItems.Add(cld_gama_correction);
            cld_gama_correction.Click += new EventHandler(cld_gama_correction_Click);

            //INVERT
            cld_invert = new MenuItem("Invert");
            clouds.MenuItems.Add(cld_invert);
            cld_invert.Click += new EventHandler(cld_invert_Click);

            //JITTER
            cld_jitter = new MenuItem("Jitter");
            clouds.MenuItems.Add(cld_jitter);
            cld_jitter.Click += new EventHandler(cld_jitter_Click);

            //MIRROR
            cld_mirror = new MenuItem("Mirror");
            clouds.MenuItems.Add(cld_mirror);
            cld_mirror.Click += new EventHandler(cld_mirror_Click);

            //OIL PAINTANG
            cld_oil_painting = new MenuItem("Oil Painting");
            clouds.MenuItems.Add(cld_oil_painting);
            cld_oil_painting.Click += new EventHandler(cld_oil_painting_Click);

            //ROTATE CHANNEL
            cld_rotate_channel = new MenuItem("Rotate Channel");
            clouds.MenuItems.Add(cld_rotate_channel);
            cld_rotate_channel.Click += new EventHandler(cld_rotate_channel_Click);

            //GAUSSIAN BLUR
            cld_gaussian_blur = new MenuItem("Gaussian Blur");
            // Gaussian Blur appears in every texture submenu, but under Effect it is spelt
            // gausian_blur; the prefixed fields here use the gaussian spelling.
            clouds.MenuItems.Add(cld_gaussian_blur);
            cld_gaussian_blur.Click += new EventHandler(cld_gaussian_blur_Click);

            //EXTRACT CHANNEL
            cld_extract_channel = new MenuItem("Extract Channel");
            clouds.MenuItems.Add(cld_extract_channel);
            cld_extract_channel.Click += new EventHandler(cld_extract_channel_Click);

            //HISTOGRAME
            cld_historigrame = new MenuItem("Historigrame");
            clouds.MenuItems.Add(cld_historigrame);
            cld_historigrame.Click += new EventHandler(cld_historigrame_Click);

            //SATURATION
            cld_saturation = new MenuItem("Saturation");
            clouds.MenuItems.Add(cld_saturation);
            cld_saturation.Click += new EventHandler(cld_saturation_Click);

            //POSTARIZATION
            cld_postarization = new MenuItem("Postarization");
            clouds.MenuItems.Add(cld_postarization);
            cld_postarization.Click += new EventHandler(cld_postarization_Click);

            //SALT PEPPER
            cld_salt_pepper_noise = new MenuItem("Salt Pepper Noise");
            clouds.MenuItems.Add(cld_salt_pepper_noise);
            cld_salt_pepper_noise.Click += new EventHandler(cld_salt_pepper_noise_Click);

            //PIXELATE
            cld_pixelate = new MenuItem("Pixelate");
            clouds.MenuItems.Add(cld_pixelate);
            cld_pixelate.Click += new EventHandler(cld_pixelate_Click);
            /***********************************************************************************/
            #endregion

            #region labrynth_texture_Menu
            //THIS IS USED TO SHOW LABRYNTH BASE TEXTURE ...
            /***********************************************************************************/
            labrynth = new MenuItem("Labrynth Based Texture");
            // The labrynth block repeats the cloud layout item for item, with lbr_ fields and lbr_
            // handlers under the labrynth parent.
            texture.MenuItems.Add(labrynth);
            //GRAY SCALE
            lbr_gray_scale = new MenuItem("gray Scale");
            labrynth.MenuItems.Add(lbr_gray_scale);
            lbr_gray_scale.Click += new EventHandler(lbr_gray_scale_Click);

            //BRIGHTNESS
            lbr_brightness = new MenuItem("Brightness");
            labrynth.MenuItems.Add(lbr_brightness);
            lbr_brightness.Click += new EventHandler(lbr_brightness_Click);

            //CONTRAST
            lbr_contrast = new MenuItem("Contrast");
            labrynth.MenuItems.Add(lbr_contrast);
            lbr_contrast.Click += new EventHandler(lbr_contrast_Click);

            //SHARPEN
            lbr_sharpen = new MenuItem("Sharpen");
            labrynth.MenuItems.Add(lbr_sharpen);
            lbr_sharpen.Click += new EventHandler(lbr_sharpen_Click);

            //SEPIA
            lbr_sepia = new MenuItem("Sepia");
            labrynth.MenuItems.Add(lbr_sepia);
            lbr_sepia.Click += new EventHandler(lbr_sepia_Click);

            //HUE
            lbr_hue = new MenuItem("Hue");
            labrynth.MenuItems.Add(lbr_hue);
            lbr_hue.Click += new EventHandler(lbr_hue_Click);

            //COLOR REMAPPING
            lbr_color_remapping = new MenuItem("Color Remapping");
            labrynth.MenuItems.Add(lbr_color_remapping);
            lbr_color_remapping.Click += new EventHandler(lbr_color_remapping_Click);

            //CONVOLUTION
            lbr_convolution = new MenuItem("Convolution");
            labrynth.MenuItems.Add(lbr_convolution);
            lbr_convolution.Click += new EventHandler(lbr_convolution_Click);

            //GAMMA CORRECTION
            lbr_gama_correction = new MenuItem("Gamma Correction");
            labrynth.MenuItems.Add(lbr_gama_correction);
            lbr_gama_correction.Click += new EventHandler(lbr_gama_correction_Click);

            //INVERT
            lbr_invert = new MenuItem("Invert");
            labrynth.MenuItems.Add(lbr_invert);
            lbr_invert.Click += new EventHandler(lbr_invert_Click);

            //JITTER
            lbr_jitter = new MenuItem("Jitter");
            labrynth.MenuItems.Add(lbr_jitter);
            lbr_jitter.Click += new EventHandler(lbr_jitter_Click);

            //MIRROR
            lbr_mirror = new MenuItem("Mirror");
            labrynth.MenuItems.Add(lbr_mirror);
            lbr_mirror.Click += new EventHandler(lbr_mirror_Click);

            //OIL PAINTANG
            lbr_oil_painting = new MenuItem("Oil Painting");
            labrynth.MenuItems.Add(lbr_oil_painting);
            lbr_oil_painting.Click += new EventHandler(lbr_oil_painting_Click);

            //ROTATE CHANNEL
            lbr_rotate_channel = new MenuItem("Rotate Channel");
            labrynth.MenuItems.Add(lbr_rotate_channel);
            lbr_rotate_channel.Click += new EventHandler(lbr_rotate_channel_Click);

            //GAUSSIAN BLUR
            lbr_gaussian_blur = new MenuItem("Gaussian Blur");
            labrynth.MenuItems.Add(lbr_gaussian_blur);
            lbr_gaussian_blur.Click += new EventHandler(lbr_gaussian_blur_Click);
            /***********************************************************************************/

            //EXTRACT CHANNEL
            lbr_extract_channel = new MenuItem("Extract Channel");
            labrynth.MenuItems.Add(lbr_extract_channel);
            // Extract Channel, Historigrame, Saturation, Postarization, Salt Pepper Noise and
            // Pixelate follow the Gaussian Blur item, as in the cloud block, so positions 16 to 21
            // line up across all five submenus.
            lbr_extract_channel.Click += new EventHandler(lbr_extract_channel_Click);

            //HISTOGRAME
            lbr_historigrame = new MenuItem("Historigrame");
            labrynth.MenuItems.Add(lbr_historigrame);
            lbr_historigrame.Click += new EventHandler(lbr_historigrame_Click);

            //SATURATION
            lbr_saturation = new MenuItem("Saturation");
            labrynth.MenuItems.Add(lbr_saturation);
            lbr_saturation.Click += new EventHandler(lbr_saturation_Click);

            //POSTARIZATION
            lbr_postarization = new MenuItem("Postarization");
            labrynth.MenuItems.Add(lbr_postarization);
            lbr_postarization.Click += new EventHandler(lbr_postarization_Click);

            //SALT PEPPER
            lbr_salt_pepper_noise = new MenuItem("Salt Pepper Noise");
            labrynth.MenuItems.Add(lbr_salt_pepper_noise);
            lbr_salt_pepper_noise.Click += new EventHandler(lbr_salt_pepper_noise_Click);

            //PIXELATE
            lbr_pixelate = new MenuItem("Pixelate");
            labrynth.MenuItems.Add(lbr_pixelate);
            lbr_pixelate.Click += new EventHandler(lbr_pixelate_Click);
            /***********************************************************************************/
            #endregion

            #region marble_texture_Menu
            /***********************************************************************************/
            marble = new MenuItem("Marble Based Texture");
            // The marble block repeats the same 21 operations with mbl_ fields and handlers.
            texture.MenuItems.Add(marble);
            //GRAY SCALE
            mbl_gray_scale = new MenuItem("gray Scale");
            marble.MenuItems.Add(mbl_gray_scale);
            mbl_gray_scale.Click += new EventHandler(mbl_gray_scale_Click);

            //BRIGHTNESS
            mbl_brightness = new MenuItem("Brightness");
            marble.MenuItems.Add(mbl_brightness);
            mbl_brightness.Click += new EventHandler(mbl_brightness_Click);

            //CONTRAST
            mbl_contrast = new MenuItem("Contrast");
            marble.MenuItems.Add(mbl_contrast);
            mbl_contrast.Click += new EventHandler(mbl_contrast_Click);

            //SHARPEN
            mbl_sharpen = new MenuItem("Sharpen");
            marble.MenuItems.Add(mbl_sharpen);
            mbl_sharpen.Click += new EventHandler(mbl_sharpen_Click);

            //SEPIA
            mbl_sepia = new MenuItem("Sepia");
            marble.MenuItems.Add(mbl_sepia);
            mbl_sepia.Click += new EventHandler(mbl_sepia_Click);

            //HUE
            mbl_hue = new MenuItem("Hue");
            marble.MenuItems.Add(mbl_hue);
            mbl_hue.Click += new EventHandler(mbl_hue_Click);

            //COLOR REMAPPING
            mbl_color_remapping = new MenuItem("Color Remapping");
            marble.MenuItems.Add(mbl_color_remapping);
            mbl_color_remapping.Click += new EventHandler(mbl_color_remapping_Click);

            //CONVOLUTION
            mbl_convolution = new MenuItem("Convolution");
            marble.MenuItems.Add(mbl_convolution);
            mbl_convolution.Click += new EventHandler(mbl_convolution_Click);

            //GAMMA CORRECTION
            mbl_gama_correction = new MenuItem("Gamma Correction");
            marble.MenuItems.Add(mbl_gama_correction);
            mbl_gama_correction.Click += new EventHandler(mbl_gama_correction_Click);

            //INVERT
            mbl_invert = new MenuItem("Invert");
            marble.MenuItems.Add(mbl_invert);
            mbl_invert.Click += new EventHandler(mbl_invert_Click);

            //JITTER
            mbl_jitter = new MenuItem("Jitter");
            marble.MenuItems.Add(mbl_jitter);
            mbl_jitter.Click += new EventHandler(mbl_jitter_Click);

            //MIRROR
            mbl_mirror = new MenuItem("Mirror");
            marble.MenuItems.Add(mbl_mirror);
            mbl_mirror.Click += new EventHandler(mbl_mirror_Click);

            //OIL PAINTANG
            mbl_oil_painting = new MenuItem("Oil Painting");
            marble.MenuItems.Add(mbl_oil_painting);
            mbl_oil_painting.Click += new EventHandler(mbl_oil_painting_Click);

            //ROTATE CHANNEL
            mbl_rotate_channel = new MenuItem("Rotate Channel");
            marble.MenuItems.Add(mbl_rotate_channel);
            mbl_rotate_channel.Click += new EventHandler(mbl_rotate_channel_Click);

            //GAUSSIAN BLUR
            mbl_gaussian_blur = new MenuItem("Gaussian Blur");
            marble.MenuItems.Add(mbl_gaussian_blur);
            mbl_gaussian_blur.Click += new EventHandler(mbl_gaussian_blur_Click);
            /***********************************************************************************/

            //EXTRACT CHANNEL
            mbl_extract_channel = new MenuItem("Extract Channel");
            marble.MenuItems.Add(mbl_extract_channel);
            mbl_extract_channel.Click += new EventHandler(mbl_extract_channel_Click);

            //HISTOGRAME
            mbl_historigrame = new MenuItem("Historigrame");
            marble.MenuItems.Add(mbl_historigrame);
            mbl_historigrame.Click += new EventHandler(mbl_historigrame_Click);

            //SATURATION
            mbl_saturation = new MenuItem("Saturation");
            marble.MenuItems.Add(mbl_saturation);
            mbl_saturation.Click += new EventHandler(mbl_saturation_Click);

            //POSTARIZATION
            mbl_postarization = new MenuItem("Postarization");
            marble.MenuItems.Add(mbl_postarization);
            mbl_postarization.Click += new EventHandler(mbl_postarization_Click);

            //SALT PEPPER
            mbl_salt_pepper_noise = new MenuItem("Salt Pepper Noise");
            marble.MenuItems.Add(mbl_salt_pepper_noise);
            mbl_salt_pepper_noise.Click += new EventHandler(mbl_salt_pepper_noise_Click);

            //PIXELATE
            mbl_pixelate = new MenuItem("Pixelate");
            marble.MenuItems.Add(mbl_pixelate);
            mbl_pixelate.Click += new EventHandler(mbl_pixelate_Click);
            /***********************************************************************************/
            #endregion

            #region textile_texture_Menu
            /***********************************************************************************/
            textile = new MenuItem("Textile Based Texture");
            // The textile block repeats the same 21 operations with ttl_ fields and handlers.
            texture.MenuItems.Add(textile);
            //GRAY SCALE
            ttl_gray_scale = new MenuItem("gray Scale");
            textile.MenuItems.Add(ttl_gray_scale);
            ttl_gray_scale.Click += new EventHandler(ttl_gray_scale_Click);

            //BRIGHTNESS
            ttl_brightness = new MenuItem("Brightness");
            textile.MenuItems.Add(ttl_brightness);
            ttl_brightness.Click += new EventHandler(ttl_brightness_Click);

            //CONTRAST
            ttl_contrast = new MenuItem("Contrast");
            textile.MenuItems.Add(ttl_contrast);
            ttl_contrast.Click += new EventHandler(ttl_contrast_Click);

            //SHARPEN
            ttl_sharpen = new MenuItem("Sharpen");
            textile.MenuItems.Add(ttl_sharpen);
            ttl_sharpen.Click += new EventHandler(ttl_sharpen_Click);

            //SEPIA
            ttl_sepia = new MenuItem("Sepia");
            textile.MenuItems.Add(ttl_sepia);
            ttl_sepia.Click += new EventHandler(ttl_sepia_Click);

            //HUE
            ttl_hue = new MenuItem("Hue");
            textile.MenuItems.Add(ttl_hue);
            ttl_hue.Click += new EventHandler(ttl_hue_Click);

            //COLOR REMAPPING
            ttl_color_remapping = new MenuItem("Color Remapping");
            textile.MenuItems.Add(ttl_color_remapping);
            ttl_color_remapping.Click += new EventHandler(ttl_color_remapping_Click);

            //CONVOLUTION
            ttl_convolution = new MenuItem("Convolution");
            textile.MenuItems.Add(ttl_convolution);
            ttl_convolution.Click += new EventHandler(ttl_convolution_Click);

            //GAMMA CORRECTION
            ttl_gama_correction = new MenuItem("Gamma Correction");
            textile.MenuItems.Add(ttl_gama_correction);
            ttl_gama_correction.Click += new EventHandler(ttl_gama_correction_Click);

            //INVERT
            ttl_invert = new MenuItem("Invert");
            textile.MenuItems.Add(ttl_invert);
            ttl_invert.Click += new EventHandler(ttl_invert_Click);

            //JITTER
            ttl_jitter = new MenuItem("Jitter");
            textile.MenuItems.Add(ttl_jitter);
            ttl_jitter.Click += new EventHandler(ttl_jitter_Click);

            //MIRROR
            ttl_mirror = new MenuItem("Mirror");
            textile.MenuItems.Add(ttl_mirror);
            ttl_mirror.Click += new EventHandler(ttl_mirror_Click);

            //OIL PAINTANG
            ttl_oil_painting = new MenuItem("Oil Painting");
            textile.MenuItems.Add(ttl_oil_painting);
            ttl_oil_painting.Click += new EventHandler(ttl_oil_painting_Click);

            //ROTATE CHANNEL
            ttl_rotate_channel = new MenuItem("Rotate Channel");
            textile.MenuItems.Add(ttl_rotate_channel);
            ttl_rotate_channel.Click += new EventHandler(ttl_rotate_channel_Click);

            //GAUSSIAN BLUR
            ttl_gaussian_blur = new MenuItem("Gaussian Blur");
            textile.MenuItems.Add(ttl_gaussian_blur);
            ttl_gaussian_blur.Click += new EventHandler(ttl_gaussian_blur_Click);
            /***********************************************************************************/

            //EXTRACT CHANNEL
            ttl_extract_channel = new MenuItem("Extract Channel");
            textile.MenuItems.Add(ttl_extract_channel);
            ttl_extract_channel.Click += new EventHandler(ttl_extract_channel_Click);

            //HISTOGRAME
            ttl_historigrame = new MenuItem("Historigrame");
            textile.MenuItems.Add(ttl_historigrame);
            ttl_historigrame.Click += new EventHandler(ttl_historigrame_Click);

            //SATURATION
            ttl_saturation = new MenuItem("Saturation");
            textile.MenuItems.Add(ttl_saturation);
            ttl_saturation.Click += new EventHandler(ttl_saturation_Click);

            //POSTARIZATION
            ttl_postarization = new MenuItem("Postarization");
            textile.MenuItems.Add(ttl_postarization);
            ttl_postarization.Click += new EventHandler(ttl_postarization_Click);

            //SALT PEPPER
            ttl_salt_pepper_noise = new MenuItem("Salt Pepper Noise");
            textile.MenuItems.Add(ttl_salt_pepper_noise);
            ttl_salt_pepper_noise.Click += new EventHandler(ttl_salt_pepper_noise_Click);

            //PIXELATE
            ttl_pixelate = new MenuItem("Pixelate");
            textile.MenuItems.Add(ttl_pixelate);
            ttl_pixelate.Click += new EventHandler(ttl_pixelate_Click);
            /***********************************************************************************/
            #endregion

            #region wood_texture_Menu
            /***********************************************************************************/
            wood = new MenuItem("Wood Based Texture");
            // The wood block is the fifth and last base under Texture and repeats the same 21
            // operations with wd_ fields and handlers.
            texture.MenuItems.Add(wood);
            //GRAY SCALE
            wd_gray_scale = new MenuItem("gray Scale");
            wood.MenuItems.Add(wd_gray_scale);
            wd_gray_scale.Click += new EventHandler(wd_gray_scale_Click);

            //BRIGHTNESS
            wd_brightness = new MenuItem("Brightness");
            wood.MenuItems.Add(wd_brightness);
            wd_brightness.Click += new EventHandler(wd_brightness_Click);

            //CONTRAST
            wd_contrast = new MenuItem("Contrast");
            wood.MenuItems.Add(wd_contrast);
            wd_contrast.Click += new EventHandler(wd_contrast_Click);

            //SHARPEN
            wd_sharpen = new MenuItem("Sharpen");
            wood.MenuItems.Add(wd_sharpen);
            wd_sharpen.Click += new EventHandler(wd_sharpen_Click);

            //SEPIA
            wd_sepia = new MenuItem("Sepia");
            wood.MenuItems.Add(wd_sepia);
            wd_sepia.Click += new EventHandler(wd_sepia_Click);

            //HUE
            wd_hue = new MenuItem("Hue");
            wood.MenuItems.Add(wd_hue);
            wd_hue.Click += new EventHandler(wd_hue_Click);

            //COLOR REMAPPING
            wd_color_remapping = new MenuItem("Color Remapping");
            wood.MenuItems.Add(wd_color_remapping);
            wd_color_remapping.Click += new EventHandler(wd_color_remapping_Click);

            //CONVOLUTION
            wd_convolution = new MenuItem("Convolution");
            wood.MenuItems.Add(wd_convolution);
            wd_convolution.Click += new EventHandler(wd_convolution_Click);

            //GAMMA CORRECTION
            wd_gama_correction = new MenuItem("Gamma Correction");
            wood.MenuItems.Add(wd_gama_correction);
            wd_gama_correction.Click += new EventHandler(wd_gama_correction_Click);

            //INVERT
            wd_invert = new MenuItem("Invert");
            wood.MenuItems.Add(wd_invert);
            wd_invert.Click += new EventHandler(wd_invert_Click);

            //JITTER
            wd_jitter = new MenuItem("Jitter");
            wood.MenuItems.Add(wd_jitter);
            wd_jitter.Click += new EventHandler(wd_jitter_Click);

            //MIRROR
            wd_mirror = new MenuItem("Mirror");
            wood.MenuItems.Add(wd_mirror);
            wd_mirror.Click += new EventHandler(wd_mirror_Click);

            //OIL PAINTANG
            wd_oil_painting = new MenuItem("Oil Painting");
            wood.MenuItems.Add(wd_oil_painting);
            wd_oil_painting.Click += new EventHandler(wd_oil_painting_Click);

            //ROTATE CHANNEL
            wd_rotate_channel = new MenuItem("Rotate Channel");
            wood.MenuItems.Add(wd_rotate_channel);
            wd_rotate_channel.Click += new EventHandler(wd_rotate_channel_Click);

            //GAUSSIAN BLUR
            wd_gaussian_blur = new MenuItem("Gaussian Blur");
            wood.MenuItems.Add(wd_gaussian_blur);
            wd_gaussian_blur.Click += new EventHandler(wd_gaussian_blur_Click);
            /***********************************************************************************/

            //EXTRACT CHANNEL
            wd_extract_channel = new MenuItem("Extract Channel");
            wood.MenuItems.Add(wd_extract_channel);
            wd_extract_channel.Click += new EventHandler(wd_extract_channel_Click);

            //HISTOGRAME
            wd_historigrame = new MenuItem("Historigrame");
            wood.MenuItems.Add(wd_historigrame);
            wd_historigrame.Click += new EventHandler(wd_historigrame_Click);

            //SATURATION
            wd_saturation = new MenuItem("Saturation");
            wood.MenuItems.Add(wd_saturation);
            wd_saturation.Click += new EventHandler(wd_saturation_Click);

            //POSTARIZATION
            wd_postarization = new MenuItem("Postarization");
            wood.MenuItems.Add(wd_postarization);
            wd_postarization.Click += new EventHandler(wd_postarization_Click);

            //SALT PEPPER
            wd_salt_pepper_noise = new MenuItem("Salt Pepper Noise");
            wood.MenuItems.Add(wd_salt_pepper_noise);
            wd_salt_pepper_noise.Click += new EventHandler(wd_salt_pepper_noise_Click);

            //PIXELATE
            wd_pixelate = new MenuItem("Pixelate");
            wood.MenuItems.Add(wd_pixelate);
            wd_pixelate.Click += new EventHandler(wd_pixelate_Click);
            /***********************************************************************************/
            #endregion

            //TEXTURER
            /***********************************************************************************/
            texturer = new MenuItem("texturer");
            effect.MenuItems.Add(texturer);

            //FILTERING
            filtering = new MenuItem("Filtering");
            // Filtering is a parent item that groups three filters. Channel, color and bottom hat
            // filtering each have their own handler.
            effect.MenuItems.Add(filtering);

            //CHANNEL FILTERING
            channel_filtering = new MenuItem("Channel Filtering");
            filtering.MenuItems.Add(this.channel_filtering);
            channel_filtering.Click += new EventHandler(this.channel_filtering_Click);

            //COLOR FILTERING
            color_filtering = new MenuItem("Color Filtering");
            filtering.MenuItems.Add(this.color_filtering);
            color_filtering.Click += new EventHandler(this.color_filtering_Click);

            //BOTTOM HAT FILTERING
            bottom_hat_filtering = new MenuItem("Bottom Hat Filtering");
            filtering.MenuItems.Add(this.bottom_hat_filtering);
            bottom_hat_filtering.Click += new EventHandler(this.bottom_hat_filtering_Click);

            //BLUR
            blur = new MenuItem("Blur");
            effect.MenuItems.Add(this.blur);
            // Blur and Gaussian Blur are separate items directly on Effect, wired to blur_Click
            // and gausian_blur_Click.
            blur.Click += new EventHandler(this.blur_Click);

            //GAUSIAN BLUR
            gausian_blur = new MenuItem("Gaussian Blur");
            effect.MenuItems.Add(this.gausian_blur);
            gausian_blur.Click += new EventHandler(this.gausian_blur_Click);

            //EXTRACT CHANNEL
            extract_channel = new MenuItem("Extract Channel");
            // Extract Channel is a parent item with four children, created in the order A, B, R,
            // G. Each child has its own handler named after its letter.
            effect.MenuItems.Add(this.extract_channel);

            extract_channel_A = new MenuItem("Extract Alpha Channel");
            extract_channel.MenuItems.Add(extract_channel_A);
            extract_channel_A.Click += new EventHandler(this.extract_channel_A_Click);

            extract_channel_B = new MenuItem("Extract Beta Channel");
            extract_channel.MenuItems.Add(extract_channel_B);
            extract_channel_B.Click += new EventHandler(this.extract_channel_B_Click);

            extract_channel_R = new MenuItem("Extract Red Channel");
            extract_channel.MenuItems.Add(extract_channel_R);
            extract_channel_R.Click += new EventHandler(this.extract_channel_R_Click);

            extract_channel_G = new MenuItem("Extract Green Channel");
            extract_channel.MenuItems.Add(extract_channel_G);
            extract_channel_G.Click += new EventHandler(extract_channel_G_Click);

            //HISTOGRAME EQUALIZATION
            historigrame_equilization = new MenuItem("historigrame Equalization");
            effect.MenuItems.Add(historigrame_equilization);
            // The field historigrame_equilization and its handler share one spelling. Its caption
            // starts with a lowercase h, unlike the other Effect items.
            historigrame_equilization.Click += new EventHandler(historigrame_equilization_Click);

            //SATURATION CORRECTION
            saturation_correction = new MenuItem("Saturation Correction");
            effect.MenuItems.Add(saturation_correction);
            saturation_correction.Click += new EventHandler(saturation_correction_Click);

            //SIMPLE POSTARIZATION
            simple_postarization = new MenuItem("Simple Postrization");
            // Simple Postrization is a parent item with Max, Average and Min children in that
            // order, each wired to its own handler.
            effect.MenuItems.Add(simple_postarization);

            simple_poster_max = new MenuItem("Max Postarization");
            simple_postarization.MenuItems.Add(simple_poster_max);
            simple_poster_max.Click += new EventHandler(this.simple_poster_max_Click);

            simple_poster_av = new MenuItem("Average Postarization");
            simple_postarization.MenuItems.Add(simple_poster_av);
            simple_poster_av.Click += new EventHandler(this.simple_poster_av_Click);

            simple_poster_min = new MenuItem("Min Postarization");
            simple_postarization.MenuItems.Add(simple_poster_min);
            simple_poster_min.Click += new EventHandler(this.simple_poster_min_Click);

            smoothing = new MenuItem("Smoothing");
            effect.MenuItems.Add(smoothing);

            conservative_smoothing = new MenuItem("Conservative Smoothing");
            smoothing.MenuItems.Add(conservative_smoothing);
            conservative_smoothing.Click += new EventHandler(conservative_smoothing_Click);

            addaptive_smoothing = new MenuItem("Addaptive Smoothing");
            smoothing.MenuItems.Add(addaptive_smoothing);
            // The field addaptive_smoothing is wired to adaptive_smoothing_Click, with a single d,
            // while conservative_smoothing and its handler share one name.
            addaptive_smoothing.Click += new EventHandler(adaptive_smoothing_Click);

            noise = new MenuItem("Noise");
            // Noise is a parent item with two children: Additive Noise and Salt And Pepper Noise.
            effect.MenuItems.Add(noise);

            additive_noise = new MenuItem("Additive Noise");
            noise.MenuItems.Add(additive_noise);
            additive_noise.Click += new EventHandler(this.additive_noise_Click);

            salt_pepper_noise = new MenuItem("Salt And Pepper Noise");
            noise.MenuItems.Add(salt_pepper_noise);
            salt_pepper_noise.Click += new EventHandler(this.salt_pepper_noise_Click);

            dithering = new MenuItem("Dithering");
            // Dithering groups seven variants, each with its own handler. Bayer Dithering is the
            // only one with a shortcut, Ctrl+Q.
            effect.MenuItems.Add(dithering);

            bayer_dithering = new MenuItem("Bayer Dithering");
            dithering.MenuItems.Add(this.bayer_dithering);
            bayer_dithering.Click += new EventHandler(this.bayer_dithering_Click);
            bayer_dithering.Shortcut = Shortcut.CtrlQ;
            bayer_dithering.ShowShortcut = true;

            burkes_dithering = new MenuItem("Burkes Dithering");
            dithering.MenuItems.Add(burkes_dithering);
            burkes_dithering.Click += new EventHandler(this.burkes_dithering_Click);

            floyed_steinberg_dithering = new MenuItem("Floyed Steinberg Dithering");
            dithering.MenuItems.Add(floyed_steinberg_dithering);
            floyed_steinberg_dithering.Click += new EventHandler(this.floyed_steinberg_dithering_Click);

            jarvis_judic_ninks_dithering = new MenuItem("Jarvis Judic Ninks Dithering");
            dithering.MenuItems.Add(jarvis_judic_ninks_dithering);
            jarvis_judic_ninks_dithering.Click += new EventHandler(this.jarvis_judic_ninks_dithering_Click);

            ordered_dithering = new MenuItem("Ordered Dithering");
            dithering.MenuItems.Add(this.ordered_dithering);
            ordered_dithering.Click += new EventHandler(this.ordered_dithering_Click);

            seirra_dithering = new MenuItem("Seirra Dithering");
            dithering.MenuItems.Add(this.seirra_dithering);
            seirra_dithering.Click += new EventHandler(this.seirra_dithering_Click);

            stucki_dithering = new MenuItem("Stucki Dithering");
            dithering.MenuItems.Add(this.stucki_dithering);
            stucki_dithering.Click += new EventHandler(this.stucki_dithering_Click);


            /******************************************************************************************/



            /******************************************************************************************/
            /*********************************************************************/
            //TRANSFORM MENU
            transform = new MenuItem("Transform");
            // Transform holds only Color Changer, which in turn holds sixteen numbered items.
            // These are created, added and wired in three separate runs, so a new numbered item
            // needs a line in each run. The submenu shows them in Add order, 1 to 16.
            menu.MenuItems.Add(transform);
            clr_changer = new MenuItem("Color Changer");
            transform.MenuItems.Add(clr_changer);

            clr1 = new MenuItem("Color Changer 1");
            clr2 = new MenuItem("Color Changer 2");
            clr3 = new MenuItem("Color Changer 3");
            clr4 = new MenuItem("Color Changer 4");
            clr5 = new MenuItem("Color Changer 5");
            clr6 = new MenuItem("Color Changer 6");
            clr7 = new MenuItem("Color Changer 7");
            clr8 = new MenuItem("Color Changer 8");
            clr9 = new MenuItem("Color Changer 9");
            clr10 = new MenuItem("Color Changer 10");
            clr11 = new MenuItem("Color Changer 11");
            clr12 = new MenuItem("Color Changer 12");
            clr13 = new MenuItem("Color Changer 13");
            clr14 = new MenuItem("Color Changer 14");
            clr15 = new MenuItem("Color Changer 15");
            clr16 = new MenuItem("Color Changer 16");

            clr_changer.MenuItems.Add(clr1);
            clr_changer.MenuItems.Add(clr2);
            clr_changer.MenuItems.Add(clr3);
            clr_changer.MenuItems.Add(clr4);
            clr_changer.MenuItems.Add(clr5);
            clr_changer.MenuItems.Add(clr6);
            clr_changer.MenuItems.Add(clr7);
            clr_changer.MenuItems.Add(clr8);
            clr_changer.MenuItems.Add(clr9);
            clr_changer.MenuItems.Add(clr10);
            clr_changer.MenuItems.Add(clr11);
            clr_changer.MenuItems.Add(clr12);
            clr_changer.MenuItems.Add(clr13);
            clr_changer.MenuItems.Add(clr14);
            clr_changer.MenuItems.Add(clr15);
            clr_changer.MenuItems.Add(clr16);

            // Each wired color changer gets a handler whose number matches its own, from
            // clr1_Click upward.
            clr1.Click += new EventHandler(clr1_Click);
            clr2.Click += new EventHandler(clr2_Click);
            clr3.Click += new EventHandler(clr3_Click);
            clr4.Click += new EventHandler(clr4_Click);
            clr5.Click += new EventHandler(clr5_Click);
            clr6.Click += new EventHandler(clr6_Click);
            clr7.Click += new EventHandler(clr7_Click);
            clr8.Click += new EventHandler(clr8_Click);
            clr9.Click += new EventHandler(clr9_Click);
            clr10.Click += new EventHandler(clr10_Click);
            clr11.Click += new EventHandler(clr11_Click);
            clr12.Click += new EventHandler(clr12_Click);
            /***************************************************************/

            //TOOLS MENU
            /*******************************************************************/
            tools = new MenuItem("Tools");
            // The Tools menu overlaps the toolbar: Cursor, Pencil, Brush and Eraser appear in both
            // places. The menu also has Color Box, while the toolbar has the color filler and the
            // two selection tools. The menu items use their own handlers and do not go through
            // toolbar_ButtonClick.
            menu.MenuItems.Add(tools);

            //CURSOR
            cursor1 = new MenuItem("Cursor");
            tools.MenuItems.Add(cursor1);
            cursor1.Click += new EventHandler(cursor1_Click);

            //PEN
            pen1 = new MenuItem("Pencil");
            tools.MenuItems.Add(pen1);
            pen1.Click += new EventHandler(pen1_Click);

            // currentFile starts as normal. No Click or Tick handler wired in this constructor can
            // run before the constructor returns, so placing this assignment among the menu code
            // changes nothing.
            currentFile = "normal";

            //BRUSH
            brsh1 = new MenuItem("Brush");
            tools.MenuItems.Add(brsh1);
            brsh1.Click += new EventHandler(brsh1_Click);

            //COLOR BOX
            paletteMenuItem = new MenuItem("Color Box");
            tools.MenuItems.Add(paletteMenuItem);
            // The Color Box item's field is paletteMenuItem and its handler is color_box_Click;
            // neither name matches the caption.
            paletteMenuItem.Click += new EventHandler(color_box_Click);


            //ERASOR
            eraser1 = new MenuItem("Eraser");
            tools.MenuItems.Add(eraser1);
            // Eraser is the last Tools item, wired to eraser1_Click. The numeric suffixes on
            // cursor1, pen1 and eraser1 keep these menu fields apart from the toolbar button
            // fields.
            eraser1.Click += new EventHandler(eraser1_Click);
            /*******************************************************************/

            //HELP MENU
            /*******************************************************************/
            this.Click += new EventHandler(this_Click);

            help = new MenuItem("Help");

            /*******************************************************************/
            
            #endregion
        }
    }
