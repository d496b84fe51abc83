using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Data;


using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;


using Common;
using Extras;

public partial class CampaignFileManager : Form 
{
 private void Event_SelectLocalFile(object source, EventArgs e) 
 {  if(ObjOpenFileDialog.ShowDialog() == DialogResult.OK) 
    {  LblLocalFile.Text = ObjOpenFileDialog.FileName;
       LblUploadFile.Text = LblLocalFile.Text;
       LblMimeType.Text = ObjMIMEAssistant.GetMIMEType(LblUploadFile.Text);
    }
 }

 private void Event_FileUpload(object source, EventArgs e) 
 {  int FolderIndex = 0;
    foreach(string Item in ListBoxFolder.Items) 
    {  if(Item.Equals(CURRENT_FOLDER)) 
       {  ListBoxFolder.SelectedIndex = FolderIndex; break;
       }
       FolderIndex ++;
    }
    DataGridFiles.Visible = false;
    PanelFileStatus.Visible = false; 
    PanelUploadFile.Visible = true;
 }

 private void TreeViewAddressDoubleClick(object source, EventArgs e) 
 {  if(CONNECT_TO_SERVER_OK) 
    {  ADDRESS_BOOK_STATUS_CLEAR();
       
       string ParentNode = "";
       string Node = "";

       TreeNode SelectedNode = TreeViewAddress.SelectedNode;
       try 
       {  ParentNode = SelectedNode.Parent.ToString();
          Node = SelectedNode.ToString();
       
          if(ParentNode.IndexOf(TreeViewAddressHD01) > -1 && Node.IndexOf(TreeViewAddressHD01_A) > -1) 
          {  CmbCampaignType.SelectedIndex = 0;             
             ProcessCmbCampaignTypeChange("LETTER");
             CAMPAIGN_EDIT_MODE = false;
             TxtCampaignName.Text = "";
             TxtCampaignLogo.Text = "";
             TxtCampaignAttachment.Text = "";
             TxtCampaignCoverLetterText.Text = "";
             CheckBoxCampaignFullColor.Checked = false;
             BtnAddressBookCampaignDelete.Visible = false;
             BtnHVMNext.Enabled = false;
             BtnHVMBack.Visible = false;
             BtnHVMNext.Visible = false;
             PanelHVMStep2.Visible = false; 
             PanelCampaignAdd.Visible = true;
          }
          else if(ParentNode.IndexOf(TreeViewAddressHD01_B) > -1) 
          {  XmlNodeList NodeList = ObjXmlDocSettings.SelectNodes("//mailItem/campaignProfile");
             foreach(XmlNode Node1 in NodeList) 
             {  if(TreeViewAddress.SelectedNode.Text.Equals(Node1["name"].InnerText.Trim())) 
                {  TxtAddressMessage.Text = Node1["coverLetterText"].InnerText.Trim();
                 
                   CAMPAIGN_EDIT_MODE = true;
                   CAMPAIGN_EDIT_GUID = Node1["id"].InnerText.Trim();
                   CAMPAIGN_EDIT_NAME = Node1["name"].InnerText.Trim();
                 
                   TxtCampaignName.Text = Node1["name"].InnerText.Trim();
                   
                   if(Node1["type"].InnerText.Trim().Equals("LETTER")) CmbCampaignType.SelectedIndex = 0; 
                   else if(Node1["type"].InnerText.Trim().Equals("EMAIL")) CmbCampaignType.SelectedIndex = 1; 
                   else if(Node1["type"].InnerText.Trim().Equals("SMS")) CmbCampaignType.SelectedIndex = 2;
                   ProcessCmbCampaignTypeChange(Node1["type"].InnerText.Trim());
                 
                   TxtCampaignLogo.Text = Node1["logo"].InnerText.Trim();
                   TxtCampaignAttachment.Text = Node1["attachment"].InnerText.Trim();
                   TxtCampaignCoverLetterText.Text = Node1["coverLetterText"].InnerText.Trim();
                   if(Node1["fullCollor"].InnerText.Trim().Equals("True")) CheckBoxCampaignFullColor.Checked = true; 
                   else CheckBoxCampaignFullColor.Checked = false;
                   
                   BtnAddressBookCampaignDelete.Visible = true;
                   BtnHVMNext.Enabled = false;
                   BtnHVMBack.Visible = false;
                   BtnHVMNext.Visible = false;
                   PanelHVMStep2.Visible = false; 
                   PanelCampaignAdd.Visible = true;                  
                   break;
                }
             }
          }
          else if(ParentNode.IndexOf(TreeViewAddressHD01) > -1 && Node.IndexOf(TreeViewAddressHD01_C) > -1) 
          {  CURRENT_COMMAND = "GET_CREDITS"; Thread_ProcessCommand();
          }
       }catch(Exception Err) 
        {  STATUS_WRITE("", "ERROR: "+Err.Message.ToString());
        }
     }
     else ADDRESS_BOOK_STATUS_WRITE("Please Sign In.", Color.Red);
 }
 
