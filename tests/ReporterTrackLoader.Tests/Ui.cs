using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ReporterTrackLoader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs test code on its own STA thread, reaches the forms' private members, answers the modal
/// dialogs the code opens and makes WAV files.
/// </summary>
static class Ui
{
    const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static void Run(Action action)
    {
        Exception error = null;
        Thread thread = new Thread(() => {
            Application.ThreadException += (s, e) => error = error ?? e.Exception;
            try { action(); }
            catch (Exception e) { error = error ?? e; }
            });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }

    public static T Get<T>(object obj, string name)
    {
        Type type = obj as Type ?? obj.GetType();
        for (; type != null; type = type.BaseType) {
            FieldInfo field = type.GetField(name, ANY);
            if (field != null)
                return (T)field.GetValue(obj is Type ? null : obj);
            PropertyInfo property = type.GetProperty(name, ANY);
            if (property != null)
                return (T)property.GetValue(obj is Type ? null : obj);
            }
        throw new MissingMemberException(name);
    }

    public static void Set(object obj, string name, object value)
    {
        Type type = obj.GetType();
        while (type.GetField(name, ANY) == null)
            type = type.BaseType;
        type.GetField(name, ANY).SetValue(obj, value);
    }

    public static object Call(object obj, string name, params object[] args)
    {
        Type type = obj as Type ?? obj.GetType();
        foreach (MethodInfo method in type.GetMethods(ANY))
            if (method.Name == name && method.GetParameters().Length == args.Length) {
                try { return method.Invoke(obj is Type ? null : obj, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                }
        throw new MissingMethodException(name);
    }

    public static FormMain OpenMain()
    {
        FormMain form = new FormMain();
        form.Show();
        Application.DoEvents();
        return form;
    }

    public static void AddRoute(FormMain form, string name)
    {
        Answer(() => Click(form, "buttonAddTrack"), (Action<Form>)(dialog => {
            Get<TextBox>(dialog, "textBoxTrackName").Text = name;
            Get<Button>(dialog, "buttonCreate").PerformClick();
            }));
    }

    /// <summary>
    /// Adds a stop with the button and types its name into the cell the program opens for it.
    /// </summary>
    public static Stop AddStop(FormMain form, string name)
    {
        DataGridView grid = Get<DataGridView>(form, "dataGridViewStops");
        Click(form, "buttonAddStop");
        grid.EditingControl.Text = name;
        grid.EndEdit();
        return (Stop)grid.CurrentRow.DataBoundItem;
    }

    /// <summary>
    /// Ctrl+key as Mono's X11 driver delivers it to a control: Ctrl down in the driver's key state
    /// while the key's WM_KEYDOWN and WM_KEYUP go through the control's WndProc.
    /// </summary>
    public static void CtrlChord(Control control, Keys key)
    {
        object keyboard = Get<object>(typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11"), "Keyboard");
        byte[] keyState = Get<byte[]>(keyboard, "key_state_table");
        keyState[(int)Keys.ControlKey] = 0x80;
        try {
            foreach (int msg in new[] { 0x100, 0x101 })
                Call(control, "WndProc", Message.Create(control.Handle, msg, (IntPtr)(int)key, IntPtr.Zero));
            }
        finally {
            keyState[(int)Keys.ControlKey] = 0;
            }
        Application.DoEvents();
    }

    public static void Click(Form form, string button)
    {
        Get<Button>(form, button).PerformClick();
        Application.DoEvents();
    }

    /// <summary>
    /// Runs action and answers each modal window it opens, in turn, with the next answer: a
    /// DialogResult closes a message box, a path is picked in a file or folder dialog (null
    /// cancels it), and an Action&lt;Form&gt; is given any other form. Waits until every answer is
    /// used, and returns the texts of the message boxes. A window beyond the answers is cancelled.
    /// </summary>
    public static List<string> Answer(Action action, params object[] answers)
    {
        List<string> texts = new List<string>();
        HashSet<Form> seen = new HashSet<Form>();
        foreach (Form form in Application.OpenForms)
            seen.Add(form);
        int next = 0;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += (s, e) => {
            foreach (Form form in new List<Form>(OpenForms())) {
                if (seen.Contains(form) || !form.Visible || !form.Modal)
                    continue;
                seen.Add(form);
                object answer = next < answers.Length ? answers[next++] : null;
                string kind = form.GetType().Name;
                if (kind == "MessageBoxForm") {
                    texts.Add(Get<string>(form, "msgbox_text"));
                    form.BeginInvoke((Action)(() => form.DialogResult = answer is DialogResult ? (DialogResult)answer : DialogResult.Cancel));
                    }
                else if (kind == "DialogForm") {
                    CommonDialog dialog = Get<CommonDialog>(form, "owner");
                    if (answer is string && dialog is FileDialog) {
                        Get<ComboBox>(dialog, "fileNameComboBox").Text = (string)answer;
                        Get<Button>(dialog, "openSaveButton").PerformClick();
                        }
                    else if (answer is string) {
                        ((FolderBrowserDialog)dialog).SelectedPath = (string)answer;
                        form.DialogResult = DialogResult.OK;
                        }
                    else
                        form.DialogResult = DialogResult.Cancel;
                    }
                else if (answer is Action<Form>)
                    ((Action<Form>)answer)(form);
                else
                    form.Close();
                }
            };
        timer.Start();
        try {
            action();
            DateTime end = DateTime.Now.AddSeconds(20);
            while (next < answers.Length && DateTime.Now < end) {
                Application.DoEvents();
                Thread.Sleep(20);
                }
            Application.DoEvents();
            }
        finally {
            timer.Stop();
            timer.Dispose();
            }
        Assert.Equal(answers.Length, next);
        return texts;
    }

    static List<Form> OpenForms()
    {
        List<Form> forms = new List<Form>();
        lock (Application.OpenForms)
            foreach (Form form in Application.OpenForms)
                forms.Add(form);
        return forms;
    }

    /// <summary>
    /// A PCM WAV of the given length; fmtSize 18 adds the two-byte extension to the fmt chunk.
    /// </summary>
    public static string MakeWav(string path, int sampleRate = 8000, short channels = 1, short bits = 8,
                                 double seconds = 0.2, int fmtSize = 16)
    {
        int blockAlign = channels * bits / 8;
        int dataSize = (int)(sampleRate * seconds) * blockAlign;
        using (BinaryWriter w = new BinaryWriter(File.Create(path))) {
            w.Write("RIFF".ToCharArray());
            w.Write(4 + 8 + fmtSize + 8 + dataSize);
            w.Write("WAVEfmt ".ToCharArray());
            w.Write(fmtSize);
            w.Write((short)1);
            w.Write(channels);
            w.Write(sampleRate);
            w.Write(sampleRate * blockAlign);
            w.Write((short)blockAlign);
            w.Write(bits);
            if (fmtSize == 18)
                w.Write((short)0);
            w.Write("data".ToCharArray());
            w.Write(dataSize);
            for (int i = 0; i < dataSize; i++)
                w.Write((byte)(i * 7));
            }
        return path;
    }

    public static string TempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "rtl-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}
