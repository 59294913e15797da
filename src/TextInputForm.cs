using System;
using System.Windows.Forms;
using System.Drawing;
 
class TextInputForm : Form
{
    TextBox t;//Storing Adress Of The Image In Text Box         
    Button b;//Watch Button     
         
    public TextInputForm()     
    {         
        t = new TextBox();//Creating Object Text Box as t         
        this.Controls.Add(t);//Adding t To The Form         
        b = new Button();   //Creating A New Button         
        this.Controls.Add(b);//Adding b To The Form         
        // Both controls start at the origin; only the button is moved, to x=200, so it sits to the
        // right of the text box.
        b.Location = new Point(200,10);
    }
    /// <summary>
    /// Callers read and wire these controls directly; the form attaches no handlers of its own.
    /// </summary>
    public TextBox InputText     
    {        
        get       
        {             
            return t;         
        }     
    }
             
    //Function To Access The Button     
    public Button ActionButton     
    {         
        get        
        {             
            return b;         
        }     
    } 
}
