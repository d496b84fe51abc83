/*
 * Builds the whole main window in its constructor. It resolves a settings file under the working
 * directory, creates it with WRITE_SETTINGS_FILE when absent, loads it into ObjXmlDocSettings and
 * copies its values into the string fields above. Those values then shape the UI: company colours
 * and logo, whether the key/password switch links are shown, whether the address-book tab is
 * added, and which campaign profiles and tool titles fill the address tree. Several panels share
 * one rectangle on a tab and start hidden, while PanelHVMStep2 starts visible. After layout,
 * matching PDFs are purged from the output folder, and a password sign-in may start at once.
 */
using System;
using System.IO;
using System.Text;
using System.Data;

using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using Microsoft.Win32;

using TalroNor;
using Extras;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

public partial class CampaignFileManager : Form
{

    // Program Version
    private string PROGRAM_VERSION = "1.0";

    // Print result xml?
    // field is used only for debugging
    // set to true show debug msg
    private bool XML_RESULT_PRINT = false;

    // delete local output directory flag
    private String DELETE_OUTPUT_FOLDER_ON_EXIT = "true";

    // Sign in using key gui
    private String ENABLE_SIGN_IN_WITH_KEY = "false";

    // max record limit for address book
    private string ADDRESS_BOOK_SIZE_LIMIT = "200";

    // Customisable settings
    // These are initialised from the configset
    // They can be edited manually in CampaignFileManager.dat

    // Company name
    private String COMPANY_NAME = "";

    // Company website
    private String COMPANY_WEBSITE = "";

    // Company logo
    // Can be .gif .png .jpg
    private String COMPANY_LOGO = "";

    // Company description or slogan
    private String COMPANY_DESCRIPTION = "";
    /// <summary>
    /// The second and third description lines are the only company settings read inside a try
    /// block. A settings file without them still loads, and these keep their empty defaults.
    /// </summary>
    private String COMPANY_DESCRIPTION2 = "";
    private String COMPANY_DESCRIPTION3 = "";

    // Enable client to send letters electronically
    private String COMPANY_BUSINESSTOOLS_ENABLED = "false";

    // Company send letter description
    private String COMPANY_BUSINESSTOOLS_DESCRIPTION = "";

    // Colours
    // Can use html color names
    private string COMPANY_HEADING_BACKGROUND_COLOR = "#FFFFFF";
    /// <summary>
    /// The heading labels of the right-hand panels pass this value through
    /// ColorTranslator.FromHtml, so it may be "#RRGGBB" or an HTML colour name. The constructor
    /// replaces this default with the settings value before any label uses it.
    /// </summary>
    private string COMPANY_HEADING_FONT_COLOR = "#000000";
    /// <summary>
    /// The constructor does not read this colour from the settings file, so the backgrounds it sets
    /// on the campaign, contact, review and log panels use this literal at construction.
    /// </summary>
    private String COMPANY_DEFAULT_PANEL_BACKGROUND_COLOR = "#FFFFFF";




    // Variables



    private TreeView TreeViewFiles = new TreeView();
    /// <summary>
    /// Root of the file tree. Its label comes from TreeViewFilesHeading, which must be static or
    /// const because a field initializer cannot read instance members. The constructor later gives
    /// it image 3 of ImageListTreeView.
    /// </summary>
    private TreeNode TreeNodeServer = new TreeNode(TreeViewFilesHeading);
    /// <summary>
    /// Second top-level node of the file tree, a sibling of the server root rather than a child of
    /// it. The constructor gives it image 4.
    /// </summary>
    private TreeNode TreeNodeLocal = new TreeNode("[ Upload... ]");
    private int FOLDER_TREE_NODE_INDEX = 0;

    /// <summary>
    /// Tree on the address-book tab. Root 0 is TreeNodeAddressBook. Every business-tool function
    /// whose title is not "not_set" is appended as a further root at index 1, 2 and so on, in
    /// settings order.
    /// </summary>
    private TreeView TreeViewAddress = new TreeView();
    /// <summary>
    /// Has three children built in the constructor with images 2, 3 and 5. Child 1 receives one
    /// node per campaign profile found in the settings, in document order.
    /// </summary>
    private TreeNode TreeNodeAddressBook = new TreeNode(TreeViewAddressHD01);
    /// <summary>
    /// File listing grid bound to DataTableFiles. It is read-only and selects one whole row at a
    /// time. A double-click on it runs Event_GetFileFromServer.
    /// </summary>
    private DataGridView DataGridFiles = new DataGridView();
    /// <summary>
    /// Its columns are added without a type, so each holds strings. "File Id" is the sixth and last
    /// column.
    /// </summary>
    private DataTable DataTableFiles = new DataTable();

    // Publish to folder name
    private String PUBLISH_TO_NAME = "";

    // Publish description
    private String PUBLISH_TO_DESC = "";

    // LOG
    // Append log message here, display at ListBox
    private StringBuilder SbLog = new StringBuilder();

    // Keep track of which page to display
    private int CURRENT_HVM_PANEL = 2;

    // Address Book
    // Selected address book entry id
    private string ADDRESS_BOOK_INDEX = "";

    // Datagrid containing contact names and address details for Address book
    private DataGridView DataGridViewAddressBook = new DataGridView();
    /// <summary>
    /// Backing table for DataGridViewAddressBook. The column order set in the constructor fixes the
    /// positions: the Boolean "Sel" column is index 0, the address parts follow, and "Id" is last
    /// at index 10.
    /// </summary>
    private DataTable DataTableAddressBook = new DataTable();

    // Use this object to read and write mail profile ( campaign profile) elements/data
    private XmlDocument AddressBookDoc = new XmlDocument();

    // Holds the name of HVM to edit
    // Access from command "add campaign"
    private string CAMPAIGN_EDIT_NAME = "";

    /// <summary>
    /// The three allowed values match the three items loaded into CmbCampaignType, in the same
    /// order, with LETTER selected by default.
    /// </summary>
    private string CAMPAIGN_TYPE = ""; // LETTER, EMAIL , SMS
    // Does PanelCampaignAdd do a Save or Edit?
    private bool CAMPAIGN_EDIT_MODE = false;

    // Holds the guid/index of HVM to edit
    // Access from command "add campaign"
    private string CAMPAIGN_EDIT_GUID = "";

    /*
    * new settings
    * sign-in flag
    * logon key, more secured than password
    */

    private bool SIGN_IN_USING_KEY = true;

    /*
    User Settings
    Use this to store connection deatils and user sign in details
    */
    private String USER_ID = "";
    /// <summary>
    /// EMAIL is copied from TxtUserEmail at the end of the constructor, after that box was filled
    /// from the settings. It then decides both the extra publish fields on the upload panel and the
    /// registration notice shown when it equals "not_set".
    /// </summary>
    private String EMAIL = "";
    private String KEY = "";
    /// <summary>
    /// Empty after construction: TxtUserPassword is set to an empty string before its text is
    /// copied here. KEY, in contrast, comes from the saved logon key node.
    /// </summary>
    private String PASSWORD = "";

    // Holds current folder on file manager
    private string CURRENT_FOLDER = "";

    // Holds current executing command
    // Used to determine which types of commands can be executed
    private string CURRENT_COMMAND = "CONNECTING_TO_SERVER";

    // Create/delete folder
    private String FOLDER_NAME = "";

    // File Edit Mode
    // true -> edit an existing file on the server
    // false -> add a new file to the server
    private Boolean FILE_EDIT_MODE = false;
    private string FILE_INDEX = "";

    // Upload file
    String FILE_NAME = "";     // url of local file
    String MIME_TYPE = "";     // mime type of file
    String PLAIN_TEXT_DATA = ""; // contents of file , text files

    // Can not be combined with PLAIN_TEXT_DATA
    byte[] BINARY_DATA = null;

    // request range of retrieving files
    private int RANGE_START = 0;
    private int RANGE_END = 100; // Default range

    // Keep track of which node is currently selected on treeview
    private string SELECTED_TREE_NODE = "home";

    // Holds the result returned by server
    private String XML_RESULT = "";

    // XML document - Use to parse result returned by server
    XmlDocument ObjXmlDoc = new XmlDocument();

    // XML document - Used to access/manage application settings
    XmlDocument ObjXmlDocSettings = new XmlDocument();

    // General Nodelist , use to retrieve nodes from xml documents
    XmlNodeList NodeList = null;

    // Front end to OBVIBEX web services
    private ObvibexFileAPI ObjObvibexFileAPI = null;

    // Contains all info regarding created mailitems
    private ObvibexMailItem ObjObvibexMailItem = null;

    // Use this to get current directory
    // Vista will sometimes report program directory as default for save file dialog

    String CURRENT_DIRECTORY = "";

    // Use to configure the application
    private String SETTINGS_FILENAME = "CampaignFileManager.dat";

    // Use to determine the mime type of files
    private MIMEAssistant ObjMIMEAssistant = new MIMEAssistant();

    private FILETypeAssistant ObjFILETypeAssistant = new FILETypeAssistant();

    private System.Drawing.Text.PrivateFontCollection pfc = new System.Drawing.Text.PrivateFontCollection();

    // Will download to Output folder
    // LOCAL_OUTPUT_FOLDER
    // When downloading a file, this will be the filename
    private string LATEST_DOWNLOAD_FILE = ""; // e.g. campaigndata_20070423.xls

    // Downloaded files will be downloaded in the output directory
    private string LOCAL_OUTPUT_FOLDER = "output";

    // Open File Dailog class, use to open file , for uploading a file to file manager
    OpenFileDialog ObjOpenFileDialog = new OpenFileDialog();

    // Records per call to web service
    private int RECORD_COUNT = 0;

    private int THREAD_EXECUTE_COUNT_MAX = 3;
    private int THREAD_EXECUTE_COUNT = 0;

    // Is a connection with the server? If so CONNECT_TO_SERVER_OK = true;
    bool CONNECT_TO_SERVER_OK = false;

    // did an error occur in received xml?
    private bool XML_RESULT_ERROR = true;

    // if no files exists on server
    private bool NO_FILES_FOUND_ERROR = false;

    // prevent error by false execution
    private bool THREAD_REQUEST_COMPLETE = true;

    //######################
    // To dispose campaign
    //######################

    // Campaign Name
    private string SELECTED_CAMPAIGN = "";

    // Campaign file pack
    private string PDF_LOGO_FILENAME = "";
    private string PDF_ATTACHMENT_FILENAME = "";
    private string PDF_PAPER_ORIENTATION = "PORTRAIT";
    private string PDF_PAPER_SIZE = "LETTER";
    private string PDF_LOCAL_FILENAME = "";
    private string PDF_TESTING_MODE = "false";

    /// <summary>
    /// Unlike the other text flags here, this starts as an empty string rather than "true" or
    /// "false".
    /// </summary>
    private string PDF_FULL_COLOR_PRINT = "";

    // cut string items
    private string PDF_MAIL_ITEM_RECORD = "";
    private int PDF_MAIL_ITEM_READY_COUNT = 0;
    private int PDF_MAIL_ITEM_CURRENT_INDEX = 0;
    private string PDF_CURRENT_MAIL_ITEM_ID = "";

    // from mail item
    private int PDF_ADDRESS_COUNT = 0;
    /// <summary>
    /// These seven address parts follow the address-book grid columns from Name to Country in the
    /// same order.
    /// </summary>
    private string PDF_ADDRESS_NAME = "";
    private string PDF_ADDRESS_LINE1 = "";
    private string PDF_ADDRESS_LINE2 = "";
    private string PDF_ADDRESS_TOWNCITY = "";
    private string PDF_ADDRESS_STATE = "";
    private string PDF_ADDRESS_POSTCODE = "";
    private string PDF_ADDRESS_COUNTRY = "";

    // cover page letter
    private string PDF_COVER_PAGE_TEXT = "";

    // Electronic Mailing Info
    private string PDF_EMAIL_ADDRESS = "";
    /// <summary>
    /// Together with PDF_EMAIL_ADDRESS, this corresponds to the grid's Email and Mobile No columns.
    /// </summary>
    private string PDF_MOBILE_NO = "";

    // Font Style
    private Font FontArial8pt = new Font("Arial", 7.0f);
    /// <summary>
    /// Every font below is created one point smaller than its name says: FontArial8pt is 7.0f,
    /// FontArial10pt is 9.0f and FontArialBold14pt is 13.0f. Choose a font by the size passed to
    /// the constructor, not by the name.
    /// </summary>
    private Font FontArial9pt = new Font("Arial", 8.0f);
    private Font FontArial10pt = new Font("Arial", 9.0f);
    private Font FontArialUnderline10pt = new Font("Arial", 9.0f, System.Drawing.FontStyle.Underline);
    private Font FontArialBold8pt = new Font("Arial", 7.0f, System.Drawing.FontStyle.Bold);
    private Font FontArialBold9pt = new Font("Arial", 8.0f, System.Drawing.FontStyle.Bold);
    private Font FontArialBold10pt = new Font("Arial", 9.0f, System.Drawing.FontStyle.Bold);
    private Font FontArialBold12pt = new Font("Arial", 11.0f, System.Drawing.FontStyle.Bold);
    /// <summary>
    /// This 13-point bold font is used for the grey section headings "Sign In" and "Mail Settings"
    /// on the Connect tab.
    /// </summary>
    private Font FontArialBold14pt = new Font("Arial", 13.0f, System.Drawing.FontStyle.Bold);

    // Status panel and status line
    private Size SizeStatusPanelBig = new Size(880, 74);
    /// <summary>
    /// Big and Small pairs give the two widths of the status panel and its lines. The constructor
    /// applies only the Small sizes, which fit the narrow starting window; the Big widths of 880
    /// and 770 belong with the 905-pixel maximum form width.
    /// </summary>
    private Size SizeStatusLineBig = new Size(770, 14);
    private Size SizeStatusPanelSmall = new Size(260, 74);
    private Size SizeStatusLineSmall = new Size(240, 14);

    // Use to display local file selected
    private Size SizePanelLocalFileBig = new Size(880, 28);
    private Size SizePanelLocalFileSmall = new Size(260, 28);

