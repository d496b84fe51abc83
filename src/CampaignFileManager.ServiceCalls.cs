/*
 * Pairs of methods drive the form's calls to a remote file and address-book service. Each WS_
 * method opens a fresh ObjObvibexFileAPI connection with key or password credentials and makes one
 * request. It then stores the error flag and XML reply in the shared XML_RESULT_ERROR and
 * XML_RESULT fields. The matching OK_ method runs afterwards, reads those fields, parses the reply
 * through the shared ObjXmlDoc and NodeList, and updates the tree, list box, grids, status lines
 * and buttons, usually ending with RequestSuccess. CURRENT_COMMAND, FILE_EDIT_MODE, FILE_INDEX and
 * the folder and file name fields carry state between the two halves and between successive
 * requests.
 */
using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Text;
using System.Threading;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
    public partial class CampaignFileManager : Form
    {
        /// <summary>
        /// Rebuilds the whole folder and file view after a folder is created, by fetching the
        /// "home" listing again and running both list handlers on it.
        /// </summary>
        private void OK_FolderCreate()
        {
            // Marshals the call onto the UI thread, since everything below touches controls; the
            // method re-enters itself there and the worker-thread call returns at once.
            if (InvokeRequired) { Invoke(new MethodInvoker(OK_FolderCreate)); return; }
            if (!XML_RESULT_ERROR)
            {
                // Both folder views must be empty before repopulating, because
                // OK_GetFileList_Folders addresses tree nodes by a counter that starts at zero.
                TreeNodeServer.Nodes.Clear();
                ListBoxFolder.Items.Clear();
                THREAD_REQUEST_COMPLETE = true;
                THREAD_EXECUTE_COUNT = 0;
                // The file grid is cleared here because OK_GetFileList_Files only appends rows to
                // DataTableFiles.
                ClearDataGrid();
                // This request runs synchronously on the UI thread and overwrites XML_RESULT, so
                // the two handlers that follow parse the new listing rather than the create reply.
                WS_GetFileList("home");
                OK_GetFileList_Folders();
                OK_GetFileList_Files();
                // FOLDER_NAME is the input read by WS_FolderCreate and WS_FolderDelete, so
                // clearing it keeps the next folder action from reusing this name.
                CURRENT_COMMAND = "";
                FOLDER_NAME = "";
                STATUS_WRITE("Folder successfully created.", " ");
                if (XML_RESULT_PRINT)
                {
                    LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT;
                    LblStatusLine3.Refresh();
                }
            }
        }
        /// <summary>
        /// Same refresh sequence as OK_FolderCreate, run after a folder deletion.
        /// </summary>
        private void OK_FolderDelete()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(OK_FolderDelete)); return; }
            if (!XML_RESULT_ERROR)
            {
                TreeNodeServer.Nodes.Clear();
                ListBoxFolder.Items.Clear();
                THREAD_REQUEST_COMPLETE = true;
                THREAD_EXECUTE_COUNT = 0;
                ClearDataGrid();
                WS_GetFileList("home");
                OK_GetFileList_Folders();
                OK_GetFileList_Files();
                CURRENT_COMMAND = "";
                FOLDER_NAME = "";
                STATUS_WRITE("Folder successfully deleted.", " ");
                if (XML_RESULT_PRINT)
                {
                    LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT;
                    LblStatusLine3.Refresh();
                }
            }
            else
            {
                // Any error from a folder delete is reported to the user as the folder still
                // holding files; the reply text itself is not inspected.
                STATUS_WRITE("", "Cannot delete folders with files in them.");
                RequestSuccess();
            }
        }
        /// <summary>
        /// On success, switches the address-book screen from the add panel back to step 2 with its
        /// navigation buttons. It then calls OK_AddressBookGetData, which rebuilds the grid from
        /// the current XML_RESULT. Any exception raised here is written to the console instead of
        /// being shown.
        /// </summary>
        private void OK_AddressBookAdd()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(OK_AddressBookAdd)); return; }
            try
            {
                if (!XML_RESULT_ERROR)
                {
                    PanelAddressBookAdd.Visible = false;
                    PanelHVMStep2.Visible = true;
                    BtnHVMBack.Visible = true;
                    BtnHVMNext.Visible = true;
                    ADDRESS_BOOK_STATUS_WRITE("Entry Added.", Color.Green);
                    CURRENT_COMMAND = "";
                    OK_AddressBookGetData();

                }
                else
                {
                    if (XML_RESULT_PRINT)
                    {
                        // Only the first 120 characters of the reply are shown in the status line.
                        LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT.Substring(0, 120) + "...";
                        LblStatusLine3.Refresh();
                    }
                    ADDRESS_BOOK_STATUS_CLEAR();
                    RequestSuccess();


                }
            }
            catch (Exception ace)
            {
                Console.WriteLine(ace.Message.ToString());
            }
        }
        /// <summary>
        /// Removes the row for the deleted entry straight from the bound table instead of fetching
        /// the address book again.
        /// </summary>
        private void OK_AddressBookDelete()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(OK_AddressBookDelete)); return; }
            if (!XML_RESULT_ERROR)
            {
                // The grid is data-bound, so the selected row's DataRowView gives back the
                // underlying DataRow, and removing that row updates the grid too.
                DataTableAddressBook.Rows.Remove(((DataRowView)DataGridViewAddressBook.CurrentRow.DataBoundItem).Row);
                // ADDRESS_BOOK_INDEX is what WS_AddressBookDelete sends, so it is cleared once
                // that entry is gone.
                ADDRESS_BOOK_INDEX = "";
                STATUS_WRITE("Entry successfully deleted.", "");

                if (XML_RESULT_PRINT)
                {
                    LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT;
                    LblStatusLine3.Refresh();
                }

                ADDRESS_BOOK_STATUS_WRITE("Entry Deleted.", Color.Green);
                CURRENT_COMMAND = "";
                RequestSuccess();
            }
        }
        /// <summary>
        /// Reads the account balance, an integer number of cents, from //document/info/result and
        /// reports it in dollars. For example, 2550 is shown as "$25.50".
        /// </summary>
        private void OK_GetCredits()
        {

            if (!XML_RESULT_ERROR)
            {

                // ObjXmlDoc is shared by every OK_ handler, so each one loads XML_RESULT into it
                // again before querying.
                ObjXmlDoc.Load(new StringReader(XML_RESULT));

                int CREDIT_IN_CENTS = 0;
                try
                {
                    // If the node is missing or its text is not an integer, the handler shows the
                    // exception message. CREDIT_IN_CENTS then stays 0 and the no-credit message
                    // appears below.
                    CREDIT_IN_CENTS = Int32.Parse(ObjXmlDoc.SelectSingleNode("//document/info/result").InnerText.Trim());
                }
                catch (Exception ace)
                {
                    MessageBox.Show(ace.Message.ToString());
                    Console.WriteLine(ace.Message.ToString());
                }
                // Zero and negative balances both take the no-credit branch.
                if (CREDIT_IN_CENTS > 0)
                {
                    STATUS_WRITE("You have $" + FormatDollar(CREDIT_IN_CENTS) + " (USD) in your account.", "");
                }
                else
                {
                    STATUS_WRITE("", "You do not have credit in your account, please add credit. Click on Help for more information.");
                }
                CURRENT_COMMAND = "";
                RequestSuccess();
            }
        }
        /// <summary>
        /// Splits a cent amount into whole dollars and remainder with integer division and modulo,
        /// padding a single-digit remainder with a leading zero. For example, 1234 gives "12.34", 5
        /// gives "0.05" and 100 gives "1.00".
        /// </summary>
        private string FormatDollar(int MailItemPrice)
        {
            int Dollar = 0;
            int Cents = 0;
            string DollarStr = "";
            string CentsStr = "";
            Dollar = MailItemPrice / 100;
            Cents = MailItemPrice % 100;
            DollarStr = Dollar.ToString();
            CentsStr = Cents.ToString();
            if (CentsStr.Length == 1) CentsStr = "0" + CentsStr;
            return DollarStr + "." + CentsStr;
        }
        /// <summary>
        /// Replaces the address-book table with every //addressBook/address node in the reply. It
        /// turns the literal text "null" into an empty string and normalises letter case, then
        /// locks every column except the first.
        /// </summary>
        private void OK_AddressBookGetData()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(OK_AddressBookGetData)); return; }
            try
            {
                // INDEX follows the grid row that matches the table row just added, so the code
                // assumes grid rows stay in the same order as the table after Clear.
                int INDEX = 0;
                if (!XML_RESULT_ERROR)
                {
                    // Reloading drops any selected entry, so a later delete or update cannot act
                    // on a stale id.
                    ADDRESS_BOOK_INDEX = "";
                    string id = "";
                    string name = "";
                    string addr1 = "";
                    string addr2 = "";
                    string addr3 = "";
                    string state = "";
                    string postcode = "";
                    string country = "";
                    string email = "";
                    string mobile = "";
                    ObjXmlDoc.Load(new StringReader(XML_RESULT));
                    NodeList = ObjXmlDoc.SelectNodes("//addressBook/address");
                    DataTableAddressBook.Clear();
                    foreach (XmlNode nodeVal in NodeList)
                    {
                        id = "";
                        name = "";
                        addr1 = "";
                        addr2 = "";
                        addr3 = "";
                        state = "";
                        postcode = "";
                        country = "";
                        email = "";
                        mobile = "";
                        // Each field is reset above and only overwritten when the server sent a
                        // value other than the literal string "null", so missing values show as
                        // blanks.
                        if (!nodeVal["id"].InnerText.Equals("null")) id = nodeVal["id"].InnerText;
                        // Name, both address lines and town go through UppercaseWords, while state
                        // and postcode are upper-cased in full.
                        if (!nodeVal["name"].InnerText.Equals("null")) name = UppercaseWords(nodeVal["name"].InnerText);
                        if (!nodeVal["addressLine1"].InnerText.Equals("null")) addr1 = UppercaseWords(nodeVal["addressLine1"].InnerText);
                        if (!nodeVal["addressLine2"].InnerText.Equals("null")) addr2 = UppercaseWords(nodeVal["addressLine2"].InnerText);
                        if (!nodeVal["townCity"].InnerText.Equals("null")) addr3 = UppercaseWords(nodeVal["townCity"].InnerText);
                        if (!nodeVal["state"].InnerText.Equals("null")) state = nodeVal["state"].InnerText.ToUpper();
                        if (!nodeVal["postcode"].InnerText.Equals("null")) postcode = nodeVal["postcode"].InnerText.ToUpper();
                        if (!nodeVal["country"].InnerText.Equals("null")) country = nodeVal["country"].InnerText;
                        if (!nodeVal["email"].InnerText.Equals("null")) email = nodeVal["email"].InnerText;
                        if (!nodeVal["mobileNo"].InnerText.Equals("null")) mobile = nodeVal["mobileNo"].InnerText;

                        // The leading false fills column 0, and the id is kept in the last column
                        // (10), in the same order that the cells below are addressed.
                        DataTableAddressBook.Rows.Add(new object[] { false, name, addr1, addr2, addr3, state, postcode, country, email, mobile, id });
                        // Cells 1 to 10 become read-only so that only column 0 of each row can be
                        // edited in the grid.
                        DataGridViewAddressBook.Rows[INDEX].Cells[1].ReadOnly = true;
                        DataGridViewAddressBook.Rows[INDEX].Cells[2].ReadOnly = true;
                        DataGridViewAddressBook.Rows[INDEX].Cells[3].ReadOnly = true;
                        DataGridViewAddressBook.Rows[INDEX].Cells[4].ReadOnly = true;
                        DataGridViewAddressBook.Rows[INDEX].Cells[5].ReadOnly = true;
                        DataGridViewAddressBook.Rows[INDEX].Cells[6].ReadOnly = true;
                        DataGridViewAddressBook.Rows[INDEX].Cells[7].ReadOnly = true;
                        DataGridViewAddressBook.Rows[INDEX].Cells[8].ReadOnly = true;
                        DataGridViewAddressBook.Rows[INDEX].Cells[9].ReadOnly = true;
                        DataGridViewAddressBook.Rows[INDEX].Cells[10].ReadOnly = true;
                        INDEX++;
                    }
                    STATUS_WRITE("Address book data successfully refreshed.", "");
                    if (XML_RESULT_PRINT)
                    {
                        LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT.Substring(0, 120) + "...";
                        LblStatusLine3.Refresh();
                    }
                    RequestSuccess();
                }
                else
                {
                    // INDEX is only incremented in the success branch, so it is still zero here
                    // and this hint appears whenever the service reports an error.
                    if (INDEX == 0)
                    {
                        STATUS_WRITE("You have not added any entries to your address book. Click on Add.", "");
                    }
                    if (XML_RESULT_PRINT)
                    {
                        LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT.Substring(0, 120) + "...";
                        LblStatusLine3.Refresh();
                    }
                    RequestSuccess();
                }

            }
            catch (Exception ace)
            {
                Console.WriteLine(ace.Message.ToString());
            }
        }
        /// <summary>
        /// Fills the server tree and the folder list box with system folders first and then user
        /// folders, giving them image indexes 1 and 2. It then marks the connection as established
        /// and enables the connected controls. The tree must already be empty, because node
        /// positions are tracked by a counter from zero.
        /// </summary>
        private void OK_GetFileList_Folders()
        {
            if (!XML_RESULT_ERROR)
            {
                ObjXmlDoc.Load(new StringReader(XML_RESULT));
                // Show folder list
                NodeList = ObjXmlDoc.SelectNodes("//sysFolders/folder");
                // BeginUpdate stops the list box from repainting on every added item until
                // EndUpdate is called.
                ListBoxFolder.BeginUpdate();
                FOLDER_TREE_NODE_INDEX = 0;

                foreach (XmlNode nodeVal in NodeList)
                {
                    // Nodes are added through Invoke when called from a worker thread, but the
                    // ImageIndex and list box lines that follow run on the calling thread.
                    if (InvokeRequired)
                        Invoke(new MethodInvoker(delegate { TreeNodeServer.Nodes.Add(nodeVal["name"].InnerText); }));
                    else
                        TreeNodeServer.Nodes.Add(nodeVal["name"].InnerText);
                    // The new node is always the last one, so the running counter gives its
                    // position. For example, with three system and two user folders, nodes 0 to 2
                    // get image 1 and nodes 3 to 4 get image 2.
                    TreeNodeServer.Nodes[FOLDER_TREE_NODE_INDEX].ImageIndex = 1;
                    FOLDER_TREE_NODE_INDEX++;
                    ListBoxFolder.Items.Add(nodeVal["name"].InnerText);
                }

                // The counter is not reset, so user folders continue after the system folders in
                // the same tree.
                NodeList = ObjXmlDoc.SelectNodes("//userFolders/folder");
                foreach (XmlNode nodeVal in NodeList)
                {
                    if (InvokeRequired)
                        Invoke(new MethodInvoker(delegate { TreeNodeServer.Nodes.Add(nodeVal["name"].InnerText); }));
                    else
                        TreeNodeServer.Nodes.Add(nodeVal["name"].InnerText);
                    TreeNodeServer.Nodes[FOLDER_TREE_NODE_INDEX].ImageIndex = 2;
                    FOLDER_TREE_NODE_INDEX++;
                    ListBoxFolder.Items.Add(nodeVal["name"].InnerText);
                }

                ListBoxFolder.EndUpdate();
                if (InvokeRequired) Invoke(new MethodInvoker(delegate { TreeNodeServer.Expand(); })); else TreeNodeServer.Expand(); // Expand main node                
                CONNECT_TO_SERVER_OK = true;
                // This text is what OK_GetFileList_Files later puts at the front of its status
                // message.
                CURRENT_COMMAND = "REFRESHING_FILE_LIST";
                if (XML_RESULT_PRINT)
                {
                    LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT;
                    LblStatusLine3.Refresh();
                }
                EnableControlsAfterConnect();
            }

        }
        /// <summary>
        /// Appends one grid row per //files/file node, reports the file count and whether more
        /// records can be fetched, and enables the file buttons. It also shows server messages when
        /// the reply's version or ud values call for them.
        /// </summary>
        private void OK_GetFileList_Files()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(OK_GetFileList_Files)); return; }
            // WS_GetFileList clears XML_RESULT_ERROR when the error is "No Files Found" and sets
            // NO_FILES_FOUND_ERROR instead, so both flags must be checked to tell a real listing
            // from an empty folder.
            if ((!XML_RESULT_ERROR) && (!NO_FILES_FOUND_ERROR))
            {
                RECORD_COUNT = 0;
                // Show file list
                string ID = "";
                string time = "";
                string date = "";
                string name = "";
                string size = "";
                string type = "";
                string pubId = "";

                ObjXmlDoc.Load(new StringReader(XML_RESULT));
                try
                {
                    // A mismatch between PROGRAM_VERSION and //program/version shows the server's
                    // //program/message text. A missing node only reaches the console.
                    if (!PROGRAM_VERSION.Equals(ObjXmlDoc.SelectSingleNode("//program/version").InnerText.Trim()))
                    {
                        MessageBox.Show(ObjXmlDoc.SelectSingleNode("//program/message").InnerText.Trim(), "Update Software");
                    }
                }
                catch (Exception ace)
                {
                    Console.WriteLine(ace.Message.ToString());
                }

                try
                {
                    NodeList = ObjXmlDoc.SelectNodes("//files/file");
                    foreach (XmlNode nodeVal in NodeList)
                    {
                        ID = nodeVal["id"].InnerText;
                        date = nodeVal["date"].InnerText;
                        name = nodeVal["name"].InnerText;
                        size = nodeVal["size"].InnerText;
                        type = nodeVal["type"].InnerText;
                        pubId = nodeVal["publicFileId"].InnerText;
                        // The date node holds a date and a time separated by a space; part 1
                        // becomes the time column and part 0 is passed through FormatDate.
                        time = date.Split(' ')[1];
                        date = FormatDate(date.Split(' ')[0]);
                        // Column order must match DataTableFiles: date, name, size, type, time,
                        // then id.
                        DataTableFiles.Rows.Add(new object[] { date, name, size, type, time, ID });
                        RECORD_COUNT++;
                    }
                    NodeList = ObjXmlDoc.SelectNodes("//info/checkForMoreRecords");
                    string NO_MORE_RECORDS = NodeList[0].InnerText;
                    string FolderFileInfo = "Folder: " + CURRENT_FOLDER;
                    FolderFileInfo += "    File Count: " + RECORD_COUNT;
                    // The server reports "Y" when further records exist beyond the requested
                    // range, which enables the button for fetching them.
                    if (NO_MORE_RECORDS.Equals("Y")) BtnCheckForMoreRecs.Enabled = true;
                    else BtnCheckForMoreRecs.Enabled = false;
                    LblFolderFileInfo.Text = FolderFileInfo;
                    STATUS_WRITE(CURRENT_COMMAND + " [ " + FolderFileInfo + " ] ", "");
                    if (XML_RESULT_PRINT)
                    {
                        LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT.Substring(0, 120) + "...";
                        LblStatusLine3.Refresh();
                    }
                    BtnFileUpload.Enabled = true;
                    BtnDeleteFile.Enabled = true;
                    BtnEditFile.Enabled = true;
                }
                catch (Exception ace)
                {
                    // Any failure while reading file nodes or the info block ends here. The rows
                    // added before the failure stay in the table.
                    STATUS_WRITE("", "No Files found.");
                    Console.WriteLine(ace.Message.ToString());
                }

                DateTime CurrentDate = DateTime.Now;
                // Both sides are read as eight-digit integers, so today's yyyyMMdd value is
                // compared numerically with the ud value from the reply.
                if (Int32.Parse(CurrentDate.ToString("yyyyMMdd")) > Int32.Parse(ObjXmlDoc.SelectSingleNode("//document/ud").InnerText.Trim()))
                {
                    // The server's udm text is only shown when it is longer than 10 characters;
                    // otherwise a built-in warning is shown.
                    if (ObjXmlDoc.SelectSingleNode("//document/udm").InnerText.Trim().Length > 10)
                    {
                        MessageBox.Show(ObjXmlDoc.SelectSingleNode("//document/udm").InnerText.Trim(), "Update Message");
                    }
                    else
                    {
                        MessageBox.Show("WARNING:\n\nYou are using an old version of this software. Please get the latest version from http://www.campaignportal.example", "Update Message");
                    }

                }

                RequestSuccess();

            }
            else
            {
                // With NO_FILES_FOUND_ERROR unset and XML_RESULT_ERROR set, this method does
                // nothing.
                if (NO_FILES_FOUND_ERROR)
                {
                    STATUS_WRITE("", "No Files found.");
                    RequestSuccess();
                }
            }


        }
        /// <summary>
        /// Saves the bytes fetched by WS_GetFile into LOCAL_OUTPUT_FOLDER. In edit mode it then
        /// opens text and XML files in the editor, and if the user saves, it starts an overwrite
        /// upload of the edited text.
        /// </summary>
        private void OK_GetFile()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(OK_GetFile)); return; }
            if (!XML_RESULT_ERROR)
            {
                // Only the last segment of the name returned by the API is kept, so the file
                // always lands directly in the output folder.
                string FileName = Path.GetFileName(ObjObvibexFileAPI.GetFileName());
                LATEST_DOWNLOAD_FILE = LOCAL_OUTPUT_FOLDER + "/" + FileName;
                // A missing extension, or one the MIME helper maps to "unknown/unknown", gets an
                // extension derived from MIME_TYPE appended instead.
                if (Path.GetExtension(LATEST_DOWNLOAD_FILE).Equals("") || ObjMIMEAssistant.GetMIMEType(Path.GetExtension(LATEST_DOWNLOAD_FILE)).Equals("unknown/unknown"))
                {
                    LATEST_DOWNLOAD_FILE = LATEST_DOWNLOAD_FILE + "." + ObjFILETypeAssistant.GetFileType(MIME_TYPE);
                }
                // File.OpenWrite does not truncate an existing file, so the old copy is deleted
                // first; otherwise a shorter download would leave trailing bytes from the previous
                // file.
                if (File.Exists(LATEST_DOWNLOAD_FILE)) File.Delete(LATEST_DOWNLOAD_FILE);
                BinaryWriter Writer = new BinaryWriter(File.OpenWrite(LATEST_DOWNLOAD_FILE));
                Writer.Write(BINARY_DATA);
                Writer.Flush();
                Writer.Close();

                STATUS_WRITE(FileName + " written to \"" + LOCAL_OUTPUT_FOLDER + "\" Folder. Click on \"Open File\"", "");
                if (XML_RESULT_PRINT)
                {
                    LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT.Substring(0, 120) + "...";
                    LblStatusLine3.Refresh();
                }
                BtnOpenFile.Enabled = true;
                if (FILE_EDIT_MODE)
                {
                    // Only MIME types containing "text/" or "/xml" count as editable, such as
                    // "text/plain" or "application/xml".
                    if (MIME_TYPE.IndexOf("text/") > -1 || MIME_TYPE.IndexOf("/xml") > -1)
                    {
                        // The command is set before the editor opens, and the tab control is
                        // disabled until Show returns.
                        CURRENT_COMMAND = "ABORT_THREAD";
                        MainTabControl.Enabled = false;
                        // The downloaded bytes are decoded as UTF-8, and WS_UploadFile encodes
                        // PLAIN_TEXT_DATA back as UTF-8.
                        string TEXT_FILE_DATA = Encoding.UTF8.GetString(BINARY_DATA);
                        FileEditor EDITOR = new FileEditor();
                        EDITOR.Show(FILE_INDEX, FileName, TEXT_FILE_DATA);
                        MainTabControl.Enabled = true;
                        // When SaveData is false the method ends without calling RequestSuccess.
                        if (EDITOR.SaveData)
                        {
                            // FILE_EDIT_MODE stays true so that WS_UploadFile uploads
                            // PLAIN_TEXT_DATA and sets the overwrite index to FILE_INDEX,
                            // replacing the original file instead of adding a new one.
                            FILE_EDIT_MODE = true;
                            PLAIN_TEXT_DATA = EDITOR.NewData;
                            FILE_NAME = FileName;
                            STATUS_WRITE("File: " + FILE_NAME + " (" + MIME_TYPE + ") will be uploaded into Folder: " + CURRENT_FOLDER, "");
                            CURRENT_COMMAND = "UPLOADING_FILE_TO_SERVER";
                            Thread_ProcessCommand();
                        }
                    }
                    else
                    {
                        STATUS_WRITE("", "Cannot perform an Edit on File Type: " + MIME_TYPE);
                        RequestSuccess();
                    }
                }
                else
                {
                    RequestSuccess();
                }
            }
        }
        /// <summary>
        /// Reports the index the server gave the uploaded file, read from the first
        /// //info/uploadFileId node.
        /// </summary>
        private void OK_UploadFile()
        {
            if (!XML_RESULT_ERROR)
            {
                ObjXmlDoc.Load(new StringReader(XML_RESULT));
                NodeList = ObjXmlDoc.SelectNodes("//info/uploadFileId");
                string UploadFileID = NodeList[0].InnerText;
                STATUS_WRITE(FILE_NAME + " successfully uploaded to Server in Folder:" + CURRENT_FOLDER + " File Index: " + UploadFileID, "");
                if (XML_RESULT_PRINT)
                {
                    LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT;
                    LblStatusLine3.Refresh();
                }
                CURRENT_COMMAND = "";
                RequestSuccess();

            }
        }
        /// <summary>
        /// Unlike the other handlers, this one writes the raw server reply to the status line
        /// without checking XML_RESULT_PRINT.
        /// </summary>
        private void OK_PublishPhoto()
        {
            if (!XML_RESULT_ERROR)
            {
                ObjXmlDoc.Load(new StringReader(XML_RESULT));
                STATUS_WRITE(FILE_NAME + " successfully Published to:" + PUBLISH_TO_NAME, "");
                LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT;
                LblStatusLine3.Refresh();
                CURRENT_COMMAND = "";
                RequestSuccess();
            }
        }
        /// <summary>
        /// Removes the selected grid row's DataRow after a successful delete, so the file list does
        /// not have to be fetched again.
        /// </summary>
        private void OK_DeleteFile()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(OK_DeleteFile)); return; }
            if (!XML_RESULT_ERROR)
            {
                DataTableFiles.Rows.Remove(((DataRowView)DataGridFiles.CurrentRow.DataBoundItem).Row);
                FILE_INDEX = "";
                STATUS_WRITE("File successfully deleted.", "");
                if (XML_RESULT_PRINT)
                {
                    LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT;
                    LblStatusLine3.Refresh();
                }
                CURRENT_COMMAND = "";
                RequestSuccess();
            }
        }
        /// <summary>
        /// Marks the just-sent mail item as MAIL_ITEM_SENT in the local record file and counts the
        /// items still READY_FOR_SENDING. While any remain, it sends the next one and handles its
        /// result by calling itself again. When none remain, it writes the summary to the log. A
        /// service error stops the chain and logs the //document/info/error text.
        /// </summary>
        private void OK_SendMailItem()
        {
            if (!XML_RESULT_ERROR)
            {
                STATUS_WRITE("Mail item sent for " + PDF_ADDRESS_NAME + " [ " + PDF_CURRENT_MAIL_ITEM_ID + " ]", "");


                // Status of records saved in this file PDF_MAIL_ITEM_RECORD
                int STILL_TO_PROCESS = 0;
                XmlDocument ObjMailItemRecord = new XmlDocument();
                // With XmlResolver set to null, the record file loads without fetching any
                // external resources it refers to.
                ObjMailItemRecord.XmlResolver = null;
                ObjMailItemRecord.Load(PDF_MAIL_ITEM_RECORD);
                XmlNodeList MailItemNodeList = ObjMailItemRecord.SelectNodes("//document/mailItem");
                foreach (XmlNode myMailItem in MailItemNodeList)
                {
                    if (myMailItem["id"].InnerText.Trim().Equals(PDF_CURRENT_MAIL_ITEM_ID))
                    {
                        myMailItem["status"].InnerText = "MAIL_ITEM_SENT";
                        // The file is saved as soon as the matching item is updated, so the sent
                        // status is kept on disk even if a later step fails.
                        ObjMailItemRecord.Save(PDF_MAIL_ITEM_RECORD);
                    }
                    // Counting runs after the status update, so the item just sent is no longer
                    // counted as waiting.
                    if (myMailItem["status"].InnerText.Trim().Equals("READY_FOR_SENDING")) STILL_TO_PROCESS++;
                }

                if (STILL_TO_PROCESS > 0)
                {
                    LblStatusLine3.Text = STILL_TO_PROCESS.ToString() + " more Mail Items to process.";
                    LblStatusLine3.Refresh();
                    // Each further send is preceded by a one-second pause, and the shared result
                    // fields are reset to an error and empty state before the next request fills
                    // them.
                    Thread.Sleep(1000);
                    XML_RESULT_ERROR = true;
                    XML_RESULT = "";
                    THREAD_EXECUTE_COUNT = 0;
                    THREAD_REQUEST_COMPLETE = false;
                    WS_SendMailItem();
                    // Each remaining item adds one level of nested calls, and the chain ends when
                    // the count reaches zero or a send returns an error.
                    OK_SendMailItem();
                }
                else // Completed
                {
                    CURRENT_COMMAND = "";
                    ClearRecipientDetails();
                    ListBoxMailItemLog.Items.Add("");
                    // Addresses that never became ready are reported as errors. For example, 10
                    // addresses with 8 ready items show "[ 2 record had errors ]".
                    if (PDF_MAIL_ITEM_READY_COUNT != PDF_ADDRESS_COUNT)
                    {
                        ListBoxMailItemLog.Items.Add("Sent " + PDF_MAIL_ITEM_CURRENT_INDEX.ToString() + " / " + PDF_ADDRESS_COUNT.ToString() + " [ " + (PDF_ADDRESS_COUNT - PDF_MAIL_ITEM_READY_COUNT).ToString() + " record had errors ] ");
                    }
                    else
                    {
                        ListBoxMailItemLog.Items.Add("Sent " + PDF_MAIL_ITEM_CURRENT_INDEX.ToString() + " / " + PDF_ADDRESS_COUNT.ToString());
                    }

                    ListBoxMailItemLog.Items.Add("Finished.");
                    STATUS_WRITE("Mail Items Successfuly Sent.", "");
                    if (XML_RESULT_PRINT)
                    {
                        LblStatusLine3.Text = "XML_Server_Response:" + XML_RESULT;
                        LblStatusLine3.Refresh();
                    }
                    RequestSuccess();
                }
            }
            else
            {
                // The error branch expects the reply to contain a //document/info/error node,
                // which is written to the log and the status line.
                ObjXmlDoc.Load(new StringReader(XML_RESULT));
                CURRENT_COMMAND = "";
                ClearRecipientDetails();
                ListBoxMailItemLog.Items.Add("");
                ListBoxMailItemLog.Items.Add("Error: ");
                ListBoxMailItemLog.Items.Add(ObjXmlDoc.SelectSingleNode("//document/info/error").InnerText.Trim());
                STATUS_WRITE("", ObjXmlDoc.SelectSingleNode("//document/info/error").InnerText.Trim());
                RequestSuccess();

            }
        }
        /// <summary>
        /// Every WS_ method uses this same pattern: a new API object, key sign-in when
        /// SIGN_IN_USING_KEY is set and email and password otherwise, one request, then the error
        /// flag and XML reply copied into the shared fields.
        /// </summary>
        private void WS_FolderCreate()
        {
            // Create Folder 
            ObjObvibexFileAPI = new TalroNor.ObvibexFileAPI();
            if (SIGN_IN_USING_KEY) ObjObvibexFileAPI.SecureConnect(USER_ID, EMAIL, KEY);
            else ObjObvibexFileAPI.SecureConnectWithPassword(EMAIL, PASSWORD);
            ObjObvibexFileAPI.FolderCreate(FOLDER_NAME);
            XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
            XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
        }
        private void WS_FolderDelete()
        {
            // Delete Folder 
            ObjObvibexFileAPI = new TalroNor.ObvibexFileAPI();
            if (SIGN_IN_USING_KEY) ObjObvibexFileAPI.SecureConnect(USER_ID, EMAIL, KEY);
            else ObjObvibexFileAPI.SecureConnectWithPassword(EMAIL, PASSWORD);
            ObjObvibexFileAPI.FolderDelete(FOLDER_NAME);
            XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
            XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
        }
        private void WS_AddressBookGetData()
        {
            ObjObvibexFileAPI = new TalroNor.ObvibexFileAPI();
            if (SIGN_IN_USING_KEY) ObjObvibexFileAPI.SecureConnect(USER_ID, EMAIL, KEY);
            else ObjObvibexFileAPI.SecureConnectWithPassword(EMAIL, PASSWORD);
            // The address book is requested from position 0 up to ADDRESS_BOOK_SIZE_LIMIT, which
            // must hold an integer string or Int32.Parse throws.
            ObjObvibexFileAPI.SetRange(0, Int32.Parse(ADDRESS_BOOK_SIZE_LIMIT));
            ObjObvibexFileAPI.AddressBookGetData();
            XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
            XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
        }

        private void WS_AddressBookAdd()
        {
            ObjObvibexFileAPI = new TalroNor.ObvibexFileAPI();
            if (SIGN_IN_USING_KEY) ObjObvibexFileAPI.SecureConnect(USER_ID, EMAIL, KEY);
            else ObjObvibexFileAPI.SecureConnectWithPassword(EMAIL, PASSWORD);
            // The selected country text is split on "[" and the bracketed part is sent without its
            // "]". For example, "Australia [AU]" sends "AU". The code expects an item to be
            // selected and to contain a bracket.
            string[] CountryData = ListBoxAddressCountry.SelectedItems[0].ToString().Split('[');
            // ADDRESS_BOOK_INDEX is passed with the new values, and the email is lower-cased
            // before sending.
            ObjObvibexFileAPI.AddressBookAdd(ADDRESS_BOOK_INDEX, TxtAddressBookName.Text, TxtAddressBookAddrLine1.Text, TxtAddressBookAddrLine2.Text, TxtAddressBookAddrTownCity.Text, TxtAddressBookAddrState.Text,
            TxtAddressBookAddrPostcode.Text, CountryData[1].Replace("]", ""), TxtAddressBookEmail.Text.ToLower(), TxtAddressBookMobile.Text);
            XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
            XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
        }
        private void WS_AddressBookDelete()
        {
            ObjObvibexFileAPI = new TalroNor.ObvibexFileAPI();
            if (SIGN_IN_USING_KEY) ObjObvibexFileAPI.SecureConnect(USER_ID, EMAIL, KEY);
            else ObjObvibexFileAPI.SecureConnectWithPassword(EMAIL, PASSWORD);
            ObjObvibexFileAPI.AddressBookDelete(ADDRESS_BOOK_INDEX);
            XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
            XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
        }
        private void WS_GetFile(string FileIndex)
        {
            // Connect and check credentials
            ObjObvibexFileAPI = new TalroNor.ObvibexFileAPI();
            if (SIGN_IN_USING_KEY) ObjObvibexFileAPI.SecureConnect(USER_ID, EMAIL, KEY);
            else ObjObvibexFileAPI.SecureConnectWithPassword(EMAIL, PASSWORD);
            // Download and save file
            BINARY_DATA = ObjObvibexFileAPI.GetFile(FileIndex);
            XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
            XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
        }
        private void WS_DeleteFile()
        {
            ObjObvibexFileAPI = new TalroNor.ObvibexFileAPI();
            if (SIGN_IN_USING_KEY) ObjObvibexFileAPI.SecureConnect(USER_ID, EMAIL, KEY);
            else ObjObvibexFileAPI.SecureConnectWithPassword(EMAIL, PASSWORD);
            // Delete File
            ObjObvibexFileAPI.DeleteFile(FILE_INDEX);
            XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
            XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
        }
        private void WS_UploadFile()
        {
            ObjObvibexFileAPI = new TalroNor.ObvibexFileAPI();
            if (SIGN_IN_USING_KEY) ObjObvibexFileAPI.SecureConnect(USER_ID, EMAIL, KEY);
            else ObjObvibexFileAPI.SecureConnectWithPassword(EMAIL, PASSWORD);
            // Mail-item uploads ignore the form inputs. They go to the "pdfs" folder under a fixed
            // name built from USER_ID and the "ID_NOT_USED" marker, with the PDF read from
            // PDF_LOCAL_FILENAME.
            if (CURRENT_COMMAND.Equals("SEND_MAIL_ITEM_TO_MAILHOUSE"))
            {
                string ID = "ID_NOT_USED";
                CURRENT_FOLDER = "pdfs";
                FILE_NAME = "OBVIBEX-mail-item-" + USER_ID + "-" + ID + ".pdf";
                MIME_TYPE = "application/pdf";
                ObjObvibexFileAPI.SetCopyToId(ID);
                BINARY_DATA = ObjObvibexFileAPI.FileToByteArray(PDF_LOCAL_FILENAME);
            }
            else
            {
                // Upload file in overwrite mode if in edit mode 
                if (FILE_EDIT_MODE) BINARY_DATA = Encoding.UTF8.GetBytes(PLAIN_TEXT_DATA);
                else BINARY_DATA = ObjObvibexFileAPI.FileToByteArray(LblUploadFile.Text);
            }
            // This check is separate from the branches above, so any upload made while
            // FILE_EDIT_MODE is true overwrites the file at FILE_INDEX.
            if (FILE_EDIT_MODE) ObjObvibexFileAPI.SetOverwriteIndex(FILE_INDEX);
            // Upload file
            ObjObvibexFileAPI.UploadFile(CURRENT_FOLDER, FILE_NAME, MIME_TYPE, BINARY_DATA);
            XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
            XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
        }
        private void WS_PublishPhoto()
        {
            ObjObvibexFileAPI = new TalroNor.ObvibexFileAPI();
            if (SIGN_IN_USING_KEY) ObjObvibexFileAPI.SecureConnect(USER_ID, EMAIL, KEY);
            else ObjObvibexFileAPI.SecureConnectWithPassword(EMAIL, PASSWORD);
            // The photo bytes always come from the path shown in LblUploadFile, even in edit mode.
            BINARY_DATA = ObjObvibexFileAPI.FileToByteArray(LblUploadFile.Text);

            if (FILE_EDIT_MODE) ObjObvibexFileAPI.SetOverwriteIndex(FILE_INDEX);
            // Upload file
            ObjObvibexFileAPI.PublishPhoto(CURRENT_FOLDER, FILE_NAME, MIME_TYPE, BINARY_DATA, PUBLISH_TO_NAME, PUBLISH_TO_DESC);
            XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
            XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
        }
        private void WS_GetFileList(string Folder)
        {
            // Connect and check credentials
            ObjObvibexFileAPI = new TalroNor.ObvibexFileAPI();
            if (SIGN_IN_USING_KEY) ObjObvibexFileAPI.SecureConnect(USER_ID, EMAIL, KEY);
            else ObjObvibexFileAPI.SecureConnectWithPassword(EMAIL, PASSWORD);
            // RANGE_START and RANGE_END limit which records the listing returns.
            ObjObvibexFileAPI.SetRange(RANGE_START, RANGE_END);
            ObjObvibexFileAPI.GetFileList(Folder);
            XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
            XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
            // Error replies are parsed here so callers can tell an empty folder apart from a real
            // failure.
            if (XML_RESULT_ERROR)
            {
                ObjXmlDoc.Load(new StringReader(XML_RESULT));
                NodeList = ObjXmlDoc.SelectNodes("//info/error");
                string ERROR_MSG = NodeList[0].InnerText;
                // "No Files Found" is turned into a non-error with NO_FILES_FOUND_ERROR set, which
                // OK_GetFileList_Files reports as an empty folder.
                if (ERROR_MSG.IndexOf("No Files Found") > -1)
                {
                    XML_RESULT_ERROR = false;
                    NO_FILES_FOUND_ERROR = true;
                }
                else if (ERROR_MSG.IndexOf("Invalid User Id") > -1)
                {
                    // For an invalid user id, the connection settings button is enabled and
                    // XML_RESULT_ERROR stays true.
                    BtnSaveConnectSettings.Enabled = true;
                }
            }
        }
    }
