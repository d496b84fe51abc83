// Stand-in for the online mail service's XML API, the service that TalroNor.ObvibexConnection,
// ObvibexFileAPI and ObvibexMailItem post their forms to. The real service cannot be reached from here:
// this small replacement answers the same posts on a loopback port and keeps its state as files in a
// data folder (accounts.xml, service.xml, and a folder for each account with its files and outbox).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

namespace MailServiceStub
{
    public class MailService
    {
        private static readonly string[] SYSTEM_FOLDERS = { "home", "images", "pdfs", "sms" };

        private HttpListener Listener = new HttpListener();
        private string DATA_FOLDER = "";

        // MailService.exe PORT DATA_FOLDER
        public static void Main(string[] args)
        {
            new MailService().Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("Mail service replacement: http://127.0.0.1:" + args[0] + "/API  data: " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int Port, string DataFolder)
        {
            DATA_FOLDER = DataFolder;
            Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            Listener.Start();
            Thread ServeThread = new Thread(Serve);
            ServeThread.IsBackground = true;
            ServeThread.Start();
        }

        public void Stop()
        {
            Listener.Close();
        }

        private void Serve()
        {
            while (Listener.IsListening)
            {
                HttpListenerContext Context;
                try { Context = Listener.GetContext(); }
                catch (Exception) { return; }

                string Result;
                try
                {
                    string Body = new StreamReader(Context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    Result = Execute(HttpUtility.ParseQueryString(Body));
                }
                catch (Exception ex)
                {
                    Result = Error(ex.Message);
                }
                byte[] Data = Encoding.UTF8.GetBytes(Result);
                Context.Response.ContentType = "text/xml; charset=utf-8";
                Context.Response.OutputStream.Write(Data, 0, Data.Length);
                Context.Response.Close();
            }
        }

        private string Execute(NameValueCollection Form)
        {
            XmlNode Account = FindAccount(Form);
            if (Account == null) return Error("Invalid User Id, Email, Key or Password.");

            string AccountFolder = Path.Combine(DATA_FOLDER, Account["email"].InnerText);
            Directory.CreateDirectory(Path.Combine(AccountFolder, "files"));
            Directory.CreateDirectory(Path.Combine(AccountFolder, "outbox"));
            string StateFile = Path.Combine(AccountFolder, "state.xml");
            XmlDocument State = new XmlDocument();
            if (File.Exists(StateFile)) State.Load(StateFile);
            else State.LoadXml("<state><nextId>1</nextId><folders/><files/><addressBook/><outbox/><published/></state>");

            string Result;
            switch (Form["function"])
            {
                case "get_file_list": return GetFileList(Form, State);
                case "get_file": return GetFile(Form, State, AccountFolder);
                case "address_book_get": return AddressBookGet(State, Int(Form["range_start"]), Int(Form["range_end"]));
                case "get_credits": return Answer("result", Account["credit"].InnerText);
                case "upload_file": Result = UploadFile(Form, State, AccountFolder); break;
                case "publish_photo": Result = PublishPhoto(Form, State, AccountFolder); break;
                case "delete_file": Result = DeleteFile(Form, State, AccountFolder); break;
                case "folder_create": Result = FolderCreate(Form, State); break;
                case "folder_delete": Result = FolderDelete(Form, State); break;
                case "address_book_add": Result = AddressBookAdd(Form, State); break;
                case "address_book_delete": Result = AddressBookDelete(Form, State); break;
                case "send_letter":
                    string Id = NextId(State);
                    File.WriteAllBytes(Path.Combine(AccountFolder, "outbox", Id + ".pdf"), Convert.FromBase64String(Form["base64Data"]));
                    Result = Send(State, Id, "letter", Form, "Name", "AddressLine1", "AddressLine2", "TownCity", "State", "ZipPostcode", "Country", "WorkMode", "PrintColor");
                    break;
                case "send_email": Result = Send(State, NextId(State), "email", Form, "ToEmail", "EmailSubject", "EmailMessage"); break;
                case "send_sms": Result = Send(State, NextId(State), "sms", Form, "sms_no", "sms_msg"); break;
                default: return Error("Unknown function: " + Form["function"]);
            }
            State.Save(StateFile);
            return Result;
        }

        // user_id, email and key, or user_id "no_id", email and UserPassword
        private XmlNode FindAccount(NameValueCollection Form)
        {
            XmlDocument Accounts = new XmlDocument();
            Accounts.Load(Path.Combine(DATA_FOLDER, "accounts.xml"));
            foreach (XmlNode Account in Accounts.SelectNodes("//account"))
            {
                if (!Account["email"].InnerText.Equals(Form["email"], StringComparison.OrdinalIgnoreCase)) continue;
                if ("no_id".Equals(Form["user_id"]))
                {
                    if (Matches(Account["password"], Form["UserPassword"])) return Account;
                }
                else if (Account["userId"].InnerText.Equals(Form["user_id"]) && Matches(Account["key"], Form["key"])) return Account;
            }
            return null;
        }

        private static bool Matches(XmlNode Secret, string Given)
        {
            return Secret.InnerText.Length > 0 && Secret.InnerText.Equals(Given);
        }

        private string GetFileList(NameValueCollection Form, XmlDocument State)
        {
            XmlDocument Doc = NewDocument();
            XmlDocument Service = new XmlDocument();
            Service.Load(Path.Combine(DATA_FOLDER, "service.xml"));
            foreach (XmlNode Node in Service.DocumentElement.ChildNodes)
                if (Node is XmlElement) Doc.DocumentElement.AppendChild(Doc.ImportNode(Node, true));

            XmlNode SysFolders = Add(Doc.DocumentElement, "sysFolders", null);
            foreach (string Name in SYSTEM_FOLDERS) Add(Add(SysFolders, "folder", null), "name", Name);
            XmlNode UserFolders = Add(Doc.DocumentElement, "userFolders", null);
            foreach (XmlNode Folder in State.SelectNodes("//folders/folder"))
                Add(Add(UserFolders, "folder", null), "name", Folder.InnerText);

            int Start = Int(Form["range_start"]), End = Int(Form["range_end"]), Index = 0;
            XmlNode Files = Add(Doc.DocumentElement, "files", null);
            foreach (XmlNode File in State.SelectNodes("//files/file"))
            {
                if (!File["folder"].InnerText.Equals(Form["folder"])) continue;
                if (Index >= Start && Index < End)
                {
                    XmlNode Entry = Add(Files, "file", null);
                    foreach (string Field in new[] { "id", "date", "name", "size", "type", "publicFileId" })
                        Add(Entry, Field, File[Field].InnerText);
                }
                Index++;
            }
            XmlNode Info = Add(Doc.DocumentElement, "info", null);
            if (Files.ChildNodes.Count == 0) Add(Info, "error", "No Files Found");
            else Add(Info, "checkForMoreRecords", Index > End ? "Y" : "N");
            return Doc.OuterXml;
        }

        private string GetFile(NameValueCollection Form, XmlDocument State, string AccountFolder)
        {
            XmlNode File = FindFile(State, Form["file_id"]);
            if (File == null) return Error("File not found.");
            XmlDocument Doc = NewDocument();
            XmlNode Entry = Add(Doc.DocumentElement, "file", null);
            Add(Entry, "id", File["id"].InnerText);
            Add(Entry, "name", File["name"].InnerText);
            Add(Entry, "type", File["type"].InnerText);
            Add(Entry, "data", Convert.ToBase64String(System.IO.File.ReadAllBytes(Path.Combine(AccountFolder, "files", File["id"].InnerText))));
            return Doc.OuterXml;
        }

        private string UploadFile(NameValueCollection Form, XmlDocument State, string AccountFolder)
        {
            string Folder = Form["folder"];
            if (Array.IndexOf(SYSTEM_FOLDERS, Folder) == -1 && FindFolder(State, Folder) == null) return Error("Folder not found: " + Folder);

            XmlNode File = FindFile(State, Form["overwrite_id"]);
            if (File == null)
            {
                File = Add(State.SelectSingleNode("//files"), "file", null);
                foreach (string Field in new[] { "id", "folder", "date", "name", "size", "type", "publicFileId" }) Add(File, Field, "");
                File["id"].InnerText = NextId(State);
                File["folder"].InnerText = Folder;
            }
            byte[] Data = Convert.FromBase64String(Form["base64Data"]);
            System.IO.File.WriteAllBytes(Path.Combine(AccountFolder, "files", File["id"].InnerText), Data);
            File["date"].InnerText = DateTime.Now.ToString("yyyyMMdd HH:mm:ss");
            File["name"].InnerText = Form["file_name"];
            File["size"].InnerText = Data.Length.ToString();
            File["type"].InnerText = Form["mime_type"];
            return Answer("uploadFileId", File["id"].InnerText);
        }

        private string PublishPhoto(NameValueCollection Form, XmlDocument State, string AccountFolder)
        {
            string Result = UploadFile(Form, State, AccountFolder);
            XmlDocument Doc = new XmlDocument();
            Doc.LoadXml(Result);
            XmlNode FileId = Doc.SelectSingleNode("//info/uploadFileId");
            if (FileId == null) return Result;
            FindFile(State, FileId.InnerText)["publicFileId"].InnerText = FileId.InnerText;
            XmlNode Item = Add(State.SelectSingleNode("//published"), "item", null);
            Add(Item, "fileId", FileId.InnerText);
            Add(Item, "publishTo", Form["publish_to"]);
            Add(Item, "description", Form["description"]);
            return Result;
        }

        private string DeleteFile(NameValueCollection Form, XmlDocument State, string AccountFolder)
        {
            XmlNode File = FindFile(State, Form["file_id"]);
            if (File == null) return Error("File not found.");
            File.ParentNode.RemoveChild(File);
            System.IO.File.Delete(Path.Combine(AccountFolder, "files", File["id"].InnerText));
            return Answer("result", "File deleted.");
        }

        private string FolderCreate(NameValueCollection Form, XmlDocument State)
        {
            string Name = (Form["folder_name"] ?? "").Trim();
            if (Name.Length == 0) return Error("Enter a Folder Name.");
            if (Array.IndexOf(SYSTEM_FOLDERS, Name) > -1 || FindFolder(State, Name) != null) return Error("Folder already exists: " + Name);
            Add(State.SelectSingleNode("//folders"), "folder", Name);
            return Answer("result", "Folder created.");
        }

        private string FolderDelete(NameValueCollection Form, XmlDocument State)
        {
            string Name = Form["folder_name"];
            if (Array.IndexOf(SYSTEM_FOLDERS, Name) > -1) return Error("Cannot delete a system folder: " + Name);
            XmlNode Folder = FindFolder(State, Name);
            if (Folder == null) return Error("Folder not found: " + Name);
            foreach (XmlNode File in State.SelectNodes("//files/file"))
                if (File["folder"].InnerText.Equals(Name)) return Error("Folder has files: " + Name);
            Folder.ParentNode.RemoveChild(Folder);
            return Answer("result", "Folder deleted.");
        }

        private string AddressBookGet(XmlDocument State, int Start, int End)
        {
            XmlDocument Doc = NewDocument();
            XmlNode Book = Add(Doc.DocumentElement, "addressBook", null);
            XmlNodeList Entries = State.SelectNodes("//addressBook/address");
            for (int i = Start; i < End && i < Entries.Count; i++)
            {
                XmlNode Entry = Doc.ImportNode(Entries[i], true);
                foreach (XmlNode Field in Entry.ChildNodes)
                    if (Field.InnerText.Length == 0) Field.InnerText = "null";
                Book.AppendChild(Entry);
            }
            if (Book.ChildNodes.Count == 0) Add(Add(Doc.DocumentElement, "info", null), "error", "No Entries Found");
            return Doc.OuterXml;
        }

        // the contact's email comes as contact_email, since email names the account
        private string AddressBookAdd(NameValueCollection Form, XmlDocument State)
        {
            XmlNode Entry;
            if (String.IsNullOrEmpty(Form["id"]))
            {
                Entry = Add(State.SelectSingleNode("//addressBook"), "address", null);
                Add(Entry, "id", NextId(State));
            }
            else
            {
                Entry = FindById(State, "//addressBook/address", Form["id"]);
                if (Entry == null) return Error("Entry not found.");
            }
            foreach (string Field in new[] { "name", "addressLine1", "addressLine2", "townCity", "state", "postcode", "country", "email", "mobileNo" })
            {
                if (Entry[Field] == null) Add(Entry, Field, "");
                Entry[Field].InnerText = Form[Field == "email" ? "contact_email" : Field] ?? "";
            }
            return AddressBookGet(State, 0, int.MaxValue);
        }

        private string AddressBookDelete(NameValueCollection Form, XmlDocument State)
        {
            XmlNode Entry = FindById(State, "//addressBook/address", Form["id"]);
            if (Entry == null) return Error("Entry not found.");
            Entry.ParentNode.RemoveChild(Entry);
            return Answer("result", "Entry deleted.");
        }

        // keeps what was sent in the outbox, each field under its own name
        private string Send(XmlDocument State, string Id, string Kind, NameValueCollection Form, params string[] Fields)
        {
            XmlNode Item = Add(State.SelectSingleNode("//outbox"), Kind, null);
            Add(Item, "id", Id);
            Add(Item, "date", DateTime.Now.ToString("yyyyMMdd HH:mm:ss"));
            foreach (string Field in Fields) Add(Item, Field, Form[Field] ?? "");
            return Answer("result", Kind + " " + Id + " sent.");
        }

        private static XmlNode FindFile(XmlDocument State, string Id) { return FindById(State, "//files/file", Id); }

        private static XmlNode FindById(XmlDocument State, string Path, string Id)
        {
            foreach (XmlNode Node in State.SelectNodes(Path))
                if (Node["id"].InnerText.Equals(Id)) return Node;
            return null;
        }

        private static XmlNode FindFolder(XmlDocument State, string Name)
        {
            foreach (XmlNode Folder in State.SelectNodes("//folders/folder"))
                if (Folder.InnerText.Equals(Name)) return Folder;
            return null;
        }

        private static string NextId(XmlDocument State)
        {
            XmlNode Next = State.SelectSingleNode("//nextId");
            string Id = Next.InnerText;
            Next.InnerText = (int.Parse(Id) + 1).ToString();
            return Id;
        }

        private static int Int(string Value)
        {
            int Result;
            return int.TryParse(Value, out Result) ? Result : 0;
        }

        private static XmlDocument NewDocument()
        {
            XmlDocument Doc = new XmlDocument();
            Doc.AppendChild(Doc.CreateElement("document"));
            return Doc;
        }

        private static XmlNode Add(XmlNode Parent, string Name, string Text)
        {
            XmlNode Node = (Parent.OwnerDocument ?? (XmlDocument)Parent).CreateElement(Name);
            if (Text != null) Node.InnerText = Text;
            return Parent.AppendChild(Node);
        }

        private static string Answer(string Name, string Text)
        {
            XmlDocument Doc = NewDocument();
            Add(Add(Doc.DocumentElement, "info", null), Name, Text);
            return Doc.OuterXml;
        }

        private static string Error(string Text)
        {
            return Answer("error", Text);
        }
    }
}
