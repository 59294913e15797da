/*
 * Declares the instance state of the simple_edit form, one part of a partial class whose other
 * parts share every field here. The fields cover the main menu and its items, the toolbar and its
 * button images, the picture context menu, the file and color dialogs, and the drawing-tool
 * objects. Each image effect also gets a small set of window controls with a Bitmap, and some of
 * those sets add a TrackBar, a double or an AForge range. No field has an access modifier or an
 * initializer, so each is private to simple_edit and holds its type's default until assigned: null
 * for references, 0.0 for double, an empty value for structs. Any member that reads a field must
 * therefore run after the member that assigns it, or it meets null.
 */
using System.Windows.Forms;
using System.Drawing;


using System.Drawing.Imaging;
using AForge;
using AForge.Imaging.Filters;

using AForge.Imaging.ColorReduction;

partial class simple_edit : Form
{
    /// <summary>
    /// Each of these dialog fields holds null until it is assigned, so code that can reach one
    /// before it is created needs a null check or must create it first.
    /// </summary>
    SelectionOptionsForm previewDialog;
    PreviewForm previewForm;

    SearchWindow search_window;
    TextInputForm name_form;

    //  preview class for sepia
    preview frm_pr_sepia;
    /// <summary>
    /// This is one of six preview groups. Each holds a preview object with a PictureBox, two
    /// Labels, a CheckBox and an OK and a Cancel Button. The two sepia groups have no TrackBar,
    /// while the grayscale and contrast groups each add a TrackBar and a double.
    /// </summary>
    PictureBox pc_pr_sepia;
    Label lb_pr_cb_sepia;
    Label lb_pr_sepia;
    CheckBox cb_pr_sepia;
    Button btn_pr_sepia_ok;
    Button btn_pr_sepia_cancel;

    //  preview class for threshold sepia
    preview frm_pr_sepia_t;
    /// <summary>
    /// This group has the same control layout as the sepia group but sits in its own fields with an
    /// _t suffix, so code that sets up or reads one group has to be repeated for the other.
    /// </summary>
    PictureBox pc_pr_sepia_t;
    Label lb_pr_cb_sepia_t;
    Label lb_pr_sepia_t;
    CheckBox cb_pr_sepia_t;
    Button btn_pr_sepia_ok_t;
    Button btn_pr_sepia_cancel_t;

    //  preview class for grayscale 
    preview frm_pr_gray_scale;
    PictureBox pc_pr_gray_scale;
    Label lb_pr_cb_gray_scale;
    Label lb_pr_gray_scale;
    CheckBox cb_pr_gray_scale;
    Button btn_pr_gray_scale_ok;
    Button btn_pr_gray_scale_cancel;
    /// <summary>
    /// A new TrackBar has Minimum 0, Maximum 10 and Value 0. Setting Value outside Minimum..Maximum
    /// throws ArgumentOutOfRangeException, so a wider range must be set before Value is.
    /// </summary>
    TrackBar tk_pr_gray_scale;
    /// <summary>
    /// TrackBar.Value is an int while this field is a double. A position of 7 converts implicitly
    /// to 7.0, but any scaling must be done in floating point, since 7 / 10 in int arithmetic gives
    /// 0 while 7 / 10.0 gives 0.7.
    /// </summary>
    double x_gray;
  

    //  preview class for threshold grayscale
    preview frm_pr_gray_scale_t;
    PictureBox pc_pr_gray_scale_t;
    Label lb_pr_cb_gray_scale_t;
    Label lb_pr_gray_scale_t;
    CheckBox cb_pr_gray_scale_t;
    Button btn_pr_gray_scale_ok_t;
    Button btn_pr_gray_scale_cancel_t;
    TrackBar tk_pr_gray_scale_t;
    /// <summary>
    /// This field is separate from x_gray, so each grayscale group keeps its own setting, and both
    /// start at 0.0.
    /// </summary>
    double x_gray_t;

    //  preview class for contrast strething 
    preview frm_pr_contrast;
    PictureBox pc_pr_contrast;
    Label lb_pr_cb_contrast;
    Label lb_pr_contrast;
    CheckBox cb_pr_contrast;
    Button btn_pr_contrast_ok;
    Button btn_pr_contrast_cancel;
    TrackBar tk_pr_contrast;
    /// <summary>
    /// This uses the same int-to-double pairing as x_gray: a TrackBar position of 3 stored here
    /// becomes 3.0, and the field stays 0.0 until first assigned.
    /// </summary>
    double x_contrast;
  

