/*
 * Tests the rules, refusals and error paths of the campaign and file manager, mostly by driving
 * the running form through a ProgramDriver and checking status text, dialogs, control state and
 * the stored state XML. Each UI test creates its own driver in a using block, seeds contacts,
 * folders or files through the driver or its service client before sign-in, then calls event
 * handlers by name and waits for background work before asserting. The last three tests call
 * formatting and type-lookup helpers directly, with no form running.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Extras;
using TalroNor;
using Xunit;

// The rules, branches and error paths that the jobs rest on
public class RuleTests
{
    /// <summary>
    /// Covers the three client failures in turn: a call made before any connect, a connect with the
    /// wrong key, and a call after the service has been stopped.
    /// </summary>
    [Fact]
    public void ServiceClientErrors()
    {
        ObvibexFileAPI NotConnected = new ObvibexFileAPI();
        // No connect call comes first, so the client records an error instead of throwing, and
        // HasError and GetError read it back.
        NotConnected.GetCredits();
        Assert.True(NotConnected.HasError());
        Assert.StartsWith("You have not yet connected.", NotConnected.GetError());

        using (ProgramDriver Driver = new ProgramDriver())
        {
            ObvibexFileAPI WrongKey = new ObvibexFileAPI();
            WrongKey.SecureConnect("1001", "keyuser@mail.example", "WRONG");
            WrongKey.GetFileList("home");
            Assert.Contains("Invalid User Id", WrongKey.GetError());

            // The service is stopped before Api() hands out a client, so the next request fails on
            // the network and gives the fixed reconnect message.
            Driver.StopService();
            ObvibexFileAPI Unreachable = Driver.Api();
            Unreachable.GetFileList("home");
            Assert.True(Unreachable.HasError());
            Assert.Equal("Could not connect to server. Try again.", Unreachable.GetError());
        }
    }

    [Fact]
    public void WrongPasswordAndEmailWithoutAt()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.Start();
            // The sign-in email "user" has no @, and after the failed sign-in the stored EMAIL
            // holds it with a fixed domain appended.
            Driver.SignIn("user", "secret");
            Assert.True(Driver.SawDialog("ERROR: Invalid Credentials."));
            Assert.Equal("user@mellaza.com", Driver.Get<string>("EMAIL"));
            // After a refused sign-in the flag stays false and the save button stays enabled, so
            // the user can try again.
            Assert.False(Driver.Get<bool>("CONNECT_TO_SERVER_OK"));
            Assert.True(Driver.Control<Button>("BtnSaveConnectSettings").Enabled);
        }
    }

    [Fact]
    public void EmptyFolderAndPagingPast100Files()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            // Seeds 105 one-byte PDFs, five more than the 100 rows one page holds, so a second
            // page must exist.
            for (int i = 0; i < 105; i++) Driver.Seed("pdfs", "letter" + i + ".pdf", "application/pdf", new byte[] { 37 });
            Driver.StartSignedIn();
            Driver.OpenFolder("images");
            // "images" has no seeded files, so the empty-folder status shows and the grid has no
            // rows.
            Assert.Equal("No Files found.", Driver.Status2);
            Assert.Empty(Driver.Control<DataGridView>("DataGridFiles").Rows);

            Driver.OpenFolder("pdfs");
            Assert.Equal(100, Driver.Control<DataGridView>("DataGridFiles").Rows.Count);
            Assert.True(Driver.Control<Button>("BtnCheckForMoreRecs").Enabled);
            // The check-for-more handler runs on a background thread, so Wait is needed before
            // reading the grid.
            Driver.Call("Event_CheckForMoreRecsCommand");
            Driver.Wait();
            // The grid shows only the five files of the second page, letter100 to letter104, and
            // not all 105, and the button is then disabled because nothing is left.
            Assert.Equal(new[] { "letter100.pdf", "letter101.pdf", "letter102.pdf", "letter103.pdf", "letter104.pdf" }, Driver.Column("DataGridFiles", "File Name"));
            Assert.False(Driver.Control<Button>("BtnCheckForMoreRecs").Enabled);
        }
    }

    [Fact]
    public void ContactValidation()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.StartSignedIn();
            Driver.ShowTab("Campaigns");
            Driver.Call("Event_AddressBookShowAdd");
            // Each row holds name, mobile, email and the expected message, ordered so that each
            // case passes every check before the one it targets: empty name, then empty mobile,
            // then a mobile with a dash, then an email with nothing after the @.
            string[,] Cases = {
                { "", "0412345678", "", "Name is a mandatory field." },
                { "jane", "", "", "Mobile No is a mandatory field." },
                { "jane", "0412-345", "", "Only numbers are valid for Mobile No." },
                { "jane", "0412345678", "jane@", "Email is in an invalid format." } };
            for (int i = 0; i < Cases.GetLength(0); i++)
            {
                JobTests.FillContact(Driver, Cases[i, 0], Cases[i, 1], Cases[i, 2], "");
                Driver.Call("Event_AddressBookAddSave");
                Assert.Equal(Cases[i, 3], Driver.Text("LabelHVMStep2Message"));
            }
            // Every case is refused, so no state file is written under the user's folder.
            Assert.False(File.Exists(Path.Combine(Driver.DataFolder, "user@mail.example", "state.xml")));
        }
    }

    [Fact]
    public void CampaignLogoAndAttachmentChecks()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.Start();
            // Writes a zero-filled file of the given size into the work folder and returns its
            // path, so only the name's extension and the size matter to the checks.
            Func<string, int, string> Local = (Name, Size) => { string F = Path.Combine(Driver.WorkFolder, Name); File.WriteAllBytes(F, new byte[Size]); return F; };
            // 511999 bytes passes and 512000 fails, so the logo and attachment limits are strictly
            // below 512000 bytes.
            Assert.True((bool)Driver.Call("Campaign_Validate_Logo", Local("logo.png", 511999)));
            Assert.False((bool)Driver.Call("Campaign_Validate_Logo", Local("logo.gif", 10)));
            Assert.Equal("Only JPG and PNG Files are valid for logo.", Driver.Text("LabelHVMStep2Message"));
            Assert.False((bool)Driver.Call("Campaign_Validate_Logo", Local("big.jpg", 512000)));
            Assert.Equal("Max File Size for Logo is 512000 bytes.", Driver.Text("LabelHVMStep2Message"));
            Assert.True((bool)Driver.Call("Campaign_Validate_Attachment", Local("terms.pdf", 100)));
            Assert.False((bool)Driver.Call("Campaign_Validate_Attachment", Local("terms.txt", 100)));
            Assert.Equal("Only PDF Files are valid for attachment.", Driver.Text("LabelHVMStep2Message"));
            Assert.False((bool)Driver.Call("Campaign_Validate_Attachment", Local("big.pdf", 512000)));
            Assert.Equal("Max File Size for Attachment is 512000 bytes.", Driver.Text("LabelHVMStep2Message"));
            // With an SMS campaign selected, the same GIF that failed earlier now passes, so the
            // logo checks are skipped for SMS.
            Driver.Control<ComboBox>("CmbCampaignType").SelectedItem = "SMS";
            Assert.True((bool)Driver.Call("Campaign_Validate_Logo", Local("logo.gif", 10)));
        }
    }

    [Fact]
    public void FileSizeAndSelectionRefusals()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            // A seeded file of exactly 1024000 bytes is enough to refuse a download, so the limit
            // is below that size.
            Driver.Seed("home", "huge.bin", "application/zip", new byte[1024000]);
            Driver.StartSignedIn();
            Driver.OpenFolder("home");
            Driver.SelectRow("DataGridFiles", 0);
            Driver.Call("Event_GetFileFromServer");
            Assert.Equal("ERROR: Cannot perform DOWNLOADING_FILE_FROM_SERVER on a file greater than 1024000 bytes.", Driver.Status2);

            // Opens the upload view; the first upload has a folder but no local file, so the file
            // check fails first.
            Driver.Call("Event_FileUpload");
            Driver.Control<ListBox>("ListBoxFolder").SelectedItem = "home";
            Driver.Call("Event_UploadFile");
            Assert.StartsWith("ERROR: Please select a local file.", Driver.Status2);
            string Big = Path.Combine(Driver.WorkFolder, "big.bin");
            // 1023999 bytes passes the size check, so the folder check is the one that fails here
            // once the folder selection is cleared.
            File.WriteAllBytes(Big, new byte[1023999]);
            Driver.Control<Label>("LblUploadFile").Text = Big;
            Driver.Control<ListBox>("ListBoxFolder").ClearSelected();
            Driver.Call("Event_UploadFile");
            Assert.StartsWith("ERROR: Please select Folder.", Driver.Status2);
            // Growing the same file to 1024000 bytes and choosing a folder again makes the size
            // limit the only failing rule.
            File.WriteAllBytes(Big, new byte[1024000]);
            Driver.Control<ListBox>("ListBoxFolder").SelectedItem = "home";
            Driver.Call("Event_UploadFile");
            Assert.Equal("ERROR: Maximum file size for upload is 1024000 bytes.", Driver.Status2);
            // Only the seeded file remains in the state, so no refused upload was stored.
            Assert.Single(Driver.State().SelectNodes("//files/file"));
        }
    }

    [Fact]
    public void FolderRefusals()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            // The "full" folder is created and given a file before sign-in, so the tree shows it
            // with content.
            Driver.Api().FolderCreate("full");
            Driver.Seed("full", "a.txt", "text/plain", new byte[] { 65 });
            Driver.StartSignedIn();
            Driver.ShowTab("Files");
            // A name of a single space counts as empty.
            Driver.Control<TextBox>("TextBoxFolderName").Text = " ";
            Driver.Call("Event_FolderCreate");
            Assert.Equal("Enter a Folder Name.", Driver.Status2);
            // "home" is refused at once, with no wait, so the refusal comes before any server
            // call.
            Driver.Control<TreeView>("TreeViewFiles").SelectedNode = Driver.Node("TreeViewFiles", "home");
            Driver.Call("Event_FolderDelete");
            Assert.Equal("Cannot delete this folder. [ home ]", Driver.Status2);
            Driver.Control<TreeView>("TreeViewFiles").SelectedNode = Driver.Node("TreeViewFiles", "full");
            Driver.Call("Event_FolderDelete");
            // Deleting "full" needs a wait because the file check runs in the background; the
            // folder is still in the state afterwards.
            Driver.Wait();
            Assert.Equal("Cannot delete folders with files in them.", Driver.Status2);
            Assert.NotNull(Driver.State().SelectSingleNode("//folders/folder"));
        }
    }

    [Fact]
    public void EditRefusedForOtherTypesAndCloseUploadsNothing()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            // Row 0 is the PNG and row 1 the text file, in seeding order; the Id of the text file
            // is kept to find its stored bytes.
            Driver.Seed("home", "a.png", "image/png", new byte[] { 1 });
            string Id = Driver.Seed("home", "b.txt", "text/plain", Encoding.UTF8.GetBytes("keep"));
            Driver.StartSignedIn();
            Driver.OpenFolder("home");
            Driver.SelectRow("DataGridFiles", 0);
            Driver.Call("Event_EditFile");
            Driver.Wait();
            Assert.Equal("Cannot perform an Edit on File Type: image/png", Driver.Status2);

            // The handler that clicks Close is registered before the editor opens, so it runs as
            // soon as the dialog appears.
            Driver.Answer("File Editor", Editor => Editor.Controls.OfType<Button>().Single(b => b.Text == "Close").PerformClick());
            Driver.SelectRow("DataGridFiles", 1);
            Driver.Call("Event_EditFile");
            Driver.Wait();
            Driver.Pump(1500);
            // The editor title carries the file's index and name; after Close the stored bytes
            // still read "keep" and the state still holds two files, so closing uploads nothing.
            Assert.True(Driver.SawDialog("File Editor [ File Index: " + Id + "   Name: b.txt ]"));
            Assert.Equal("keep", File.ReadAllText(Path.Combine(Driver.DataFolder, "user@mail.example", "files", Id)));
            Assert.Equal(2, Driver.State().SelectNodes("//files/file").Count);
        }
    }

    [Fact]
    public void ReviewNeedsRecipientsAndCampaign()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            Driver.StartSignedIn();
            // A campaign exists but no contacts are loaded, so the next step is refused for lack
            // of recipients.
            JobTests.AddCampaign(Driver, "Texts", "SMS", "", "Hi");
            Driver.Control<TreeView>("TreeViewAddress").SelectedNode = Driver.Node("TreeViewAddress", "Texts");
            Driver.Call("Event_HVMNext");
            Assert.Equal("Select Recipient/s.", Driver.Text("LabelHVMStep2Message"));
            JobTests.LoadContacts(Driver);
            // Once contacts are loaded, selecting the "Credits" node, which is not a campaign,
            // gives the campaign message, and step three stays hidden.
            Driver.Control<TreeView>("TreeViewAddress").SelectedNode = Driver.Node("TreeViewAddress", "Credits");
            Driver.Call("Event_HVMNext");
            Assert.Equal("Select a Campaign from \"Current Campaigns\".", Driver.Text("LabelHVMStep2Message"));
            Assert.False(Driver.Control<Panel>("PanelHVMStep3").Visible);
        }
    }

    // CreateMailItem's statuses, then what WS_SendMailItem sends for SMS and email
    [Fact]
    public void MailItemStatusesAndWhatIsSent()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            // The first contact has a street address and an Australian mobile but no email; the
            // second has an email only, so each mail type finds one contact missing details.
            Driver.Api().AddressBookAdd("", "test person & co", "1 main st", "", "perth", "wa", "6000", "au", "", "0412345678");
            Driver.Api().AddressBookAdd("", "no phone", "", "", "", "", "", "us", "nophone@example.com", "");
            Driver.StartSignedIn();
            Driver.TickContacts();
            // A 200-character message is set so the SMS length limit can be seen in what is sent.
            Driver.Control<TextBox>("TxtAddressMessage").Text = new string('x', 200);

            XmlDocument Letter = Driver.MailItem("LETTER");
            Assert.Equal(new[] { "READY_FOR_SENDING", "MISSING_ADDRESS_DETAILS" }, Letter.SelectNodes("//mailItem/status").Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal("True", Letter.SelectSingleNode("//mailItem/testingMode").InnerText);
            // The name is title-cased word by word, and the ampersand survives the trip through
            // XML.
            Assert.Equal("Test Person & Co", Letter.SelectSingleNode("//mailItem/name").InnerText);
            XmlDocument Sms = Driver.MailItem("SMS");
            Assert.Equal(new[] { "READY_FOR_SENDING", "MISSING_PHONE_NO" }, Sms.SelectNodes("//mailItem/status").Cast<XmlNode>().Select(n => n.InnerText));
            // The Australian mobile 0412345678 loses its leading zero and gains the 61 dial code,
            // giving 61412345678.
            Assert.Equal("61412345678", Sms.SelectSingleNode("//mailItem/mobile").InnerText);

            foreach (string Type in new[] { "SMS", "EMAIL" })
            {
                // Each pass writes a fresh mail item file, resets the index to 0 and gives a new
                // log, then runs SEND_MAIL_ITEM on the command thread and waits for it.
                Driver.Set("PDF_MAIL_ITEM_RECORD", Driver.Output("mailItem." + Driver.Call("CreateMailItem") + ".xml"));
                Driver.Set("PDF_MAIL_ITEM_CURRENT_INDEX", 0);
                Driver.Set("SbLog", new StringBuilder());
                Driver.Set("CURRENT_COMMAND", "SEND_MAIL_ITEM");
                Driver.Call("Thread_ProcessCommand");
                Driver.Wait();
                // After the SMS pass the campaign type is switched, so the second pass sends
                // email.
                if (Type == "SMS") Driver.Set("CAMPAIGN_TYPE", "EMAIL");
            }
            XmlNode Sent = Driver.State().SelectSingleNode("//outbox/sms");
            Assert.Equal("61412345678", Sent["sms_no"].InnerText);
            // The sent text is "SMSAPI" followed by only 160 of the 200 x characters.
            Assert.Equal("SMSAPI" + new string('x', 160), Sent["sms_msg"].InnerText);
            Assert.Equal("nophone@example.com", Driver.State().SelectSingleNode("//outbox/email/ToEmail").InnerText);
            Assert.Equal("[ From: user@mail.example ] (no subject)", Driver.State().SelectSingleNode("//outbox/email/EmailSubject").InnerText);
            // The value set here comes back as the email subject, with its ampersand intact, where
            // the subject was "(no subject)" before it was set.
            Driver.Set("PDF_LOGO_FILENAME", "News & tips");
            Assert.Equal("News & tips", Driver.MailItem("EMAIL").SelectSingleNode("//mailItem/subject").InnerText);
        }
    }

    [Fact]
    public void CountryNamesAndDialCodes()
    {
        using (ProgramDriver Driver = new ProgramDriver())
        {
            // "pm" is given no mobile, so its mobile stays empty instead of getting a dial code.
            foreach (string Country in new[] { "gn", "ws", "cd", "pm" })
                Driver.Api().AddressBookAdd("", "contact " + Country, "1 main st", "", "town", "st", "1000", Country, "", Country == "pm" ? "" : "612345678");
            Driver.StartSignedIn();
            Driver.TickContacts();
            Assert.Equal(new[] { "Guinea", "Samoa", "Congo Democratic Republic of", "Saint Pierre And Miquelon" }, Driver.MailItem("LETTER").SelectNodes("//mailItem/country").Cast<XmlNode>().Select(n => n.InnerText));
            // The mobile 612345678 has no leading zero and only gets the country's dial code in
            // front, for example 224 for "gn".
            Assert.Equal(new[] { "224612345678", "685612345678", "243612345678", "" }, Driver.MailItem("SMS").SelectNodes("//mailItem/mobile").Cast<XmlNode>().Select(n => n.InnerText));
        }
    }

    [Fact]
    public void Formatting()
    {
        // Creates the form object without running its constructor, so the helpers run without
        // building any controls; the reflection lookup finds both instance and static non-public
        // methods.
        object Program = FormatterServices.GetUninitializedObject(typeof(CampaignFileManager));
        Func<string, object[], object> Call = (Name, Args) => typeof(CampaignFileManager).GetMethod(Name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static).Invoke(Program, Args);
        // FormatDollar takes cents: 1234 gives "12.34", and 5 is padded to "0.05".
        Assert.Equal("12.34", Call("FormatDollar", new object[] { 1234 }));
        Assert.Equal("0.05", Call("FormatDollar", new object[] { 5 }));
        // A yyyyMMdd string becomes day, short month name and year.
        Assert.Equal("10 Dec 2026", Call("FormatDate", new object[] { "20261210" }));
        Assert.Equal("Jane Van Doe", Call("UppercaseWords", new object[] { "jane van doe" }));
        // An empty string comes back empty instead of failing.
        Assert.Equal("", Call("UppercaseWords", new object[] { "" }));
    }

    [Fact]
    public void MimeTypesAndFileTypes()
    {
        MIMEAssistant Mime = new MIMEAssistant();
        // The lookup uses only the extension, ignoring case and any path, so ".pdf" alone also
        // works; a name with no extension gives "unknown/unknown".
        Assert.Equal("image/jpeg", Mime.GetMIMEType("/home/me/Photo.JPG"));
        Assert.Equal("application/pdf", Mime.GetMIMEType(".pdf"));
        Assert.Equal("text/xml", Mime.GetMIMEType("feed.xml"));
        Assert.Equal("unknown/unknown", Mime.GetMIMEType("README"));
        FILETypeAssistant FileType = new FILETypeAssistant();
        // The reverse lookup maps a MIME type to an extension and returns "unknown" for an
        // unlisted type.
        Assert.Equal("jpg", FileType.GetFileType("image/jpeg"));
        Assert.Equal("txt", FileType.GetFileType("text/plain"));
        Assert.Equal("unknown", FileType.GetFileType("application/x-none"));
    }
}