 private void TreeViewDoubleClick(object source, EventArgs e) 
 {  if(CONNECT_TO_SERVER_OK) 
    {  string ParentNode = "";

       TreeNode SelectedNode = TreeViewFiles.SelectedNode;
       try 
       {  ParentNode = SelectedNode.Parent.ToString();
       } 
       catch(Exception Err)
       {  STATUS_WRITE("", "ERROR: Invalid Folder Selection - "+Err.Message.ToString());
       }
       
       STATUS_WRITE("", "");
       
       if(ParentNode.IndexOf(TreeViewFilesHeading) > -1) 
       {  PanelUploadFile.Visible = false;
          DataGridFiles.Visible = true;
          PanelFileStatus.Visible = true;
          RANGE_START = 0;RANGE_END = 100;
          SELECTED_TREE_NODE = SelectedNode.Text;
          CURRENT_COMMAND = "REFRESHING_FILE_LIST";Thread_ProcessCommand();
       }
       else 
       {  DataGridFiles.Visible = false;
          PanelFileStatus.Visible = false;
          PanelUploadFile.Visible = true;
       }
    }
 }
 
 private bool Campaign_Validate_Logo(string SelectedLogo) 
 {  try 
    {  if(CmbCampaignType.SelectedItem.ToString().Equals("EMAIL") || CmbCampaignType.SelectedItem.ToString().Equals("SMS")) 
       {  return true;
       }
     
       if(SelectedLogo.Length > 0) 
       {  FileInfo ObjFileInfo = new FileInfo(SelectedLogo);
          
          if(ObjFileInfo.Length >= 512000) 
          {  ADDRESS_BOOK_STATUS_WRITE("Max File Size for Logo is 512000 bytes.", Color.Red);
          }
          else 
          {  string MimeType = ObjMIMEAssistant.GetMIMEType(SelectedLogo);
             if(!(MimeType.Equals("image/jpeg") || MimeType.Equals("image/png"))) 
             {  ADDRESS_BOOK_STATUS_WRITE("Only JPG and PNG Files are valid for logo.", Color.Red);
             }
             else 
             {  ADDRESS_BOOK_STATUS_CLEAR();
                return true;
             }
          }
       }
       else return true;
    }
    catch(Exception Err) 
    {  STATUS_WRITE("", "ERROR: "+Err.Message.ToString());
    }
     
    return false;
 }
 
 private bool Campaign_Validate_Attachment(string SelectedAttachment) 
 {  try 
    {  if(SelectedAttachment.Length > 0) 
       {  FileInfo ObjFileInfo = new FileInfo(SelectedAttachment);
          
          if(ObjFileInfo.Length >= 512000) 
          {  ADDRESS_BOOK_STATUS_WRITE("Max File Size for Attachment is 512000 bytes.", Color.Red);
          }
          else 
          {  string MimeType = ObjMIMEAssistant.GetMIMEType(SelectedAttachment);
             if(!(MimeType.Equals("application/pdf"))) 
             {  ADDRESS_BOOK_STATUS_WRITE("Only PDF Files are valid for attachment.", Color.Red);
             }
             else 
             {  ADDRESS_BOOK_STATUS_CLEAR();
                return true;
             }
          }
       }
       else return true;
    }
    catch(Exception Err) 
    {  STATUS_WRITE("", "ERROR: "+Err.Message.ToString());
    }
     
    return false;
 }
 