    //  preview class for contrast strething threshold
    preview frm_pr_contrast_t;
    PictureBox pc_pr_contrast_t;
    Label lb_pr_cb_contrast_t;
    Label lb_pr_contrast_t;
    CheckBox cb_pr_contrast_t;
    Button btn_pr_contrast_ok_t;
    Button btn_pr_contrast_cancel_t;
    TrackBar tk_pr_contrast_t;
    double x_contrast_t;


    /// <summary>
    /// MainMenu is the classic Menu-based bar, so everything placed in it must be a MenuItem rather
    /// than a ToolStripMenuItem. It only appears once it is assigned to the form's Menu property.
    /// </summary>
    MainMenu menu;
    PictureBox mainPictureBox;
    TabControl tab_control;
    /// <summary>
    /// ColorDialog.Color keeps its last chosen value between ShowDialog calls on the same instance,
    /// so reopening this dialog starts from the previous pick.
    /// </summary>
    ColorDialog colorDialog;
    /// <summary>
    /// With System.Windows.Forms imported and no other Timer namespace, this is
    /// System.Windows.Forms.Timer. Its Tick runs on the UI thread, so handlers may touch controls
    /// directly, but a slow handler freezes the window until it returns.
    /// </summary>
    Timer timer;
   
    ImageTab main_tab;

    //objects for various tools
    AutoSizePictureBox normal;
    /// <summary>
    /// Each drawing-tool field holds its own object and is null until created. Because they are
    /// separate fields, one of them being set says nothing about the others.
    /// </summary>
    pencil penTool;
    brush brushTool;
    rect_select rct_selection;
    free_select free_selection;


    //Image object
    Image img1;   //original image object
    /// <summary>
    /// currentFile and image_path are two independent strings, both null until assigned. A save or
    /// reload that can run before either is set should test it with string.IsNullOrEmpty before
    /// using it as a path.
    /// </summary>
    string currentFile;  //store image path received from open images class
    string image_path;   //store image path received from save images class


    //objects for save images class
    Label statusLabel;
    /// <summary>
    /// frm_saving is a plain Form, not a subclass, so any of the controls below that it shows must
    /// be added to its Controls collection by simple_edit code. The window's layout and handlers
    /// also live in this class.
    /// </summary>
    Form frm_saving;
    Label l_name;
    Label l_path;
    TextBox t_name;
    TextBox t_path;
    /// <summary>
    /// SaveFileDialog.ShowDialog returns DialogResult.OK only when the user confirms. FileName is
    /// meaningful only after that result, and the same instance keeps its last FileName between
    /// calls.
    /// </summary>
    SaveFileDialog saveDialog;
    Button saveButton;
    Button openButton;


    // ''''''''''''toolbar''''''''''''
    ToolBar toolbar;
    /// <summary>
    /// ToolBarButton.ImageIndex refers to a position in the ToolBar's ImageList. The order in which
    /// the Image fields below are added to image_list therefore decides which picture each button
    /// shows; for example, adding new_image first makes it index 0.
    /// </summary>
    ImageList image_list;
    ToolBarButton toolbar_new_button;
    Image new_image;
    ToolBarButton toolbar_save_button;
    Image save_image;
    /// <summary>
    /// The seperator fields are ordinary ToolBarButton objects, and they draw as dividers only when
    /// their Style is ToolBarButtonStyle.Separator.
    /// </summary>
    ToolBarButton seperator1;
    ToolBarButton toolbar_refresh_button;
    Image refresh_image;
    ToolBarButton seperator2;
    ToolBarButton toolbar_cursor_button;
    Image cursor_image;
    ToolBarButton toolbar_pen_button;
    Image pen_image;
    ToolBarButton toolbar_brush_button;
    Image brush_image;
    ToolBarButton toolbar_fill_color_button;
    Image fill_color_image;
    ToolBarButton toolbar_eraser_button;
    Image eraser_image;
    ToolBarButton seperator3;
    ToolBarButton toolbar_rct_button;
    Image rct_image;
    ToolBarButton toolbar_free_button;
    Image free_image;//-----------------toolbar-----------------//



