using System;
using System.Windows.Forms;
using System.Drawing;
using MSHTML;
 
/// <summary>
/// Borderless image-search window. Its right-click item copies the image under the cursor through
/// the clipboard and saves it as a bitmap.
/// </summary>
class search_form : Form
{
    TextInputForm name_form;
    Button btn;
    WebBrowser wb;
    HtmlElement mg;
    string k;
    ContextMenuStrip cm;
    ToolStripMenuItem copy;
    int i;
         
    string m="https://www.google.co.in/search?num=10&hl=en&site=imghp&tbm=isch&source=hp&biw=&bih=&q=";
    
    public search_form(string s)
    {
        Size = new Size(980, 600);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;//Border Style For The Form Is None         
        btn = new Button();//Creating A New Button(Done)     
        btn.BackColor = Color.Gray;//Setting A Back Color For Button         
        Controls.Add(btn);//Adding Button On Our Given Form 

        wb = new WebBrowser();//Making A New Webbrowser         
        try//Converting Space In To Addable String                
        {             
            // EscapeDataString encodes spaces as %20, but the query expects +. For example, "red
            // car" becomes "red+car".
            k = Uri.EscapeDataString(s).Replace("%20", "+");//Added So That The URL Gets Complete When Given An Multiple Word String         
        }         
        catch (Exception ert)         
        {             
            MessageBox.Show("One");//Handling Any Exception         
        }    
        // If escaping threw, k stays null and only the base address is loaded.
        Uri u = new Uri(m + k);//Using URI Function To Take Us To The Image Search Of The Given Keyword         
        wb = new WebBrowser();
        wb.Url = u;//Navigating To The URL Of The URI         
        Controls.Add(wb);//Adding Web Browser To The Form         
        wb.Dock = DockStyle.Fill;                 
        // The browser's own menu is disabled so that a right-click shows cm instead.
        wb.IsWebBrowserContextMenuEnabled = false;
        cm = new ContextMenuStrip();//Making New Context Menu         
        copy = new ToolStripMenuItem("Open For Editing");         
        cm.Items.Add(copy);//Making A New Option In The Menu         
        copy.Click += new EventHandler(copy_Click);//Assigning copy_Click Function When Clicked On Context Menu Open Function         
        wb.ContextMenuStrip = cm;//Assigning The Context Menu To The Web Browser     
    } 
             
    //Function To Be Envoked When Open For Editing Is Clicked Upon
    private void copy_Click(Object who, EventArgs e)     
    {         
        // These MSHTML COM calls rely on the STA thread set on Main.
        IHTMLDocument2 ihtmlDoc2 = (IHTMLDocument2)wb.Document.DomDocument;         
        IHTMLSelectionObject sel = ihtmlDoc2.selection;         
        HTMLBody docBody = (HTMLBody)ihtmlDoc2.body;         
        // Clears any text selection so the copy picks up only the control range.
        sel.empty();         
        IHTMLControlRange ctrl =         (IHTMLControlRange)((DispHTMLBody)docBody).createControlRange();         
        try        
        {             
            // GetElementFromPoint takes client coordinates, so the screen cursor position is
            // converted first.
            IHTMLControlElement objElement =     (IHTMLControlElement)wb.Document.GetElementFromPoint(wb.PointToClient(Control.MousePosition)).DomElement;                          
                         
            ctrl.select();            
            ctrl.add(objElement);             
            // The document's Copy command places the selected image element on the clipboard.
            ctrl.execCommand("Copy", false, null);             
            // Clipboard.GetImage returns null when no image was copied; the Bitmap constructor
            // then throws, and the catch reports it.
            Bitmap bmp = new Bitmap(Clipboard.GetImage());             
            bmp.Save(@"C:\hello.bmp");             
            bmp.Dispose();             
            // The clipboard is cleared after saving so the copied image does not stay there.
            Clipboard.Clear();         
        }         
        catch (Exception we)         
        {             
            MessageBox.Show("Incomplete Image Loading Or Image Not Found");         
        }     
    } 
}