 private string CreateMailItem() 
 {  string MailItemID = System.Guid.NewGuid().ToString();
	
    XmlNodeList NodeList = ObjXmlDocSettings.SelectNodes("//mailItem/campaignProfile");
    foreach(XmlNode Node1 in NodeList) 
    {  if(SELECTED_CAMPAIGN.Equals(Node1["name"].InnerText.Trim())) 
       {  PDF_LOGO_FILENAME = Node1["logo"].InnerText.Trim();
          PDF_ATTACHMENT_FILENAME = Node1["attachment"].InnerText.Trim();
          PDF_FULL_COLOR_PRINT = Node1["fullCollor"].InnerText.Trim();
          break;
       }
    }

    PDF_PAPER_SIZE = "LETTER";
    PDF_PAPER_ORIENTATION = "PORTRAIT";

    PDF_ADDRESS_COUNT = 0;
    PDF_MAIL_ITEM_READY_COUNT = 0;
    
    string PDF_MAIL_ITEM = "";
    
    PDF_MAIL_ITEM += "<document>";
    
    PDF_COVER_PAGE_TEXT = TxtAddressMessage.Text;
    
    if(PDF_COVER_PAGE_TEXT.Length == 0) 
    {  PDF_COVER_PAGE_TEXT = "(no message)";
       TxtAddressMessage.Text = "(no message)";
    }
    PDF_MAIL_ITEM += "<text><![CDATA["+PDF_COVER_PAGE_TEXT+"]]></text>";
    
    Countries ObjCountries = new Countries();
    
    foreach(DataGridViewRow ObjDataGridViewRow in this.DataGridViewAddressBook.Rows) 
    {  DataRow ObjDataRow = ((DataRowView)ObjDataGridViewRow.DataBoundItem).Row;  
       
       if(ObjDataRow["Sel"].ToString().Equals("True")) 
       {  PDF_ADDRESS_COUNT ++;
          
          PDF_ADDRESS_NAME = ObjDataRow["Name"].ToString();
          PDF_ADDRESS_LINE1 = ObjDataRow["Address Line 1"].ToString();
          PDF_ADDRESS_LINE2 = ObjDataRow["Address Line 2"].ToString();
          PDF_ADDRESS_TOWNCITY = ObjDataRow["Town / City"].ToString();
          PDF_ADDRESS_STATE = ObjDataRow["State"].ToString();
          PDF_ADDRESS_POSTCODE = ObjDataRow["Postcode"].ToString();
          PDF_ADDRESS_COUNTRY = ObjCountries.GetCountryName(ObjDataRow["Country"].ToString());
          
          PDF_EMAIL_ADDRESS = ObjDataRow["Email"].ToString();
          PDF_MOBILE_NO = ObjDataRow["Mobile No"].ToString();
          
          PDF_LOCAL_FILENAME = LOCAL_OUTPUT_FOLDER+"/mailItem."+MailItemID+"."+PDF_ADDRESS_COUNT.ToString()+".pdf";
          PdfDocument ObjPdfDocument = new PdfDocument();
          
          if(CAMPAIGN_TYPE.Equals("LETTER")) 
          {  CreatePDF(ObjPdfDocument, PDF_LOCAL_FILENAME);
          } 
          else if(CAMPAIGN_TYPE.Equals("EMAIL")) 
          { CreatePDF_Email(ObjPdfDocument, PDF_LOCAL_FILENAME);
          } 
          else if(CAMPAIGN_TYPE.Equals("SMS")) 
          { CreatePDF_Sms(ObjPdfDocument, PDF_LOCAL_FILENAME);
          }
          
          PDF_MAIL_ITEM += "<mailItem>";
          PDF_MAIL_ITEM += "<type>"+CAMPAIGN_TYPE+"</type>";
          PDF_MAIL_ITEM += "<id>"+System.Guid.NewGuid().ToString()+"</id>";
          PDF_MAIL_ITEM += "<name>"+StripNonValidXMLCharacters(PDF_ADDRESS_NAME)+"</name>";
          if(CAMPAIGN_TYPE.Equals("LETTER")) 
          {  PDF_MAIL_ITEM += "<addressLine1>"+StripNonValidXMLCharacters(PDF_ADDRESS_LINE1)+"</addressLine1>";
             PDF_MAIL_ITEM += "<addressLine2>"+StripNonValidXMLCharacters(PDF_ADDRESS_LINE2)+"</addressLine2>";
             PDF_MAIL_ITEM += "<townCity>"+StripNonValidXMLCharacters(PDF_ADDRESS_TOWNCITY)+"</townCity>";
             PDF_MAIL_ITEM += "<state>"+StripNonValidXMLCharacters(PDF_ADDRESS_STATE)+"</state>";
             PDF_MAIL_ITEM += "<postcode>"+StripNonValidXMLCharacters(PDF_ADDRESS_POSTCODE)+"</postcode>";
             PDF_MAIL_ITEM += "<country>"+PDF_ADDRESS_COUNTRY+"</country>";
             PDF_MAIL_ITEM += "<fullColor>"+PDF_FULL_COLOR_PRINT+"</fullColor>";
             PDF_MAIL_ITEM += "<filename>"+PDF_LOCAL_FILENAME+"</filename>";
             if(PDF_ADDRESS_NAME.ToUpper().Trim().IndexOf("TEST") == 0 || PDF_ADDRESS_NAME.ToUpper().Trim().IndexOf("TESTING") == 0) PDF_MAIL_ITEM += "<testingMode>True</testingMode>";
             else PDF_MAIL_ITEM += "<testingMode>False</testingMode>";
             
             if(PDF_ADDRESS_LINE1.Length > 0 && PDF_ADDRESS_TOWNCITY.Length > 0 && PDF_ADDRESS_STATE.Length > 0 && PDF_ADDRESS_POSTCODE.Length > 0) 
             {  PDF_MAIL_ITEM += "<status>READY_FOR_SENDING</status>";
                PDF_MAIL_ITEM_READY_COUNT ++;
             }
             else PDF_MAIL_ITEM += "<status>MISSING_ADDRESS_DETAILS</status>";
          } 
          else if(CAMPAIGN_TYPE.Equals("EMAIL"))
          {  if(PDF_EMAIL_ADDRESS.Equals("no-email@mailer.example")) 
             {  PDF_MAIL_ITEM += "<status>MISSING_EMAIL_ADDRESS</status>";
             }
             else 
             {  PDF_MAIL_ITEM += "<email>"+PDF_EMAIL_ADDRESS+"</email>";
                 
                if(PDF_LOGO_FILENAME.Length > 0) 
                {  if(PDF_LOGO_FILENAME.Length > 78) 
                   {  PDF_LOGO_FILENAME = PDF_LOGO_FILENAME.Substring(0, 78);
                   }
                   PDF_MAIL_ITEM += "<subject>"+System.Security.SecurityElement.Escape(PDF_LOGO_FILENAME)+"</subject>";
                }
                else 
                {  PDF_MAIL_ITEM += "<subject>(no subject)</subject>";
                }
                
                if(PDF_EMAIL_ADDRESS.Length > 0) 
                {  PDF_MAIL_ITEM += "<status>READY_FOR_SENDING</status>";
                   PDF_MAIL_ITEM_READY_COUNT ++;
                }
                else PDF_MAIL_ITEM += "<status>MISSING_EMAIL_ADDRESS</status>";
             }  
          }
          else if(CAMPAIGN_TYPE.Equals("SMS")) 
          {  if(PDF_MOBILE_NO.Length > 0) 
             {  // get the mobile country code
                string[] CountryList = ObjCountries.GetCountryArray();
                string DefaultCode = "";
                
                for(int CtryIndex = 0;CtryIndex < CountryList.Length;CtryIndex ++) 
                {  string[] CountryArray = CountryList[CtryIndex].Split(',');
                   if(CountryArray[0].Equals(ObjDataRow["Country"].ToString())) 
                   {  DefaultCode = CountryArray[1];
                      break;
                   }
                }
                
                PDF_MOBILE_NO = PDF_MOBILE_NO.TrimStart('0');
                
                if(PDF_MOBILE_NO.StartsWith(DefaultCode, StringComparison.Ordinal) == false) 
                {  PDF_MOBILE_NO = DefaultCode + PDF_MOBILE_NO;
                }
                PDF_MAIL_ITEM += "<mobile>"+PDF_MOBILE_NO+"</mobile>";
                
                PDF_MAIL_ITEM += "<status>READY_FOR_SENDING</status>"; PDF_MAIL_ITEM_READY_COUNT ++;
             }
             else 
             {  PDF_MAIL_ITEM += "<mobile>"+PDF_MOBILE_NO+"</mobile>";
             
                PDF_MAIL_ITEM += "<status>MISSING_PHONE_NO</status>";
             }
          }
          PDF_MAIL_ITEM += "</mailItem>";
       
          ClearRecipientDetails();
       }
    }
 
    PDF_MAIL_ITEM += "<totalReady>"+PDF_MAIL_ITEM_READY_COUNT.ToString()+"</totalReady>";
    PDF_MAIL_ITEM += "<total>"+PDF_ADDRESS_COUNT.ToString()+"</total>";
    PDF_MAIL_ITEM += "</document>";
    File.WriteAllText(LOCAL_OUTPUT_FOLDER+"/mailItem."+MailItemID+".xml", PDF_MAIL_ITEM);
   
    return MailItemID;
 }
 