    //''''''''''''''''''''''for gray_scale & sepia''''''''''''''''
    // second window and its objects for gray_scale and  sepia
    Bitmap b_resize2;
    /// <summary>
    /// Each effect window below follows one layout: a Form, a PictureBox, a TrackBar, a Bitmap and
    /// a done Button. A Form shown with Show and then closed is disposed, so showing it again from
    /// the same field throws ObjectDisposedException unless a new Form is assigned first. Closing a
    /// form shown with ShowDialog does not dispose it.
    /// </summary>
    Form frm_gray_scale;
    PictureBox pic2_gray_scale;
    TrackBar tb_gray_scale;
    /// <summary>
    /// Each Bitmap holds a GDI+ handle. Overwriting one of these fields without calling Dispose on
    /// the old Bitmap keeps its memory until the finalizer runs, and that cost grows with every
    /// replacement.
    /// </summary>
    Bitmap b_resize_gray_scale;
    Button btn_scnd_frm_done_gray_scale;
    //'''''''''''''''''''''''''''for gray_scale'''''''''''''''''''''''

    //'''''''''''''''''''''for Brightness'''''''''''''''//
    Form frm_bright;
    PictureBox pic2_bright;
    TrackBar tb_bright;
    Bitmap b_resize2_bright;
    Button btn_scnd_frm_done_bright;
    //'''''''''''''''''''''''for brightness''''''''''''''''//



     //'''''''''''''''''''''for Contrast'''''''''''''''//
    Form frm_contrast;
    PictureBox pic2_contrast;
    TrackBar tb_contrast;
    Bitmap b_resize2_contrast;
    Button btn_scnd_frm_done_contrast;
    //'''''''''''''''''''''''for Contrast''''''''''''''''//


    //'''''''''''''''''''''for Sharpen'''''''''''''''//
    Form frm_sharpen;
    PictureBox pic2_sharpen;
    TrackBar tb_sharpen;
    Bitmap b_resize2_sharpen;
    Button btn_scnd_frm_done_sharpen;
    //'''''''''''''''''''''''for Sharpen''''''''''''''''//


    //'''''''''''''''''''''for Hue'''''''''''''''//
    Form frm_hue;
    PictureBox pic2_hue;
    TrackBar tb_hue;
    Bitmap b_resize2_hue;
    Button btn_scnd_frm_done_hue;
    //'''''''''''''''''''''''for Hue''''''''''''''''//


     //'''''''''''''''''''''for Color remapping'''''''''''''''//
    Form frm_color_remapping;
    PictureBox pic2_color_remapping;
    TrackBar tb_color_remapping;
    Bitmap b_resize2_color_remapping;
    Button btn_scnd_frm_done_color_remapping;
    //'''''''''''''''''''''''for Color remapping''''''''''''''''//

    //'''''''''''''''''''''for Convolution'''''''''''''''//
    Form frm_convolution;
    PictureBox pic2_convolution;
    TrackBar tb_convolution;
    Bitmap b_resize2_convolution;
    Button btn_scnd_frm_done_convolution;
    //'''''''''''''''''''''''for Convolution''''''''''''''''//

     //'''''''''''''''''''''for Gama correction'''''''''''''''//
    Form frm_gama_correction;
    PictureBox pic2_gama_correction;
    TrackBar tb_gama_correction;
    Bitmap b_resize2_gama_correction;
    Button btn_scnd_frm_done_gama_correction;
    //'''''''''''''''''''''''for Gama correction''''''''''''''''//

    //'''''''''''''''''''''for Image warping'''''''''''''''//
    Form frm_image_warp;
    PictureBox pic2_image_warp;
    TrackBar tb_image_warp;
    Bitmap b_resize2_image_warp;
    Button btn_scnd_frm_done_image_warp;
    //'''''''''''''''''''''''for Image warping''''''''''''''''//

     //'''''''''''''''''''''for Jitter'''''''''''''''//
    Form frm_jitter;
    PictureBox pic2_jitter;
    TrackBar tb_jitter;
    Bitmap b_resize2_jitter;
    Button btn_scnd_frm_done_jitter;
    //'''''''''''''''''''''''for Jitter''''''''''''''''//

    //'''''''''''''''''''''for Mean'''''''''''''''//
    Form frm_mean;
    PictureBox pic2_mean;
    TrackBar tb_mean;
    Bitmap b_resize2_mean;
    Button btn_scnd_frm_done_mean;
    //'''''''''''''''''''''''for mean''''''''''''''''//


