/*
 * Drives the program's main form from xUnit tests through reflection. Each driver gets fresh temp
 * work and data folders and a loopback port, starts the mail service stub on them, points
 * OBVIBEX_API_URL at it and makes the work folder the current directory. A background watcher
 * thread records each dialog's caption and message in Dialogs and posts the reply registered
 * through Answer onto the dialog's thread. Start or StartSignedIn must come before Get, Set, Call,
 * Control or Wait, which all read Form. Parallel tests are disabled because the current directory,
 * the environment variable and the window error list are process-wide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using MailServiceStub;
using PdfSharp.Fonts;
using PdfSharp.Snippets.Font;
using TalroNor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs CampaignFileManager as Program.Main does, in a working folder of its own, against the mail service
// replacement from stubs/ with a data folder of its own; answers the program's dialogs as a user would.
public class ProgramDriver : IDisposable
{
    /// <summary>
    /// Lets reflection reach private and static members of the form as well as public ones.
    /// </summary>
    const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

    public readonly string WorkFolder = NewFolder();
    public readonly string DataFolder = NewFolder();
    /// <summary>
    /// The operating system picks a free port; both the service and the environment variable use
    /// it.
    /// </summary>
    public readonly int Port = FreePort();
    public readonly List<string> Dialogs = new List<string>();
    readonly Dictionary<string, Action<Form>> Answers = new Dictionary<string, Action<Form>>();
    /// <summary>
    /// Static and shared by all drivers, so each constructor clears it and a test only sees errors
    /// raised since its own driver was made.
    /// </summary>
    static readonly List<Exception> WindowErrors = new List<Exception>();
    public CampaignFileManager Form;
    MailService Service;
    /// <summary>
    /// Volatile because Dispose writes it on the test thread while the watcher thread reads it in
    /// its loop.
    /// </summary>
    volatile bool Stopping;

    public ProgramDriver()
    {
        // Copies every file in the data folder beside the test binaries, so the service works on
        // this driver's copy.
        foreach (string File in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
            System.IO.File.Copy(File, Path.Combine(DataFolder, Path.GetFileName(File)));
        StartService();
        Environment.SetEnvironmentVariable("OBVIBEX_API_URL", "http://127.0.0.1:" + Port + "/API");
        Directory.SetCurrentDirectory(WorkFolder);
        // The font resolver and the ThreadException handler are process-wide, so only the first
        // driver installs them; later drivers find a resolver already set and skip both.
        if (GlobalFontSettings.FontResolver == null)
        {
            GlobalFontSettings.FontResolver = new FailsafeFontResolver();
            Application.ThreadException += (s, e) => { lock (WindowErrors) WindowErrors.Add(e.Exception); };
        }
        lock (WindowErrors) WindowErrors.Clear();
        Thread Watcher = new Thread(Watch);
        Watcher.IsBackground = true;
        Watcher.Start();
    }

    static string NewFolder()
    {
        string Folder = Path.Combine(Path.GetTempPath(), "cfm-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        return Folder;
    }

    static int FreePort()
    {
        TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
        Listener.Start();
        int Port = ((IPEndPoint)Listener.LocalEndpoint).Port;
        Listener.Stop();
        return Port;
    }

    public void StartService() { Service = new MailService(); Service.Start(Port, DataFolder); }
    public void StopService() { Service.Stop(); }

    public void Start()
    {
        Form = new CampaignFileManager();
        Form.Show();
        // No Application.Run loop exists, so this pump lets the form's startup messages run on the
        // test thread.
        Pump(200);
    }

    public void Restart()
    {
        Close(DialogResult.OK);
        Start();
    }

    public void Close(DialogResult Result)
    {
        // The reply is registered before closing, so the watcher can answer the exit confirmation
        // with the result the caller chose.
        Answer("Confirm Exit", f => f.DialogResult = Result);
        Form.Close();
        Pump(200);
    }

    public void Dispose()
    {
        // Closes the form if it is still open, stops the watcher and the service, then fails the
        // test if any window exception was recorded.
        if (Form != null && !Form.IsDisposed) Close(DialogResult.OK);
        Stopping = true;
        StopService();
        lock (WindowErrors) Assert.Empty(WindowErrors);
    }

    // Answers each dialog other than the main window: by the first caption in Answers that it starts with, else Yes
    void Watch()
    {
        // Makes each dialog get only one answer, even if it is still open on later polls.
        HashSet<Form> Seen = new HashSet<Form>();
        while (!Stopping)
        {
            Thread.Sleep(50);
            List<Form> Open = new List<Form>();
            // The open forms collection can change while another thread enumerates it; the poll is
            // then skipped and retried after the next sleep.
            try { foreach (Form f in Application.OpenForms) Open.Add(f); }
            catch (InvalidOperationException) { continue; }
            foreach (Form Dialog in Open)
            {
                if (Dialog is CampaignFileManager || Seen.Contains(Dialog) || !Dialog.IsHandleCreated || !Dialog.Visible) continue;
                Seen.Add(Dialog);
                // The message text comes from a msgbox_text field when the dialog's type has one;
                // otherwise the entry ends with an empty text after the colon.
                FieldInfo Text = Dialog.GetType().GetField("msgbox_text", Members);
                lock (Dialogs) Dialogs.Add(Dialog.Text + ": " + (Text == null ? "" : Text.GetValue(Dialog)));
                Action<Form> Answer = f => f.DialogResult = DialogResult.Yes;
                // Each matching entry replaces the previous one, so when several prefixes match,
                // the entry enumerated last is used.
                lock (Answers) foreach (KeyValuePair<string, Action<Form>> Entry in Answers)
                    if (Dialog.Text.StartsWith(Entry.Key)) Answer = Entry.Value;
                Thread.Sleep(100);
                // a dialog that closed meanwhile needs no answer
                try { Dialog.BeginInvoke(new MethodInvoker(delegate { Answer(Dialog); })); }
                catch (InvalidOperationException) { }
            }
        }
    }

    // The dialog captioned Caption, or one whose caption starts with it, is answered by Reply (the watcher reads these)
    public void Answer(string Caption, Action<Form> Reply)
    {
        // A newer reply for the same caption replaces the older one; entries are never removed, so
        // they apply to every later dialog with that caption.
        lock (Answers) Answers[Caption] = Reply;
    }

    // Answers the file dialog captioned Caption by typing Path as the file name and clicking Open
    public void ChooseFile(string Caption, string Path)
    {
        // Only the dialog's top-level controls are searched, and the type check is exact, so
        // subclasses of ComboBox are skipped.
        Answer(Caption, Dialog =>
        {
            ComboBox FileName = null;
            Button Open = null;
            foreach (Control Part in Dialog.Controls)
            {
                if (Part.GetType() == typeof(ComboBox)) FileName = (ComboBox)Part;
                if (Part is Button && Part.Text == "Open") Open = (Button)Part;
            }
            FileName.Text = Path;
            Open.PerformClick();
        });
    }

    public bool SawDialog(string Text)
    {
        // Entries are "caption: message", so Text can match either part as a substring.
        lock (Dialogs) return Dialogs.Exists(d => d.Contains(Text));
    }

    public void Pump(int Milliseconds)
    {
        DateTime End = DateTime.Now.AddMilliseconds(Milliseconds);
        // Processes queued window messages every 10 ms until the time has passed.
        while (DateTime.Now < End) { Application.DoEvents(); Thread.Sleep(10); }
    }

    // Lets the window's thread work until the request is complete
    public void Wait(int Seconds = 45)
    {
        DateTime End = DateTime.Now.AddSeconds(Seconds);
        // Pumps at least once, then polls the form's THREAD_REQUEST_COMPLETE flag until it is true
        // or the deadline passes; a timeout returns without error, and the final pump lets
        // follow-up messages run.
        do { Pump(20); } while (!Get<bool>("THREAD_REQUEST_COMPLETE") && DateTime.Now < End);
        Pump(100);
    }

    public T Get<T>(string Name)
    {
        // Name must be the exact field name and T must match the field's value, otherwise the
        // lookup or the cast throws.
        return (T)typeof(CampaignFileManager).GetField(Name, Members).GetValue(Form);
    }

    public void Set(string Name, object Value)
    {
        typeof(CampaignFileManager).GetField(Name, Members).SetValue(Form, Value);
    }

    public object Call(string Name, params object[] Args)
    {
        MethodInfo Method = typeof(CampaignFileManager).GetMethod(Name, Members);
        // A handler called with no arguments that takes two parameters gets null and
        // EventArgs.Empty as sender and event arguments.
        if (Args.Length == 0 && Method.GetParameters().Length == 2) Args = new object[] { null, EventArgs.Empty };
        try { return Method.Invoke(Method.IsStatic ? null : Form, Args); }
        catch (TargetInvocationException ex) { throw ex.InnerException; }
    }

    public T Control<T>(string Name) where T : Control { return Get<T>(Name); }
    public string Text(string Name) { return Get<Control>(Name).Text; }
    public string Status1 { get { return Text("LblStatusLine1"); } }
    public string Status2 { get { return Text("LblStatusLine2"); } }

    public void EditSettings(string Path, string Value)
    {
        // Path is an XPath into the settings file in the work folder, and it must match a node.
        string File = System.IO.Path.Combine(WorkFolder, "CampaignFileManager.dat");
        XmlDocument Settings = new XmlDocument();
        Settings.Load(File);
        Settings.SelectSingleNode(Path).InnerText = Value;
        Settings.Save(File);
    }

    public void SetCredit(string Email, int Cents)
    {
        XmlDocument Accounts = new XmlDocument();
        Accounts.Load(Path.Combine(DataFolder, "accounts.xml"));
        foreach (XmlNode Account in Accounts.SelectNodes("//account"))
            if (Account["email"].InnerText == Email) Account["credit"].InnerText = Cents.ToString();
        Accounts.Save(Path.Combine(DataFolder, "accounts.xml"));
    }

    public XmlDocument State(string Email = "user@mail.example")
    {
        XmlDocument Doc = new XmlDocument();
        Doc.Load(Path.Combine(DataFolder, Email, "state.xml"));
        return Doc;
    }

    // The service client, for putting files on the service before a job
    public ObvibexFileAPI Api(string Email = "user@mail.example", string Password = "secret")
    {
        ObvibexFileAPI Api = new ObvibexFileAPI();
        Api.SecureConnectWithPassword(Email, Password);
        return Api;
    }

    public string Seed(string Folder, string Name, string Mime, byte[] Data)
    {
        ObvibexFileAPI Client = Api();
        Client.UploadFile(Folder, Name, Mime, Data);
        XmlDocument Doc = new XmlDocument();
        Doc.LoadXml(Client.GetXmlResult());
        return Doc.SelectSingleNode("//uploadFileId").InnerText;
    }

    public void StartSignedIn(string Email = "user@mail.example", string Password = "secret")
    {
        Start();
        SignIn(Email, Password);
    }

    public void SignIn(string Email, string Password)
    {
        Control<TextBox>("TxtUserEmail").Text = Email;
        Control<TextBox>("TxtUserPassword").Text = Password;
        // Runs the save-settings handler as the user's click would, then waits for the request it
        // starts.
        Call("Event_SaveSettings");
        Wait();
    }

    public void ShowTab(string Name)
    {
        TabControl Tabs = Control<TabControl>("MainTabControl");
        // With duplicate page names the last one wins; if none matches, the selected tab stays as
        // it was.
        foreach (TabPage Page in Tabs.TabPages) if (Page.Text == Name) Tabs.SelectedTab = Page;
        Pump(100);
    }

    public TreeNode Node(string Tree, string Text)
    {
        // Depth-first search with an explicit stack; returns the first node popped whose text
        // matches exactly, or null if none does.
        Stack<TreeNode> Nodes = new Stack<TreeNode>();
        foreach (TreeNode Root in Control<TreeView>(Tree).Nodes) Nodes.Push(Root);
        while (Nodes.Count > 0)
        {
            TreeNode Next = Nodes.Pop();
            if (Next.Text == Text) return Next;
            foreach (TreeNode Child in Next.Nodes) Nodes.Push(Child);
        }
        return null;
    }

    public void DoubleClickNode(string Tree, string Text, string Handler)
    {
        // Selects the node and then runs the handler, which stands in for a double-click.
        Control<TreeView>(Tree).SelectedNode = Node(Tree, Text);
        Call(Handler);
        Wait();
    }

    public void OpenFolder(string Folder)
    {
        ShowTab("Files");
        DoubleClickNode("TreeViewFiles", Folder, "TreeViewDoubleClick");
    }

    // Campaigns tab, "Get Data from Server", then "Select All"
    public void TickContacts()
    {
        ShowTab("Campaigns");
        Call("Event_AddressBookGetData");
        Wait();
        Call("Event_AddressBookSelectAll");
    }

    public void SelectRow(string Grid, int Row)
    {
        DataGridView View = Control<DataGridView>(Grid);
        // Setting the current cell, here the second one, makes that row the current row.
        View.CurrentCell = View.Rows[Row].Cells[1];
        Pump(50);
    }

    public List<string> Column(string Grid, string Name)
    {
        List<string> Values = new List<string>();
        // A cell with a null value makes ToString throw.
        foreach (DataGridViewRow Row in Control<DataGridView>(Grid).Rows) Values.Add(Row.Cells[Name].Value.ToString());
        return Values;
    }

    public string Output(string Name) { return Path.Combine(WorkFolder, "output", Name); }

    // The mail item that CreateMailItem writes to output/ for the ticked contacts, as a campaign of Type
    public XmlDocument MailItem(string Type)
    {
        Set("CAMPAIGN_TYPE", Type);
        XmlDocument Item = new XmlDocument();
        // The value CreateMailItem returns becomes part of the file name; a return of 7 loads
        // output/mailItem.7.xml.
        Item.Load(Output("mailItem." + Call("CreateMailItem") + ".xml"));
        return Item;
    }
}