 private void CreatePDF(PdfDocument ObjPdfDocument, string filename) 
 {  int node_size_y = 0;
    string showText = ""; 
    DateTime CURRENT_DATE = DateTime.Now;

    if(PDF_COVER_PAGE_TEXT.Length > 1) 
    {  PdfPage page = ObjPdfDocument.AddPage();
    
       if(PDF_PAPER_ORIENTATION.Equals("LANDSCAPE")) page.Orientation = PdfSharp.PageOrientation.Landscape;
       else page.Orientation = PdfSharp.PageOrientation.Portrait;
       
       if(PDF_PAPER_SIZE.Equals("A4"))                      page.Size = PdfSharp.PageSize.A4;
       else if(PDF_PAPER_SIZE.Equals("A3"))                 page.Size = PdfSharp.PageSize.A3;
       else if(PDF_PAPER_SIZE.Equals("A5"))                 page.Size = PdfSharp.PageSize.A5;
       else if(PDF_PAPER_SIZE.Equals("Legal"))              page.Size = PdfSharp.PageSize.Legal;
       else if(PDF_PAPER_SIZE.Equals("Executive"))          page.Size = PdfSharp.PageSize.Executive;
       else if(PDF_PAPER_SIZE.Equals("B5"))                 page.Size = PdfSharp.PageSize.B5;
       else                                                 page.Size = PdfSharp.PageSize.Letter; 
        
       XGraphics gfx = XGraphics.FromPdfPage(page);
        
       XTextFormatter tf = new XTextFormatter(gfx);
 
       if(File.Exists(PDF_LOGO_FILENAME)) 
       {  XImage image = XImage.FromFile(PDF_LOGO_FILENAME);
          gfx.DrawImage(image, 20, 20);
       }
       else 
       {  CommonPrintImages ObjCommonPrintImages = new CommonPrintImages();
          
          byte[] NewLogoBytes = Convert.FromBase64String(ObjCommonPrintImages.GetDefaultPrintLogoBW()); 
          if(PDF_FULL_COLOR_PRINT.Equals("True")) 
          {  NewLogoBytes = Convert.FromBase64String(ObjCommonPrintImages.GetDefaultPrintLogoColor());
          }
          MemoryStream NewLogoStream = new MemoryStream(NewLogoBytes);
          
          
          XImage ImgLogo = XImage.FromStream(NewLogoStream);
          gfx.DrawImage(ImgLogo, 30, 30);        
       }

       XFont TitleArial10 = new XFont("Arial", 10);
       XFont TextArial10 = new XFont("Arial", 10);

       node_size_y = 160;
        
       tf.DrawString(PDF_ADDRESS_NAME, TitleArial10, XBrushes.Black, new XRect(80, node_size_y, 250, 12), XStringFormats.TopLeft);
       node_size_y += 12;
       tf.DrawString(PDF_ADDRESS_LINE1, TitleArial10, XBrushes.Black, new XRect(80, node_size_y, 250, 12), XStringFormats.TopLeft);
       node_size_y += 12;
       if(!PDF_ADDRESS_LINE2.Equals("")) 
       {  tf.DrawString(PDF_ADDRESS_LINE2, TitleArial10, XBrushes.Black, new XRect(80, node_size_y, 250, 12), XStringFormats.TopLeft);
          node_size_y += 12;
       }
       tf.DrawString(PDF_ADDRESS_TOWNCITY+" "+PDF_ADDRESS_STATE+" "+PDF_ADDRESS_POSTCODE, TitleArial10, XBrushes.Black, new XRect(80, node_size_y, 250, 12), XStringFormats.TopLeft);
       node_size_y += 12;
       tf.DrawString(PDF_ADDRESS_COUNTRY, TitleArial10, XBrushes.Black, new XRect(80, node_size_y, 250, 12), XStringFormats.TopLeft);
       
       showText = PDF_COVER_PAGE_TEXT;// with DataFields
       
       showText = showText.Replace("<CUSTOMER_NAME>", PDF_ADDRESS_NAME);
       showText = showText.Replace("<CURRENT_DATE>", CURRENT_DATE.ToString("dd MMMM yyyy"));
       
       if(showText.IndexOf("<INSERT_START>") > -1 && showText.IndexOf("<INSERT_END>") > -1) 
       {  try 
          {  string[] DocSplit = System.Text.RegularExpressions.Regex.Split(showText, "<INSERT_START>");
             showText = DocSplit[0].Substring(0, (DocSplit[0].Length - 1));
             string ObjectText = DocSplit[1].Replace("<INSERT_END>", "");
             string[] Objects = ObjectText.Split(';');
             for(int ObjectIndex = 0;ObjectIndex < Objects.Length;ObjectIndex ++) 
             {  string[] ObjectProperties = Objects[ObjectIndex].Split(',');
                if(ObjectProperties[0].Equals("IMAGE")) 
                {  // IMAGE,x,y,path
                   if(File.Exists(ObjectProperties[3])) 
                   {  XImage image = XImage.FromFile(ObjectProperties[3]);
                      gfx.DrawImage(image, float.Parse(ObjectProperties[1]), float.Parse(ObjectProperties[2]));
                   }
                }
                else if(ObjectProperties[0].Equals("TEXT")) 
                {  // TEXT,font,size,x,y,width,height,text
                   tf.DrawString(ObjectProperties[7], new XFont(ObjectProperties[1], int.Parse(ObjectProperties[2])), XBrushes.Black, new XRect(float.Parse(ObjectProperties[3]), float.Parse(ObjectProperties[4]), float.Parse(ObjectProperties[5]), float.Parse(ObjectProperties[6])), XStringFormats.TopLeft);
                }
             }
          }
          catch(Exception Err) 
          {  Console.WriteLine(Err.ToString());
          }
       }

       XRect Rect = new XRect(40, 250, 540, 550);
       gfx.DrawRectangle(XBrushes.White, Rect);

       tf.DrawString(showText, TextArial10, XBrushes.Black, Rect, XStringFormats.TopLeft);
   }

    try 
    {  if(File.Exists(PDF_ATTACHMENT_FILENAME)) 
       {  PdfDocument attachPdDocument = PdfReader.Open(PDF_ATTACHMENT_FILENAME, PdfDocumentOpenMode.Import);
      
          int pages = attachPdDocument.PageCount;
          for(int idx = 0; idx < pages; idx++) 
          {  PdfPage page = attachPdDocument.Pages[idx];
	         ObjPdfDocument.AddPage(page);
          }
       }
       ObjPdfDocument.Save(filename);
    } 
    catch(Exception Err) 
    {  STATUS_WRITE("", "ERROR: No Cover Letter and No Attachment. [ "+Err.Message.ToString()+" ]");
    }
 }
 