     //'''''''''''''''''''''for Median'''''''''''''''//
    Form frm_median;
    PictureBox pic2_median;
    TrackBar tb_median;
    Bitmap b_resize2_median;
    Button btn_scnd_frm_done_median;
    //'''''''''''''''''''''''for Median''''''''''''''''//

     //'''''''''''''''''''''for Oil painting'''''''''''''''//
    Form frm_oil_painting;
    PictureBox pic2_oil_painting;
    TrackBar tb_oil_painting;
    Bitmap b_resize2_oil_painting;
    Button btn_scnd_frm_done_oil_painting;
    //'''''''''''''''''''''''for Oil painting''''''''''''''''//

    //'''''''''''''''''''''for Pixelate'''''''''''''''//
    Form frm_pixelate;
    PictureBox pic2_pixelate;
    TrackBar tb_pixelate;
    Bitmap b_resize2_pixelate;
    Button btn_scnd_frm_done_pixelate;
    //'''''''''''''''''''''''for pixelate''''''''''''''''//


    //'''''''''''''''''''''for SImple skeletinazation'''''''''''''''//
    Form frm_simple_skltn;
    PictureBox pic2_simple_skltn;
    TrackBar tb_simple_skltn;
    Bitmap b_resize2_simple_skltn;
    Button btn_scnd_frm_done_simple_skltn;
    //'''''''''''''''''''''''for Simple skeletinazation''''''''''''''''//

    //'''''''''''''''''''''for Channel Filetering'''''''''''''''//
    Form frm_channel_filtering;
    PictureBox pic2_channel_filtering;
    /// <summary>
    /// This window has three TrackBars, numbered 1 to 3, instead of the single one most effect
    /// windows use. Each keeps its own Minimum, Maximum and Value.
    /// </summary>
    TrackBar tb1_channel_filtering;
    TrackBar tb2_channel_filtering;
    TrackBar tb3_channel_filtering;
    Bitmap b_resize2_channel_filtering;
    Button btn_scnd_frm_done_channel_filtering;
    /// <summary>
    /// AForge.IntRange holds an integer Min and Max, and this group has three of them alongside its
    /// three TrackBars. For a channel value of 0..255, a range with Min 100 and Max 200 spans 101
    /// values when both ends count.
    /// </summary>
    AForge.IntRange channelRangeFirst;
    AForge.IntRange channelRangeSecond;
    AForge.IntRange channelRangeThird;
   
    //'''''''''''''''''''''''for channel filetering''''''''''''''''//


    //'''''''''''''''''''''for Color Filtering'''''''''''''''//
    Form frm_color_filtering;
    PictureBox pic2_color_filtering;
    TrackBar tb1_color_filtering;
    TrackBar tb2_color_filtering;
    TrackBar tb3_color_filtering;
    Bitmap b_resize2_color_filtering;
    /// <summary>
    /// Color filtering repeats the three-TrackBar layout of channel filtering but has no IntRange
    /// fields of its own.
    /// </summary>
    Button btn_scnd_frm_done_color_filtering;
    //'''''''''''''''''''''''for color filtering''''''''''''''''//

     //'''''''''''''''''''''for Gausian blur'''''''''''''''//
    Form frm_gausian_blur;
    PictureBox pic2_gausian_blur;
    TrackBar tb_gausian_blur;
    Bitmap b_resize2_gausian_blur;
    Button btn_scnd_frm_done_gausian_blur;
    //'''''''''''''''''''''''for Gausian blur''''''''''''''''//
    

    //'''''''''''''''''''''for Extract Channel'''''''''''''''//
    Form frm_extract_channel;
    PictureBox pic2_extract_channel;
    TrackBar tb1_extract_channel;
    TrackBar tb2_extract_channel;
    TrackBar tb3_extract_channel;
    Bitmap b_resize2_extract_channel;
    /// <summary>
    /// Extract channel also has three TrackBars. It and the two filtering windows above are the
    /// only windows here with more than one slider.
    /// </summary>
    Button btn_scnd_frm_done_extract_channel;
    //'''''''''''''''''''''''for Extract Channel''''''''''''''''//

