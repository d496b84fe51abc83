/*
 * Runs a campaign wizard, previews and opens generated PDFs, and runs server commands on
 * background threads for a WinForms form. A click handler sets CURRENT_COMMAND and calls
 * Thread_ProcessCommand. That method starts TimerForThread and ProcessCommand on two threads.
 * ProcessCommand picks a WS_/OK_ pair by the command string. TimerForThread polls once a second,
 * writes status text, and on timeout re-enables the controls and aborts both threads. The threads
 * share CURRENT_COMMAND, XML_RESULT, THREAD_REQUEST_COMPLETE and THREAD_EXECUTE_COUNT. Campaign
 * data comes from the campaignProfile nodes of ObjXmlDocSettings, which WRITE_SETTINGS_FILE seeds
 * with an empty mailItem section.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Web;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;                 // IsValidEmail
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Data;
using System.Diagnostics;

//==================================================================


public partial class CampaignFileManager : Form
{
    /// <summary>
    /// Headings for the tree views and tabs. TreeViewAddressHD01_B is also matched against the
    /// selected node's parent in Event_HVMNext and quoted in its prompts, so changing it changes
    /// which nodes count as campaigns.
    /// </summary>
    static string AddressBookStr       = "Campaigns";
    static string FileExplorerStr      = "Files";
    static string TreeViewFilesHeading = "File Manager";

    static string TreeViewAddressHD01   = "Campaigns";
    static string TreeViewAddressHD01_A = "Create Campaign";
    static string TreeViewAddressHD01_B = "Current Campaigns";
    static string TreeViewAddressHD01_C = "Credits";
        
    /* 
     *  
     * NEXT BUTTON
     *
     */
    private void Event_HVMNext(object source, EventArgs e)
    {
        // StrAddress holds the recipient line being built in step 3. iPadding is the width that
        // the recipient numbers are zero-padded to.
        string StrAddress;
        int iPadding;
        
        // If no node is selected, SelectedNode is null, and a top-level node has a null Parent.
        // Either case throws, and the outer catch returns to step 2 with the campaign prompt.
        try{
            // Going from 3 to 4 keeps the step 3 panel and buttons as they are, so the summary
            // stays visible behind the send confirmation. Any other step hides every panel, resets
            // the buttons and moves one step on.
            if(CURRENT_HVM_PANEL == 3)
                CURRENT_HVM_PANEL++;
            else
            {
                PanelCampaignAdd.Visible = false;
                PanelHVMStep2.Visible = false;
                PanelHVMStep3.Visible = false;

                BtnHVMBack.Enabled = false;
                BtnHVMBack.Text = "Back";
                BtnHVMNext.Text = "Next";
                CURRENT_HVM_PANEL++;
            }


            // CURRENT_HVM_PANEL selects the step: 1 adds a campaign, 2 selects recipients, 3 shows
            // the summary, and 4 sends and then drops back to 3.
            if(CURRENT_HVM_PANEL == 1)
            {
                //Step 1: Add Campaign
                PanelCampaignAdd.Visible = true;
            }
            else if(CURRENT_HVM_PANEL == 2)
            {
                //Step 2: Select Recipient/s 
				PanelHVMStep2.Visible = true;
            }
            else if(CURRENT_HVM_PANEL == 3)
            {
                //Step 3: Send Campaign 
                PDF_ADDRESS_COUNT = 0;
                ListBoxRecipientAddresses.Items.Clear();

                // A substring test on the parent node's string form. Only children of the "Current
                // Campaigns" node pass, so picking a campaign heading or a sibling branch fails
                // here.
                if(TreeViewAddress.SelectedNode.Parent.ToString().IndexOf(TreeViewAddressHD01_B) > -1)
                {
                    StrAddress = "";
                    // The pad width is the digit count of the row count. For example, 120 rows
                    // give a width of 3, so recipients are shown as 001., 002. and so on.
                    iPadding = DataGridViewAddressBook.Rows.Count.ToString().Length;
                    // This first pass only asks whether any row is ticked: it stops at the first
                    // "Sel" value whose text is "True", so PDF_ADDRESS_COUNT is 0 or 1 afterwards.
                    // The true count is rebuilt by the second pass below.
                    foreach (DataGridViewRow dvr in DataGridViewAddressBook.Rows)
                    {
			            DataRow dr = ((DataRowView)dvr.DataBoundItem).Row;
                        if(dr["Sel"].ToString().Equals("True"))
                        {
                            PDF_ADDRESS_COUNT++;
                            break;
                        }
                    }

                    if(PDF_ADDRESS_COUNT > 0)
                    {
                        //Step 3: Options
                        ListBoxRecipientOptions.Items.Clear();
                        // Every campaignProfile under any mailItem element is scanned, and the
                        // first one whose trimmed name equals the selected node text is used. If
                        // none matches, no panel is made visible while the counter stays at 3.
                        XmlNodeList nodeListCampaignData = ObjXmlDocSettings.SelectNodes("//mailItem/campaignProfile");
                        foreach (XmlNode node in nodeListCampaignData) 
                        {
                            if(TreeViewAddress.SelectedNode.Text.Equals(node["name"].InnerText.Trim()))
                            {
                                SELECTED_CAMPAIGN       = TreeViewAddress.SelectedNode.Text;
                                // node[...] returns null when a child element is missing, and
                                // reading InnerText then throws into the outer catch. So each
                                // profile must contain name, fullCollor, type, logo, attachment
                                // and coverLetterText.
                                PDF_FULL_COLOR_PRINT    = node["fullCollor"].InnerText.Trim();
                                CAMPAIGN_TYPE           = node["type"].InnerText.Trim();

                                ListBoxRecipientOptions.Items.Add("Campaign Name: " + node["name"].InnerText.Trim() + " [ " + CAMPAIGN_TYPE + " ]");
                                if(CAMPAIGN_TYPE.Equals("LETTER"))
                                {
                                    if(node["logo"].InnerText.Trim().Length == 0)
                                        ListBoxRecipientOptions.Items.Add("Logo: not set");
                                    else
                                        ListBoxRecipientOptions.Items.Add("Logo: " + node["logo"].InnerText.Trim());

                                    if(node["attachment"].InnerText.Trim().Length == 0)
                                        ListBoxRecipientOptions.Items.Add("Attachment: not set");
                                    else
                                        ListBoxRecipientOptions.Items.Add("Attachment: " + node["attachment"].InnerText.Trim());

                                    ListBoxRecipientOptions.Items.Add("Color: " + node["fullCollor"].InnerText.Trim().ToLower());                                
                                }
                                else if(CAMPAIGN_TYPE.Equals("EMAIL"))
                                {
                                    // For EMAIL campaigns the logo element holds the subject line.
                                    // This matches ProcessCmbCampaignTypeChange, which relabels
                                    // that field "Email Subject".
                                    ListBoxRecipientOptions.Items.Add("Subject: " + node["logo"].InnerText.Trim());
                                }

                                TxtAddressMessage.Text = node["coverLetterText"].InnerText.Trim();
                                
                                BtnHVMBack.Enabled = true;
                                // Relabeling Next to Send marks the next click as the move to step
                                // 4, which asks for confirmation and sends.
                                BtnHVMNext.Text = "Send";

                                // The campaign tree is locked so the selection read above cannot
                                // change while the summary is shown.
                                TreeViewAddress.Enabled = false;

                                ADDRESS_BOOK_STATUS_CLEAR();
                                PanelHVMStep3.Visible = true;                                
                                break;
                            }
                        }

                        
                        //Step 3: Recipients  
                        ListBoxRecipientAddresses.Items.Clear();   
                        // The count is reset and rebuilt, so it ends as the number of ticked rows.
                        // Event_PreviewMailItem later uses it as the number of per-recipient PDF
                        // files.
                        PDF_ADDRESS_COUNT = 0;
                        foreach (DataGridViewRow dvr in DataGridViewAddressBook.Rows)
                        {
			                DataRow dr = ((DataRowView)dvr.DataBoundItem).Row;
                            if(dr["Sel"].ToString().Equals("True"))
                            {
                                PDF_ADDRESS_COUNT++;

				                // The line format depends on CAMPAIGN_TYPE. For example, the third
				                // ticked row of 120 on a LETTER campaign becomes "003. Name [
				                // address parts (Country) ]". A type other than the three listed
				                // leaves StrAddress unchanged before it is added.
				                if(CAMPAIGN_TYPE.Equals("LETTER"))
					                StrAddress = PDF_ADDRESS_COUNT.ToString().PadLeft(iPadding, '0') + ". " + dr["Name"] + " [ " + dr["Address Line 1"] + " " + dr["Address Line 2"] + " " + dr["Town / City"] + " " + dr["State"] + " " + dr["Postcode"] + " (" + dr["Country"]	+ ") ]";
				                else if(CAMPAIGN_TYPE.Equals("EMAIL"))
					                StrAddress = PDF_ADDRESS_COUNT.ToString().PadLeft(iPadding, '0') + ". " + dr["Name"] + " [ " + dr["Email"] + " (" + dr["Country"] + ") ]";
				                else if(CAMPAIGN_TYPE.Equals("SMS"))
					                StrAddress = PDF_ADDRESS_COUNT.ToString().PadLeft(iPadding, '0') + ". " + dr["Name"] + " [ " + dr["Mobile No"] + " (" + dr["Country"] + ") ]";

                                ListBoxRecipientAddresses.Items.Add(StrAddress);
                            }
                        } 

                    }
                    else
                    {
                        // With nothing ticked the wizard stays on step 2 and shows a red prompt.
                        // The empty strings clear both status lines.
                        CURRENT_HVM_PANEL = 2; 
                        PanelHVMStep2.Visible = true;
                        ADDRESS_BOOK_STATUS_WRITE("Select Recipient/s.", Color.Red); 
                        STATUS_WRITE("", "");
                    }
                }
                else
                {
                    CURRENT_HVM_PANEL = 2; 
                    PanelHVMStep2.Visible = true;
                    ADDRESS_BOOK_STATUS_WRITE("Select a Campaign from \"" + TreeViewAddressHD01_B + "\".", Color.Red); 
                    STATUS_WRITE("", "");
                }
                
            }
            else if(CURRENT_HVM_PANEL == 4)
            { 
                // The counter drops back to 3 before the question is asked. Whether the user
                // answers No or the send starts, the wizard then sits on step 3, and another click
                // on Send comes back here.
                CURRENT_HVM_PANEL--;
                //Step 3: Send
                try{
                    DialogResult dialogResult = MessageBox.Show("Proceed with Sending?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if(dialogResult == DialogResult.Yes)
                    {
                        // CreateMailItem supplies the name used in the record path
                        // mailItem.<name>.xml inside the output folder. The send code reads this
                        // path and the index reset below.
                        PDF_MAIL_ITEM_RECORD = LOCAL_OUTPUT_FOLDER + "/mailItem." + CreateMailItem() + ".xml";
                        PDF_MAIL_ITEM_CURRENT_INDEX = 0;

                        ProcessHVMBack();
                        PanelSendMailItemLog.Visible = true;
                        BtnHVMNext.Enabled = false;
                        TreeViewAddress.Enabled = false;

                        
                        ListBoxMailItemLog.Items.Clear();
                        ListBoxMailItemLog.Items.Add("Processing. Please wait...");
                        // A fresh log buffer is made for each send. CURRENT_COMMAND must be set
                        // before Thread_ProcessCommand, because both background threads branch on
                        // it.
                        SbLog = new StringBuilder();
                        CURRENT_COMMAND = "SEND_MAIL_ITEM"; 
                        Thread_ProcessCommand();

                    }  
                }
                catch (Exception ex)
                {
                    STATUS_WRITE("", "ERROR: " + ex.Message.ToString());
                }
            }
        }
        catch (Exception ex)
        {
            CURRENT_HVM_PANEL = 2; 
            PanelHVMStep2.Visible = true;
            ADDRESS_BOOK_STATUS_WRITE("Select a Campaign from \"" + TreeViewAddressHD01_B + "\".", Color.Red); 
            STATUS_WRITE("", "ERROR: " + ex.Message.ToString());
        }
    }

    /// <summary>
    /// Builds one PDF for preview by appending, in order, every page of
    /// mailItem.&lt;name&gt;.&lt;n&gt;.pdf for n from 1 to PDF_ADDRESS_COUNT. A missing file is
    /// skipped, so the preview can have fewer recipients than were ticked.
    /// </summary>
    private void Event_PreviewMailItem(object source, EventArgs e)
    {   
        try{
            string MailItemName = CreateMailItem();
            // Unlike the send path, this record path has no .xml suffix. ".pdf" is appended when
            // the merged file is saved and opened.
            PDF_MAIL_ITEM_RECORD = LOCAL_OUTPUT_FOLDER + "/mailItem." + MailItemName;

            PdfSharp.Pdf.PdfDocument outputDocument = new PdfSharp.Pdf.PdfDocument();
            for(int FileIndex=1; FileIndex<=PDF_ADDRESS_COUNT; FileIndex++)
            {
                PDF_ATTACHMENT_FILENAME    = LOCAL_OUTPUT_FOLDER + "/mailItem." + MailItemName + "." + FileIndex + ".pdf";

                if(File.Exists(PDF_ATTACHMENT_FILENAME))
                {
                    // The input is opened in Import mode so its pages can be copied into
                    // outputDocument.
                    PdfSharp.Pdf.PdfDocument inputDocument = PdfSharp.Pdf.IO.PdfReader.Open(PDF_ATTACHMENT_FILENAME, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import);

                    int count = inputDocument.PageCount;
                    for (int idx = 0; idx < count; idx++)
                    {
                        PdfSharp.Pdf.PdfPage page = inputDocument.Pages[idx];
                        outputDocument.AddPage(page);
                    }
                }
            }
            outputDocument.Save(PDF_MAIL_ITEM_RECORD + ".pdf");

            // Opens the merged file with whatever program the shell associates with .pdf.
            System.Diagnostics.Process.Start(PDF_MAIL_ITEM_RECORD + ".pdf");


            ADDRESS_BOOK_STATUS_CLEAR(); 
            STATUS_WRITE("", "");
        }
        catch (Exception ex)
        {
            ADDRESS_BOOK_STATUS_WRITE("Could not create PDF for Preview.", Color.Red); 
            STATUS_WRITE("", "ERROR: There may be an issue with the Logo or Attachment.  [ " + ex.Message.ToString() + " ]");
        }
    }


    /// <summary>
    /// Opens the most recent download with its associated program. Nothing happens if the file does
    /// not exist.
    /// </summary>
    private void Event_OpenLatestDownLoadFile(object source, EventArgs e)
    {

        if (File.Exists(LATEST_DOWNLOAD_FILE))
        {
            bool bExecutionError = false;
            string ExecutionErrorMessage = "";

            try
            {
                System.Diagnostics.Process.Start(LATEST_DOWNLOAD_FILE);
            }
            catch (Exception ex)
            {
                bExecutionError = true;
                ExecutionErrorMessage = "ERROR: Could not open file. File Extension is missing. [ " + ex.Message.ToString() + " ]";
            }

            // If opening failed and the name contains ".pdf" anywhere, a copy named with an extra
            // ".pdf" is made once and opened instead. For example, invoice.pdf_v2 is copied to
            // invoice.pdf_v2.pdf. Other names get the error message only.
            if(bExecutionError)
            {
                try
                {
                if(LATEST_DOWNLOAD_FILE.IndexOf(".pdf") > -1)
                {

                    if(! File.Exists(LATEST_DOWNLOAD_FILE + ".pdf"))
                    {
                         File.Copy(LATEST_DOWNLOAD_FILE, LATEST_DOWNLOAD_FILE + ".pdf");
                         System.Threading.Thread.Sleep(1000); 
                    }
                    System.Diagnostics.Process.Start(LATEST_DOWNLOAD_FILE + ".pdf");

                }
                else
                    STATUS_WRITE("", ExecutionErrorMessage);
                }
                catch (Exception ex)
                {
                    // Failures here still show the first error message. The second exception goes
                    // only to the console.
                    STATUS_WRITE("", ExecutionErrorMessage);
                    Console.WriteLine(ex.Message.ToString());
                }
            }
        }
    }

    private void Event_AboutThisOK(object source, EventArgs e)
    {
        PanelAbout.Visible = false;
        PanelSettings.Visible = true;
    }
    /// <summary>
    /// The settings file path and the current working-set text are passed to the About form.
    /// </summary>
    private void Event_MenuAboutThisApp(object source, EventArgs e)
    {
        AboutForm aboutForm = new AboutForm();
        aboutForm.Settings_File =  SETTINGS_FILENAME;
        aboutForm.Show(GetMemoryStatus());
    } 

    private void Event_MenuHelp(object source, EventArgs e)
    {
        HelpForm helpForm = new HelpForm();
        helpForm.Show(GetMemoryStatus());
    }


    /// <summary>
    /// Tabs 1 and 2 get the wide layout; every other tab gets the narrow one. The form width, tab
    /// control, file panel, status panel and all three status labels are resized together so they
    /// stay aligned.
    /// </summary>
    private void Event_TabcontrolChanged(object source, EventArgs e) 
    {
        if(MainTabControl.SelectedIndex == 1 || MainTabControl.SelectedIndex == 2)
        {
            this.Width                  = FormMaxWidth;
            MainTabControl.Size         = SizeMainControlTabBig;
            PanelLocalFile.Size         = SizePanelLocalFileBig;
            PanelStatus.Size            = SizeStatusPanelBig;
            LblStatusLine1.Size         = SizeStatusLineBig;
            LblStatusLine2.Size         = SizeStatusLineBig;
            LblStatusLine3.Size         = SizeStatusLineBig;
        }
        else
        {
            this.Width                  = FormMinWidth;
            MainTabControl.Size         = SizeMainControlTabSmall;
            PanelLocalFile.Size         = SizePanelLocalFileSmall;
            PanelStatus.Size            = SizeStatusPanelSmall;
            LblStatusLine1.Size         = SizeStatusLineSmall;
            LblStatusLine2.Size         = SizeStatusLineSmall;
            LblStatusLine3.Size         = SizeStatusLineSmall;
        }
    }

    

    public bool IsValidEmail(string emailaddress)
    {
        Regex re = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        Match ma_email = re.Match(emailaddress);

        if (ma_email.Success)
            return true;
        else
            return false;
    }


    /// <summary>
    /// Expects a yyyyMMdd string and returns "dd Mon yyyy". Slot 0 of the month table is a
    /// placeholder so the month number indexes it directly, for example "07" gives "Jul". A month
    /// over 12 or a string shorter than 8 characters throws.
    /// </summary>
    private string FormatDate(string InDate)
    {
        string[] MonthStr = new string[13] {"blank", "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"};
        return (InDate.Substring(6, 2) + " " + MonthStr[int.Parse(InDate.Substring(4, 2))] + " " + InDate.Substring(0, 4));
    }

    private void Event_FormResize(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Starts narrow and at full height, and creates the output folder if it is missing. If
    /// creation fails, a message box appears only when the current directory path contains "Program
    /// Files" in any case; otherwise the error goes only to the console.
    /// </summary>
    private void Event_FormLoad(object sender, EventArgs e)
    {
        this.Width  = FormMinWidth;
        this.Height = FormMaxHeight;

        //OUTPUT FOLDER 
        if(Directory.Exists(LOCAL_OUTPUT_FOLDER))
        {

        }
        else
        {
            try
            {
                Directory.CreateDirectory(LOCAL_OUTPUT_FOLDER);
            }
            catch (Exception ex)
            {
                if(CURRENT_DIRECTORY.ToUpper().IndexOf("PROGRAM FILES") > -1)
                {
                    MessageBox.Show("ERROR: Could not write to the output folder.\n\nUninstall the application and install it again in another folder (not Program Files).", "Error");
                }
                Console.WriteLine(ex.ToString());
            }
        }

    }

    /// <summary>
    /// Runs on Thread_ServerRequest and picks the WS_ request and OK_ handler for CURRENT_COMMAND.
    /// SEND_MAIL_ITEM_TO_MAILHOUSE pairs the upload request with the send handler. An unmatched
    /// command makes no request, and the timer then runs to its timeout.
    /// </summary>
    private void ProcessCommand()
    {
        if(CONNECT_TO_SERVER_OK)
        {   
            if (CURRENT_COMMAND.Equals("REFRESHING_FILE_LIST"))
            {
                ClearDataGrid();
                WS_GetFileList(CURRENT_FOLDER);
                OK_GetFileList_Files();
            }
            else if (CURRENT_COMMAND.Equals("DOWNLOADING_FILE_FROM_SERVER")) 
            {
                WS_GetFile(FILE_INDEX);
                OK_GetFile();            
            }
            else if (CURRENT_COMMAND.Equals("UPLOADING_FILE_TO_SERVER")) 
            {
                WS_UploadFile();
                OK_UploadFile();            
            }
            else if (CURRENT_COMMAND.Equals("PUBLISHING_PHOTO_TO_WEBSITE")) 
            {
                WS_PublishPhoto();
                OK_PublishPhoto();            
            }
            else if (CURRENT_COMMAND.Equals("DELETE_FILE_FROM_SERVER")) 
            {
                WS_DeleteFile();
                OK_DeleteFile();            
            }
            else if (CURRENT_COMMAND.Equals("SEND_MAIL_ITEM")) 
            {
                WS_SendMailItem();
                OK_SendMailItem();            
            }
            else if (CURRENT_COMMAND.Equals("GET_CREDITS")) 
            {
                WS_GetCredits();
                OK_GetCredits();            
            }
            else if (CURRENT_COMMAND.Equals("SEND_MAIL_ITEM_TO_MAILHOUSE")) 
            {
                WS_UploadFile();
                OK_SendMailItem();            
            }
            else if (CURRENT_COMMAND.Equals("ADDRESS_BOOK_DATA_GET")) 
            {
                WS_AddressBookGetData();
                OK_AddressBookGetData();            
            }
            else if (CURRENT_COMMAND.Equals("ADDRESS_BOOK_DATA_UPDATE")) 
            {
                WS_AddressBookAdd();
                OK_AddressBookAdd();            
            }
            else if (CURRENT_COMMAND.Equals("ADDRESS_BOOK_DATA_DELETE")) 
            {
                WS_AddressBookDelete();
                OK_AddressBookDelete();            
            }
            else if (CURRENT_COMMAND.Equals("FOLDER_CREATE")) 
            {
                WS_FolderCreate();
                OK_FolderCreate();            
            }
            else if (CURRENT_COMMAND.Equals("FOLDER_DELETE")) 
            {
                WS_FolderDelete();
                OK_FolderDelete();            
            }
        } 
        else
        {
            //LOGIN
            CURRENT_COMMAND = "CONNECTING_TO_SERVER"; 
            if (CURRENT_COMMAND.Equals("CONNECTING_TO_SERVER"))  
            {
                ClearDataGrid();
                WS_GetFileList(CURRENT_FOLDER);
                OK_GetFileList_Folders();
                OK_GetFileList_Files();
            }
        }
    }

    /// <summary>
    /// Runs on the UI thread. The result fields are reset first so the timer does not show output
    /// left over from an earlier request.
    /// </summary>
    private void Thread_ProcessCommand()
    {
        ADDRESS_BOOK_STATUS_CLEAR();

        XML_RESULT_ERROR    = true;
        XML_RESULT          = "";
        // THREAD_EXECUTE_COUNT rises on every start and is reset by RequestSuccess, but not on
        // timeout. Once repeated starts reach THREAD_EXECUTE_COUNT_MAX, the counter is zeroed and
        // a connection error is shown instead of starting.
        if (THREAD_EXECUTE_COUNT < THREAD_EXECUTE_COUNT_MAX)
        {
            // THREAD_REQUEST_COMPLETE is false while a request is in flight, so a second command
            // is refused until RequestSuccess or the timeout sets it back to true.
            if (THREAD_REQUEST_COMPLETE)
            {
                TreeNode_Disable();
                // The ?? "" is needed because STATUS_WRITE skips a null line instead of clearing
                // it.
                STATUS_WRITE(CURRENT_COMMAND ?? "", null); 
                // The selected tree node is copied into CURRENT_FOLDER before the threads start,
                // so the request uses the folder chosen at click time.
                CURRENT_FOLDER                  = SELECTED_TREE_NODE; 
                THREAD_REQUEST_COMPLETE         = false;
                THREAD_EXECUTE_COUNT++;
                                
                //Start thread to monitor server request
                ThreadStart thrStart_TimerDelay = new ThreadStart(TimerForThread);
                Thread_Timer = new Thread(thrStart_TimerDelay);
                Thread_Timer.Start();

                //Start Request for server
                ThreadStart thrStart_ServerRequest = new ThreadStart(ProcessCommand);
                Thread_ServerRequest   = new Thread(thrStart_ServerRequest);
                
                Thread_ServerRequest.Start();
            }
            else
            {
                STATUS_WRITE(CURRENT_COMMAND + " already processing. Please wait...", null);
            }
        }
        else
        {
            THREAD_EXECUTE_COUNT = 0;
            STATUS_WRITE("", "ERROR: Cannot Connect to the server. Make sure you are connected to the internet.");
        }    
    }

    /// <summary>
    /// Watches the request and allows 30 one-second iterations, or 60 for CONNECTING_TO_SERVER. The
    /// timeout warning comes 6 iterations before the end (24 or 54), or in the last iteration (29)
    /// for the two send commands. If it reaches the end, it re-enables the controls, reports a
    /// timeout, and aborts both threads.
    /// </summary>
    private void TimerForThread() //First Thread
    { 
        int    LoopCounter           = 0;
        int    LoopCounter_Timeout   = 30; 
        
        if (CURRENT_COMMAND.Equals("CONNECTING_TO_SERVER"))  
            LoopCounter_Timeout   = 60;
        int     LoopCounter_Warning    = LoopCounter_Timeout - 6; 

        if (CURRENT_COMMAND.Equals("SEND_MAIL_ITEM") || CURRENT_COMMAND.Equals("SEND_MAIL_ITEM_TO_MAILHOUSE"))
            LoopCounter_Warning = LoopCounter_Timeout - 1;

        for (LoopCounter = 0; LoopCounter < LoopCounter_Timeout; LoopCounter++)
        {
            // The abort commands are checked at the top of each iteration. ABORT_THREAD_LOGIN is
            // turned back into CONNECTING_TO_SERVER before RequestSuccess, so the next attempt
            // runs as a login again.
            if (CURRENT_COMMAND.Equals("ABORT_THREAD") || 
                CURRENT_COMMAND.Equals("ABORT_THREAD_LOGIN")) //** INTERUPTED BY USER ***
            {
                LblStatusLine2.Text  = ""; 
                LblStatusLine3.Text  = "";
                
                if (CURRENT_COMMAND.Equals("ABORT_THREAD_LOGIN"))
                    CURRENT_COMMAND = "CONNECTING_TO_SERVER"; 

                RequestSuccess();
            }
            
            UpdateMemoryStatus(); 
            Thread.Sleep(1000);   //In milliseconds.  1000 = 1 second
            // Even iterations show "Processing" and odd ones clear it, which makes the line blink
            // once a second.
            if(LoopCounter % 2 == 0)
            {
                STATUS_WRITE(null, "Processing. Please wait...");
            }
            else
                STATUS_WRITE(null, "");

            try
            {
                if(LoopCounter % 3 == 0) 
                {
                    if(XML_RESULT.IndexOf("Could not connect to server") > 1)
                        LblStatusLine3.Text  = ""; 
                    else
                    {
                        if(XML_RESULT_PRINT)
                            LblStatusLine3.Text   = XML_RESULT;
                        // The two nested ifs only apply before a successful connection. An <error>
                        // reply then shows a credentials error and sets ABORT_THREAD_LOGIN, which
                        // the next iteration's check turns into RequestSuccess.
                        if(! CONNECT_TO_SERVER_OK)
                        if(XML_RESULT.IndexOf("<error>") > -1)
                        {
                            MessageBox.Show("ERROR: Invalid Credentials.", COMPANY_NAME);
                            BtnSaveConnectSettings.Enabled = true;
                            CURRENT_COMMAND = "ABORT_THREAD_LOGIN"; 
                        }
                    }  
                }
                else
                    LblStatusLine3.Text  = "";

                // The warning holds for an extra 3 seconds. For example, a normal command shows it
                // at iteration 24 and then runs 5 more iterations.
                if (LoopCounter == LoopCounter_Warning)
                {
                    LblStatusLine3.Text  = "Server request is taking too long. You may want to Click on \"Cancel\" then the \"Try Again\" Button.";
                    LblStatusLine3.Refresh();
                    System.Threading.Thread.Sleep(3000);
                } 
                LblStatusLine3.Refresh();     
            }
            catch (Exception ex) 
            {
               Console.WriteLine(ex.Message.ToString());
            }
        }

        TreeNode_Enable();
        STATUS_WRITE("", CURRENT_COMMAND + " has timed out. Click on the \"Try Again\" Button.");
        LblStatusLine3.Text  = "";
        THREAD_REQUEST_COMPLETE = true;
        // The request thread is aborted before the timer aborts itself, since nothing after
        // Thread_Timer.Abort on this thread runs.
        Thread_ServerRequest.Abort();
        Thread_Timer.Abort();
    }

    /// <summary>
    /// Ends a request. It saves XML_RESULT to server_result.xml in the output folder, overwriting
    /// any earlier copy. It then re-enables the controls, marks the request complete, and clears
    /// the retry count. If the output folder is missing, the writer throws and none of this runs.
    /// </summary>
    private void RequestSuccess()
    {
   
        TextWriter sw = new StreamWriter(LOCAL_OUTPUT_FOLDER + "/server_result.xml");
        sw.Write(XML_RESULT);
        sw.Close();    

        TreeNode_Enable();
        BtnDeleteFile.Enabled           = true;
        BtnEditFile.Enabled             = true;
        BtnFileUpload.Enabled           = true; 
        THREAD_REQUEST_COMPLETE         = true;
        THREAD_EXECUTE_COUNT            = 0;
        if (Thread.CurrentThread == Thread_Timer) // the timer ends the request before itself
            Thread_ServerRequest.Abort();
        // When called on the request thread, the timer is stopped first, and the abort on the next
        // line then ends the calling thread itself.
        Thread_Timer.Abort();
        Thread_ServerRequest.Abort();
    }

    /// <summary>
    /// During a download the "more records" button and the folder info text are left as they are;
    /// every other file control is locked and Cancel is enabled.
    /// </summary>
    private void TreeNode_Disable()
    {
        BtnOpenFile.Enabled             = false;
        if(! CURRENT_COMMAND.Equals("DOWNLOADING_FILE_FROM_SERVER"))
            BtnCheckForMoreRecs.Enabled     = false;
        BtnSelectLocalFile.Enabled      = false;
        if(! CURRENT_COMMAND.Equals("DOWNLOADING_FILE_FROM_SERVER"))
            LblFolderFileInfo.Text          = "";
        BtnCancel.Enabled               = true;
        BtnFolderNew.Enabled            = false;
        BtnFolderDelete.Enabled         = false;
        TextBoxFolderName.Enabled       = false;
        TreeViewFiles.Enabled           = false;
        BtnExecute.Enabled              = false;
    }

    /// <summary>
    /// BtnOpenFile and BtnCheckForMoreRecs, which TreeNode_Disable turns off, are not turned on
    /// here. BtnUploadFile is turned on here even though TreeNode_Disable never changes it.
    /// </summary>
    private void TreeNode_Enable()
    {
        BtnSelectLocalFile.Enabled      = true;
        BtnCancel.Enabled               = false;
        BtnFolderNew.Enabled            = true; 
        BtnFolderDelete.Enabled         = true;
        TextBoxFolderName.Enabled       = true;
        TreeViewFiles.Enabled           = true;
        BtnExecute.Enabled              = true;
        BtnUploadFile.Enabled           = true;
    }
 
    /// <summary>
    /// With no item selected, SelectedItem is null and ToString throws.
    /// </summary>
    private void CmbCampaignType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ProcessCmbCampaignTypeChange(CmbCampaignType.SelectedItem.ToString());
    }

    /// <summary>
    /// Reuses the logo and attachment fields for each campaign type. LETTER fills the logo field
    /// through the file buttons, EMAIL makes it a typed subject, and SMS disables it. A type
    /// outside the three leaves the form unchanged.
    /// </summary>
    private void ProcessCmbCampaignTypeChange(string CampaignType)
    {
        if(CampaignType.Equals("LETTER"))
        {
            LblCampaignLogo.Text                        = "Logo";
            LblCampaignAttachment.Text                  = "Attachment";
            
            TxtCampaignLogo.Enabled                     = false;
            BtnCampaignLogoFile.Enabled                 = true;
            BtnCampaignLogoFileClear.Enabled            = true;
            
            BtnCampaignAttachmentFile.Enabled           = true;
            BtnCampaignAttachmentFileClear.Enabled      = true;
            
            CheckBoxCampaignFullColor.Enabled           = true; 

            LblCampaignCoverLetterText.Text             = "Cover Letter Text";
        }
        else if(CampaignType.Equals("EMAIL"))
        { 
            LblCampaignLogo.Text                        = "Email Subject";
            LblCampaignAttachment.Text                  = "";
            
            TxtCampaignLogo.Enabled                     = true;
            BtnCampaignLogoFile.Enabled                 = false;
            BtnCampaignLogoFileClear.Enabled            = false;
            
            BtnCampaignAttachmentFile.Enabled           = false;
            BtnCampaignAttachmentFileClear.Enabled      = false;
            
            CheckBoxCampaignFullColor.Enabled           = false; 

            LblCampaignCoverLetterText.Text             = "Email Text";
        }
        else if(CampaignType.Equals("SMS"))
        { 
            LblCampaignLogo.Text                        = "";
            LblCampaignAttachment.Text                  = "";
            
            TxtCampaignLogo.Enabled                     = false;
            BtnCampaignLogoFile.Enabled                 = false;
            BtnCampaignLogoFileClear.Enabled            = false;
            
            BtnCampaignAttachmentFile.Enabled           = false;
            BtnCampaignAttachmentFileClear.Enabled      = false;
            
            CheckBoxCampaignFullColor.Enabled           = false; 

            LblCampaignCoverLetterText.Text             = "SMS Text";
        }
    }
     
    /// <summary>
    /// Removes every character outside 0–127, then escapes &amp;, &lt;, &gt;, quotes and
    /// apostrophes. For example "Café &amp; Co" becomes "Caf &amp;amp; Co". Control characters
    /// below 32 pass through.
    /// </summary>
    public string StripNonValidXMLCharacters(string textIn) 
    {
        return System.Security.SecurityElement.Escape(Regex.Replace(textIn, @"[^\u0000-\u007F]", string.Empty));  
    }

    /*
     *  ADDRESS BOOK STATUS LINE 1
     */
    private void ADDRESS_BOOK_STATUS_WRITE(string Line1, Color InputColor)
    {
        // Shows the wizard's message panel with the given text and color.
        PanelHVMStep2Message.Visible            = true; 
		LabelHVMStep2Message.Text               = Line1;
        LabelHVMStep2Message.ForeColor          = InputColor;
	}

    /// <summary>
    /// Hides that panel and resets its text and color to black.
    /// </summary>
    private void ADDRESS_BOOK_STATUS_CLEAR()
    {
        PanelHVMStep2Message.Visible            = false; 
		LabelHVMStep2Message.Text               = "";
        LabelHVMStep2Message.ForeColor          = Color.Black;
	}

    /*
     *  STATUS LINE 1 & 2
     */
    
    private void STATUS_WRITE(string Line1, string Line2)
    {
        // A null line leaves that label unchanged, while "" clears it. Refresh repaints at once,
        // so the text appears even while the calling thread keeps working.
        if(Line1 != null)
        {
            LblStatusLine1.Text  =  Line1; 
            LblStatusLine1.Refresh();   
        }

        if(Line2 != null)
        {
            LblStatusLine2.Text  =  Line2; 
            LblStatusLine2.Refresh();   
        }	
	}

    /*
     *  DATA GRID EVENTS 
     */
    private void ClearDataGrid()
    {
        // ProcessCommand calls this from the request thread, so the call is re-sent to the UI
        // thread. Setting DataSource to null and back forces the grid to rebind to the cleared
        // table.
        if (InvokeRequired) { Invoke(new MethodInvoker(ClearDataGrid)); return; }
        NO_FILES_FOUND_ERROR = false;
        DataTableFiles.Clear();
        DataGridFiles.DataSource = null;
        DataGridFiles.DataSource = DataTableFiles;
    }
    
    private void Event_DataGridDataError(object sender, DataGridViewDataErrorEventArgs anError)
    {
    }
 

    /// <summary>
    /// The exit prompt adds the output-folder reminder only when DELETE_OUTPUT_FOLDER_ON_EXIT is
    /// exactly "false". On OK both threads are aborted in separate try blocks, so a failure on one
    /// still lets the other be aborted.
    /// </summary>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
        string Message = @"Are you sure you want to exit?

Important:
If you are using a public computer don't forget to empty the Recycle Bin.";
      
        if(DELETE_OUTPUT_FOLDER_ON_EXIT.Equals("false"))
        {
            Message = @"Are you sure you want to exit?

Important:
If you are using a public computer don't forget to delete the files in the output folder and empty the Recycle Bin.";
        }

        DialogResult result = MessageBox.Show(Message, "Confirm Exit", MessageBoxButtons.OKCancel);

        try
        {
           if(result == DialogResult.OK) Thread_ServerRequest.Abort(); // Cancel keeps the request running
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message.ToString());
        }
        
        try
        {
            if(result == DialogResult.OK) Thread_Timer.Abort();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message.ToString());
        }

        if(result == DialogResult.Cancel)
        {
            //Cancel Exit
        }
        else
        {
            // The output folder and its contents are deleted only for the exact value "true"; any
            // other value keeps them.
            if(DELETE_OUTPUT_FOLDER_ON_EXIT.Equals("true"))
            {
                //Delete local output directory + files.
                try
                {
                    System.IO.Directory.Delete(LOCAL_OUTPUT_FOLDER, true);
                }
                catch (Exception ex) // a file in it is still open: the window closes all the same
                {
                    Console.WriteLine(ex.Message.ToString());
                }
            }
        }
        
        e.Cancel = (result == DialogResult.Cancel);
    }

    /// <summary>
    /// Capitalizes the first character and every character that follows a plain space. A tab or
    /// other whitespace does not count, so "hello  world" becomes "Hello  World". An empty string
    /// is returned as is.
    /// </summary>
    private static string UppercaseWords(string value)
    {
       // Convert the string to a character array.
       char[] array = value.ToCharArray();
       // Handle the first letter in the string.
       if (array.Length < 1)
          return new string(array); // No letters

       if (Char.IsLower(array[0]))
          array[0] = Char.ToUpper(array[0]);
       // Loop through the characters in the string.
       for (int i = 1; i < array.Length; i++)
       {
          // Uppercase the letter.
          if (array[i - 1] == ' ')
             if (Char.IsLower(array[i]))
                   array[i] = Char.ToUpper(array[i]);
       }

       return new string(array);
    }


    /// <summary>
    /// Called once a second from TimerForThread. It shows the working set divided by 1000, with
    /// digit grouping, followed by the current local time.
    /// </summary>
    private void UpdateMemoryStatus()
    {
        Process currentProc = Process.GetCurrentProcess();
        long  workingSet = currentProc.WorkingSet64;
        workingSet = workingSet / 1000;
        LblMemory.Text   = "Memory: " + workingSet.ToString("#,##0") + "K " + System.DateTime.Now.ToString();
        LblMemory.Refresh();
    }

    /// <summary>
    /// Same figure as UpdateMemoryStatus without the time, for passing to the About and Help forms.
    /// </summary>
    private string GetMemoryStatus()
    {
        Process currentProc = Process.GetCurrentProcess();
        long  workingSet = currentProc.WorkingSet64;
        workingSet = workingSet / 1000;
        
        return workingSet.ToString("#,##0") + "K";
    }

    /// <summary>
    /// Overwrites SETTINGS_FILENAME with default settings. The mailItem element is left empty;
    /// Event_HVMNext later looks there for campaignProfile nodes. The default
    /// deleteOutputFolderOnExit of false makes OnClosing keep the output folder and show the longer
    /// reminder.
    /// </summary>
    private void WRITE_SETTINGS_FILE() 
    {
        string StrXmlOut;
        StrXmlOut = "";
              
        StrXmlOut = StrXmlOut + "\n" + "<settings>";
        StrXmlOut = StrXmlOut + "\n" + "<deleteOutputFolderOnExit>false</deleteOutputFolderOnExit>";
        StrXmlOut = StrXmlOut + "\n" + "<enableSignInWithKey>false</enableSignInWithKey>";
        StrXmlOut = StrXmlOut + "\n" + "<addressBookSizeLimit>200</addressBookSizeLimit>";

        StrXmlOut = StrXmlOut + "\n" + "  <logon>";
        StrXmlOut = StrXmlOut + "\n" + "    <userId>user_id_not_required</userId>"; 
        StrXmlOut = StrXmlOut + "\n" + "    <email>not_set</email>";
        StrXmlOut = StrXmlOut + "\n" + "    <key>not_set</key>";
        StrXmlOut = StrXmlOut + "\n" + "  </logon>";
        StrXmlOut = StrXmlOut + "\n" + "  <company>";
        StrXmlOut = StrXmlOut + "\n" + "    <name>Campaign and File Manager</name>";
        StrXmlOut = StrXmlOut + "\n" + "    <website>www.vendor-site.example</website>";
        StrXmlOut = StrXmlOut + "\n" + "    <logo>not_set</logo>";
        StrXmlOut = StrXmlOut + "\n" + "    <headingBackgroundColor>#FFFFFF</headingBackgroundColor>";
        StrXmlOut = StrXmlOut + "\n" + "    <headingFontColor>#000000</headingFontColor>";
        StrXmlOut = StrXmlOut + "\n" + "    <description><![CDATA[not_set";
        StrXmlOut = StrXmlOut + "\n" + "]]></description>";
        StrXmlOut = StrXmlOut + "\n" + "    <description2><![CDATA[not_set";
        StrXmlOut = StrXmlOut + "\n" + "]]></description2>";
        StrXmlOut = StrXmlOut + "\n" + "    <description3><![CDATA[not_set";
        StrXmlOut = StrXmlOut + "\n" + "]]></description3>";
        StrXmlOut = StrXmlOut + "\n" + "  </company>";
        StrXmlOut = StrXmlOut + "\n" + "  <mailItem>";
        StrXmlOut = StrXmlOut + "\n" + "";
        StrXmlOut = StrXmlOut + "\n" + "  </mailItem>";
        StrXmlOut = StrXmlOut + "\n" + "  <businessTools>";
        StrXmlOut = StrXmlOut + "\n" + "    <description><![CDATA[not_set]]></description>";
        StrXmlOut = StrXmlOut + "\n" + "    <enabled>true</enabled>";
        StrXmlOut = StrXmlOut + "\n" + "    <function>";
        StrXmlOut = StrXmlOut + "\n" + "      <title>   ";
        StrXmlOut = StrXmlOut + "\n" + "             not_set";
        StrXmlOut = StrXmlOut + "\n" + "         </title>";
        StrXmlOut = StrXmlOut + "\n" + "      <items>";
        StrXmlOut = StrXmlOut + "\n" + "        <item>not_set</item>";
        StrXmlOut = StrXmlOut + "\n" + "        <item>not_set</item>";
        StrXmlOut = StrXmlOut + "\n" + "      </items>";
        StrXmlOut = StrXmlOut + "\n" + "    </function>";
        StrXmlOut = StrXmlOut + "\n" + "  </businessTools>";
        StrXmlOut = StrXmlOut + "\n" + "</settings>";

        File.WriteAllText(SETTINGS_FILENAME, StrXmlOut);

    }
}