 private void CreatePDF_Email(PdfDocument ObjPdfDocument, string filename) 
 {  int node_size_y = 0;
    string showText = ""; 
    
    DateTime CURRENT_DATE = DateTime.Now;
    
    if(PDF_COVER_PAGE_TEXT.Length > 1) 
    {  PdfPage page = ObjPdfDocument.AddPage();

       page.Orientation = PdfSharp.PageOrientation.Portrait;
       page.Size = PdfSharp.PageSize.Letter;
       
       XGraphics gfx = XGraphics.FromPdfPage(page);
        
       XTextFormatter tf = new XTextFormatter(gfx);
    
       XFont TitleArialBold10 = new XFont("Arial", 10, XFontStyleEx.Bold);
       XFont TextArial10 = new XFont("Arial", 10);
       
       node_size_y = 20;
        
       tf.DrawString("To: "+PDF_EMAIL_ADDRESS, TitleArialBold10, XBrushes.Black, new XRect(40, node_size_y, 250, 12), XStringFormats.TopLeft);
       node_size_y += 16;
       tf.DrawString("Subject: "+PDF_LOGO_FILENAME, TitleArialBold10, XBrushes.Black, new XRect(40, node_size_y, 250, 12), XStringFormats.TopLeft);
       node_size_y += 22;
       
       showText = PDF_COVER_PAGE_TEXT;// with DataFields
       
       showText = showText.Replace("<CUSTOMER_NAME>", PDF_ADDRESS_NAME);
       showText = showText.Replace("<CURRENT_DATE>", CURRENT_DATE.ToString("dd MMMM yyyy"));
    
       XRect Rect = new XRect(40, node_size_y, 540, 750);
       gfx.DrawRectangle(XBrushes.White, Rect);

       tf.DrawString(showText, TextArial10, XBrushes.Black, Rect, XStringFormats.TopLeft);
       
       ObjPdfDocument.Save(filename);
   }
 }

