/*
 * Runs each xUnit test on one background STA thread whose current directory is a fresh temp
 * folder, and blocks the calling thread until the test finishes, rethrowing any failure. App shows
 * the program's main form and drives it through its menus, toolbar and private fields. A 100 ms
 * WinForms timer polls the open windows and hands each one to the first queued answer, in order.
 * Windows that no answer takes are handled by the timer: message boxes are recorded and dismissed,
 * and modal windows left for 20 seconds are closed. Settle pumps messages until every queued
 * answer has been used.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs every test on one UI thread, in a folder of its own (the program writes c:\LorroFen\ and C:\*.bmp where it runs)
static class Ui
{
    /// <summary>
    /// Only the thread started in the static constructor consumes this queue, so tests run strictly
    /// one after another.
    /// </summary>
    static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "simple_edit_tests_" + Guid.NewGuid().ToString("N"));

    static Ui()
    {
        Directory.CreateDirectory(Folder);
        // Set before the thread starts, so relative paths the program uses resolve inside Folder.
        Environment.CurrentDirectory = Folder;
        Thread thread = new Thread(() =>
        {
            foreach (Action action in work.GetConsumingEnumerable())
                action();
        });
        // WinForms and its common dialogs need a single-threaded apartment.
        thread.SetApartmentState(ApartmentState.STA);
        // Nothing calls CompleteAdding, so the loop never ends; being a background thread, it does
        // not keep the process alive.
        thread.IsBackground = true;
        thread.Start();
    }

    public static void Run(Action<App> test)
    {
        Exception error = null;
        ManualResetEventSlim done = new ManualResetEventSlim();
        work.Add(() =>
        {
            try
            {
                // The App is disposed inside the try, so an exception thrown by Dispose is also
                // reported, and done is set on both paths.
                using (App app = new App())
                    test(app);
            }
            catch (Exception e)
            {
                error = e;
            }
            done.Set();
        });
        // After a timeout the stuck action still holds the UI thread, so later Runs queue behind
        // it.
        if (!done.Wait(TimeSpan.FromMinutes(10)))
            throw new TimeoutException("the UI thread is stuck");
        // Capture rethrows with the test's original stack trace.
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }

    // A small picture with a different red and green in each quarter and a blue that jumps from pixel to pixel, saved as a bmp
    public static string Picture(string name, int width = 40, int height = 30)
    {
        string path = Path.Combine(Folder, name + ".bmp");
        using (Bitmap b = new Bitmap(width, height))
        {
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    b.SetPixel(x, y, Color.FromArgb(x < width / 2 ? 200 : 40, y < height / 2 ? 150 : 60, (x * 37 + y * 91) % 256));
            b.Save(path, System.Drawing.Imaging.ImageFormat.Bmp);
        }
        return path;
    }
}

// The program's main window as Program.Main makes it, and what a user does to it
class App : IDisposable
{
    public readonly simple_edit Form = new simple_edit();
    readonly List<Func<Form, bool>> answers = new List<Func<Form, bool>>();
    readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
    public readonly List<string> Messages = new List<string>();

    public App()
    {
        Form.Show();
        timer.Interval = 100;
        timer.Tick += (s, e) => Tick();
        timer.Start();
        // Lets the window finish showing before the test starts.
        Pump();
    }

    public static void Pump()
    {
        for (int i = 0; i < 5; i++)
            Application.DoEvents();
    }

    public T Field<T>(string name)
    {
        // Looks only at fields declared on simple_edit itself, unlike Member, which walks the base
        // types.
        return (T)typeof(simple_edit).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
    }

    static object Member(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null)
                return f.GetValue(o);
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }

    public MenuItem Menu(params string[] path)
    {
        Menu menu = Form.Menu;
        MenuItem item = null;
        foreach (string text in path)
        {
            // Single throws unless exactly one item at that level has the text, and each step
            // searches the submenu of the previous match.
            item = menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == text);
            menu = item;
        }
        return item;
    }

    public void Click(params string[] path)
    {
        Menu(path).PerformClick();
        Pump();
    }

    public ToolBar Toolbar
    {
        get { return Form.Controls.OfType<ToolBar>().Single(); }
    }

    public void Press(string toolTip)
    {
        ToolBarButton button = Toolbar.Buttons.Cast<ToolBarButton>().Single(b => b.ToolTipText == toolTip);
        // Calls the protected handler to raise ButtonClick for that button.
        typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Toolbar, new object[] { new ToolBarButtonClickEventArgs(button) });
        Pump();
    }

    public TabControl Tabs
    {
        get { return Form.Controls.OfType<TabControl>().Single(); }
    }

    public ImageTab Tab
    {
        get { return (ImageTab)Tabs.SelectedTab; }
    }

    public Bitmap Image
    {
        // A copy, so later edits to the picture box do not change what the test holds.
        get { return new Bitmap(Tab.pc.Image); }
    }

    // Answers the next window the program opens that answer takes (it returns false for others)
    public void Answer(Func<Form, bool> answer)
    {
        answers.Add(answer);
    }

    readonly Dictionary<Form, DateTime> seen = new Dictionary<Form, DateTime>();

    void Tick()
    {
        // Takes a snapshot of OpenForms because clicking or closing a window changes that
        // collection during the loop.
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
        {
            if (f == Form || !f.Visible)
                continue;
            if (!seen.ContainsKey(f))
                seen[f] = DateTime.Now;
            // Only the head of the queue is tried; when it declines, the window is handled by the
            // fallbacks below.
            if (answers.Count > 0 && answers[0](f))
                answers.RemoveAt(0);
            else if (f.GetType().Name == "MessageBoxForm")
            {
                // Reads the message box's private fields, then presses the first of its buttons.
                Messages.Add((string)Member(f, "msgbox_text"));
                ((Button[])Member(f, "buttons"))[0].PerformClick();
            }
            else if (f.Modal && DateTime.Now - seen[f] > TimeSpan.FromSeconds(20))
            {
                Messages.Add("unanswered " + f.GetType().Name);
                f.Close();
            }
        }
    }

    public int Pending
    {
        get { return answers.Count; }
    }

    public void ClearAnswers()
    {
        answers.Clear();
    }

    // Lets the program run until every answer has been given
    public void Settle()
    {
        DateTime end = DateTime.Now.AddSeconds(30);
        // The 20 ms sleeps between passes let the timer's ticks run.
        while (answers.Count > 0 && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        Assert.True(answers.Count == 0, "a window the test waited for did not open");
        Pump();
    }

    // Answers a file dialog with a path, once it has had time to list its folder
    public void AnswerFile(string path)
    {
        // Shared by every call of this answer, so the 1.5 second wait counts from the first tick
        // that found a matching dialog, which is about 15 ticks at 100 ms.
        DateTime? seen = null;
        Answer(f =>
        {
            // A file dialog is recognised by an editable combo box and an Open or Save button.
            ComboBox name = All(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            Button button = All(f).OfType<Button>().FirstOrDefault(b => b.Text.Contains("Open") || b.Text.Contains("Save"));
            if (name == null || button == null)
                return false;
            seen = seen ?? DateTime.Now;
            if (DateTime.Now - seen < TimeSpan.FromSeconds(1.5))
                return false;
            name.Text = path;
            button.PerformClick();
            return true;
        });
    }

    public void AnswerColor(Color color)
    {
        Answer(f =>
        {
            ColorDialog dialog = Field<ColorDialog>("colorDialog");
            // Declines any window other than the form held in the private form field of the
            // program's colorDialog, so a later tick tries again.
            if (dialog == null || Member(dialog, "form") != f)
                return false;
            dialog.Color = color;
            ((Button)Member(dialog, "okButton")).PerformClick();
            return true;
        });
    }

    // Presses a dialog's button, after setting its trackbar (a percentage of its range) and ticking its checkbox where asked
    public void AnswerButton(string text, int? trackbar = null, bool tick = false)
    {
        Answer(f =>
        {
            Button button = All(f).OfType<Button>().FirstOrDefault(b => b.Text == text);
            if (button == null)
                return false;
            TrackBar bar = All(f).OfType<TrackBar>().FirstOrDefault();
            if (trackbar.HasValue && bar != null)
                bar.Value = bar.Minimum + (bar.Maximum - bar.Minimum) * trackbar.Value / 100;
            if (tick)
                All(f).OfType<CheckBox>().First().Checked = true;
            button.PerformClick();
            return true;
        });
    }

    /// <summary>
    /// Depth-first: each control comes before its own children.
    /// </summary>
    public static IEnumerable<Control> All(Control c)
    {
        foreach (Control child in c.Controls)
        {
            yield return child;
            foreach (Control grandchild in All(child))
                yield return grandchild;
        }
    }

    // File > New and the file dialog
    public void Open(string path)
    {
        // The answer must be queued before the click, because the menu handler can show a modal
        // dialog that only the timer can close.
        AnswerFile(path);
        Click("File", "New");
        Settle();
    }

    public void Dispose()
    {
        // The timer is stopped first so Tick cannot run against forms that are already disposed.
        timer.Dispose();
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            f.Dispose();
        Pump();
    }
}