   //'''''''''''''''''''''for Saturation'''''''''''''''//
    Form frm_saturation_correction;
    PictureBox pic2_saturation_correction;
    TrackBar tb_saturation_correction;
    Bitmap b_resize2_saturation_correction;
    Button btn_scnd_frm_done_saturation_correction;
    //'''''''''''''''''''''''for Saturation''''''''''''''''//

    //'''''''''''''''''''''for Adaptive Smoothing'''''''''''''''//
    Form frm_adaptive_smoothing;
    PictureBox pic2_adaptive_smoothing;
    TrackBar tb_adaptive_smoothing;
    Bitmap b_resize2_adaptive_smoothing;
    Button btn_scnd_frm_done_adaptive_smoothing;
    //'''''''''''''''''''''''for adaptive Smoothing''''''''''''''''//

     //'''''''''''''''''''''for additive noise'''''''''''''''//
    Form frm_additive_noise;
    PictureBox pic2_additive_noise;
    TrackBar tb_additive_noise;
    Bitmap b_resize2_additive_noise;
    Button btn_scnd_frm_done_additive_noise;
    /// <summary>
    /// DoubleRange holds a double Min and Max. This group pairs two such ranges with a single
    /// TrackBar, whereas the channel filtering group has three of each.
    /// </summary>
    AForge.DoubleRange noiseIntensityRange;
    AForge.DoubleRange noiseDensityRange;
    //'''''''''''''''''''''''for additive noise''''''''''''''''//

    //'''''''''''''''''''''for salt pepper noise'''''''''''''''//
    Form frm_salt_pepper_noise;
    PictureBox pic2_salt_pepper_noise;
    TrackBar tb_salt_pepper_noise;
    Bitmap b_resize2_salt_pepper_noise;
    Button btn_scnd_frm_done_salt_pepper_noise;
    //'''''''''''''''''''''''for salt pepper noise''''''''''''''''//

    //'''''''''''''''''''''for bayer dithering'''''''''''''''//
    Form frm_bayer_dithering;
    /// <summary>
    /// Seven dithering windows follow, bayer through stucki, and each has the same five fields as
    /// the single-slider effects above.
    /// </summary>
    PictureBox pic2_bayer_dithering;
    TrackBar tb_bayer_dithering;
    Bitmap b_resize2_bayer_dithering;
    Button btn_scnd_frm_done_bayer_dithering;
    //'''''''''''''''''''''''for bayer dithering''''''''''''''''//

    //'''''''''''''''''''''for burkes_dithering'''''''''''''''//
    Form frm_burkes_dithering;
    PictureBox pic2_burkes_dithering;
    TrackBar tb_burkes_dithering;
    Bitmap b_resize2_burkes_dithering;
    Button btn_scnd_frm_done_burkes_dithering;
    //'''''''''''''''''''''''for burkes dithering''''''''''''''''//

     //'''''''''''''''''''''for floyed steinberg dithering'''''''''''''//
    Form frm_floyed_steinberg_dithering;
    PictureBox pic2_floyed_steinberg_dithering;
    TrackBar tb_floyed_steinberg_dithering;
    Bitmap b_resize2_floyed_steinberg_dithering;
    Button btn_scnd_frm_done_floyed_steinberg_dithering;
    //'''''''''''''''''''''''for floyed steinberg dithering''''''''''''''''//

    //'''''''''''''''''''''for Javis judic ninks dithering'''''''''''''''//
    Form frm_jarvis_judic_ninks_dithering;
    PictureBox pic2_jarvis_judic_ninks_dithering;
    TrackBar tb_jarvis_judic_ninks_dithering;
    Bitmap b_resize2_jarvis_judic_ninks_dithering;
    Button btn_scnd_frm_done_jarvis_judic_ninks_dithering;
    //'''''''''''''''''''''''for Javis judic ninks dithering''''''''''''''''//

    //'''''''''''''''''''''for ordered dithering'''''''''''''''//
    Form frm_ordered_dithering;
    PictureBox pic2_ordered_dithering;
    TrackBar tb_ordered_dithering;
    Bitmap b_resize2_ordered_dithering;
    Button btn_scnd_frm_done_ordered_dithering;
    //'''''''''''''''''''''''for ordered dithering''''''''''''''''//
    