 private void CreatePDF_Sms(PdfDocument ObjPdfDocument, string filename) 
 {  int node_size_y = 0;
    string showText = ""; 
    
    DateTime CURRENT_DATE = DateTime.Now;
    
    if(PDF_COVER_PAGE_TEXT.Length > 1) 
    {  PdfPage page = ObjPdfDocument.AddPage();

       page.Orientation = PdfSharp.PageOrientation.Portrait;
       page.Size = PdfSharp.PageSize.Letter;
       
       XGraphics gfx = XGraphics.FromPdfPage(page);
        
       XTextFormatter tf = new XTextFormatter(gfx);
    
       XFont TitleArialBold10 = new XFont("Arial", 10, XFontStyleEx.Bold);
       XFont TextArial10 = new XFont("Arial", 10);
       
       node_size_y = 20;
        
       tf.DrawString("Mobile No: "+PDF_MOBILE_NO, TitleArialBold10, XBrushes.Black, new XRect(40, node_size_y, 250, 12), XStringFormats.TopLeft);
       node_size_y += 22;
       
       showText = PDF_COVER_PAGE_TEXT;// with DataFields
       
       showText = showText.Replace("<CUSTOMER_NAME>", PDF_ADDRESS_NAME);
       showText = showText.Replace("<CURRENT_DATE>", CURRENT_DATE.ToString("dd MMM yyyy"));
    
       XRect Rect = new XRect(40, node_size_y, 540, 450);
       gfx.DrawRectangle(XBrushes.White, Rect);

       tf.DrawString(showText, TextArial10, XBrushes.Black, Rect, XStringFormats.TopLeft);
       
       ObjPdfDocument.Save(filename);
   }
 }

