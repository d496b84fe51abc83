/*
 * Two modal Windows Forms dialogs are built entirely in code. FileEditor shows text in a multiline
 * box and reports the result through its public NewData and SaveData fields once Show returns,
 * because ShowDialog blocks until a button handler closes the form. AboutForm builds a four-tab
 * read-only information dialog from hand-assembled RTF strings. It also shows the process working
 * set, opens a web page on double-click, and lets the user pick a logo image whose path is written
 * into the XML file named by Settings_File. Both classes create their controls anew on every Show
 * call and keep them in fields so that the event handlers can reach them.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

using System.Diagnostics;

/// <summary>
/// A modal plain-text editor whose outcome is read from fields after Show returns, not from a
/// return value.
/// </summary>
public class FileEditor
{
  TextBox TxtEditor;
  Form form;
  Button BtnSave;
  Button BtnCancel;
  /// <summary>
  /// Set only by the Save handler, so after Close it still holds whatever it held before (null on a
  /// fresh instance).
  /// </summary>
  public string NewData;
  /// <summary>
  /// The caller checks this after Show returns. Closing with the title-bar button runs neither
  /// handler and leaves the value from any earlier Show unchanged.
  /// </summary>
  public bool SaveData = false;
      
  public FileEditor() 
    {
    }

/// <summary>
/// Each call builds a new form and fills the box with FilePlainTextData, then blocks in ShowDialog
/// until a handler closes it. FileIndex and FileName appear only in the title bar.
/// </summary>
public void Show(String FileIndex, String FileName, String FilePlainTextData)
    {
    form = new Form();
    form.ClientSize = new System.Drawing.Size(800, 375);
    form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    form.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    form.Text = "File Editor [ File Index: " + FileIndex + "   Name: " + FileName + " ]";        
        
    TxtEditor = new System.Windows.Forms.TextBox();
    TxtEditor.Size = new System.Drawing.Size(780, 320);
    TxtEditor.Location = new System.Drawing.Point(10, 10);
    TxtEditor.Font = new System.Drawing.Font("Arial", 10);
    TxtEditor.Multiline = true;
    // The horizontal scroll bar requested below only appears when word wrap is off, so long lines
    // scroll instead of folding.
    TxtEditor.WordWrap = false;
    // MaxLength limits typing and pasting; the text assigned from FilePlainTextData is not cut to
    // it.
    TxtEditor.MaxLength = 10240000; // 10Mb
    TxtEditor.ScrollBars = System.Windows.Forms.ScrollBars.Both;
    form.Controls.Add(TxtEditor);
    TxtEditor.Text = FilePlainTextData;
        
    BtnSave = new System.Windows.Forms.Button();
    BtnSave.Size = new System.Drawing.Size(130, 25);
    // The buttons are right-aligned by hand: Save spans x 513 to 643 and Close spans 658 to 788,
    // leaving 12 px inside the 800-wide client area; both sit below the box, which ends at y 330.
    BtnSave.Location = new System.Drawing.Point(513, 340);
    BtnSave.Font = new System.Drawing.Font("Calibri", 10, System.Drawing.FontStyle.Bold);
    BtnSave.ForeColor = System.Drawing.Color.Black;
    BtnSave.Click += new System.EventHandler(this.Event_Save_Changes);
    BtnSave.Text = "Save";
    form.Controls.Add(BtnSave);
        
    BtnCancel = new System.Windows.Forms.Button();
    BtnCancel.Size = new System.Drawing.Size(130, 25);
    BtnCancel.Location = new System.Drawing.Point(658, 340);
    BtnCancel.Font = new System.Drawing.Font("Calibri", 10, System.Drawing.FontStyle.Bold);
    BtnCancel.ForeColor = System.Drawing.Color.Black;
    BtnCancel.Click += new System.EventHandler(this.Event_Cancel);
    BtnCancel.Text = "Close";
    form.Controls.Add(BtnCancel);

    // Execution stays here until Event_Save_Changes or Event_Cancel calls Close, after which the
    // caller can read NewData and SaveData.
    form.ShowDialog();
    }

/// <summary>
/// Both fields must be set before Close, because closing ends ShowDialog and returns control to the
/// caller, which reads them immediately.
/// </summary>
private void Event_Save_Changes(Object source, System.EventArgs e)
    {
    NewData = TxtEditor.Text;
    SaveData = true;
    form.Close();
    }

/// <summary>
/// Leaves NewData as it was, so callers must check SaveData rather than NewData to detect a cancel.
/// </summary>
private void Event_Cancel(Object source, System.EventArgs e)
    {
    SaveData = false;
    form.Close();
    }

}



/// <summary>
/// A read-only information dialog with four tabs; the only persistent side effect is the logo path
/// written to Settings_File.
/// </summary>
public class AboutForm
{
  RichTextBox RtfEditor01;
  RichTextBox RtfEditor02;
  RichTextBox RtfEditor03;
  Form form;
  TabControl AboutMainTabControl;
       
  Button BtnOk;
    
  /// <summary>
  /// Inserted as text into the last line of the first tab's RTF.
  /// </summary>
  String SOFTWARE_VERSION_NUMBER = "1.0";
  /// <summary>
  /// Must be set to a readable and writable XML path before the user clicks the logo button, since
  /// Event_ChangeLogo loads and saves this exact path.
  /// </summary>
  public String Settings_File = "";
    
  /// <summary>
  /// One buffer is reused for all three RTF tabs; each section restarts it with a plain assignment
  /// before appending, so no text leaks between tabs.
  /// </summary>
  String RtfData = "";
   
  public AboutForm() 
    {
    }

/// <summary>
/// Builds the tab control, its four pages in order, and the Ok button, then blocks in ShowDialog
/// until Event_Ok or the title-bar button closes the form.
/// </summary>
public void Show(String MemoryStatus)
    {
    form = new Form();
    form.ClientSize = new System.Drawing.Size(500, 400);
    form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    form.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    form.Text = "About";        
    form.MaximizeBox = false;
        
    AboutMainTabControl = new TabControl();
    AboutMainTabControl.Size = new System.Drawing.Size(480, 340);
    AboutMainTabControl.Location = new System.Drawing.Point(10, 10);
        
    //----------------------------------------------------------------
    // Tab 1: About
    //----------------------------------------------------------------
    TabPage AboutTab = new TabPage("About"); 
    
    Panel TabAboutMainPanel = new Panel();
    TabAboutMainPanel.Size = new System.Drawing.Size(455, 295);
    TabAboutMainPanel.Location = new System.Drawing.Point(10, 10);
    TabAboutMainPanel.BackColor = System.Drawing.Color.White; 
    TabAboutMainPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
    
    RtfEditor01 = new System.Windows.Forms.RichTextBox();
    RtfEditor01.Size = new System.Drawing.Size(435, 275);
    RtfEditor01.Location = new System.Drawing.Point(10, 10);         
    // Double-clicking anywhere in the first tab's text, not only on the address line, opens the
    // web page.
    RtfEditor01.DoubleClick += new System.EventHandler(this.Event_VisitWebsite);  
    
    // Each RTF document opens with a font table holding two Arial entries. The color table that
    // follows begins with an empty entry, so \cf0 means the default color and \cf1 upward index
    // the listed colors.
    RtfData = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fswiss\fprq2\fcharset0 Arial;}{\f1\fswiss\fcharset0 Arial;}}";
    RtfData = RtfData + Environment.NewLine + @"{\colortbl ;\red0\green0\blue255;\red68\green68\blue68;\red128\green128\blue128;}";
    RtfData = RtfData + Environment.NewLine + @"{\*\generator Msftedit 5.41.15.1507;}\viewkind4\uc1\pard\cf1\b\f0\fs18 MellaZa.com Campaign Manager\cf2\b0  allows you to send Bulk Postal Mail to your Customers from your Computer.  \par";
    RtfData = RtfData + Environment.NewLine + @"\par";
    RtfData = RtfData + Environment.NewLine + @"\cf3\b\i Sending real mail to your customers enhances your relationship with them, while building a stronger brand for your business.\par";       
    RtfData = RtfData + Environment.NewLine + @"\par";       
    RtfData = RtfData + Environment.NewLine + @"\cf2\b0\i0 You can also use the campaign manager to send bulk sms's and emails to your customers.\cf0\f1\par";       
    RtfData = RtfData + Environment.NewLine + @"\par";              
    RtfData = RtfData + Environment.NewLine + @"\cf1\b MellaZa.com File Manager\cf0  \b0 allows you to easily download and upload your documents from our online file repository.\fs16\par";
    RtfData = RtfData + Environment.NewLine + @"\par";    
    RtfData = RtfData + Environment.NewLine + @"\par";           
    RtfData = RtfData + Environment.NewLine + @"\cf2\b\f0\fs18 Visit\b0  \cf1\ul\b http://www.mellaza.com\cf2\ulnone\b0  \cf0\f1\fs16\par";          
    RtfData = RtfData + Environment.NewLine + @"\par"; 
    RtfData = RtfData + Environment.NewLine + @"\par";     
    // The memory figure is computed once while the dialog is built, so it shows the working set at
    // opening time and does not update.
    RtfData = RtfData + Environment.NewLine + @"\par Software Version Number: " + SOFTWARE_VERSION_NUMBER + "                Memory Usage: " + GetMemoryStatus();         
    // This brace closes the group opened by {\rtf1 in the header; every RTF string here must end
    // this way to be a complete document for the Rtf property.
    RtfData = RtfData + Environment.NewLine + @"}";  
   
    RtfEditor01.Rtf = RtfData;      
    RtfEditor01.BorderStyle = System.Windows.Forms.BorderStyle.None;  
    // ReadOnly stops edits, but the text can still be selected and copied.
    RtfEditor01.ReadOnly = true;       
    TabAboutMainPanel.Controls.Add(RtfEditor01);      
    AboutTab.Controls.Add(TabAboutMainPanel);      
    AboutMainTabControl.Controls.Add(AboutTab);        
        
        
    //----------------------------------------------------------------
    // Tab 2: Letter Mailing Costs and Delivery Times
    //----------------------------------------------------------------
    TabPage LetterCostsAndDeliveryTab = new TabPage("Letter Mailing Costs and Delivery Times"); 

    Panel TabLetterCostsAndDeliveryPanel = new Panel();
    TabLetterCostsAndDeliveryPanel.Size = new System.Drawing.Size(455, 295);
    TabLetterCostsAndDeliveryPanel.Location = new System.Drawing.Point(10, 10);
    TabLetterCostsAndDeliveryPanel.BackColor = System.Drawing.Color.White; 
    TabLetterCostsAndDeliveryPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
    
    RtfEditor02 = new System.Windows.Forms.RichTextBox();
    RtfEditor02.Size = new System.Drawing.Size(435, 275);
    RtfEditor02.Location = new System.Drawing.Point(10, 10);          
    
    RtfData = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fswiss\fprq2\fcharset0 Arial;}{\f1\fswiss\fcharset0 Arial;}}";
    // The color table here differs from the first tab: entry 3 is black and serves as body text
    // via \cf3, while the first tab uses entry 2 for body text.
    RtfData = RtfData + Environment.NewLine + @"{\colortbl ;\red0\green0\blue255;\red128\green128\blue128;\red0\green0\blue0;}";
    RtfData = RtfData + Environment.NewLine + @"{\*\generator Msftedit 5.41.15.1507;}\viewkind4\uc1\pard\cf1\b\f0\fs18 Postage Costs \cf2 [ All amounts are in USD ]\cf3\par";
    RtfData = RtfData + Environment.NewLine + @"\par";
    // Columns are aligned only by runs of \tab against default tab stops, so changing a label's
    // length can push its value into a different column.
    RtfData = RtfData + Environment.NewLine + @"Destination\tab\tab\tab\tab\tab Price\par";   
    RtfData = RtfData + Environment.NewLine + @"\b0 United States\tab\tab\tab\tab\tab $0.95 per letter\b\par";      
    RtfData = RtfData + Environment.NewLine + @"\b0 Other Countries\tab\tab\tab\tab\tab $2.10 per letter\b  \par";  
    RtfData = RtfData + Environment.NewLine + @"\b0\par";
    RtfData = RtfData + Environment.NewLine + @"Add $0.20 if printed in color\par";    
    RtfData = RtfData + Environment.NewLine + @"Add $0.35 for additional sheets of paper\par";      
    RtfData = RtfData + Environment.NewLine + @"\b\par";    
    RtfData = RtfData + Environment.NewLine + @"\cf1 Delivery Times\cf3\par";
    RtfData = RtfData + Environment.NewLine + @"\par";
    RtfData = RtfData + Environment.NewLine + @"Destination\tab\tab\tab\tab\tab Delivery Time\par";    
    RtfData = RtfData + Environment.NewLine + @"\b0 United States\tab\tab\tab\tab\tab 1 - 3 Business Days\par";  
    RtfData = RtfData + Environment.NewLine + @"\b\par";
    // Bold is toggled on and off within a row with \b and \b0, so headings are bold while the
    // country list and values are plain.
    RtfData = RtfData + Environment.NewLine + @"\b0 Australia, China, France, United Kingdom,\b  \tab\tab\b0 4 - 8 Business Days\b\par";
    RtfData = RtfData + Environment.NewLine + @"\b0 Northern Ireland, Hong Kong, Japan, \par";
    RtfData = RtfData + Environment.NewLine + @"Republic of Korea (South Korea), \par";
    RtfData = RtfData + Environment.NewLine + @"Singapore and Spain\tab\par";
    RtfData = RtfData + Environment.NewLine + @"\par";
    RtfData = RtfData + Environment.NewLine + @"Other Countries\b\tab\tab\tab\tab\tab\b0 6+ Business Days\b\par";
    RtfData = RtfData + Environment.NewLine + @"\par";
    RtfData = RtfData + Environment.NewLine + @"\cf1 Other Notes\par";
    RtfData = RtfData + Environment.NewLine + @"\cf3\par";
    RtfData = RtfData + Environment.NewLine + @"\b0 - B/W Letters are printed and posted Monday - Friday\par";
    RtfData = RtfData + Environment.NewLine + @"- Full Color Letters are printed and posted on Friday\par";    
    RtfData = RtfData + Environment.NewLine + @"}"; 
  
    RtfEditor02.Rtf = RtfData;      
    RtfEditor02.BorderStyle = System.Windows.Forms.BorderStyle.None;  
    RtfEditor02.ReadOnly = true;       
    TabLetterCostsAndDeliveryPanel.Controls.Add(RtfEditor02);      
    LetterCostsAndDeliveryTab.Controls.Add(TabLetterCostsAndDeliveryPanel);      
    AboutMainTabControl.Controls.Add(LetterCostsAndDeliveryTab);        

   
    //----------------------------------------------------------------
    // Tab 3: Email and SMS
    //----------------------------------------------------------------   
    TabPage EmailAndSmsTab = new TabPage("Email and SMS"); 

    
    Panel TabEmailAndSMSPanel = new Panel();
    TabEmailAndSMSPanel.Size = new System.Drawing.Size(455, 295);
    TabEmailAndSMSPanel.Location = new System.Drawing.Point(10, 10);
    TabEmailAndSMSPanel.BackColor = System.Drawing.Color.White; 
    TabEmailAndSMSPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
    
    RtfEditor03 = new System.Windows.Forms.RichTextBox();
    RtfEditor03.Size = new System.Drawing.Size(435, 275);
    RtfEditor03.Location = new System.Drawing.Point(10, 10);       
    
    
    RtfData = @"{\rtf1\ansi\ansicpg1252\deff0\deflang3081{\fonttbl{\f0\fswiss\fprq2\fcharset0 Arial;}{\f1\fswiss\fcharset0 Arial;}}";     
    RtfData = RtfData + Environment.NewLine + @"{\colortbl ;\red0\green0\blue255;\red128\green128\blue128;\red0\green0\blue0;}";    
    RtfData = RtfData + Environment.NewLine + @"{\*\generator Msftedit 5.41.15.1507;}\viewkind4\uc1\pard\cf1\lang1033\b\f0\fs18 Email and SMS \cf2 [ All amounts are in USD ]\par";   
    RtfData = RtfData + Environment.NewLine + @"\cf3\par";    
    RtfData = RtfData + Environment.NewLine + @"Channel\tab\tab Price\par";   
    RtfData = RtfData + Environment.NewLine + @"\b0 Email\tab\tab Free\b\par";      
    RtfData = RtfData + Environment.NewLine + @"\b0 SMS\tab\tab $0.12 per sms\b\par";  
    RtfData = RtfData + Environment.NewLine + @"\b0\par";
    RtfData = RtfData + Environment.NewLine + @"\cf1\b Other Notes\par";
    RtfData = RtfData + Environment.NewLine + @"\cf3\b0\par";
    RtfData = RtfData + Environment.NewLine + @"- Emails are sent from info@mellaza.com\par";
    RtfData = RtfData + Environment.NewLine + @"- Your user account email is put on the subject line\par";   
    RtfData = RtfData + Environment.NewLine + @"\par";
    RtfData = RtfData + Environment.NewLine + @"\cf2\b\f1 Example:\b0  \par";
    RtfData = RtfData + Environment.NewLine + @"To: \tab\tab john.sample@sample.com\par";
    RtfData = RtfData + Environment.NewLine + @"Subject:\tab\tab [ From: myaccount@email.com ] This is my subject\cf0\lang3081\fs20\par";
    RtfData = RtfData + Environment.NewLine + @"}";  
  
    RtfEditor03.Rtf = RtfData;      
    RtfEditor03.BorderStyle = System.Windows.Forms.BorderStyle.None;  
    RtfEditor03.ReadOnly = true;       
    TabEmailAndSMSPanel.Controls.Add(RtfEditor03);      
    EmailAndSmsTab.Controls.Add(TabEmailAndSMSPanel);      
    AboutMainTabControl.Controls.Add(EmailAndSmsTab);  

    //----------------------------------------------------------------
    // Tab 4: Branding
    //----------------------------------------------------------------     
    TabPage BrandingTab = new TabPage("Branding"); 

    // Unlike the other three panels this one sets no BackColor, so it keeps the tab's default
    // background; only the small note panel is white.
    Panel TabBrandingPanel = new Panel();
    TabBrandingPanel.Size = new System.Drawing.Size(455, 295);
    TabBrandingPanel.Location = new System.Drawing.Point(10, 10); 
    TabBrandingPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;   
        
    // Add Button to Change Logo    
    Button BtnChangeLogo = new System.Windows.Forms.Button();
    // The button is 435 px wide at x 10, the same width and inset as the RTF boxes on the other
    // tabs.
    BtnChangeLogo.Size = new System.Drawing.Size(435, 20);
    BtnChangeLogo.Location = new System.Drawing.Point(10, 10);
    BtnChangeLogo.Font = new System.Drawing.Font("Arial", 8.0f);
    BtnChangeLogo.ForeColor = System.Drawing.Color.Black;
    BtnChangeLogo.Click += new System.EventHandler(this.Event_ChangeLogo);
    BtnChangeLogo.Text = "Click here to use your own logo for this application";
        
    // Add Note about Logo sizing    
    Panel notePanel = new Panel();
    notePanel.Size = new System.Drawing.Size(435, 20);
    notePanel.Location = new System.Drawing.Point(10, 40);
    notePanel.BackColor = System.Drawing.Color.White; 
    notePanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
    
    Label LabelLogoInfo = new System.Windows.Forms.Label();
	// The 400 by 15 label sits 3 px inside the 435 by 20 note panel, giving the note a white strip
	// behind it.
	LabelLogoInfo.Size = new System.Drawing.Size(400, 15);
    LabelLogoInfo.Location = new System.Drawing.Point(3, 3);		
    LabelLogoInfo.ForeColor = System.Drawing.Color.Black;
    LabelLogoInfo.Font = new System.Drawing.Font("Arial", 8.0f);
    // The size is advice only; Event_ChangeLogo accepts any image file matching the filter without
    // checking its dimensions.
    LabelLogoInfo.Text = "Recommended image size is 220 x 60. [ width: 220px height: 60px ] ";
    notePanel.Controls.Add(LabelLogoInfo);
    
    TabBrandingPanel.Controls.Add(BtnChangeLogo);
    TabBrandingPanel.Controls.Add(notePanel);
    
    BrandingTab.Controls.Add(TabBrandingPanel);      
    AboutMainTabControl.Controls.Add(BrandingTab);    
        
    //------------------------------------------------------------------
    // Add Tabs
    //----------------------------------------------------------------
    form.Controls.Add(AboutMainTabControl);
     
    // ------------------------------
    // OK Button
    // ------------------------------
    BtnOk = new System.Windows.Forms.Button();
    BtnOk.Size = new System.Drawing.Size(100, 25);
    // The Ok button spans x 390 to 490, aligned with the tab control's right edge at 490, and sits
    // at y 360, below the tab control, which ends at 350.
    BtnOk.Location = new System.Drawing.Point(390, 360);
    BtnOk.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Bold);
    BtnOk.ForeColor = System.Drawing.Color.Black;
    BtnOk.Click += new System.EventHandler(this.Event_Ok);
    BtnOk.Text = "Ok";
    form.Controls.Add(BtnOk);
       
    form.ShowDialog();
    }
    
/// <summary>
/// Does nothing if the file dialog is cancelled. Otherwise it writes the chosen file's path, not
/// the image data, into the settings file and rewrites the whole file; the message tells the user a
/// restart is needed for the change to appear.
/// </summary>
private void Event_ChangeLogo(Object source, System.EventArgs e)
    {
    OpenFileDialog fd = new OpenFileDialog();
    fd.Title = "Please select your Logo";
    // The part before the bar is the label shown in the dialog; the part after lists the patterns
    // that actually filter the files.
    fd.Filter = "Image Files *.jpg;*.jpeg;*.png|*.jpg;*.jpeg;*.png;";
 
    if(fd.ShowDialog() == DialogResult.OK)
        {
        String Path = fd.FileName;
        XmlDocument doc = new XmlDocument();
        doc.Load(Settings_File);
        // The // prefix matches the first settings/company/logo path anywhere in the document, not
        // only at the root.
        XmlNode node = doc.SelectSingleNode("//settings/company/logo");
        // Replaces the value of the logo element's first child, so the element must already
        // contain a text node for the path to land there.
        node.FirstChild.Value = Path;
        doc.Save(Settings_File);  
           
        System.Windows.Forms.MessageBox.Show("You will need to restart this Program for your changes to take affect.","Please restart");  
        }
    }

private void Event_VisitWebsite(Object source, System.EventArgs e)
    {
    // Starts a process for the web address, which the system opens with its default handler.
    System.Diagnostics.Process.Start("http://www.mellaza.com");                                 
    }
    
/// <summary>
/// Takes the working set in bytes, divides it by 1000 with integer division, and formats it with
/// culture group separators. For example, 52,428,800 bytes becomes 52428, shown as "52,428K " with
/// a trailing space that separates it from any following text.
/// </summary>
private string GetMemoryStatus()
    {
    System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
    long memory = currentProcess.WorkingSet64;
    memory /= 1000;
    return memory.ToString("#,##0") + "K ";
    }
    
private void Event_Ok(Object source, System.EventArgs e)
    {
    // Only closes the form; AboutForm keeps no result state for the caller to read.
    form.Close();
    }

}
