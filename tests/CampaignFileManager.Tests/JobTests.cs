using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Xunit;

// One test for each job of the program, each run through the program as a user runs it
public class JobTests
{
    /// <summary>
    /// A first run writes CampaignFileManager.dat and shows the registration notice.
    /// </summary>
    [Fact]
    public void Start()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.Start();
            Assert.True(File.Exists(Path.Combine(Driver.WorkFolder, "CampaignFileManager.dat")));
            Assert.True(Driver.SawDialog("INFORMATION:\n\nIf you have not yet registered"));
            Assert.Equal(new[] { "Connect", "Campaigns", "Files" }, Driver.Control<TabControl>("MainTabControl").TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Equal(new[] { "About", "Help" }, Driver.Form.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.NotNull(Driver.Control<PictureBox>("PictureBoxLogo").Image);
            Driver.ShowTab("Files");
            // The form changes width with the tab: 905 on Files, and back to 288 on Connect.
            Assert.Equal(905, Driver.Form.Width);
            Driver.ShowTab("Connect");
            Assert.Equal(288, Driver.Form.Width);
        }
    }

    [Fact]
    public void SignInWithEmailAndPassword()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.StartSignedIn();
            XmlDocument Settings = new XmlDocument();
            Settings.Load(Path.Combine(Driver.WorkFolder, "CampaignFileManager.dat"));
            Assert.Equal("user@mail.example", Settings.SelectSingleNode("//logon/email").InnerText);
            // Signing in with email and password stores this placeholder in place of a real user
            // id.
            Assert.Equal("user_id_not_required", Settings.SelectSingleNode("//logon/userId").InnerText);
            Assert.Equal(new[] { "home", "images", "pdfs", "sms" }, Driver.Node("TreeViewFiles", "File Manager").Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("No Files found.", Driver.Status2);
            Assert.True(Driver.Control<Button>("BtnGetData").Enabled);
        }
    }

    [Fact]
    public void SignInWithUserIdAndKey()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.Start();
            Driver.EditSettings("//enableSignInWithKey", "true");
            Driver.EditSettings("//logon/userId", "1001");
            Driver.EditSettings("//logon/email", "keyuser@mail.example");
            Driver.Restart();
            // The password view shows the link to sign in with a key, inside PanelSettings. This
            // is only offered after enableSignInWithKey is set and the program restarts.
            Driver.Call("Event_SignInUsingPwd");
            Assert.True(Driver.Control<Label>("LblLogInWithKey").Visible);
            Assert.Same(Driver.Control<Panel>("PanelSettings"), Driver.Control<Label>("LblLogInWithKey").Parent);
            Driver.Call("Event_SignInUsingKey");
            Driver.Control<TextBox>("TxtUserKey").Text = "KEY-1001-7F3A";
            Driver.Call("Event_SaveSettings");
            Driver.Wait();
            Assert.True(Driver.Get<bool>("CONNECT_TO_SERVER_OK"));
            Assert.Equal("No Files found.", Driver.Status2);
            XmlDocument Settings = new XmlDocument();
            Settings.Load(Path.Combine(Driver.WorkFolder, "CampaignFileManager.dat"));
            // A key sign-in that succeeds saves the key to the settings file.
            Assert.Equal("KEY-1001-7F3A", Settings.SelectSingleNode("//logon/key").InnerText);
        }
    }

    [Fact]
    public void BrowseFolder()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            string Id = Driver.Seed("images", "logo.png", "image/png", new byte[] { 1, 2, 3 });
            Driver.StartSignedIn();
            Driver.OpenFolder("images");
            Assert.Equal(new[] { "logo.png" }, Driver.Column("DataGridFiles", "File Name"));
            // The file was seeded just now, so its upload date is today, in "dd MMM yyyy" form.
            Assert.Equal(DateTime.Now.ToString("dd MMM yyyy"), Driver.Column("DataGridFiles", "Upload Date")[0]);
            // The size column shows the byte count: 3 seeded bytes give "3".
            Assert.Equal("3", Driver.Column("DataGridFiles", "Size (bytes)")[0]);
            Assert.Equal("image/png", Driver.Column("DataGridFiles", "Type")[0]);
            Assert.Equal(Id, Driver.Column("DataGridFiles", "File Id")[0]);
            Assert.Contains("Folder: images    File Count: 1", Driver.Status1);
            // With one file and no further records, the button that fetches more stays disabled.
            Assert.False(Driver.Control<Button>("BtnCheckForMoreRecs").Enabled);
        }
    }

    [Fact]
    public void UploadFile()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            string Local = Path.Combine(Driver.WorkFolder, "report.txt");
            File.WriteAllText(Local, "quarterly report");
            Driver.StartSignedIn();
            Driver.ShowTab("Files");
            Driver.ChooseFile("Open", Local);
            Driver.Call("Event_SelectLocalFile");
            Assert.Equal(Local, Driver.Text("LblLocalFile"));
            // The MIME type is shown as soon as the local file is chosen, taken from the ".txt"
            // name.
            Assert.Equal("text/plain", Driver.Text("LblMimeType"));
            Driver.Call("Event_FileUpload");
            Driver.Control<ListBox>("ListBoxFolder").SelectedItem = "images";
            Driver.Call("Event_UploadFile");
            Driver.Wait();
            // A new account's first stored file gets index 1, which is why the stored copy is read
            // from files/1.
            Assert.Equal("report.txt successfully uploaded to Server in Folder:images File Index: 1", Driver.Status1);
            XmlNode Stored = Driver.State().SelectSingleNode("//files/file");
            Assert.Equal("images", Stored["folder"].InnerText);
            Assert.Equal("quarterly report", File.ReadAllText(Path.Combine(Driver.DataFolder, "user@mail.example", "files", "1")));
        }
    }

    [Fact]
    public void PublishToWebsite()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            string Local = Path.Combine(Driver.WorkFolder, "photo.jpg");
            File.WriteAllBytes(Local, new byte[] { 0xFF, 0xD8, 0xFF });
            Driver.Start();
            Driver.EditSettings("//logon/email", "admin1@mail.example");
            Driver.Restart();
            // This account and password make the upload a publish, so the status line reports
            // "Published to" and not "uploaded".
            Driver.SignIn("admin1@mail.example", "admin");
            Driver.ShowTab("Files");
            Driver.ChooseFile("Open", Local);
            Driver.Call("Event_SelectLocalFile");
            Driver.Call("Event_FileUpload");
            Driver.Control<ListBox>("ListBoxFolder").SelectedItem = "images";
            Driver.Control<TextBox>("TxtAdminPublishTo").Text = "gallery";
            Driver.Control<TextBox>("TxtAdminPublishToDesc").Text = "Summer photos";
            Driver.Call("Event_UploadFile");
            Driver.Wait();
            Assert.Equal("photo.jpg successfully Published to:gallery", Driver.Status1);
            // The publish target and description go with the file, kept on the account that
            // published it.
            XmlNode Published = Driver.State("admin1@mail.example").SelectSingleNode("//published/item");
            Assert.Equal("gallery", Published["publishTo"].InnerText);
            Assert.Equal("Summer photos", Published["description"].InnerText);
        }
    }

    [Fact]
    public void DownloadAndOpenFile()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.Seed("home", "notes", "text/plain", Encoding.UTF8.GetBytes("hello"));
            Driver.StartSignedIn();
            Driver.OpenFolder("home");
            Driver.SelectRow("DataGridFiles", 0);
            Driver.Call("Event_GetFileFromServer");
            Driver.Wait();
            // The file was seeded as "notes" with no extension. It is saved to the output folder
            // as notes.txt, so the extension comes from its text/plain type.
            Assert.Equal("hello", File.ReadAllText(Driver.Output("notes.txt")));
            Assert.Equal("notes written to \"output\" Folder. Click on \"Open File\"", Driver.Status1);
            Assert.True(Driver.Control<Button>("BtnOpenFile").Enabled);
        }
    }

    [Fact]
    public void EditTextFile()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            string Id = Driver.Seed("home", "todo.txt", "text/plain", Encoding.UTF8.GetBytes("buy milk"));
            Driver.StartSignedIn();
            Driver.OpenFolder("home");
            Driver.SelectRow("DataGridFiles", 0);
            bool RequestEnded = false;
            Driver.Answer("File Editor", Editor =>
            {
                // The editor stays open for 1.5 s and then waits up to 2 s more for the fetching
                // thread to end. This checks that the fetch does not wait on the editor.
                System.Threading.Thread.Sleep(1500);
                // the request that brought the file ends while the editor is open
                RequestEnded = System.Threading.SpinWait.SpinUntil(() => !Driver.Get<System.Threading.Thread>("Thread_ServerRequest").IsAlive, 2000);
                Editor.Controls.OfType<TextBox>().Single().Text = "buy bread";
                // Save goes ahead even if the thread is still running. RequestEnded is checked
                // only after the upload has been verified.
                Editor.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            });
            Driver.Call("Event_EditFile");
            Driver.Wait();
            Driver.Pump(500);
            Driver.Wait();
            // Saving from the editor replaces the file under the same id and adds no second file.
            Assert.Equal("todo.txt successfully uploaded to Server in Folder:home File Index: " + Id, Driver.Status1);
            Assert.Equal("buy bread", File.ReadAllText(Path.Combine(Driver.DataFolder, "user@mail.example", "files", Id)));
            Assert.Single(Driver.State().SelectNodes("//files/file"));
            Assert.True(RequestEnded);
        }
    }

    [Fact]
    public void DeleteFile()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.Seed("home", "old.txt", "text/plain", new byte[] { 65 });
            Driver.Seed("home", "new.txt", "text/plain", new byte[] { 66 });
            Driver.StartSignedIn();
            Driver.OpenFolder("home");
            Driver.SelectRow("DataGridFiles", 0);
            Driver.Call("Event_DeleteFileOnServer");
            Driver.Wait();
            // Row 0 is the file seeded first, so the confirmation names old.txt.
            Assert.True(Driver.SawDialog("Are you sure you want to delete File: old.txt?"));
            Assert.Equal("File successfully deleted.", Driver.Status1);
            Assert.Equal(new[] { "new.txt" }, Driver.Column("DataGridFiles", "File Name"));
            // The grid and the stored file list must both lose only the deleted file.
            Assert.Equal(new[] { "new.txt" }, Driver.State().SelectNodes("//files/file/name").Cast<XmlNode>().Select(n => n.InnerText));
        }
    }

    [Fact]
    public void CreateAndDeleteFolders()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.StartSignedIn();
            Driver.ShowTab("Files");
            Driver.Control<TextBox>("TextBoxFolderName").Text = "reports";
            Driver.Call("Event_FolderCreate");
            Driver.Wait();
            Assert.Equal("Folder successfully created.", Driver.Status1);
            Assert.NotNull(Driver.Node("TreeViewFiles", "reports"));
            // The new folder is stored on the account on the service, not only added to the tree.
            Assert.Equal("reports", Driver.State().SelectSingleNode("//folders/folder").InnerText);
            Driver.Control<TreeView>("TreeViewFiles").SelectedNode = Driver.Node("TreeViewFiles", "reports");
            Driver.Call("Event_FolderDelete");
            Driver.Wait();
            Assert.Equal("Folder successfully deleted.", Driver.Status1);
            Assert.Null(Driver.Node("TreeViewFiles", "reports"));
            // Deleting the now-empty folder removes it from both the tree and the account.
            Assert.Empty(Driver.State().SelectNodes("//folders/folder"));
        }
    }

    // Campaigns tab, double-click "Create Campaign", fill in and Save
    public static void AddCampaign(ProgramDriver Driver, string Name, string Type, string Logo, string Text, bool FullColor = false)
    {
        Driver.ShowTab("Campaigns");
        Driver.DoubleClickNode("TreeViewAddress", "Create Campaign", "TreeViewAddressDoubleClick");
        Driver.Control<TextBox>("TxtCampaignName").Text = Name;
        Driver.Control<ComboBox>("CmbCampaignType").SelectedItem = Type;
        Driver.Call("CmbCampaignType_SelectedIndexChanged");
        Driver.Control<TextBox>("TxtCampaignLogo").Text = Logo;
        Driver.Control<TextBox>("TxtCampaignCoverLetterText").Text = Text;
        Driver.Control<CheckBox>("CheckBoxCampaignFullColor").Checked = FullColor;
        Driver.Call("Event_AddressBookCampaignAdd");
    }

    [Fact]
    public void CampaignProfiles()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.StartSignedIn();
            AddCampaign(Driver, "Spring Sale", "EMAIL", "Spring offers", "Dear <CUSTOMER_NAME>");
            // Choosing EMAIL relabels the logo field "Email Subject", so for this type
            // TxtCampaignLogo holds the subject.
            Assert.Equal("Email Subject", Driver.Text("LblCampaignLogo"));
            string Settings = Path.Combine(Driver.WorkFolder, "CampaignFileManager.dat");
            XmlDocument Saved = new XmlDocument();
            Saved.Load(Settings);
            // The profile is saved to the settings file, under the campaign's name, when Save is
            // pressed.
            Assert.Equal("EMAIL", Saved.SelectSingleNode("//campaignProfile[name='Spring Sale']/type").InnerText);
            Assert.NotNull(Driver.Node("TreeViewAddress", "Spring Sale"));

            Driver.DoubleClickNode("TreeViewAddress", "Spring Sale", "TreeViewAddressDoubleClick");
            Assert.Equal("Spring offers", Driver.Text("TxtCampaignLogo"));
            Driver.Control<TextBox>("TxtCampaignCoverLetterText").Text = "Hello <CUSTOMER_NAME>";
            Driver.Call("Event_AddressBookCampaignAdd");
            Saved.Load(Settings);
            // Editing an open profile overwrites it. Only one campaignProfile is there to read.
            Assert.Equal("Hello <CUSTOMER_NAME>", Saved.SelectSingleNode("//campaignProfile/coverLetterText").InnerText);

            Driver.DoubleClickNode("TreeViewAddress", "Spring Sale", "TreeViewAddressDoubleClick");
            Driver.Call("Event_AddressBookCampaignDelete");
            Saved.Load(Settings);
            Assert.Empty(Saved.SelectNodes("//campaignProfile"));
            Assert.Null(Driver.Node("TreeViewAddress", "Spring Sale"));

            // a name that holds an earlier campaign's name opens its own profile
            AddCampaign(Driver, "Spring", "SMS", "", "Hi");
            // "Spring" is a prefix of "Spring Sale". Opening "Spring Sale" must still load its own
            // subject, not the "Spring" profile.
            AddCampaign(Driver, "Spring Sale", "EMAIL", "Spring offers", "Dear <CUSTOMER_NAME>");
            Driver.DoubleClickNode("TreeViewAddress", "Spring Sale", "TreeViewAddressDoubleClick");
            Assert.Equal("Spring offers", Driver.Text("TxtCampaignLogo"));
        }
    }

    public static void FillContact(ProgramDriver Driver, string Name, string Mobile, string Email, string Town)
    {
        Driver.Control<TextBox>("TxtAddressBookName").Text = Name;
        Driver.Control<TextBox>("TxtAddressBookMobile").Text = Mobile;
        Driver.Control<TextBox>("TxtAddressBookEmail").Text = Email;
        Driver.Control<TextBox>("TxtAddressBookAddrTownCity").Text = Town;
    }

    [Fact]
    public void AddressBook()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.StartSignedIn();
            Driver.ShowTab("Campaigns");
            Driver.Call("Event_AddressBookGetData");
            Driver.Wait();
            // An empty address book is reported in words instead of as an empty grid.
            Assert.Equal("You have not added any entries to your address book. Click on Add.", Driver.Status1);

            Driver.Call("Event_AddressBookShowAdd");
            FillContact(Driver, "jane doe", "0412345678", "jane@example.com", "sydney");
            Driver.Control<ListBox>("ListBoxAddressCountry").SelectedItem = "Australia [au]";
            Driver.Call("Event_AddressBookAddSave");
            Driver.Wait();
            // Input typed in lowercase is shown title-cased ("Jane Doe"), while the mobile number
            // is stored exactly as typed.
            Assert.Equal(new[] { "Jane Doe" }, Driver.Column("DataGridViewAddressBook", "Name"));
            // The country list item "Australia [au]" is reduced to its code, "au".
            Assert.Equal("au", Driver.Column("DataGridViewAddressBook", "Country")[0]);
            Assert.Equal("0412345678", Driver.State().SelectSingleNode("//addressBook/address/mobileNo").InnerText);

            Driver.SelectRow("DataGridViewAddressBook", 0);
            Driver.Call("Event_AddressBookShowEdit");
            Driver.Control<TextBox>("TxtAddressBookAddrTownCity").Text = "melbourne";
            Driver.Control<TextBox>("TxtAddressBookEmail").Text = "jane@mail.example";
            Driver.Call("Event_AddressBookAddSave");
            Driver.Wait();
            Assert.Equal(new[] { "Melbourne" }, Driver.Column("DataGridViewAddressBook", "Town / City"));
            // Editing updates the same entry (still one address) and stores the new contact email.
            Assert.Equal("jane@mail.example", Driver.State().SelectSingleNode("//addressBook/address/email").InnerText);
            Assert.Single(Driver.State().SelectNodes("//addressBook/address"));

            Driver.Call("Event_AddressBookSelectAll");
            // Select All toggles: the first call ticks every row and the second clears them.
            Assert.Equal(new[] { "True" }, Driver.Column("DataGridViewAddressBook", "Sel"));
            Driver.Call("Event_AddressBookSelectAll");
            Assert.Equal(new[] { "False" }, Driver.Column("DataGridViewAddressBook", "Sel"));

            // This entry is added directly through the API, so it only appears after the next
            // Event_AddressBookGetData.
            Driver.Api().AddressBookAdd("", "john smith", "1 main st", "", "springfield", "il", "62701", "us", "john@example.com", "5551234");
            Driver.Call("Event_AddressBookGetData");
            Driver.Wait();
            Driver.SelectRow("DataGridViewAddressBook", 0);
            Driver.Call("Event_DeleteAddressBookEntry");
            Driver.Wait();
            // Row 0 was Jane Doe. The grid shows the remaining name title-cased, while the service
            // keeps "john smith" as sent.
            Assert.Equal(new[] { "John Smith" }, Driver.Column("DataGridViewAddressBook", "Name"));
            Assert.Equal(new[] { "john smith" }, Driver.State().SelectNodes("//addressBook/address/name").Cast<XmlNode>().Select(n => n.InnerText));
        }
    }

    // Two contacts on the service, the first without an address, loaded and ticked on the Campaigns tab
    public static void LoadContacts(ProgramDriver Driver)
    {
        Driver.Api().AddressBookAdd("", "mary major", "", "", "", "", "", "us", "mary@example.com", "5550001");
        Driver.Api().AddressBookAdd("", "john smith", "1 main st", "", "springfield", "il", "62701", "us", "john@example.com", "5551234");
        Driver.TickContacts();
    }

    // Signed in, a letter campaign (after a color one whose name it holds) and the two contacts ticked, Next: the Review
    public static void OpenReview(ProgramDriver Driver, string Text)
    {
        Driver.StartSignedIn();
        // "Letter" is full color and "Letters" is not. Selecting "Letters" must not pick up the
        // other profile, which SendCampaign checks through PrintColor "BW".
        AddCampaign(Driver, "Letter", "LETTER", "", Text, true);
        AddCampaign(Driver, "Letters", "LETTER", "", Text);
        LoadContacts(Driver);
        Driver.Control<TreeView>("TreeViewAddress").SelectedNode = Driver.Node("TreeViewAddress", "Letters");
        Driver.Call("Event_HVMNext");
    }

    [Fact]
    public void ReviewAndPreviewCampaign()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            OpenReview(Driver, "Dear <CUSTOMER_NAME>, <CURRENT_DATE>");
            Assert.Equal("Campaign Name: Letters [ LETTER ]", Driver.Control<ListBox>("ListBoxRecipientOptions").Items[0]);
            // John Smith's empty second address line leaves two spaces after "1 Main St".
            Assert.Equal("2. John Smith [ 1 Main St  Springfield IL 62701 (us) ]", Driver.Control<ListBox>("ListBoxRecipientAddresses").Items[1]);
            Assert.Equal("Dear <CUSTOMER_NAME>, <CURRENT_DATE>", Driver.Text("TxtAddressMessage"));

            Driver.Call("Event_PreviewMailItem");
            // Only the merged preview has a three-part name, "mailItem.<x>.pdf". It holds one page
            // for each of the two ticked contacts.
            string Merged = Directory.GetFiles(Path.Combine(Driver.WorkFolder, "output"), "mailItem.*.pdf").Single(f => Path.GetFileName(f).Split('.').Length == 3);
            Assert.Equal(2, PdfSharp.Pdf.IO.PdfReader.Open(Merged, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount);
        }
    }

    [Fact]
    public void SendCampaign()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            OpenReview(Driver, "Dear <CUSTOMER_NAME>");
            Driver.Call("Event_HVMNext");
            Driver.Wait();
            // Sending asks for confirmation and leaves exactly one mailItem XML in the output
            // folder.
            Assert.True(Driver.SawDialog("Proceed with Sending?"));
            Assert.Single(Directory.GetFiles(Path.Combine(Driver.WorkFolder, "output"), "mailItem.*.xml"));
            // Mary Major has no address, so she is logged as an error. The summary still counts
            // both records ("Sent 2 / 2") and notes 1 error.
            Assert.Equal(new[] { "Processing. Please wait...",
                "Could not send letter to \"Mary Major\" - \"missing address details\" [ 1 of 2 ]",
                "Sending letter to \"John Smith\" [ 2 of 2 ]", "",
                "Sent 2 / 2 [ 1 record had errors ] ", "Finished." },
                Driver.Control<ListBox>("ListBoxMailItemLog").Items.Cast<string>());
            XmlNode Letter = Driver.State().SelectSingleNode("//outbox/letter");
            Assert.Equal("John Smith", Letter["Name"].InnerText);
            Assert.Equal("BW", Letter["PrintColor"].InnerText);
            // Only John Smith's letter reaches the outbox, sent in black and white in Production
            // mode, with its PDF stored under the letter's id.
            Assert.Equal("Production", Letter["WorkMode"].InnerText);
            Assert.True(File.Exists(Path.Combine(Driver.DataFolder, "user@mail.example", "outbox", Letter["id"].InnerText + ".pdf")));
            Driver.Call("Event_MailItemSendOk");
            Assert.False(Driver.Control<Panel>("PanelSendMailItemLog").Visible);
        }
    }

    [Fact]
    public void Credits()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.StartSignedIn();
            Driver.ShowTab("Campaigns");
            Driver.DoubleClickNode("TreeViewAddress", "Credits", "TreeViewAddressDoubleClick");
            Assert.Equal("You do not have credit in your account, please add credit. Click on Help for more information.", Driver.Status2);
            Driver.SetCredit("user@mail.example", 1234);
            Driver.DoubleClickNode("TreeViewAddress", "Credits", "TreeViewAddressDoubleClick");
            // The credit is held in cents: 1234 is shown as $12.34.
            Assert.Equal("You have $12.34 (USD) in your account.", Driver.Status1);
        }
    }

    [Fact]
    public void AboutAndHelp()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            string Logo = Path.Combine(Driver.WorkFolder, "brand.png");
            using (System.Drawing.Bitmap Image = new System.Drawing.Bitmap(44, 12)) Image.Save(Logo, System.Drawing.Imaging.ImageFormat.Png);
            string[] Tabs = null;
            Driver.Start();
            Driver.ChooseFile("Please select your Logo", Logo);
            Driver.Answer("About", About =>
            {
                TabControl AboutTabs = About.Controls.OfType<TabControl>().Single();
                Tabs = AboutTabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                // Tab 3 is "Branding". Its button picks the logo chosen above and asks for a
                // restart.
                AboutTabs.SelectedIndex = 3;
                AboutTabs.TabPages[3].Controls[0].Controls.OfType<Button>().Single().PerformClick();
                About.DialogResult = DialogResult.OK;
            });
            Driver.Call("Event_MenuAboutThisApp");
            Assert.Equal(new[] { "About", "Letter Mailing Costs and Delivery Times", "Email and SMS", "Branding" }, Tabs);
            Assert.True(Driver.SawDialog("You will need to restart this Program"));
            Form Help = null;
            Driver.Answer("Help", Dialog => { Help = Dialog; Dialog.DialogResult = DialogResult.Yes; });
            Driver.Call("Event_MenuHelp");
            Assert.True(Driver.SawDialog("Help: "));
            // The Help dialog is disposed once it has been answered.
            Assert.True(Help.IsDisposed);
            Driver.Restart();
            // After a restart the chosen 44 x 12 logo is the one shown.
            Assert.Equal(44, Driver.Control<PictureBox>("PictureBoxLogo").Image.Width);
        }
    }

    [Fact]
    public void StatusBar()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.Seed("home", "a.txt", "text/plain", new byte[] { 65 });
            Driver.Start();
            Driver.StopService();
            // a sign-in has 60 s: no "taking too long" at 30 s
            Driver.Control<TextBox>("TxtUserEmail").Text = "user@mail.example";
            Driver.Control<TextBox>("TxtUserPassword").Text = "secret";
            Driver.Call("Event_SaveSettings");
            // Waits the full 30 s, pumping messages, to show that no "taking too long" warning
            // appears within that time.
            DateTime End = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < End && !Driver.Text("LblStatusLine3").Contains("taking too long")) Driver.Pump(100);
            Assert.DoesNotContain("taking too long", Driver.Text("LblStatusLine3"));
            Driver.Call("Event_CancelCommand");
            Driver.StartService();
            Driver.SignIn("user@mail.example", "secret");
            Driver.StopService();
            Driver.ShowTab("Files");
            Driver.Control<TreeView>("TreeViewFiles").SelectedNode = Driver.Node("TreeViewFiles", "home");
            Driver.Call("TreeViewDoubleClick");
            Driver.Pump(500);
            Driver.Call("Event_CancelCommand");
            Assert.Equal("Request Terminated.", Driver.Status2);

            Driver.Call("TreeViewDoubleClick");
            Driver.Wait(60);
            // With the service still stopped, the refresh times out and offers "Try Again".
            Assert.Equal("REFRESHING_FILE_LIST has timed out. Click on the \"Try Again\" Button.", Driver.Status2);

            Driver.StartService();
            Driver.Call("Event_ExecuteCommand");
            Driver.Wait();
            // Once the service is back, Event_ExecuteCommand runs the timed-out refresh again and
            // lists the seeded file.
            Assert.Equal(new[] { "a.txt" }, Driver.Column("DataGridFiles", "File Name"));
        }
    }

    [Fact]
    public void Exit()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.StartSignedIn();
            Driver.StopService();
            Driver.Call("Event_ExecuteCommand");
            Driver.Pump(500);
            Driver.Close(DialogResult.Cancel);
            Assert.True(Driver.SawDialog("Are you sure you want to exit?"));
            // Cancelling the exit prompt keeps the form open.
            Assert.False(Driver.Form.IsDisposed);
            // the request goes on, to its end
            Assert.True(Driver.Get<System.Threading.Thread>("Thread_Timer").IsAlive);
            Driver.Call("Event_CancelCommand");
            Driver.StartService();
            Driver.EditSettings("//deleteOutputFolderOnExit", "true");
            Driver.Restart();
            // The output folder exists while the program runs. With deleteOutputFolderOnExit set,
            // it is deleted once the exit is confirmed.
            Assert.True(Directory.Exists(Path.Combine(Driver.WorkFolder, "output")));
            Driver.Close(DialogResult.OK);
            Assert.True(Driver.Form.IsDisposed);
            Assert.False(Directory.Exists(Path.Combine(Driver.WorkFolder, "output")));
        }
    }
}