 private void ClearRecipientDetails() 
 {  PDF_CURRENT_MAIL_ITEM_ID = "";
    PDF_ADDRESS_NAME = "";
    PDF_ADDRESS_LINE1 = "";
    PDF_ADDRESS_LINE2 = "";
    PDF_ADDRESS_TOWNCITY = "";
    PDF_ADDRESS_STATE = "";
    PDF_ADDRESS_POSTCODE = "";
    PDF_ADDRESS_COUNTRY = "";
    PDF_LOCAL_FILENAME = ""; 
    PDF_TESTING_MODE = "";
 }
 
 private void Event_ClearTextBox(object source, EventArgs e) 
 {  ClearRecipientDetails();
 }
 
 
 private void ProcessHVMBack() 
 {  try 
    {  BtnHVMBack.Enabled = false;
       BtnHVMBack.Text = "Back";
       BtnHVMNext.Text = "Next";
       
       TreeViewAddress.Enabled = true;
          
       if(CURRENT_HVM_PANEL == 2) 
       {  BtnHVMNext.Enabled = true;
       }
       else if(CURRENT_HVM_PANEL > 2) 
       {  PanelCampaignAdd.Visible = false;
          PanelHVMStep2.Visible = false;
          PanelHVMStep3.Visible = false;
          CURRENT_HVM_PANEL--;
          if(CURRENT_HVM_PANEL <= 0) CURRENT_HVM_PANEL = 1;
          if(CURRENT_HVM_PANEL == 1) PanelCampaignAdd.Visible = true;
          else if(CURRENT_HVM_PANEL == 2) PanelHVMStep2.Visible = true;
          else if(CURRENT_HVM_PANEL == 3) PanelHVMStep3.Visible = true;
       }
    }
    catch(Exception Err) 
    {  Console.WriteLine(Err.Message.ToString());
       
       CURRENT_HVM_PANEL = 1;
       PanelCampaignAdd.Visible = true;
    }
 }
 
 private void Event_HVMBack(object source, EventArgs e) 
 {  ProcessHVMBack();
 }
}