    //'''''''''''''''''''''for seirra dithering'''''''''''''''//
    Form frm_seirra_dithering;
    PictureBox pic2_seirra_dithering;
    TrackBar tb_seirra_dithering;
    Bitmap b_resize2_seirra_dithering;
    Button btn_scnd_frm_done_seirra_dithering;
    //'''''''''''''''''''''''for seirra dithering''''''''''''''''//

    //'''''''''''''''''''''for stucki dithering'''''''''''''''//
    Form frm_stucki_dithering;
    PictureBox pic2_stucki_dithering;
    TrackBar tb_stucki_dithering;
    Bitmap b_resize2_stucki_dithering;
    Button btn_scnd_frm_done_stucki_dithering;
    //'''''''''''''''''''''''for stucki dithering''''''''''''''''//

    //''''''''''''''''''''''''''''''''for context menus''''''''''''''''''//

    MenuItem cld_gray_scale;
    /// <summary>
    /// The cld_ set, starting with cld_gray_scale above, is the first of five MenuItem sets (cld_,
    /// lbr_, mbl_, ttl_, wd_). Each set has 21 fields using the same suffixes in the same order,
    /// gray_scale through salt_pepper_noise. A new entry in one set needs a matching field in the
    /// other four to keep the lists parallel.
    /// </summary>
    MenuItem cld_brightness;
    MenuItem cld_contrast;
    MenuItem cld_sharpen;
    MenuItem cld_sepia;
    MenuItem cld_hue;
    MenuItem cld_color_remapping;
    MenuItem cld_convolution;
    MenuItem cld_gama_correction;
    MenuItem cld_invert;
    MenuItem cld_jitter;
    MenuItem cld_mirror;
    MenuItem cld_oil_painting;
    MenuItem cld_pixelate;
    MenuItem cld_rotate_channel;
    MenuItem cld_gaussian_blur;
    MenuItem cld_extract_channel;
    MenuItem cld_historigrame;
    MenuItem cld_saturation;
    MenuItem cld_postarization;
    MenuItem cld_salt_pepper_noise;


    MenuItem lbr_gray_scale;
    MenuItem lbr_brightness;
    MenuItem lbr_contrast;
    MenuItem lbr_sharpen;
    MenuItem lbr_sepia;
    MenuItem lbr_hue;
    MenuItem lbr_color_remapping;
    MenuItem lbr_convolution;
    MenuItem lbr_gama_correction;
    MenuItem lbr_invert;
    MenuItem lbr_jitter;
    MenuItem lbr_mirror;
    MenuItem lbr_oil_painting;
    MenuItem lbr_pixelate;
    MenuItem lbr_rotate_channel;
    MenuItem lbr_gaussian_blur;
    MenuItem lbr_extract_channel;
    MenuItem lbr_historigrame;
    MenuItem lbr_saturation;
    MenuItem lbr_postarization;
    MenuItem lbr_salt_pepper_noise;
  


    MenuItem mbl_gray_scale;
    MenuItem mbl_brightness;
    MenuItem mbl_contrast;
    MenuItem mbl_sharpen;
    MenuItem mbl_sepia;
    MenuItem mbl_hue;
    MenuItem mbl_color_remapping;
    MenuItem mbl_convolution;
    MenuItem mbl_gama_correction;
    MenuItem mbl_invert;
    MenuItem mbl_jitter;
    MenuItem mbl_mirror;
    MenuItem mbl_oil_painting;
    MenuItem mbl_pixelate;
    MenuItem mbl_rotate_channel;
    MenuItem mbl_gaussian_blur;
    MenuItem mbl_extract_channel;
    MenuItem mbl_historigrame;
    MenuItem mbl_saturation;
    MenuItem mbl_postarization;
    MenuItem mbl_salt_pepper_noise;

    MenuItem ttl_gray_scale;
    MenuItem ttl_brightness;
    MenuItem ttl_contrast;
    MenuItem ttl_sharpen;
    MenuItem ttl_sepia;
    MenuItem ttl_hue;
    MenuItem ttl_color_remapping;
    MenuItem ttl_convolution;
    MenuItem ttl_gama_correction;
    MenuItem ttl_invert;
    MenuItem ttl_jitter;
    MenuItem ttl_mirror;
    MenuItem ttl_oil_painting;
    MenuItem ttl_pixelate;
    MenuItem ttl_rotate_channel;
    MenuItem ttl_gaussian_blur;
    MenuItem ttl_extract_channel;
    MenuItem ttl_historigrame;
    MenuItem ttl_saturation;
    MenuItem ttl_postarization;
    MenuItem ttl_salt_pepper_noise;