    // tab control
    private Size SizeMainControlTabBig = new Size(880, 410);
    /// <summary>
    /// Both tab control sizes keep the height at 410 and differ only in width. The form's height
    /// cannot change, because its minimum and maximum sizes share FormMaxHeight.
    /// </summary>
    private Size SizeMainControlTabSmall = new Size(260, 410);

    // form max width and height
    private int FormMaxWidth = 905;
    /// <summary>
    /// Serves as both the minimum and the maximum height. The window can therefore only be resized
    /// horizontally, between FormMinWidth 288 and FormMaxWidth 905.
    /// </summary>
    private int FormMaxHeight = 595;
    /// <summary>
    /// Also used as the starting client width, so the form opens in its narrow layout with all the
    /// Small sizes applied.
    /// </summary>
    private int FormMinWidth = 288;

    /// <summary>
    /// Builds the UI in order, and the order matters. Settings must be loaded before any control
    /// reads them (logo, colours, sign-in boxes, tree contents). The sign-in boxes must be filled
    /// before their text is copied into USER_ID, EMAIL, KEY and PASSWORD near the end, because the
    /// admin branch, the registration notice and the automatic password sign-in all test those
    /// copies.
    /// </summary>
    public CampaignFileManager()
    {
        // Captured once, before anything changes the directory. The settings path is built from
        // it. LOCAL_OUTPUT_FOLDER is a relative path, so the output cleanup below also resolves
        // against this working directory.
        CURRENT_DIRECTORY = Directory.GetCurrentDirectory();

        // full path of the settings file
        SETTINGS_FILENAME = CURRENT_DIRECTORY + "/" + SETTINGS_FILENAME;


        // Set form icon
        // Convert string to image
        // Convert image to icon
        // convert base 64 string to image
        try
        {
            // The window icon is embedded as Base64 image text, so no separate icon file has to
            // ship with the program. The same literal is used again as img_data_enabled_64 for the
            // address-book root image.
            String image_data_str64 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAMAAAAoLQ9TAAAAA3NCSVQICAjb4U/gAAAACXBIWXMAAAG7AAABuwE67OPiAAAAGXRFWHRTb2Z0d2FyZQB3d3cuaW5rc2NhcGUub3Jnm+48GgAAASBQTFRF////AAAAAAAAAAAAAAAAp6enAAAAAAAAAAAAExMTAAUAHh4eFhYWHh4eGRkZHBwcHBwcHCEcAD0AADkACUUJDUkNDUoNDUsNADsAADwAFEoUqKiopqamoKCg4+bj9/f32tra3Nzc9vb29/f3+Pj4+fn5+vr6+/v7/Pz8AIsAAYwAAogCCZAGDJMGEJUIFpkNHp4QIpcfI6ESJaIWJpsjKJ0kL6MqL6gZMaYsMagbM6ctN60dOKweQbMiTrspUrFLUr0uV7tQXbdZZMg1htRzi6yLjc+Bj7COmeCDmuCEnp6ep9mhqOeOqOiOrq6useCku7u7vb29ycnJzMzM7u7u8/Pz9PT09fX19vb29/f3+Pj4+fn5+vr6+/v7/Pz8/f39B+VDjAAAACl0Uk5TAAIJDA8ZID4/QkNERUVHSElJaG65ury8vr/Czc/3+/3+/v7+/v7+/v51cxpjAAAArUlEQVQYGQXBQS5DURQA0HP/vy2tJoiB7sAO7MDAii1CYtKhqYEgEpN+ft9/1zlh9eDwBo88lbw524o9bLmdv2N/tzYsmdEa7fCVjp+Zm3HltExtFzKqqrfhNFxPV9NxkJahqg1j/5jbsi35c3kPQLzKXtWHDgyaVHXcTAV2SFXrWAOFpOaYC4xIVRkJlC5VtWgFvb90WVUZCZaL+U9aYjSC5/bexfo8Aqjlt/EPVDVUzaL4M4UAAAAASUVORK5CYII=";
            byte[] tempbits = Convert.FromBase64String(image_data_str64);
            MemoryStream stream = new MemoryStream(tempbits);
            Image image = Image.FromStream(stream);
            // Drawing the decoded image onto a new 16x16 32-bit ARGB bitmap scales it to icon size
            // whatever its own dimensions, and keeps transparency.
            Bitmap bitmap = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics gr = Graphics.FromImage(bitmap);
            gr.DrawImage(image, 0, 0, 16, 16);
            // GetHicon creates a separate icon handle. Disposing the bitmap, image and stream
            // after this line therefore leaves the form's icon in place.
            this.Icon = Icon.FromHandle(bitmap.GetHicon());
            gr.Dispose();
            bitmap.Dispose();
            image.Dispose();
            stream.Dispose();

        }
        catch (Exception ex)
        {

            // A failure anywhere in the icon steps is only written to the console. Construction
            // continues and the form keeps its default icon.
            Console.Write(ex.Message.ToString());
        }


        // Check if config file exist
        if (!File.Exists(SETTINGS_FILENAME))
        {

            // create settings file
            WRITE_SETTINGS_FILE();
        }

        // Load Settings
        ObjXmlDocSettings.Load(SETTINGS_FILENAME);
        // Each read from here to the colour settings is outside a try, so the settings file must
        // contain each node. A missing one makes SelectSingleNode return null and InnerText throw,
        // which ends the constructor. Flag values are lower-cased, so "True" or "TRUE" in the file
        // still matches the later comparisons with "true".
        DELETE_OUTPUT_FOLDER_ON_EXIT = ObjXmlDocSettings.SelectSingleNode("//settings/deleteOutputFolderOnExit").InnerText.Trim().ToLower();
        ENABLE_SIGN_IN_WITH_KEY = ObjXmlDocSettings.SelectSingleNode("//settings/enableSignInWithKey").InnerText.Trim().ToLower();
        ADDRESS_BOOK_SIZE_LIMIT = ObjXmlDocSettings.SelectSingleNode("//settings/addressBookSizeLimit").InnerText.Trim();
        COMPANY_NAME = ObjXmlDocSettings.SelectSingleNode("//settings/company/name").InnerText.Trim();
        COMPANY_WEBSITE = ObjXmlDocSettings.SelectSingleNode("//settings/company/website").InnerText.Trim();
        // Read as a path. The logo block below uses it as a file only when File.Exists finds it. A
        // relative path resolves against the working directory.
        COMPANY_LOGO = ObjXmlDocSettings.SelectSingleNode("//settings/company/logo").InnerText.Trim();
        COMPANY_DESCRIPTION = ObjXmlDocSettings.SelectSingleNode("//settings/company/description").InnerText.Trim();

        try
        {
            // If description2 is missing, reading it throws before description3 is read, so both
            // stay empty. A missing description3 alone still leaves description2 set.
            COMPANY_DESCRIPTION2 = ObjXmlDocSettings.SelectSingleNode("//settings/company/description2").InnerText.Trim();
            COMPANY_DESCRIPTION3 = ObjXmlDocSettings.SelectSingleNode("//settings/company/description3").InnerText.Trim();
        }
        catch (Exception ex)
        {
            Console.Write(ex.Message.ToString());
        }

        // The enabled flag is found with a document-wide search for any businessTools element. Its
        // lower-cased value later decides whether the address-book tab is added at all, and
        // whether the file tab is renamed.
        COMPANY_BUSINESSTOOLS_ENABLED = ObjXmlDocSettings.SelectSingleNode("//businessTools/enabled").InnerText.Trim().ToLower();
        COMPANY_BUSINESSTOOLS_DESCRIPTION = ObjXmlDocSettings.SelectSingleNode("//settings/businessTools/description").InnerText.Trim();
        // These colours go through ColorTranslator.FromHtml when the panel headers are built
        // below, outside any try. A value it cannot parse stops construction there.
        COMPANY_HEADING_BACKGROUND_COLOR = ObjXmlDocSettings.SelectSingleNode("//settings/company/headingBackgroundColor").InnerText.Trim();
        COMPANY_HEADING_FONT_COLOR = ObjXmlDocSettings.SelectSingleNode("//settings/company/headingFontColor").InnerText.Trim();


        // Set Form Properties
        ClientSize = new Size(FormMinWidth, FormMaxHeight);
        StartPosition = FormStartPosition.CenterScreen;
        this.Text = COMPANY_NAME;

        // The Load handler runs after construction, when the form is first shown, so it sees every
        // control created here.
        this.Load += new EventHandler(this.Event_FormLoad);
        this.Resize += new EventHandler(this.Event_FormResize);
        // Minimum and maximum share the same height, so only horizontal resizing is possible.
        // Disabling MaximizeBox stops the window from being maximised, which the 905-pixel maximum
        // width would not allow anyway.
        this.MinimumSize = new Size(FormMinWidth, FormMaxHeight);
        this.MaximumSize = new Size(FormMaxWidth, FormMaxHeight);
        this.MaximizeBox = false;

        // main menu
        MenuStrip MainMenu = new MenuStrip();
        // About and Help are top-level menu items with click handlers and no sub-menus.
        System.Windows.Forms.ToolStripMenuItem menuAbout = new ToolStripMenuItem("About", null, this.Event_MenuAboutThisApp);
        MainMenu.Items.Add(menuAbout);

        ToolStripMenuItem menuHelp = new ToolStripMenuItem("Help", null, this.Event_MenuHelp);
        MainMenu.Items.Add(menuHelp);

        // The menu strip is added to the form before the panels and tab control, which are placed
        // from y 30 downward below it.
        this.Controls.Add(MainMenu);

        // Create panel to for select local file button,label
        PanelLocalFile = new Panel();
        // Starts at the Small size (260 wide), like the status panel and tab control, to match the
        // narrow initial window.
        PanelLocalFile.Size = SizePanelLocalFileSmall;
        PanelLocalFile.Location = new Point(10, 447);
        PanelLocalFile.BorderStyle = BorderStyle.Fixed3D;
        this.Controls.Add(PanelLocalFile);

        BtnSelectLocalFile = new Button();
        BtnSelectLocalFile.Location = new Point(5, 3);
        BtnSelectLocalFile.Size = new System.Drawing.Size(120, 18);
        BtnSelectLocalFile.Font = FontArialBold8pt;
        BtnSelectLocalFile.Click += new EventHandler(this.Event_SelectLocalFile);
        BtnSelectLocalFile.ForeColor = System.Drawing.Color.Blue;
        BtnSelectLocalFile.Text = "Select local file...";
        BtnSelectLocalFile.Enabled = false;
        PanelLocalFile.Controls.Add(BtnSelectLocalFile);

        LblLocalFile = new Label();
        // The label is 720 pixels wide and starts at x 135, so while the panel is 260 wide, longer
        // file names are clipped at the panel edge.
        LblLocalFile.Size = new Size(720, 20);
        LblLocalFile.Location = new Point(135, 6);
        LblLocalFile.Font = FontArial8pt;
        LblLocalFile.Text = "No file selected.";
        PanelLocalFile.Controls.Add(LblLocalFile);

        // New tabbed view
        MainTabControl = new TabControl();
        // The narrow tab control shows only the left column of each tab. The right-hand panels at
        // x 250 and beyond fall outside its 260-pixel width until it is widened.
        MainTabControl.Size = SizeMainControlTabSmall;
        MainTabControl.Location = new Point(10, 30);
        MainTabControl.Font = FontArial10pt;
        // Switching tabs, whether by the user or in code, runs Event_TabcontrolChanged.
        MainTabControl.SelectedIndexChanged += new EventHandler(this.Event_TabcontrolChanged);

        // Panel View Connection Settings Tab Page

        TabPage TabPageSettings = new TabPage("Connect");

        // Connection Settings panel
        PanelSettings = new Panel();
        // PanelSettings and PanelAbout occupy the same rectangle on the Connect tab (7,10,
        // 240x360). PanelAbout starts hidden, so the sign-in panel is what shows first.
        PanelSettings.Location = new Point(7, 10);
        PanelSettings.Size = new System.Drawing.Size(240, 360);
        TabPageSettings.Controls.Add(PanelSettings);

        // logo
        System.Drawing.Image img;

        try
        {

            // If either branch throws, the catch skips the rest of the block. PictureBoxLogo is
            // then never created or added, and the error is only written to the console.
            img = null;

            // check if file
            if (File.Exists(COMPANY_LOGO))
            {
                // if image file
                img = Image.FromFile(COMPANY_LOGO);
            }
            else
            {
                // if not, default TelneVo logo
                ApplicationImages img_container = new ApplicationImages();

                String img_base64 = img_container.GetDefaultAppLogo();

                // The MemoryStream is not disposed because Image.FromStream needs its stream to
                // stay open for the image's whole life.
                img = Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_base64)));

            }
            PictureBoxLogo = new PictureBox();
            PictureBoxLogo.Image = img;
            PictureBoxLogo.Location = new Point(10, 10);
            // StretchImage forces any logo into 220x60, so images with another aspect ratio are
            // distorted rather than letterboxed.
            PictureBoxLogo.SizeMode = PictureBoxSizeMode.StretchImage;
            PictureBoxLogo.Size = new System.Drawing.Size(220, 60);
            PanelSettings.Controls.Add(PictureBoxLogo);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message.ToString());
        }

        // Sign In
        Label LabelSettingsHD01 = new Label();
        // The heading sits at x 0 rather than 10, the same y as the hidden User Id label. Only the
        // heading is visible by default.
        LabelSettingsHD01.Location = new Point(0, 110);
        LabelSettingsHD01.Size = new Size(220, 20);
        LabelSettingsHD01.Font = FontArialBold14pt;
        LabelSettingsHD01.ForeColor = Color.Gray;
        LabelSettingsHD01.Text = "Sign In";
        PanelSettings.Controls.Add(LabelSettingsHD01);

        // User id
        // this label is hidden by default
        Label LabelSettingsUserId = new Label();
        // The User Id label and text box are created but hidden. The box is still filled from the
        // settings, because the end of the constructor copies its text into USER_ID and checks it
        // for "user_id_not_required".
        LabelSettingsUserId.Location = new Point(10, 110);
        LabelSettingsUserId.Size = new Size(220, 20);
        LabelSettingsUserId.Font = FontArialBold10pt;
        LabelSettingsUserId.Text = "User Id";
        PanelSettings.Controls.Add(LabelSettingsUserId);
        LabelSettingsUserId.Visible = false;

        TxtUserId = new TextBox();
        TxtUserId.Location = new Point(10, 130);
        TxtUserId.Size = new System.Drawing.Size(220, 20);
        TxtUserId.Font = FontArial10pt;
        // Pre-filled from the logon/userId node. It is read by the automatic sign-in check at the
        // end, not typed by the user.
        TxtUserId.Text = ObjXmlDocSettings.SelectSingleNode("//settings/logon/userId").InnerText.Trim();
        PanelSettings.Controls.Add(TxtUserId);
        TxtUserId.Visible = false;

        Label LabelSettingsEmail = new Label();
        LabelSettingsEmail.Location = new Point(10, 160);
        LabelSettingsEmail.Size = new Size(220, 20);
        LabelSettingsEmail.Font = FontArialBold10pt;
        LabelSettingsEmail.Text = "Email";
        PanelSettings.Controls.Add(LabelSettingsEmail);

        TxtUserEmail = new TextBox();
        TxtUserEmail.Location = new Point(10, 180);
        TxtUserEmail.Size = new System.Drawing.Size(220, 20);
        TxtUserEmail.Font = FontArial10pt;
        // The same KeyPress handler is attached to the email and password boxes only. The key box
        // gets no key handler.
        TxtUserEmail.KeyPress += new KeyPressEventHandler(Event_SignIn_KeyPress);
        TxtUserEmail.Text = ObjXmlDocSettings.SelectSingleNode("//settings/logon/email").InnerText.Trim();
        PanelSettings.Controls.Add(TxtUserEmail);

        LblUserKey = new Label();
        LblUserKey.Location = new Point(10, 210);
        LblUserKey.Size = new Size(220, 20);
        LblUserKey.Font = FontArialBold10pt;
        LblUserKey.Text = "Key";
        PanelSettings.Controls.Add(LblUserKey);

        // Key
        TxtUserKey = new TextBox();
        // The key and password boxes are placed at the same point (10,230). The key box starts
        // visible and the password box hidden, in line with SIGN_IN_USING_KEY starting as true.
        TxtUserKey.Location = new Point(10, 230);
        TxtUserKey.Size = new System.Drawing.Size(220, 20);
        TxtUserKey.Font = FontArial10pt;


        // Default settings
        TxtUserKey.Visible = true;
        PanelSettings.Controls.Add(TxtUserKey);

        TxtUserKey.Text = ObjXmlDocSettings.SelectSingleNode("//settings/logon/key").InnerText.Trim();

        TxtUserPassword = new TextBox();
        TxtUserPassword.Location = new Point(10, 230);
        TxtUserPassword.Size = new System.Drawing.Size(220, 20);
        // Given its own 10.0f Arial font instead of FontArial10pt, which is 9.0f, so the masked
        // dots draw slightly larger than the other boxes' text.
        TxtUserPassword.Font = new Font("Arial", 10.0f);

        // Alternate settings
        TxtUserPassword.Visible = false;
        // PasswordChar only masks what is displayed. Text still holds the characters typed, and
        // that is what PASSWORD is copied from.
        TxtUserPassword.PasswordChar = '●';
        TxtUserPassword.KeyPress += new KeyPressEventHandler(Event_SignIn_KeyPress);
        // Never pre-filled from the settings file, unlike the email and key boxes, so the password
        // must be entered each session.
        TxtUserPassword.Text = "";
        PanelSettings.Controls.Add(TxtUserPassword);

        BtnSaveConnectSettings = new Button();
        BtnSaveConnectSettings.Location = new Point(10, 260);
        BtnSaveConnectSettings.Size = new System.Drawing.Size(220, 28);
        BtnSaveConnectSettings.Font = FontArialBold10pt;
        // The Connect button runs Event_SaveSettings. No other control on this panel is wired to
        // start a connection, apart from the Enter handling on the email and password boxes.
        BtnSaveConnectSettings.Click += new EventHandler(this.Event_SaveSettings);
        BtnSaveConnectSettings.ForeColor = System.Drawing.Color.Green;
        BtnSaveConnectSettings.Text = "Connect";
        PanelSettings.Controls.Add(BtnSaveConnectSettings);

        // The two switch links share (10,300). The password link starts visible and the key link
        // hidden, mirroring which credential box is showing above.
        LblLogInWithPwd = new Label();
        LblLogInWithPwd.Location = new Point(10, 300);
        LblLogInWithPwd.Size = new Size(220, 20);
        LblLogInWithPwd.ForeColor = Color.Blue;
        LblLogInWithPwd.Click += new EventHandler(Event_SignInUsingPwd);
        LblLogInWithPwd.Cursor = Cursors.Hand;
        LblLogInWithPwd.Visible = true;
        LblLogInWithPwd.Font = FontArialUnderline10pt;
        LblLogInWithPwd.Text = "Sign In using Password";

        // Both links are always created, but each is added to the panel only when
        // enableSignInWithKey was "true". With the flag off, neither switch appears and the key
        // box stays the only credential field shown.
        if (ENABLE_SIGN_IN_WITH_KEY.Equals("true")) PanelSettings.Controls.Add(LblLogInWithPwd);

        LblLogInWithKey = new Label();
        LblLogInWithKey.Location = new Point(10, 300);
        LblLogInWithKey.Size = new Size(220, 20);
        LblLogInWithKey.ForeColor = Color.Blue;
        LblLogInWithKey.Click += new EventHandler(Event_SignInUsingKey);
        LblLogInWithKey.Cursor = Cursors.Hand;
        LblLogInWithKey.Font = FontArialUnderline10pt;
        LblLogInWithKey.Text = "Sign In using Key";
        LblLogInWithKey.Visible = false;
        if (ENABLE_SIGN_IN_WITH_KEY.Equals("true")) PanelSettings.Controls.Add(LblLogInWithKey);

        // The Mail Settings heading and the Mailing House label are added hidden. Nothing in the
        // constructor makes them visible.
        Label LabelUserMailHouseHD01 = new Label();
        LabelUserMailHouseHD01.Location = new Point(0, 220);
        LabelUserMailHouseHD01.Size = new Size(220, 20);
        LabelUserMailHouseHD01.Font = FontArialBold14pt;
        LabelUserMailHouseHD01.ForeColor = Color.Gray;
        LabelUserMailHouseHD01.Text = "Mail Settings";
        LabelUserMailHouseHD01.Visible = false;
        PanelSettings.Controls.Add(LabelUserMailHouseHD01);

        Label LabelUserMailHouseHD02 = new Label();
        LabelUserMailHouseHD02.Location = new Point(10, 245);
        LabelUserMailHouseHD02.Size = new Size(270, 20);
        LabelUserMailHouseHD02.Font = FontArialBold10pt;
        LabelUserMailHouseHD02.ForeColor = Color.Gray;
        LabelUserMailHouseHD02.Text = "Mailing House";
        LabelUserMailHouseHD02.Visible = false;
        PanelSettings.Controls.Add(LabelUserMailHouseHD02);

        // About  panel
        PanelAbout = new Panel();
        // Same location and size as PanelSettings, but with a 3D border. It is added to the same
        // tab page further down, after its contents are built.
        PanelAbout.Location = new Point(7, 10);
        PanelAbout.Size = new System.Drawing.Size(240, 360);
        PanelAbout.BorderStyle = BorderStyle.Fixed3D;
        PanelAbout.Visible = false;

        // Created with no text. Its 220x280 multi-line area is left for the about content to be
        // written into later.
        LblThisAppContent01 = new Label();
        LblThisAppContent01.Location = new Point(10, 10);
        LblThisAppContent01.Size = new Size(220, 280);
        LblThisAppContent01.Font = FontArial10pt;

        PanelAbout.Controls.Add(LblThisAppContent01);

        Button BtnAboutOk = new Button();
        BtnAboutOk.Location = new Point(180, 300);
        BtnAboutOk.Size = new System.Drawing.Size(50, 24);
        BtnAboutOk.Font = FontArialBold8pt;
        BtnAboutOk.Click += new EventHandler(this.Event_AboutThisOK);
        BtnAboutOk.Text = "Ok";
        PanelAbout.Controls.Add(BtnAboutOk);

        LblMemory = new Label();
        LblMemory.Location = new Point(10, 340);
        LblMemory.Size = new Size(220, 20);
        LblMemory.ForeColor = Color.Gray;
        LblMemory.Font = FontArial8pt;
        LblMemory.Text = "";
        PanelAbout.Controls.Add(LblMemory);
        // Runs once here, after LblMemory has been created and added to PanelAbout.
        UpdateMemoryStatus();

        TabPageSettings.Controls.Add(PanelAbout);

        // Panel part 2 Address Book Tab Page
        TabPage TabPageAddressBook = new TabPage(AddressBookStr);

        // PanelCampaignAdd, PanelAddressBookAdd and PanelHVMStep3 all use (250,10), 620x330, and
        // all start hidden. PanelHVMStep2 at (250,0) starts visible, so the address tab opens on
        // the contact grid.
        PanelCampaignAdd = new Panel();
        PanelCampaignAdd.Location = new Point(250, 10);
        PanelCampaignAdd.Size = new Size(620, 330);
        PanelCampaignAdd.BorderStyle = BorderStyle.Fixed3D;
        PanelCampaignAdd.BackColor = System.Drawing.ColorTranslator.FromHtml(COMPANY_DEFAULT_PANEL_BACKGROUND_COLOR);
        PanelCampaignAdd.Visible = false;

        TabPageAddressBook.Controls.Add(PanelCampaignAdd);

        // Panel to use as table header
        Panel PanelCampaignAddHD = new Panel();
        // Header pattern reused by the Campaign Setup, Log, Add/Edit Contact and Review panels. It
        // is a 605x24 strip in the heading background colour holding a 12-point bold label in the
        // heading font colour.
        PanelCampaignAddHD.Size = new Size(605, 24);
        PanelCampaignAddHD.Location = new Point(5, 10);
        PanelCampaignAddHD.BackColor = System.Drawing.ColorTranslator.FromHtml(COMPANY_HEADING_BACKGROUND_COLOR);
        PanelCampaignAddHD.BorderStyle = BorderStyle.None;

        Label LabelCampaignAddHD = new Label();
        LabelCampaignAddHD.Size = new Size(370, 25);
        LabelCampaignAddHD.Location = new Point(5, 1);
        LabelCampaignAddHD.ForeColor = System.Drawing.ColorTranslator.FromHtml(COMPANY_HEADING_FONT_COLOR);
        LabelCampaignAddHD.Font = FontArialBold12pt;
        LabelCampaignAddHD.Text = "Campaign Setup";

        PanelCampaignAddHD.Controls.Add(LabelCampaignAddHD);

        PanelCampaignAdd.Controls.Add(PanelCampaignAddHD);

        // Btn to delete campaign
        BtnAddressBookCampaignDelete = new Button();
        // The panel's action buttons share row y 298: Delete at x 320, Save at 400 and Cancel at
        // 510. Delete is kept in a field, unlike the other two.
        BtnAddressBookCampaignDelete.Size = new System.Drawing.Size(70, 24);
        BtnAddressBookCampaignDelete.Location = new Point(320, 298);
        BtnAddressBookCampaignDelete.Font = FontArialBold10pt;
        BtnAddressBookCampaignDelete.ForeColor = Color.Red;
        BtnAddressBookCampaignDelete.Click += new EventHandler(this.Event_AddressBookCampaignDelete);
        BtnAddressBookCampaignDelete.Text = "Delete";
        PanelCampaignAdd.Controls.Add(BtnAddressBookCampaignDelete);

        // Btn to Save campaign record
        Button BtnAddressBookCampaignAdd = new Button();
        BtnAddressBookCampaignAdd.Size = new System.Drawing.Size(100, 24);
        BtnAddressBookCampaignAdd.Location = new Point(400, 298);
        BtnAddressBookCampaignAdd.Font = FontArialBold10pt;
        BtnAddressBookCampaignAdd.ForeColor = Color.Black;
        BtnAddressBookCampaignAdd.Click += new EventHandler(this.Event_AddressBookCampaignAdd);
        BtnAddressBookCampaignAdd.Text = "Save";
        PanelCampaignAdd.Controls.Add(BtnAddressBookCampaignAdd);

        // Btn to Cancel campaign save and go back to last
        Button BtnAddressBookCampaignCancel = new Button();
        BtnAddressBookCampaignCancel.Size = new System.Drawing.Size(100, 24);
        BtnAddressBookCampaignCancel.Location = new Point(510, 298);
        BtnAddressBookCampaignCancel.Font = FontArialBold10pt;
        BtnAddressBookCampaignCancel.Click += new EventHandler(this.Event_AddressBookCampaignCancel);
        BtnAddressBookCampaignCancel.Text = "Cancel";
        PanelCampaignAdd.Controls.Add(BtnAddressBookCampaignCancel);

        Label LabelCampaignName = new Label();
        LabelCampaignName.Location = new Point(10, 40);
        LabelCampaignName.Size = new Size(300, 20);
        LabelCampaignName.Font = FontArialBold10pt;
        LabelCampaignName.Text = "Campaign Name";
        PanelCampaignAdd.Controls.Add(LabelCampaignName);

        TxtCampaignName = new TextBox();
        TxtCampaignName.Location = new Point(10, 60);
        TxtCampaignName.Size = new System.Drawing.Size(300, 30);
        TxtCampaignName.Font = FontArial10pt;
        TxtCampaignName.Text = "";
        PanelCampaignAdd.Controls.Add(TxtCampaignName);

        Label LabelCampaignType = new Label();
        LabelCampaignType.Location = new Point(320, 40);
        LabelCampaignType.Size = new Size(100, 20);
        LabelCampaignType.Font = FontArialBold10pt;
        LabelCampaignType.Text = "Type";
        PanelCampaignAdd.Controls.Add(LabelCampaignType);

        CmbCampaignType = new ComboBox();
        CmbCampaignType.Size = new Size(170, 20);
        CmbCampaignType.Location = new Point(320, 60);
        CmbCampaignType.Font = FontArial10pt;
        CmbCampaignType.DropDownStyle = ComboBoxStyle.DropDownList;
        // SelectionChangeCommitted fires only when the user commits a choice. Setting
        // SelectedIndex in code, as below, does not run CmbCampaignType_SelectedIndexChanged.
        CmbCampaignType.SelectionChangeCommitted += new EventHandler(this.CmbCampaignType_SelectedIndexChanged);
        PanelCampaignAdd.Controls.Add(CmbCampaignType);
        CmbCampaignType.Items.Add("LETTER");
        CmbCampaignType.Items.Add("EMAIL");
        CmbCampaignType.Items.Add("SMS");
        // The items are added in the order LETTER, EMAIL, SMS, so index 0 preselects LETTER
        // without calling the handler.
        CmbCampaignType.SelectedIndex = 0;

        LblCampaignLogo = new Label();
        LblCampaignLogo.Location = new Point(10, 90);
        LblCampaignLogo.Size = new Size(300, 20);
        LblCampaignLogo.Font = FontArialBold10pt;
        LblCampaignLogo.Text = "Logo";
        PanelCampaignAdd.Controls.Add(LblCampaignLogo);

        TxtCampaignLogo = new TextBox();
        TxtCampaignLogo.Location = new Point(10, 110);
        TxtCampaignLogo.Size = new Size(300, 20);
        TxtCampaignLogo.Font = FontArial10pt;
        // Disabled, so the user cannot type a path directly. The Select file and Clear buttons
        // beside it are the controls wired for this field, as they are for the attachment box.
        TxtCampaignLogo.Enabled = false;
        PanelCampaignAdd.Controls.Add(TxtCampaignLogo);

        BtnCampaignLogoFile = new Button();
        BtnCampaignLogoFile.Location = new Point(320, 116);
        BtnCampaignLogoFile.Size = new System.Drawing.Size(80, 18);
        BtnCampaignLogoFile.Font = FontArial8pt;
        BtnCampaignLogoFile.Click += new EventHandler(this.Event_SelectLogoFile);
        BtnCampaignLogoFile.ForeColor = System.Drawing.Color.Black;
        BtnCampaignLogoFile.Text = "Select file...";
        PanelCampaignAdd.Controls.Add(BtnCampaignLogoFile);

        BtnCampaignLogoFileClear = new Button();
        BtnCampaignLogoFileClear.Location = new Point(410, 116);
        BtnCampaignLogoFileClear.Size = new System.Drawing.Size(80, 18);
        BtnCampaignLogoFileClear.Font = FontArial8pt;
        BtnCampaignLogoFileClear.Click += new EventHandler(this.Event_CampaignLogoFileClear);
        BtnCampaignLogoFileClear.ForeColor = System.Drawing.Color.Black;
        BtnCampaignLogoFileClear.Text = "Clear";
        PanelCampaignAdd.Controls.Add(BtnCampaignLogoFileClear);

        LblCampaignAttachment = new Label();
        LblCampaignAttachment.Location = new Point(10, 140);
        LblCampaignAttachment.Size = new Size(300, 20);
        LblCampaignAttachment.Font = FontArialBold10pt;
        LblCampaignAttachment.Text = "Attachment";
        PanelCampaignAdd.Controls.Add(LblCampaignAttachment);

        TxtCampaignAttachment = new TextBox();
        TxtCampaignAttachment.Location = new Point(10, 160);
        TxtCampaignAttachment.Size = new Size(300, 20);
        TxtCampaignAttachment.Font = FontArial10pt;
        TxtCampaignAttachment.Enabled = false;
        PanelCampaignAdd.Controls.Add(TxtCampaignAttachment);

        BtnCampaignAttachmentFile = new Button();
        BtnCampaignAttachmentFile.Location = new Point(320, 166);
        BtnCampaignAttachmentFile.Size = new System.Drawing.Size(80, 18);
        BtnCampaignAttachmentFile.Font = FontArial8pt;
        BtnCampaignAttachmentFile.Click += new EventHandler(this.Event_SelectAttachmentFile);
        BtnCampaignAttachmentFile.ForeColor = System.Drawing.Color.Black;
        BtnCampaignAttachmentFile.Text = "Select file...";
        PanelCampaignAdd.Controls.Add(BtnCampaignAttachmentFile);

        BtnCampaignAttachmentFileClear = new Button();
        BtnCampaignAttachmentFileClear.Location = new Point(410, 166);
        BtnCampaignAttachmentFileClear.Size = new System.Drawing.Size(80, 18);
        BtnCampaignAttachmentFileClear.Font = FontArial8pt;
        BtnCampaignAttachmentFileClear.Click += new EventHandler(this.Event_CampaignAttachmentFileClear);
        BtnCampaignAttachmentFileClear.ForeColor = System.Drawing.Color.Black;
        BtnCampaignAttachmentFileClear.Text = "Clear";
        PanelCampaignAdd.Controls.Add(BtnCampaignAttachmentFileClear);

        LblCampaignCoverLetterText = new Label();
        LblCampaignCoverLetterText.Location = new Point(10, 190);
        LblCampaignCoverLetterText.Size = new Size(300, 20);
        LblCampaignCoverLetterText.Font = FontArialBold10pt;
        LblCampaignCoverLetterText.Text = "Cover Letter Text";
        PanelCampaignAdd.Controls.Add(LblCampaignCoverLetterText);

        TxtCampaignCoverLetterText = new TextBox();
        TxtCampaignCoverLetterText.Location = new Point(10, 210);
        TxtCampaignCoverLetterText.Size = new System.Drawing.Size(300, 80);
        TxtCampaignCoverLetterText.Font = FontArial10pt;
        TxtCampaignCoverLetterText.Multiline = true;
        TxtCampaignCoverLetterText.ScrollBars = ScrollBars.Both;
        // The cover letter allows up to 1,024,000 characters. The review panel's message box below
        // allows ten times that (10,240,000).
        TxtCampaignCoverLetterText.MaxLength = 1024000;

        PanelCampaignAdd.Controls.Add(TxtCampaignCoverLetterText);

        Label LabelCampaignColor = new Label();
        LabelCampaignColor.Location = new Point(10, 300);
        LabelCampaignColor.Size = new Size(185, 20);
        LabelCampaignColor.Font = FontArialBold10pt;

        // The label ends in "Yes" and is 185 wide from x 10. The 14x14 checkbox placed at x 195
        // therefore sits right after that word, acting as its tick box.
        LabelCampaignColor.Text = "Print in Full Color?     Yes";
        PanelCampaignAdd.Controls.Add(LabelCampaignColor);

        CheckBoxCampaignFullColor = new CheckBox();

        CheckBoxCampaignFullColor.Location = new Point(195, 301);
        CheckBoxCampaignFullColor.Size = new System.Drawing.Size(14, 14);
        CheckBoxCampaignFullColor.Checked = false;
        PanelCampaignAdd.Controls.Add(CheckBoxCampaignFullColor);

        // Address tree images
        String img_data_64 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAFpJREFUOE+1ktsKACAIQ+v/P9oCw8xLuCBf9Uw37ETUoJoAVM1Mm2Ve6wCy0zS2AT+t7QmzgFCbh7hlgbtvzVjTGSlL/gDBSS+msVh1giGZxoq9RuULq7GK1gDcMwUZnO/IjQAAAABJRU5ErkJggg==";
        String img_data_enabled_64 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAMAAAAoLQ9TAAAAA3NCSVQICAjb4U/gAAAACXBIWXMAAAG7AAABuwE67OPiAAAAGXRFWHRTb2Z0d2FyZQB3d3cuaW5rc2NhcGUub3Jnm+48GgAAASBQTFRF////AAAAAAAAAAAAAAAAp6enAAAAAAAAAAAAExMTAAUAHh4eFhYWHh4eGRkZHBwcHBwcHCEcAD0AADkACUUJDUkNDUoNDUsNADsAADwAFEoUqKiopqamoKCg4+bj9/f32tra3Nzc9vb29/f3+Pj4+fn5+vr6+/v7/Pz8AIsAAYwAAogCCZAGDJMGEJUIFpkNHp4QIpcfI6ESJaIWJpsjKJ0kL6MqL6gZMaYsMagbM6ctN60dOKweQbMiTrspUrFLUr0uV7tQXbdZZMg1htRzi6yLjc+Bj7COmeCDmuCEnp6ep9mhqOeOqOiOrq6useCku7u7vb29ycnJzMzM7u7u8/Pz9PT09fX19vb29/f3+Pj4+fn5+vr6+/v7/Pz8/f39B+VDjAAAACl0Uk5TAAIJDA8ZID4/QkNERUVHSElJaG65ury8vr/Czc/3+/3+/v7+/v7+/v51cxpjAAAArUlEQVQYGQXBQS5DURQA0HP/vy2tJoiB7sAO7MDAii1CYtKhqYEgEpN+ft9/1zlh9eDwBo88lbw524o9bLmdv2N/tzYsmdEa7fCVjp+Zm3HltExtFzKqqrfhNFxPV9NxkJahqg1j/5jbsi35c3kPQLzKXtWHDgyaVHXcTAV2SFXrWAOFpOaYC4xIVRkJlC5VtWgFvb90WVUZCZaL+U9aYjSC5/bexfo8Aqjlt/EPVDVUzaL4M4UAAAAASUVORK5CYII=";
        String img_data_enabled_64_2 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAACXBIWXMAAAsTAAALEwEAmpwYAAAABGdBTUEAALGOfPtRkwAAACBjSFJNAAB6JQAAgIMAAPn/AACA6QAAdTAAAOpgAAA6mAAAF2+SX8VGAAAB6klEQVR42mL8//8/Awh0TFsCZsxjimWAgaR/i+FsOaE/K6MiEiIY0ABAADEhc8IDfRj+/WFgOJv2HEyD+CF+ngzK8tIMzNyy4UtXLFiBbgBAAMENmPY5lsF+kSDDr68MDLd+7gHTIL7TUhGGv3/+Mvi42jIwskuFL10+H8UQgABihHlBoprx/8KKOnQLGOI7mhi6jHcwuDlYg/k79h1mYP39YmV0ZCLYOwABBDdApITxP0zT3NoChuTmCXBDWgw2MLg52cH5+w4eZeD4/2plTFRSBEAAwb2QITKFYXvKU4ZfXxgYvvx7CaZ3pD1j2BBzm+Hnr18MH77+gGMjE2OG3wxs4SB9AAHEAjPgy+dPDIxMjAx/fzEwpBUvhwQQIyMDEDH8/fePYe269SheY2aC2A0QQCwoIQpUfbTqOYpCNlY2Bh1NdYafP74j1DEzMxw9fgrMBggguAGMQEGgAxiYmFBiloGDnY1BRFiY4c/fPyjif/5A+AABhOoCoGZmkClgJzLCY5qVlQUjdhj+/wNTAAGEIsPGwsRALPj3DxJpAAGE5gJGog34++8vmAYIILgB//7+hYcsUS74CzEAIIAQBgCjioWZFC9AwgAggFDSQUNzGwOpACCA4AaoyvAw6GhpEK3xyrUbYBogwAAr0JsW2n+n/QAAAABJRU5ErkJggg==";
        String img_data_enabled_64_3 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAACY0lEQVR4nI3ST0hUURTH8e997804Mw4pmqKVmQQqQUVZYjtz0UKilbSRipCoiLJwkSsXSgsXSZaE7apFfyCClhlUEK2CIFpIGiEqpo2OT984b96fe2+LLKHnwt/qcOB8OByOYD3Drz6oklTSD0IZ+IFEoXG8EDdQzGYy6S+TC3weuSr4L9bfojSdEGfbmoqAokLB56ftsmAvs5D1SFgGABV9j/Tr/nNiU8Dzw41uPE5NpUlJSlNZpvEIsYyAjpadZNce6E+3L4oIgE7g56YQI3X4Xe+5/jiFszSPYVhMzkxzofMI7c2NZFYKPEk91DOZ5eLx0Rv5f0CgPeLpPdCriQGjPeAhIZBMzGQYX1gmV3A5uq+arzPz/JhfXAPEBqAswtw0eqQW7/xb+p6X4QU2UmlkGDI1l6Fv6CMH68tpaa6K3iDv2FjpJnSvxgCGrgFoQODpgNAPWXFc3IJk8lc2CriBhMIs4Z0anK539D8tQ/pZDGECinwQYGcdjh2o4uTx+iiQdVxI7GKtW2EiuXVJkRAmRsxA8OfoOdcDIXDyXhQIrSTkv1F8t5Fs5xgDL7ajfJuYGUPFDeKAverTsr+S0yfqooAKXUg14HYrUsDgFYllSAzDBAUx0yJUGssUzC6tRgHLKoa1CZL3GljuHGPgZQXSszFNARoMYbCSD2g9tINTrbujgOfloLget1uRQDN4WbL+wSghCHSIqQTJeBFzi5ts4OQlyHmSw9WsnnlD77NSVGCD0CilEFqTy4e0Ha6lo31vFAgKOTCriPV6lBPnfg9bygYgNG03R7c0ZEhB7bY034HfjWAZFHMc9BMAAAAASUVORK5CYII=";
        String img_data_enabled_64_4 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAABGdBTUEAALGPC/xhBQAAAEZJREFUOE9j/P//PwNJAKiBJMBAkmqQc4aKhpcvX/b09AADD0gC2cjOxu4HiGoIALIJa0CLGMIaSLaBZD/giZwhE3F4/AAAGGSdpKrfa1sAAAAASUVORK5CYII=";
        String img_data_enabled_64_5 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAABr0lEQVR4nKWTP2tUQRTFfzNv9n+20OxiI0r8AIIfQAL2fhBbi0CKBN1CUFTs/RhWiqZRUtjYWAuCKYwphJDdfe/NnGvxnu/tJiCit5k7M/cczjnDOIDZwcD4h9q/s3BudjCw65MpN65MiIp/BQw+8OX7CV9PfhAAtqYTjk6/kSw1Q1GQRwHQC57gW4LMZWxNr7YEhQpKJaKMPIookUdx/9YpAM8/jWsSX6+JQkWlBkASSsaiSNy7+fOC5N9EAC8/X8IHj6SWwCQkoyjVDM7eD9m/PQfg0eGIUS8jeEev45EMWyWQiSQjqX2MtT5Vd64+dzXmggW/8pgPtxdNv1crAXjxccyolzUWfEWQSDKCdzw7HPP4wwZ77wYNaPdNv+nzolIjpVUFRkqVtH7XAY6YVi20ymKqZlVbbC3IiNFYlkZMxtmyDVSxJVMN1nqIlYW8NHa3zzhfT+/mTe9cFaRszYJQNDzG7O2AmIxlYTypgTuvevS7jpA5+h2H4jkFwYHH4Z0xrDMYdo0Hr6vwLm94QuYaFR5HqLcB4Hi+5NrmiDK1vv9UncxzPF9WluD/vvMvteEAuzvzv28AAAAASUVORK5CYII=";
        ImageList TreeViewImageList = new ImageList();
        // As with the logo, the MemoryStreams stay open because each Image.FromStream result needs
        // its stream for as long as the image is used.
        TreeViewImageList.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_64))));
        TreeViewImageList.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_enabled_64))));
        TreeViewImageList.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_enabled_64_2))));
        TreeViewImageList.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_enabled_64_3))));
        TreeViewImageList.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_enabled_64_4))));
        TreeViewImageList.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_enabled_64_5))));


        // set image lists
        TreeViewAddress.ImageList = TreeViewImageList;

        TreeViewAddress.Location = new Point(7, 10);
        TreeViewAddress.Size = new Size(240, 360);
        TreeViewAddress.Font = FontArial10pt;
        TreeViewAddress.DoubleClick += new EventHandler(this.TreeViewAddressDoubleClick);

        TreeViewAddress.Nodes.Add(TreeNodeAddressBook);
        // Nodes[0] is TreeNodeAddressBook, added on the previous line. Its bold font and image 1
        // set it apart from the tool roots added later.
        TreeViewAddress.Nodes[0].NodeFont = FontArialBold10pt;
        TreeViewAddress.Nodes[0].ImageIndex = 1;
        TabPageAddressBook.Controls.Add(TreeViewAddress);

        // Children 0, 1 and 2 take their labels from TreeViewAddressHD01_A, _B and _C. Only child
        // 1 receives sub-nodes here, the campaign profiles.
        TreeNodeAddressBook.Nodes.Add(TreeViewAddressHD01_A);
        TreeNodeAddressBook.Nodes[0].NodeFont = FontArialBold10pt;
        TreeNodeAddressBook.Nodes[0].ImageIndex = 2;
        TreeNodeAddressBook.Nodes.Add(TreeViewAddressHD01_B);
        TreeNodeAddressBook.Nodes[1].NodeFont = FontArialBold10pt;
        TreeNodeAddressBook.Nodes[1].ImageIndex = 3;

        TreeNodeAddressBook.Nodes.Add(TreeViewAddressHD01_C);
        TreeNodeAddressBook.Nodes[2].NodeFont = FontArialBold10pt;
        TreeNodeAddressBook.Nodes[2].ImageIndex = 5;

        // Tracks the position of the node just added under child 1. This works because child 1 has
        // no children before the loop, so the n-th profile lands at index n-1.
        int CampaignIndex = 0;

        // campaign templates
        XmlNodeList campaign_profiles = ObjXmlDocSettings.SelectNodes("//mailItem/campaignProfile");
        foreach (XmlNode node in campaign_profiles)
        {
            // Example: profiles named "Spring" and "Autumn" become nodes 0 and 1 under child 1.
            // Both get image 4 as CampaignIndex goes from 0 to 1 to 2.
            TreeNodeAddressBook.Nodes[1].Nodes.Add(node["name"].InnerText.Trim());

            TreeNodeAddressBook.Nodes[1].Nodes[CampaignIndex].ImageIndex = 4;
            CampaignIndex++;
        }

        // The root and the campaign section are expanded so the profiles are visible without
        // clicking.
        TreeNodeAddressBook.Expand();
        TreeNodeAddressBook.Nodes[1].Expand();


        // Each business-tools function element becomes a new top-level node after the address-book
        // root, unless its title is the placeholder "not_set".
        XmlNodeList business_tool_items = ObjXmlDocSettings.SelectNodes("//businessTools/function");
        // ctr starts at 1 because Nodes[0] is the address-book root. It advances only when a
        // function is added, so Nodes[ctr] is always the root just created. With titles "A",
        // "not_set", "B", the roots land at 1 and 2.
        int ctr = 1;
        foreach (XmlNode node in business_tool_items)
        {

            // A function titled "not_set" is skipped together with all of its items. Its title is
            // compared after trimming and is case-sensitive.
            if (!(node["title"].InnerText.Trim().Equals("not_set")))
            {
                TreeViewAddress.Nodes.Add(new TreeNode(node["title"].InnerText.Trim()));

                // A relative XPath, so only item elements under this function's items element are
                // read.
                XmlNodeList items = node.SelectNodes("items/item");

                foreach (XmlNode item in items)
                {
                    // Items are added as plain child nodes with no image index, so they show image
                    // 0 of the list.
                    TreeViewAddress.Nodes[ctr].Nodes.Add(item.InnerText.Trim());
                }

                TreeViewAddress.Nodes[ctr].Expand();
                ctr += 1;
            }
        }


        // HVM Details   - STEP 2 : SELECTION
        PanelHVMStep2 = new Panel();
        // Container for the contact grid, its action buttons and the log panel. It sits at y 0 and
        // is the only right-hand panel on the address tab that starts visible.
        PanelHVMStep2.Location = new Point(250, 0);
        PanelHVMStep2.Size = new Size(620, 340);
        PanelHVMStep2.Visible = true;

        // Send mail item page - last page
        PanelSendMailItemLog = new Panel();
        PanelSendMailItemLog.Location = new Point(5, 10);
        PanelSendMailItemLog.Size = new Size(605, 330);
        PanelSendMailItemLog.BackColor = ColorTranslator.FromHtml(COMPANY_DEFAULT_PANEL_BACKGROUND_COLOR);
        PanelSendMailItemLog.BorderStyle = BorderStyle.FixedSingle;

        Panel PanelMailItemSentHD = new Panel();
        PanelMailItemSentHD.Size = new Size(605, 24);
        PanelMailItemSentHD.Location = new Point(5, 10);
        PanelMailItemSentHD.BackColor = ColorTranslator.FromHtml(COMPANY_HEADING_BACKGROUND_COLOR);
        PanelMailItemSentHD.BorderStyle = BorderStyle.None;

        Label LabelMailItemSentHD = new Label();
        LabelMailItemSentHD.Size = new Size(370, 25);
        LabelMailItemSentHD.Location = new Point(5, 1);
        LabelMailItemSentHD.ForeColor = ColorTranslator.FromHtml(COMPANY_HEADING_FONT_COLOR);
        LabelMailItemSentHD.Font = FontArialBold12pt;
        LabelMailItemSentHD.Text = "Log";

        PanelMailItemSentHD.Controls.Add(LabelMailItemSentHD);
        PanelSendMailItemLog.Controls.Add(PanelMailItemSentHD);

        // The log ListBox shows one line per item. Long lines are cut off at 580 pixels because no
        // horizontal scrollbar is set.
        ListBoxMailItemLog = new ListBox();
        ListBoxMailItemLog.Location = new Point(10, 40);
        ListBoxMailItemLog.Size = new Size(580, 230);
        ListBoxMailItemLog.Font = FontArial10pt;
        PanelSendMailItemLog.Controls.Add(ListBoxMailItemLog);
        ListBoxMailItemLog.Items.Clear();

        Button BtnSendMailItemOk = new Button();
        BtnSendMailItemOk.Size = new System.Drawing.Size(100, 24);
        BtnSendMailItemOk.Location = new Point(490, 278);
        BtnSendMailItemOk.Font = FontArialBold10pt;
        BtnSendMailItemOk.ForeColor = Color.Black;
        BtnSendMailItemOk.Click += new EventHandler(this.Event_MailItemSendOk);
        BtnSendMailItemOk.Text = "OK";
        PanelSendMailItemLog.Controls.Add(BtnSendMailItemOk);

        PanelSendMailItemLog.Visible = false;

        // Added to PanelHVMStep2 before the address buttons, the Get Data button and the grid. It
        // is therefore first in the Controls collection, at the top of the z-order, and covers
        // them once made visible.
        PanelHVMStep2.Controls.Add(PanelSendMailItemLog);



        // panel for manipulating address book actions
        Panel PanelAddressBook = new Panel();
        PanelAddressBook.Location = new Point(5, 10);
        PanelAddressBook.Size = new Size(440, 24);
        PanelAddressBook.BorderStyle = BorderStyle.None;
        PanelHVMStep2.Controls.Add(PanelAddressBook);

        // buttons for manipulating address book
        // Disabled until data is loaded
        BtnAddressBookAdd = new Button();
        BtnAddressBookAdd.Location = new Point(5, 3);
        BtnAddressBookAdd.Size = new System.Drawing.Size(100, 16);
        BtnAddressBookAdd.Font = FontArial8pt;
        BtnAddressBookAdd.Click += new EventHandler(this.Event_AddressBookShowAdd);
        BtnAddressBookAdd.Text = "Add";
        BtnAddressBookAdd.Enabled = false;
        PanelAddressBook.Controls.Add(BtnAddressBookAdd);

        BtnAddressBookEdit = new Button();
        BtnAddressBookEdit.Location = new Point(110, 3);
        BtnAddressBookEdit.Size = new System.Drawing.Size(100, 16);
        BtnAddressBookEdit.Font = FontArial8pt;
        BtnAddressBookEdit.Click += new EventHandler(this.Event_AddressBookShowEdit);
        BtnAddressBookEdit.Text = "Edit";
        BtnAddressBookEdit.Enabled = false;
        PanelAddressBook.Controls.Add(BtnAddressBookEdit);

        BtnAddressBookDelete = new Button();
        BtnAddressBookDelete.Location = new Point(215, 3);
        BtnAddressBookDelete.Size = new System.Drawing.Size(100, 16);
        BtnAddressBookDelete.Font = FontArial8pt;
        BtnAddressBookDelete.Click += new EventHandler(this.Event_DeleteAddressBookEntry);
        BtnAddressBookDelete.Text = "Delete";
        BtnAddressBookDelete.Enabled = false;
        PanelAddressBook.Controls.Add(BtnAddressBookDelete);

        BtnAddressBookSelect = new Button();
        BtnAddressBookSelect.Location = new Point(320, 3);
        BtnAddressBookSelect.Size = new System.Drawing.Size(100, 16);
        BtnAddressBookSelect.Font = FontArial8pt;
        BtnAddressBookSelect.Click += new EventHandler(this.Event_AddressBookSelectAll);
        BtnAddressBookSelect.Text = "Select All";
        BtnAddressBookSelect.Enabled = false;
        PanelAddressBook.Controls.Add(BtnAddressBookSelect);

        // Get more address book data button
        BtnGetData = new Button();
        // Placed on PanelHVMStep2 beside the button strip, and disabled like the address buttons.
        // It is the only control here wired to Event_AddressBookGetData.
        BtnGetData.Size = new System.Drawing.Size(150, 20);
        BtnGetData.Location = new Point(458, 10);
        BtnGetData.Font = FontArial8pt;
        BtnGetData.Enabled = false;
        BtnGetData.Click += new EventHandler(Event_AddressBookGetData);
        BtnGetData.Text = "Get Data from Server";
        PanelHVMStep2.Controls.Add(BtnGetData);

        // Address Book list
        // Use this list to add recipients
        DataGridViewAddressBook.Location = new Point(5, 40);
        DataGridViewAddressBook.Size = new System.Drawing.Size(605, 300);
        DataGridViewAddressBook.Font = FontArial10pt;
        DataGridViewAddressBook.DefaultCellStyle.Font = FontArial9pt;
        // Handling DataError keeps the grid from showing its default error dialog when a cell
        // value cannot be converted or displayed, such as a non-Boolean in the Sel column.
        DataGridViewAddressBook.DataError += new DataGridViewDataErrorEventHandler(Event_DataGridDataError);
        // With AllCells, columns keep resizing to fit their content as rows arrive. The
        // AutoResizeColumns call here runs on a grid that has no columns yet.
        DataGridViewAddressBook.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
        DataGridViewAddressBook.AutoResizeColumns();
        // The grid is bound before the table has columns. The columns added below appear in the
        // grid in the order they are added.
        DataGridViewAddressBook.DataSource = DataTableAddressBook;
        // Only one row can be selected, but the editable Sel checkbox column lets several contacts
        // be marked at once.
        DataGridViewAddressBook.MultiSelect = false; // single selection
        DataGridViewAddressBook.AllowUserToAddRows = false;
        DataGridViewAddressBook.ScrollBars = ScrollBars.Both;
        // ReadOnly is false so the Sel checkboxes can be toggled. The text columns are editable in
        // the grid too.
        DataGridViewAddressBook.ReadOnly = false;
        DataGridViewAddressBook.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        DataGridViewAddressBook.Enabled = true;

        // create column DataTable
        DataTableAddressBook.Columns.Add("Sel", typeof(System.Boolean));
        DataTableAddressBook.Columns.Add("Name", typeof(System.String));
        DataTableAddressBook.Columns.Add("Address Line 1", typeof(System.String));
        DataTableAddressBook.Columns.Add("Address Line 2", typeof(System.String));
        DataTableAddressBook.Columns.Add("Town / City", typeof(System.String));
        DataTableAddressBook.Columns.Add("State", typeof(System.String));
        DataTableAddressBook.Columns.Add("Postcode", typeof(System.String));
        DataTableAddressBook.Columns.Add("Country", typeof(System.String));
        DataTableAddressBook.Columns.Add("Email", typeof(System.String));
        DataTableAddressBook.Columns.Add("Mobile No", typeof(System.String));
        // Id is stored as a string, and ADDRESS_BOOK_INDEX, which holds the selected entry id, is
        // also a string.
        DataTableAddressBook.Columns.Add("Id", typeof(System.String));
        PanelHVMStep2.Controls.Add(DataGridViewAddressBook);
        // This overrides the Enabled = true set above. The grid starts disabled, like the address
        // buttons, which also start disabled.
        DataGridViewAddressBook.Enabled = false;

        TabPageAddressBook.Controls.Add(PanelHVMStep2);



        // Address Book for Personalised HVM - contact information
        PanelAddressBookAdd = new Panel();
        // Same rectangle as PanelCampaignAdd and PanelHVMStep3, and also starts hidden. All three
        // are placed over PanelHVMStep2's area.
        PanelAddressBookAdd.Location = new Point(250, 10);
        PanelAddressBookAdd.Size = new Size(620, 330);
        PanelAddressBookAdd.BorderStyle = BorderStyle.Fixed3D;
        PanelAddressBookAdd.BackColor = ColorTranslator.FromHtml(COMPANY_DEFAULT_PANEL_BACKGROUND_COLOR);
        PanelAddressBookAdd.Visible = false;

        // Panel to use as table header
        Panel PanelAddressBookAddHD = new Panel();
        PanelAddressBookAddHD.Size = new Size(605, 24);
        PanelAddressBookAddHD.Location = new Point(5, 10);
        PanelAddressBookAddHD.BackColor = ColorTranslator.FromHtml(COMPANY_HEADING_BACKGROUND_COLOR);
        PanelAddressBookAddHD.BorderStyle = BorderStyle.None;

        Label LabelAddressBookAddHD = new Label();
        LabelAddressBookAddHD.Size = new Size(370, 25);
        LabelAddressBookAddHD.Location = new Point(5, 1);
        LabelAddressBookAddHD.ForeColor = ColorTranslator.FromHtml(COMPANY_HEADING_FONT_COLOR);
        LabelAddressBookAddHD.Font = FontArialBold12pt;
        LabelAddressBookAddHD.Text = "Add /  Edit Contact";

        PanelAddressBookAddHD.Controls.Add(LabelAddressBookAddHD);
        PanelAddressBookAdd.Controls.Add(PanelAddressBookAddHD);

        // Saving
        Button BtnAddressBookAddSave = new Button();
        BtnAddressBookAddSave.Size = new System.Drawing.Size(100, 24);
        BtnAddressBookAddSave.Location = new Point(400, 298);
        BtnAddressBookAddSave.Font = FontArialBold10pt;
        BtnAddressBookAddSave.ForeColor = Color.Black;
        BtnAddressBookAddSave.Click += new EventHandler(this.Event_AddressBookAddSave);
        BtnAddressBookAddSave.Text = "Save";
        PanelAddressBookAdd.Controls.Add(BtnAddressBookAddSave);

        // Cancel
        Button BtnAddressBookAddCancel = new Button();
        BtnAddressBookAddCancel.Size = new System.Drawing.Size(100, 24);
        BtnAddressBookAddCancel.Location = new Point(510, 298);
        BtnAddressBookAddCancel.Font = FontArialBold10pt;
        BtnAddressBookAddCancel.Click += new EventHandler(this.Event_AddressBookAddCancel);
        BtnAddressBookAddCancel.Text = "Cancel";
        PanelAddressBookAdd.Controls.Add(BtnAddressBookAddCancel);

        // Form Fields
        Label LabelAddressBookRecipientName = new Label();
        LabelAddressBookRecipientName.Location = new Point(10, 40);
        LabelAddressBookRecipientName.Size = new Size(220, 20);
        LabelAddressBookRecipientName.Font = FontArialBold10pt;
        LabelAddressBookRecipientName.Text = "Name";
        PanelAddressBookAdd.Controls.Add(LabelAddressBookRecipientName);

        // The contact form fields follow the grid's column order: name, then address lines, town,
        // state, postcode and country on the left, with mobile and email on the right.
        TxtAddressBookName = new TextBox();
        TxtAddressBookName.Location = new Point(10, 60);
        TxtAddressBookName.Size = new System.Drawing.Size(300, 20);
        TxtAddressBookName.Font = FontArial10pt;
        TxtAddressBookName.Text = "";
        PanelAddressBookAdd.Controls.Add(TxtAddressBookName);

        Label LabelAddressBookMobile = new Label();
        LabelAddressBookMobile.Location = new Point(350, 40);
        LabelAddressBookMobile.Size = new Size(220, 20);
        LabelAddressBookMobile.Font = FontArialBold10pt;
        LabelAddressBookMobile.Text = "Mobile";
        PanelAddressBookAdd.Controls.Add(LabelAddressBookMobile);

        TxtAddressBookMobile = new TextBox();
        TxtAddressBookMobile.Location = new Point(350, 60);
        TxtAddressBookMobile.Size = new System.Drawing.Size(230, 20);
        TxtAddressBookMobile.Font = FontArial10pt;
        TxtAddressBookMobile.Text = "";
        PanelAddressBookAdd.Controls.Add(TxtAddressBookMobile);

        Label LabelAddressBookEmail = new Label();
        LabelAddressBookEmail.Location = new Point(350, 90);
        LabelAddressBookEmail.Size = new Size(220, 20);
        LabelAddressBookEmail.Font = FontArialBold10pt;
        LabelAddressBookEmail.Text = "Email";
        PanelAddressBookAdd.Controls.Add(LabelAddressBookEmail);

        TxtAddressBookEmail = new TextBox();
        TxtAddressBookEmail.Location = new Point(350, 110);
        TxtAddressBookEmail.Size = new System.Drawing.Size(230, 20);
        TxtAddressBookEmail.Font = FontArial10pt;
        TxtAddressBookEmail.Text = "";
        PanelAddressBookAdd.Controls.Add(TxtAddressBookEmail);

        Label LabelAddressBookAddrLine1 = new Label();
        LabelAddressBookAddrLine1.Location = new Point(10, 90);
        LabelAddressBookAddrLine1.Size = new Size(220, 20);
        LabelAddressBookAddrLine1.Font = FontArialBold10pt;
        LabelAddressBookAddrLine1.Text = "Address Line 1";
        PanelAddressBookAdd.Controls.Add(LabelAddressBookAddrLine1);

        TxtAddressBookAddrLine1 = new TextBox();
        TxtAddressBookAddrLine1.Location = new Point(10, 110);
        TxtAddressBookAddrLine1.Size = new System.Drawing.Size(300, 20);
        TxtAddressBookAddrLine1.Font = FontArial10pt;
        TxtAddressBookAddrLine1.Text = "";
        PanelAddressBookAdd.Controls.Add(TxtAddressBookAddrLine1);

        Label LabelAddressBookAddrLine2 = new Label();
        LabelAddressBookAddrLine2.Location = new Point(10, 140);
        LabelAddressBookAddrLine2.Size = new Size(220, 20);
        LabelAddressBookAddrLine2.Font = FontArialBold10pt;
        LabelAddressBookAddrLine2.Text = "Address Line 2";
        PanelAddressBookAdd.Controls.Add(LabelAddressBookAddrLine2);

        TxtAddressBookAddrLine2 = new TextBox();
        TxtAddressBookAddrLine2.Location = new Point(10, 160);
        TxtAddressBookAddrLine2.Size = new System.Drawing.Size(300, 20);
        TxtAddressBookAddrLine2.Font = FontArial10pt;
        TxtAddressBookAddrLine2.Text = "";
        PanelAddressBookAdd.Controls.Add(TxtAddressBookAddrLine2);

        Label LabelAddressBookAddrTownCity = new Label();
        LabelAddressBookAddrTownCity.Location = new Point(10, 190);
        LabelAddressBookAddrTownCity.Size = new Size(165, 20);
        LabelAddressBookAddrTownCity.Font = FontArialBold10pt;
        LabelAddressBookAddrTownCity.Text = "Town / City";
        PanelAddressBookAdd.Controls.Add(LabelAddressBookAddrTownCity);

        Label LabelAddressBookAddrState = new Label();
        LabelAddressBookAddrState.Location = new Point(175, 190);
        LabelAddressBookAddrState.Size = new Size(50, 20);
        LabelAddressBookAddrState.Font = FontArialBold10pt;
        LabelAddressBookAddrState.Text = "State";
        PanelAddressBookAdd.Controls.Add(LabelAddressBookAddrState);

        Label LabelAddressBookAddrPostcode = new Label();
        LabelAddressBookAddrPostcode.Location = new Point(240, 190);
        LabelAddressBookAddrPostcode.Size = new Size(75, 20);
        LabelAddressBookAddrPostcode.Font = FontArialBold10pt;
        LabelAddressBookAddrPostcode.Text = "Postcode";
        PanelAddressBookAdd.Controls.Add(LabelAddressBookAddrPostcode);

        TxtAddressBookAddrTownCity = new TextBox();
        TxtAddressBookAddrTownCity.Location = new Point(10, 210);
        TxtAddressBookAddrTownCity.Size = new System.Drawing.Size(155, 20);
        TxtAddressBookAddrTownCity.Font = FontArial10pt;
        TxtAddressBookAddrTownCity.Text = "";
        PanelAddressBookAdd.Controls.Add(TxtAddressBookAddrTownCity);

        TxtAddressBookAddrState = new TextBox();
        TxtAddressBookAddrState.Location = new Point(175, 210);
        TxtAddressBookAddrState.Size = new System.Drawing.Size(60, 20);
        TxtAddressBookAddrState.Font = FontArial10pt;
        TxtAddressBookAddrState.Text = "";
        PanelAddressBookAdd.Controls.Add(TxtAddressBookAddrState);

        TxtAddressBookAddrPostcode = new TextBox();
        TxtAddressBookAddrPostcode.Location = new Point(240, 210);
        TxtAddressBookAddrPostcode.Size = new System.Drawing.Size(70, 20);
        TxtAddressBookAddrPostcode.Font = FontArial10pt;
        TxtAddressBookAddrPostcode.Text = "";
        PanelAddressBookAdd.Controls.Add(TxtAddressBookAddrPostcode);

        Label LabelAddressBookAddrCountry = new Label();
        LabelAddressBookAddrCountry.Location = new Point(10, 240);
        LabelAddressBookAddrCountry.Size = new Size(180, 20);
        LabelAddressBookAddrCountry.Font = FontArialBold10pt;
        LabelAddressBookAddrCountry.Text = "Country";
        PanelAddressBookAdd.Controls.Add(LabelAddressBookAddrCountry);

        // Country is picked from a list, not typed. Items are built from the Countries array, and
        // the first item is preselected.
        ListBoxAddressCountry = new ListBox();
        ListBoxAddressCountry.Location = new Point(10, 260);
        ListBoxAddressCountry.Size = new Size(300, 50);
        ListBoxAddressCountry.Font = FontArial8pt;
        ListBoxAddressCountry.MultiColumn = false;

        // Country list
        Countries country = new Countries();
        // Each entry is comma-separated text. The list shows field 2 followed by field 0 in
        // brackets, so an entry "x,y,z" appears as "z [x]". Entries with fewer than three fields
        // throw an IndexOutOfRangeException.
        string[] countries = country.GetCountryArray();
        // BeginUpdate and EndUpdate stop the ListBox from repainting after each Add, so the whole
        // country list is drawn once.
        ListBoxAddressCountry.BeginUpdate();
        for (int i = 0; i < countries.Length; i++)
        {
            String[] country_arr = countries[i].Split(',');
            ListBoxAddressCountry.Items.Add(country_arr[2] + " [" + country_arr[0] + "]");
        }
        ListBoxAddressCountry.EndUpdate();
        // Setting index 0 requires at least one country. An empty array makes this assignment
        // throw.
        ListBoxAddressCountry.SelectedIndex = 0;
        PanelAddressBookAdd.Controls.Add(ListBoxAddressCountry);


        TabPageAddressBook.Controls.Add(PanelAddressBookAdd);


        // Create HVM - STEP 22: DISPLAY ADDRESS TO SEND HVM
        PanelHVMStep3 = new Panel();
        // The review panel uses the same shared rectangle and starts hidden. It lists settings,
        // recipients and a message before the Preview button.
        PanelHVMStep3.Location = new Point(250, 10);
        PanelHVMStep3.Size = new Size(620, 330);
        PanelHVMStep3.BorderStyle = BorderStyle.Fixed3D;
        PanelHVMStep3.BackColor = ColorTranslator.FromHtml(COMPANY_DEFAULT_PANEL_BACKGROUND_COLOR);
        PanelHVMStep3.Visible = false;

        Panel PanelHVMStep3HD = new Panel();
        PanelHVMStep3HD.Size = new Size(605, 24);
        PanelHVMStep3HD.Location = new Point(5, 10);
        PanelHVMStep3HD.BackColor = ColorTranslator.FromHtml(COMPANY_HEADING_BACKGROUND_COLOR);
        PanelHVMStep3HD.BorderStyle = BorderStyle.None;

        Label LabelHVMStep3HD = new Label();
        LabelHVMStep3HD.Size = new Size(370, 25);
        LabelHVMStep3HD.Location = new Point(5, 1);
        LabelHVMStep3HD.ForeColor = ColorTranslator.FromHtml(COMPANY_HEADING_FONT_COLOR);
        LabelHVMStep3HD.Font = FontArialBold12pt;
        LabelHVMStep3HD.Text = "Review";

        PanelHVMStep3HD.Controls.Add(LabelHVMStep3HD);
        PanelHVMStep3.Controls.Add(PanelHVMStep3HD);

        // Mail Option
        Label LabelHVMStep3Settings = new Label();
        LabelHVMStep3Settings.Location = new Point(10, 40);
        LabelHVMStep3Settings.Size = new Size(220, 20);
        LabelHVMStep3Settings.Font = FontArialBold10pt;
        LabelHVMStep3Settings.Text = "Settings";
        PanelHVMStep3.Controls.Add(LabelHVMStep3Settings);

        // Settings list at y 60 and recipients list at y 155 are both 480 wide. They leave the
        // right 110 pixels for the Preview button near the bottom.
        ListBoxRecipientOptions = new ListBox();
        ListBoxRecipientOptions.Size = new Size(480, 70);
        ListBoxRecipientOptions.Location = new Point(10, 60);
        ListBoxRecipientOptions.Font = FontArial10pt;
        PanelHVMStep3.Controls.Add(ListBoxRecipientOptions);

        // Contacts No
        Label LabelHVMStep3Contacts = new Label();
        LabelHVMStep3Contacts.Location = new Point(10, 135);
        LabelHVMStep3Contacts.Size = new Size(220, 20);
        LabelHVMStep3Contacts.Font = FontArialBold10pt;
        LabelHVMStep3Contacts.Text = "Recipient/s";
        PanelHVMStep3.Controls.Add(LabelHVMStep3Contacts);

        ListBoxRecipientAddresses = new ListBox();
        ListBoxRecipientAddresses.Size = new Size(480, 60);
        ListBoxRecipientAddresses.Location = new Point(10, 155);
        ListBoxRecipientAddresses.Font = FontArial10pt;
        PanelHVMStep3.Controls.Add(ListBoxRecipientAddresses);

        // Message
        Label LabelHVMStep3Message = new Label();
        LabelHVMStep3Message.Location = new Point(10, 225);
        LabelHVMStep3Message.Size = new Size(180, 16);
        LabelHVMStep3Message.Font = FontArialBold10pt;
        LabelHVMStep3Message.Text = "Message";
        LabelHVMStep3Message.BackColor = Color.Transparent; //don't invert colors 
        PanelHVMStep3.Controls.Add(LabelHVMStep3Message);

        TxtAddressMessage = new TextBox();
        TxtAddressMessage.Location = new Point(10, 245);
        TxtAddressMessage.Size = new Size(483, 70);
        TxtAddressMessage.Font = FontArial10pt;
        TxtAddressMessage.Multiline = true;
        TxtAddressMessage.ScrollBars = ScrollBars.Both;
        // The review message limit is 10,240,000 characters, ten times the cover letter limit on
        // the campaign panel.
        TxtAddressMessage.MaxLength = 10240000;
        PanelHVMStep3.Controls.Add(TxtAddressMessage);

        BtnSendMail = new Button();
        BtnSendMail.Location = new Point(510, 292);
        BtnSendMail.Size = new Size(100, 24);
        BtnSendMail.ForeColor = Color.Green;
        BtnSendMail.Font = FontArialBold10pt;
        // Despite the field name, this button is labelled Preview and runs Event_PreviewMailItem.
        // It is the only button created enabled on this panel.
        BtnSendMail.Click += new EventHandler(this.Event_PreviewMailItem);
        BtnSendMail.Text = "Preview";
        BtnSendMail.Enabled = true;
        PanelHVMStep3.Controls.Add(BtnSendMail);


        TabPageAddressBook.Controls.Add(PanelHVMStep3);



        // Back / Next buttons
        BtnHVMBack = new Button();
        // Back and Next sit on the tab page itself at y 350, below the shared panel area. They
        // stay in view whichever right-hand panel is shown, and both start disabled.
        BtnHVMBack.Size = new System.Drawing.Size(100, 24);
        BtnHVMBack.Location = new Point(650, 350);
        BtnHVMBack.Font = FontArialBold9pt;
        BtnHVMBack.Click += new EventHandler(this.Event_HVMBack);
        BtnHVMBack.Enabled = false;
        BtnHVMBack.Text = "Back";
        TabPageAddressBook.Controls.Add(BtnHVMBack);

        BtnHVMNext = new Button();
        BtnHVMNext.Size = new System.Drawing.Size(100, 24);
        BtnHVMNext.Location = new Point(760, 350);
        BtnHVMNext.Font = FontArialBold9pt;
        BtnHVMNext.Click += new EventHandler(this.Event_HVMNext);
        BtnHVMNext.Enabled = false;
        BtnHVMNext.Text = "Next";
        TabPageAddressBook.Controls.Add(BtnHVMNext);




        // Message strip between the left tree and the Back button. It starts hidden with an empty
        // label and has its own 9.0f font.
        PanelHVMStep2Message = new Panel();
        PanelHVMStep2Message.Size = new Size(380, 24);
        PanelHVMStep2Message.Location = new Point(255, 350);
        PanelHVMStep2Message.BackColor = Color.White;
        PanelHVMStep2Message.BorderStyle = BorderStyle.FixedSingle;
        PanelHVMStep2Message.Visible = false;

        LabelHVMStep2Message = new Label();
        LabelHVMStep2Message.Size = new Size(370, 25);
        LabelHVMStep2Message.Location = new Point(5, 3);
        LabelHVMStep2Message.Font = new System.Drawing.Font("Arial", 9.0f);
        LabelHVMStep2Message.Text = "";

        PanelHVMStep2Message.Controls.Add(LabelHVMStep2Message);

        TabPageAddressBook.Controls.Add(PanelHVMStep2Message);


        // Create TabPageDataFiles
        TabPage TabPageDataFiles = new TabPage(FileExplorerStr);

        // Directory View
        TreeViewFiles.Location = new Point(7, 10);
        // 318 pixels tall, 42 less than the address tree, to leave room for the New Folder label,
        // box and buttons at y 333 to 349.
        TreeViewFiles.Size = new Size(240, 318);
        TreeViewFiles.Font = FontArial10pt;
        // The server root is added first at index 0, which gets the bold font. The local upload
        // node becomes index 1.
        TreeViewFiles.Nodes.Add(TreeNodeServer);
        TreeViewFiles.Nodes[0].NodeFont = FontArialBold10pt;
        TreeViewFiles.Nodes.Add(TreeNodeLocal);
        TreeViewFiles.DoubleClick += new EventHandler(this.TreeViewDoubleClick);
        TabPageDataFiles.Controls.Add(TreeViewFiles);
        // Images for nodes
        String img_data_64_F01 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAFpJREFUOE+1ktsKACAIQ+v/P9oCw8xLuCBf9Uw37ETUoJoAVM1Mm2Ve6wCy0zS2AT+t7QmzgFCbh7hlgbtvzVjTGSlL/gDBSS+msVh1giGZxoq9RuULq7GK1gDcMwUZnO/IjQAAAABJRU5ErkJggg==";
        String img_data_64_D01 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAGklEQVR42mP4//8/AyWYYdSAUQNGDRguBgAAxa39H+whbL0AAAAASUVORK5CYII=";
        String img_data_64_F02 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAMAAAAoLQ9TAAAAZlBMVEX/////zACTYABdOgD//wD/1AD/5QD/yQCVYgDsuQDAigDUoQDmswB+VAD/0gCgagDOmwD/2EX/64z/1zv/1iv/1BuYZQD/2gD/7AD/567wvQD/4IP/4HLLlwDYsDr/3l/Qqj3/4pW0EwvBAAAAbElEQVQYlY3PVw6AIBBFUcWGDbBXLPvfpLzBoIk/noQP7gAJnvcDY9x47afEN6jyHuEsjJTMOMgWlUMGFFatlNKbvY+191LKo04MQaHCqKaXbWgwo/0dWt+xoYucgYKInRGBR+EDoQxeyu9XL9lfBTz4jt0QAAAAAElFTkSuQmCC";
        String img_data_64_D03 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAABHNCSVQICAgIfAhkiAAAABl0RVh0U29mdHdhcmUAd3d3Lmlua3NjYXBlLm9yZ5vuPBoAAAGzSURBVDiNhZLNalNREMd/59zb20RIRTQ+gDWgQgVBl+pLSBIR6aLuqi9QWlfmAXyHIrEmr2BdqAu78GOpoA/g1huSc2fOuGhyE5sPB4ZzDsz85sx/xpkZAA8ftZ6p6kvA8R9L03T/1WG3A+DMjGb7wWaWrX/rvOic29g4vzzTjDz/w97+3mA4HN466va+e4Asy7pPd3crtVqNoggLfEQIQ0ajIdl6hZ2dJ9Usyw4BUoAQwu365To/f/1g0tK0qKGqiAiqSoyRSxfrLoRwpwQApElKr98nzwcr+69UKmw/3p7qMbkkSUKeD2i3mpgZIkJRFBSFIDI933/4iPd+HuDcVPzJlz9/+YpZpHG1gaogonOxJeBssohy4/q1srKIoioAxBgXA5I04U2vv1ID7/1iQIwRFaXdav6TICKEEEp/e/yOGG0x4Kx9OjlBNZatFMWKFmapk6CbW1vjysV4IgUAZgsAZpFqtUr39dFKDdayteUa3L93dzyFU8VVdeY9cVkO2LzSwCwSo5VrO+uqkRh1HuC9/33w/ODC6YKYOefx3htgzjmcc5iZOefw3ptz4JwLAH8BVC47/pLd6agAAAAASUVORK5CYII=";
        String img_data_64_F03 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAACXBIWXMAAAsSAAALEgHS3X78AAABrElEQVQ4jZWSsWoUURSGv3t3JgmKqFHCpFhBRMTCsJjGZsHFYkG08AV8AjvBhxB8Bo192MCAsI3NNjaSZRFSBAudIhmJ4oBmN07mHIvZuTM7Tgp/uAzn3PN//PcwRlUBMMZQVxAaBTh8rP9cFj5UtSxq5kGCDhK0ANUBqoppShCERl91leRPXl9cgucjs5DE+eqAIDT64l7e+3mSD19azr8vP5SQRkAQGn26WaZNjucJzpXR337MIYXPA9jaerMbhKbT31DitBz+NX/CzC97/Q1lGBo1xrRUVTyAdrvdeXD+IcPJOzfYua3MZvmzfi8p471yR7fMnR+fjt4/Aba9ovn67sANXBsu8y0Fme/AzlMdPBIARqPR6mQyedbr9bYtZyhOIZnlp/osgG63y3R6fN/toEnZF8PULSOPH8cxIoLnebRaLc4EfO2fLNSqioiQZRkigrW2GfD98HPFVaNWfuYrwQ2stSUgiiJEhMtr1wEQEURkwW+tdSYRIYqixQRZlnF0sM9peurqqlxk3+Pq+k3Xd4A0TVm5sE61rsr3/ca7AjDe2Rl0+D+NAf4C1kLOeAwc+ucAAAAASUVORK5CYII=";

        // back up dir
        ImageListTreeView = new ImageList();
        // Five images are added in order, giving indexes 0 to 4. The server root uses 3, the local
        // node uses 4, and nodes given no index show image 0. img_data_64_F01 is the same literal
        // as the address tree's image 0.
        ImageListTreeView.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_64_F01))));
        ImageListTreeView.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_64_D01))));
        ImageListTreeView.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_64_F02))));
        ImageListTreeView.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_64_D03))));
        ImageListTreeView.Images.Add(System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(img_data_64_F03))));

        // set image lists
        TreeViewFiles.ImageList = ImageListTreeView;

        // Root images are set after the list is attached. Child folder nodes added later show
        // image 0 unless they are given their own index.
        TreeNodeServer.ImageIndex = 3;
        TreeNodeLocal.ImageIndex = 4;

        // New Folder label
        Label LabelNewFolder = new Label();
        LabelNewFolder.Location = new Point(7, 333);
        LabelNewFolder.Size = new System.Drawing.Size(240, 12);
        LabelNewFolder.Font = FontArial8pt;
        LabelNewFolder.Text = "New Folder";
        TabPageDataFiles.Controls.Add(LabelNewFolder);

        // New Folder
        TextBoxFolderName = new TextBox();
        // The folder name box is 110 wide, so it fits between the tree's left edge and the Create
        // button at x 122. Delete sits at x 186.
        TextBoxFolderName.Location = new Point(7, 348);
        TextBoxFolderName.Size = new System.Drawing.Size(110, 18);
        TextBoxFolderName.Font = FontArial10pt;
        TabPageDataFiles.Controls.Add(TextBoxFolderName);

        BtnFolderNew = new Button();
        BtnFolderNew.Location = new Point(122, 349);
        BtnFolderNew.Size = new System.Drawing.Size(60, 20);
        BtnFolderNew.Font = FontArial8pt;
        BtnFolderNew.Click += new EventHandler(this.Event_FolderCreate);
        BtnFolderNew.Text = "Create";
        TabPageDataFiles.Controls.Add(BtnFolderNew);

        BtnFolderDelete = new Button();
        BtnFolderDelete.Location = new Point(186, 349);
        BtnFolderDelete.Size = new System.Drawing.Size(60, 20);
        BtnFolderDelete.Font = FontArial8pt;
        BtnFolderDelete.Click += new EventHandler(this.Event_FolderDelete);
        BtnFolderDelete.Text = "Delete";
        TabPageDataFiles.Controls.Add(BtnFolderDelete);

        // Panel for file buttons & file/folders info
        PanelFileStatus = new Panel();
        // A button strip above the file grid at (255,5). Upload, Edit, Delete and More files all
        // start disabled at 100x16. Open File sits on the right at x 453.
        PanelFileStatus.Location = new Point(255, 5);
        PanelFileStatus.Size = new System.Drawing.Size(605, 26);
        PanelFileStatus.BorderStyle = BorderStyle.None;

        // The label starts empty at x 325 in the strip, overlapping the More files button at x
        // 320.
        LblFolderFileInfo = new Label();
        LblFolderFileInfo.Location = new Point(325, 4);
        LblFolderFileInfo.Size = new Size(320, 18);
        LblFolderFileInfo.Font = FontArial9pt;
        LblFolderFileInfo.Text = "";

        //file buttons
        BtnFileUpload = new Button();
        BtnFileUpload.Location = new Point(5, 8);
        BtnFileUpload.Size = new System.Drawing.Size(100, 16);
        BtnFileUpload.Font = FontArial8pt;
        BtnFileUpload.Click += new EventHandler(this.Event_FileUpload);
        BtnFileUpload.Text = "Add File";
        BtnFileUpload.Enabled = false;
        PanelFileStatus.Controls.Add(BtnFileUpload);

        BtnEditFile = new Button();
        BtnEditFile.Location = new Point(110, 8);
        BtnEditFile.Size = new System.Drawing.Size(100, 16);
        BtnEditFile.Font = FontArial8pt;
        BtnEditFile.Click += new EventHandler(this.Event_EditFile);
        BtnEditFile.Text = "Edit File";
        BtnEditFile.Enabled = false;
        PanelFileStatus.Controls.Add(BtnEditFile);

        BtnDeleteFile = new Button();
        BtnDeleteFile.Location = new Point(215, 8);
        BtnDeleteFile.Size = new System.Drawing.Size(100, 16);
        BtnDeleteFile.Font = FontArial8pt;
        BtnDeleteFile.Click += new EventHandler(this.Event_DeleteFileOnServer);
        BtnDeleteFile.Text = "Delete File";
        BtnDeleteFile.Enabled = false;
        PanelFileStatus.Controls.Add(BtnDeleteFile);

        // Disabled at start. Its click runs Event_CheckForMoreRecsCommand, tied to the RANGE_START
        // and RANGE_END window fields.
        BtnCheckForMoreRecs = new Button();
        BtnCheckForMoreRecs.Location = new Point(320, 8);
        BtnCheckForMoreRecs.Size = new System.Drawing.Size(100, 16);
        BtnCheckForMoreRecs.Font = FontArial8pt;
        BtnCheckForMoreRecs.Click += new EventHandler(this.Event_CheckForMoreRecsCommand);
        BtnCheckForMoreRecs.Text = "More files...";
        BtnCheckForMoreRecs.Enabled = false;
        PanelFileStatus.Controls.Add(BtnCheckForMoreRecs);

        // Runs Event_OpenLatestDownLoadFile. It is wider than the other strip buttons and disabled
        // until there is a downloaded file to open.
        BtnOpenFile = new Button();
        BtnOpenFile.Location = new Point(453, 5);
        BtnOpenFile.Size = new System.Drawing.Size(150, 20);
        BtnOpenFile.Font = FontArial8pt;
        BtnOpenFile.Click += new EventHandler(this.Event_OpenLatestDownLoadFile);
        BtnOpenFile.Text = "Open File";
        BtnOpenFile.Enabled = false;
        PanelFileStatus.Controls.Add(BtnOpenFile);
        TabPageDataFiles.Controls.Add(PanelFileStatus);

        // file/folder listing
        DataGridFiles.Location = new Point(255, 40);
        // The grid fills the right side of the files tab below the button strip. PanelUploadFile
        // covers almost the same area when shown.
        DataGridFiles.Size = new System.Drawing.Size(605, 330);
        DataGridFiles.Font = FontArial10pt;
        DataGridFiles.AutoResizeColumns();
        DataGridFiles.DataSource = DataTableFiles;
        DataGridFiles.MultiSelect = false; // single selection
        DataGridFiles.AllowUserToAddRows = false;
        DataGridFiles.ReadOnly = true;
        DataGridFiles.ScrollBars = ScrollBars.Both;
        DataGridFiles.DefaultCellStyle.Font = FontArial9pt;
        DataGridFiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        DataGridFiles.Enabled = true;
        DataGridFiles.DoubleClick += new EventHandler(this.Event_GetFileFromServer);
        DataGridFiles.DataError += new DataGridViewDataErrorEventHandler(Event_DataGridDataError);
        // create column DataTable
        DataTableFiles.Columns.Add("Upload Date");
        // Columns are addressed by these header names. Renaming one changes the key any code uses
        // to read that cell.
        DataTableFiles.Columns.Add("File Name");
        DataTableFiles.Columns.Add("Size (bytes)");
        DataTableFiles.Columns.Add("Type");
        DataTableFiles.Columns.Add("Time");
        DataTableFiles.Columns.Add("File Id");

        TabPageDataFiles.Controls.Add(DataGridFiles);

        // Upload File
        PanelUploadFile = new Panel();
        // The upload panel at (255,10), 605x359, overlaps both the button strip and the file grid,
        // and starts hidden.
        PanelUploadFile.Location = new Point(255, 10);
        PanelUploadFile.Size = new Size(605, 359);
        PanelUploadFile.BorderStyle = BorderStyle.Fixed3D;
        PanelUploadFile.Visible = false;

        Label LabelFileName = new Label();
        LabelFileName.Location = new Point(10, 10);
        LabelFileName.Size = new Size(245, 18);
        LabelFileName.Font = FontArialBold10pt;
        LabelFileName.Text = "Filename";

        LblUploadFile = new Label();
        LblUploadFile.Location = new Point(10, 26);
        LblUploadFile.Size = new Size(585, 18);
        LblUploadFile.Font = FontArial10pt;
        LblUploadFile.Text = "No file selected. Click on \"Select  local file...\"";

        Label LabelFileType = new Label();
        LabelFileType.Location = new Point(10, 56);
        LabelFileType.Size = new Size(245, 18);
        LabelFileType.Font = FontArialBold10pt;
        LabelFileType.Text = "File Type (Mime Type)";

        LblMimeType = new Label();
        LblMimeType.Location = new Point(10, 76);
        LblMimeType.Size = new Size(585, 18);
        LblMimeType.Font = FontArial10pt;
        LblMimeType.Text = "unknown.";

        Label LabelFolder = new Label();
        LabelFolder.Location = new Point(10, 106);
        LabelFolder.Size = new Size(245, 18);
        LabelFolder.Font = FontArialBold10pt;
        LabelFolder.Text = "Upload to Folder";

        // List box to select upload folder
        ListBoxFolder = new ListBox();
        // The folder list takes 180 pixels normally. The admin branch below shrinks it to 80
        // pixels to fit the publish fields under it.
        ListBoxFolder.Location = new Point(10, 126);
        ListBoxFolder.Size = new Size(585, 180);
        ListBoxFolder.MultiColumn = false;

        // The large Upload button at the panel's lower right runs Event_UploadFile. The file name
        // and mime labels above it start with placeholder text.
        BtnUploadFile = new Button();
        BtnUploadFile.Location = new System.Drawing.Point(395, 310);
        BtnUploadFile.Size = new System.Drawing.Size(200, 40);
        BtnUploadFile.Font = FontArialBold10pt;
        BtnUploadFile.ForeColor = System.Drawing.Color.Blue;
        BtnUploadFile.Click += new EventHandler(this.Event_UploadFile);
        BtnUploadFile.Text = "Upload";
        PanelUploadFile.Controls.Add(LabelFileName);
        PanelUploadFile.Controls.Add(LblUploadFile);
        PanelUploadFile.Controls.Add(LabelFileType);
        PanelUploadFile.Controls.Add(LblMimeType);
        PanelUploadFile.Controls.Add(LabelFolder);
        PanelUploadFile.Controls.Add(ListBoxFolder);
        PanelUploadFile.Controls.Add(BtnUploadFile);
        TabPageDataFiles.Controls.Add(PanelUploadFile);

        // Attach tabs to tabcontrol
        MainTabControl.Controls.Add(TabPageSettings);
        // Tab order is Connect, then the address-book tab if enabled, then files. The files tab is
        // therefore index 2 with the address tab and index 1 without it.
        if (COMPANY_BUSINESSTOOLS_ENABLED.Equals("true"))
        {
            MainTabControl.Controls.Add(TabPageAddressBook);
        }
        else
        {
            // When the business tools are off, the files tab is relabelled "File Backup Service"
            // instead of using FileExplorerStr.
            TabPageDataFiles.Text = "File Backup Service";
        }
        MainTabControl.Controls.Add(TabPageDataFiles);
        this.Controls.Add(MainTabControl);

        // Statuss bar
        PanelStatus = new Panel();
        // The status panel sits below the local file panel at y 485 and uses the narrow Small size
        // at start.
        PanelStatus.Location = new Point(10, 485);
        PanelStatus.Size = SizeStatusPanelSmall;
        PanelStatus.BorderStyle = BorderStyle.Fixed3D;

        Label LabelStatus = new Label();
        LabelStatus.Location = new Point(7, 2);
        LabelStatus.Size = new Size(220, 17);
        LabelStatus.Font = FontArialBold9pt;
        LabelStatus.ForeColor = Color.Gray;
        LabelStatus.Text = "Status:";
        PanelStatus.Controls.Add(LabelStatus);

        // Labelled "Try Again" and disabled at start. It and the Cancel button under it are the
        // only command controls on the status panel.
        BtnExecute = new Button();
        BtnExecute.Location = new Point(5, 20);
        BtnExecute.Size = new System.Drawing.Size(90, 20);
        BtnExecute.Font = FontArialBold9pt;
        BtnExecute.ForeColor = Color.Green;
        BtnExecute.Click += new EventHandler(this.Event_ExecuteCommand);
        BtnExecute.Text = "Try Again";
        // Disabled on start up
        BtnExecute.Enabled = false;
        PanelStatus.Controls.Add(BtnExecute);

        BtnCancel = new Button();
        BtnCancel.Location = new Point(5, 45);
        BtnCancel.Size = new System.Drawing.Size(90, 20);
        BtnCancel.Font = FontArialBold9pt;
        BtnCancel.ForeColor = Color.Red;
        BtnCancel.Click += new EventHandler(this.Event_CancelCommand);
        BtnCancel.Text = "Cancel";
        BtnCancel.Enabled = false;
        PanelStatus.Controls.Add(BtnCancel);

        // Three status lines are stacked 16 pixels apart: green, red, then a smaller black line.
        LblStatusLine1 = new Label();
        LblStatusLine1.Location = new Point(100, 22);
        LblStatusLine1.Size = SizeStatusLineSmall;
        LblStatusLine1.Font = FontArial9pt;
        LblStatusLine1.ForeColor = Color.Green;
        LblStatusLine1.Text = "";
        PanelStatus.Controls.Add(LblStatusLine1);

        LblStatusLine2 = new Label();
        LblStatusLine2.Location = new Point(100, 38);
        LblStatusLine2.Size = SizeStatusLineSmall;
        LblStatusLine2.Font = FontArial9pt;
        LblStatusLine2.ForeColor = Color.Red;
        LblStatusLine2.Text = "";
        PanelStatus.Controls.Add(LblStatusLine2);

        LblStatusLine3 = new Label();
        LblStatusLine3.Location = new Point(100, 54);
        LblStatusLine3.Size = SizeStatusLineSmall;
        LblStatusLine3.Font = FontArial8pt;
        LblStatusLine3.ForeColor = Color.Black;
        LblStatusLine3.Text = "";
        PanelStatus.Controls.Add(LblStatusLine3);
        this.Controls.Add(PanelStatus);

        // Set open file dialog same with save file dailog
        ObjOpenFileDialog.InitialDirectory = "c:\\";
        // Only one filter pair is defined, "All files".
        ObjOpenFileDialog.Filter = "All files (*.*)|*.*";
        ObjOpenFileDialog.FilterIndex = 2;
        // RestoreDirectory puts the working directory back after the dialog closes. Relative paths
        // such as the output folder and the logo path therefore keep resolving against the startup
        // directory.
        ObjOpenFileDialog.RestoreDirectory = true;


        // Set user settings
        USER_ID = TxtUserId.Text;
        // Copied here because the text boxes now hold the saved logon values. These copies, not
        // the boxes, are what the checks below use.
        EMAIL = TxtUserEmail.Text;
        KEY = TxtUserKey.Text;
        PASSWORD = TxtUserPassword.Text;

        // For the two listed sign-in emails only, publish-to and description fields are added to
        // the upload panel at y 216 to 236. The folder list is shortened from 180 to 80 pixels so
        // it ends above them.
        if ((EMAIL.Equals("admin1@mail.example"))
            || (EMAIL.Equals("admin2@mail.example"))
            )
        {

            Label LabelUploadFileHD02 = new Label();
            LabelUploadFileHD02.Location = new Point(10, 216);
            LabelUploadFileHD02.Size = new Size(220, 20);
            LabelUploadFileHD02.Font = FontArialBold10pt;
            LabelUploadFileHD02.Text = "Publish to website";
            PanelUploadFile.Controls.Add(LabelUploadFileHD02);

            TxtAdminPublishTo = new TextBox();
            TxtAdminPublishTo.Location = new Point(10, 236);
            TxtAdminPublishTo.Size = new System.Drawing.Size(220, 20);
            TxtAdminPublishTo.Font = FontArial10pt;
            TxtAdminPublishTo.Text = "";
            PanelUploadFile.Controls.Add(TxtAdminPublishTo);

            Label LabelUploadFileHD03 = new Label();
            LabelUploadFileHD03.Location = new Point(240, 216);
            LabelUploadFileHD03.Size = new Size(355, 20);
            LabelUploadFileHD03.Font = FontArialBold10pt;
            LabelUploadFileHD03.Text = "Description";
            PanelUploadFile.Controls.Add(LabelUploadFileHD03);

            TxtAdminPublishToDesc = new TextBox();
            TxtAdminPublishToDesc.Location = new Point(240, 236);
            TxtAdminPublishToDesc.Size = new System.Drawing.Size(355, 20);
            TxtAdminPublishToDesc.Font = FontArial10pt;
            TxtAdminPublishToDesc.Text = "";
            PanelUploadFile.Controls.Add(TxtAdminPublishToDesc);

            // The location is set to the same value as before. Only the height changes, from 180
            // to 80.
            ListBoxFolder.Location = new Point(10, 126);
            ListBoxFolder.Size = new Size(585, 80);
        }

        // check if output folder exists
        if (Directory.Exists(LOCAL_OUTPUT_FOLDER))
        {
            //Delete temp folders

            DirectoryInfo ObjDirInfo2 = new DirectoryInfo(LOCAL_OUTPUT_FOLDER);
            // The search is non-recursive and matches only *.pdf in the output folder itself.
            ObjDirInfo2.Refresh();
            FileInfo[] ListFileInOutputFolder = ObjDirInfo2.GetFiles("*.pdf");

            for (int i = 0; i < ListFileInOutputFolder.Length; i++)
            {
                // IndexOf(...) == 0 means the name starts with "mailItem.". For example,
                // "mailItem.12.pdf" is deleted while "report.pdf" and "old_mailItem.pdf" are kept.
                if (ListFileInOutputFolder[i].Name.ToString().IndexOf("mailItem.") == 0)
                {
                    try
                    {

                        // Each deletion has its own try, so a locked or read-only file is logged
                        // to the console and the loop moves on to the rest.
                        File.Delete(LOCAL_OUTPUT_FOLDER + "/" + ListFileInOutputFolder[i].Name.ToString());
                    }

                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }
            }
        }

        // sign in upon start up, email warning


        if (EMAIL.Equals("not_set"))
        {
            // Shown when the saved email is still the placeholder "not_set". It only informs the
            // user; construction continues.
            MessageBox.Show("INFORMATION:\n\nIf you have not yet registered. Please visit http://www.thetelnevo.com to Register.\n\nClick on Help for more information.", "Information");
        }


        // The user id box holds the saved logon/userId value. The special value
        // "user_id_not_required" triggers sign-in right away.
        if (TxtUserId.Text.Equals("user_id_not_required"))
        {
            // This runs inside the constructor, before the form is shown and before the Load
            // event. Whatever SignInUsingPwd does happens before the window first appears.
            SignInUsingPwd();
        }


    }
}
