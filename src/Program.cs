using System;
using System.Windows.Forms;
 
class Program
{
    //The Main Program Execution Process Begins From Here    
    [STAThread]    
    static void Main()    
    {         
        simple_edit s = new simple_edit();//This Multipurpose Class Is Responsible For The Overlay Editing Activity         
        // Application.Run blocks until this form closes, and then Main returns.
        Application.Run(s);//Running The Control
    }
}