    /// <summary>
    /// This is the last of the five parallel sets; its 21 suffixes match the cld_ set one for one.
    /// </summary>
    MenuItem wd_gray_scale;
    MenuItem wd_brightness;
    MenuItem wd_contrast;
    MenuItem wd_sharpen;
    MenuItem wd_sepia;
    MenuItem wd_hue;
    MenuItem wd_color_remapping;
    MenuItem wd_convolution;
    MenuItem wd_gama_correction;
    MenuItem wd_invert;
    MenuItem wd_jitter;
    MenuItem wd_mirror;
    MenuItem wd_oil_painting;
    MenuItem wd_pixelate;
    MenuItem wd_rotate_channel;
    MenuItem wd_gaussian_blur;
    MenuItem wd_extract_channel;
    MenuItem wd_historigrame;
    MenuItem wd_saturation;
    MenuItem wd_postarization;
    MenuItem wd_salt_pepper_noise;


    /// <summary>
    /// temp1, temp2 and temp3 carry no comment and, like temp, are null until set. String
    /// concatenation treats null as empty, so "x" + temp1 gives "x", but calling a method on one of
    /// them while it is null throws NullReferenceException.
    /// </summary>
    string temp;    //for saving location of image (save as)
    string temp1;
    string temp2;
    string temp3;
   

    //shortcuts objects
    ContextMenu pic_shortcut;

    /// <summary>
    /// OpenFileDialog.FileName is only meaningful after ShowDialog returns DialogResult.OK, and the
    /// same instance remembers the last file between calls.
    /// </summary>
    OpenFileDialog openDialog;

    MenuItem full_screen;
    MenuItem zoom;
    MenuItem back_color;
    MenuItem rotate;
    /// <summary>
    /// zoom_50 through zoom_200 and zoom_default are separate MenuItems. Checking one does not
    /// uncheck the others unless code does it, because MenuItem.RadioCheck only changes how the
    /// check mark looks.
    /// </summary>
    MenuItem zoom_50;
    MenuItem zoom_100;
    MenuItem zoom_150;
    MenuItem zoom_200;
    MenuItem zoom_default;
    MenuItem black;
    MenuItem red;
    MenuItem skyBlueMenuItem;
    MenuItem gray;
    MenuItem white;

    //following image stores original image file
    Image original;
    //'''''''''''''''''''''''''''''''''''''''''for class grayscale
    Bitmap b_original;
    /// <summary>
    /// img1 and original are typed Image, while b_original and b_resize are Bitmap. An Image that
    /// is a Bitmap can be cast, and otherwise new Bitmap(image) makes a pixel copy, which is the
    /// form AForge filters take.
    /// </summary>
    Bitmap b_resize;
    /// <summary>
    /// Size is a struct, so both fields start at 0 by 0. new Bitmap(image, size) with a zero Width
    /// or Height throws ArgumentException, so both sizes must be set before they are used.
    /// </summary>
    Size largeSize;
    Size resizedSize;


    //'''''''''''''''''''menu''''''''''''''''''''//
    MenuItem file;

    /// <summary>
    /// Top-level items show in the bar only once added to menu.MenuItems, and they appear in the
    /// order they are added, not the order of these fields.
    /// </summary>
    MenuItem view;

    MenuItem effect;

    MenuItem transform;

    MenuItem tools;

    MenuItem help;

    /// <summary>
    /// MenuItem.Enabled defaults to true, so file commands that need an open image stay clickable
    /// unless code disables them.
    /// </summary>
    MenuItem f_new;
    MenuItem f_open;
    MenuItem f_close;
    MenuItem f_save;
    MenuItem f_save_as;
    MenuItem f_print;
    MenuItem f_refresh;
    MenuItem f_dlt;
    MenuItem f_exit;

    MenuItem filter;

    /// <summary>
    /// Many effect MenuItems share this flat list of fields. Whether an item nests under filter,
    /// filtering, blur, smoothing, dithering or noise depends on whose MenuItems collection it is
    /// added to, not on its position here.
    /// </summary>
    MenuItem s_filter;
    MenuItem c_filter;
    MenuItem brightness;
    MenuItem contrast;
    MenuItem hue;
    MenuItem extract_channel;
    MenuItem historigrame_equilization;
    MenuItem saturation_correction;
    MenuItem sepia;
    MenuItem connected_componant_lblng;
    MenuItem sharpen;
    MenuItem simple_postarization;
    MenuItem canny_edge_detecter;
    MenuItem color_remapping;
    MenuItem contrast_strething;
    MenuItem convolution;
    MenuItem gama_correction;
    MenuItem image_warp;
    MenuItem invert;
    MenuItem jitter;
    MenuItem mean;
    MenuItem median;
    MenuItem mirror;
    MenuItem oil_painting;
    MenuItem otsu_threshold;
    MenuItem pixelate;
    MenuItem pointed_color_flood_fill;
    MenuItem pointed_mean_flood_fill;
    MenuItem replace_channel;
    MenuItem rotate_channel;
    MenuItem simple_skeletinazation;
    MenuItem sis_threshold;
    MenuItem texture;
    MenuItem texturer;
    MenuItem threshold;
    MenuItem threshold_with_carry;
    MenuItem water_wave;
    /// <summary>
    /// extract_channel_A, _B, _R and _G are four separate items, and their field order says nothing
    /// about their menu order.
    /// </summary>
    MenuItem extract_channel_A;
    MenuItem extract_channel_B;
    MenuItem extract_channel_R;
    MenuItem extract_channel_G;
    MenuItem simple_poster_max;
    MenuItem simple_poster_av;
    MenuItem simple_poster_min;
    MenuItem gray_scale;
    MenuItem filtering;
    MenuItem blur;
    MenuItem smoothing;
    MenuItem dithering;
    MenuItem noise;
    MenuItem channel_filtering;
    MenuItem color_filtering;
    MenuItem hsl_filtering;
    MenuItem eucladian_filtering;
    MenuItem bayer_filtering;
    MenuItem bayer_filtering_optimized;
    MenuItem blobs_filtering;
    MenuItem bottom_hat_filtering;
    MenuItem eucladian_color_filtering;
    MenuItem quadrilateral_transformation;
    MenuItem gausian_blur;
    MenuItem conservative_smoothing;
    MenuItem addaptive_smoothing;
    MenuItem bilateral_smoothing;
    MenuItem vertical_run_smoothing;
    MenuItem bayer_dithering;
    MenuItem burkes_dithering;
    MenuItem floyed_steinberg_dithering;
    MenuItem jarvis_judic_ninks_dithering;
    MenuItem ordered_dithering;
    MenuItem seirra_dithering;
    MenuItem stucki_dithering;
    MenuItem additive_noise;
    MenuItem salt_pepper_noise;
    MenuItem canvas_crop;
    MenuItem canvas_fill;
    MenuItem canvas_move;
    MenuItem clouds;
    MenuItem labrynth;
    MenuItem marble;
    MenuItem textile;
    MenuItem wood;

    /// <summary>
    /// clr1 to clr16 are sixteen numbered MenuItem fields. A MenuItem has no color property, so any
    /// color tied to one has to be kept in its Tag, its Text or its handler.
    /// </summary>
    MenuItem clr_changer;
    MenuItem clr1;
    MenuItem clr2;
    MenuItem clr3;
    MenuItem clr4;
    MenuItem clr5;
    MenuItem clr6;
    MenuItem clr7;
    MenuItem clr8;
    MenuItem clr9;
    MenuItem clr10;
    MenuItem clr11;
    MenuItem clr12;
    MenuItem clr13;
    MenuItem clr14;
    MenuItem clr15;
    MenuItem clr16;


    //''''''''''''''''''''''''toolbar menu'''''''//
    MenuItem cursor1;
    /// <summary>
    /// These menu items and the toolbar buttons are separate objects. A MenuItem's Checked and a
    /// ToolBarButton's Pushed state therefore stay in step only if code sets both.
    /// </summary>
    MenuItem pen1;
    MenuItem brsh1;
    MenuItem paletteMenuItem;
    MenuItem eraser1;

    //''''''''''''''''''for static color values''''''''''''//
    Color cld_color;

    //''''''''''''''''''search''''''''''''''''''
    TextBox search;
    /// <summary>
    /// Pressing Enter in the search TextBox does not click btn_search unless the containing form's
    /// AcceptButton is set to that button.
    /// </summary>
    Button btn_search;
}
