  /*
   * Handles the form's events and the service calls for a Windows Forms campaign manager that
   * uploads and downloads files, keeps an address book, saves campaign profiles and sends letters,
   * emails and SMS messages. Most handlers check their input, then set shared fields such as
   * CURRENT_COMMAND, FOLDER_NAME, FILE_INDEX or ADDRESS_BOOK_INDEX before calling
   * Thread_ProcessCommand, so those fields must be set before that call. WS_SendMailItem reads an
   * XML mail-item record, logs the items that were not sent, and sends the first item that is
   * ready through a newly connected client. It leaves the outcome in XML_RESULT_ERROR and
   * XML_RESULT, and WS_GetCredits does the same for a credit query. Campaign profiles live in
   * ObjXmlDocSettings and are written to SETTINGS_FILENAME after each change.
   */
  using System;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;
  using System.IO;
  using System.Data;
  using System.Diagnostics;
  using System.Xml;
  using System.Text.RegularExpressions;
 
  using TalroNor;
  using Extras;

//*****************************************************************************//

public partial class CampaignFileManager:Form 
	{

//*****************************************************************************//


	void WS_SendMailItem()
		{
			 // Set to true only when an item marked READY_FOR_SENDING is found. It decides whether
			 // this call sends something or reports that nothing was ready.
			 bool continueSend = false;

			 XmlDocument xml = new XmlDocument();
			 // The record is loaded from disk on every call, so each call scans all items from the
			 // top, and the first ready item it meets is the one sent.
			 xml.Load(PDF_MAIL_ITEM_RECORD);

			 XmlNodeList nodes = xml.SelectNodes("//document/mailItem");
			 
	 		 string status = "";
	 		 // The one shared document text becomes the body of every email or SMS. If the text
	 		 // element is missing, SelectSingleNode returns null and reading InnerText throws.
	 		 string campaignText = xml.SelectSingleNode("//document/text").InnerText.Trim();
	 		 string campaignMailItemId = "";
	 		 string campaignSubject = "";
	 		 string InfoLoggedText1 = "";
	 		 string InfoLoggedText2 = "";

			 foreach( XmlNode node in nodes )
					{
					 // The element indexer returns null for a missing child, so every mailItem
					 // needs status, id, name and type elements, or this loop throws.
					 status = node["status"].InnerText.Trim();

					 campaignMailItemId = node["id"].InnerText.Trim();
			 	 PDF_ADDRESS_NAME = node["name"].InnerText.Trim();
			 		 CAMPAIGN_TYPE = node["type"].InnerText.Trim();

			 		 // Both log texts are built before the status is checked. Each one opens a
			 		 // quote before the name, and that quote is closed when the entry is added to
			 		 // the list box.
			 		 InfoLoggedText1 = "Sending " + CAMPAIGN_TYPE.ToLower() + " to \""+PDF_ADDRESS_NAME; 
			 		 InfoLoggedText2 = "Could not send " + CAMPAIGN_TYPE.ToLower() + " to \""+PDF_ADDRESS_NAME; 

					 // Only one item is sent per call, because the loop breaks right after the
					 // first ready item. Items before it that are neither ready nor sent are
					 // logged as failures on the way.
					 if (status.Equals("READY_FOR_SENDING")) 
						 {
						  // The index is a field and is not reset here, so it counts log lines
						  // across calls. For statuses MAIL_ITEM_SENT, then a failure, then
						  // READY_FOR_SENDING, the first adds nothing, the failure raises the
						  // index to 1 and the ready item raises it to 2.
						  PDF_MAIL_ITEM_CURRENT_INDEX++;

							// Holds the same value as campaignMailItemId, kept in a field for use
							// outside this method.
							PDF_CURRENT_MAIL_ITEM_ID = node["id"].InnerText.Trim();
							 
						  // A type other than LETTER, EMAIL or SMS reads no extra fields, and the
						  // send step below then makes no send call.
						  if (CAMPAIGN_TYPE.Equals("LETTER")) 
							  {
								 PDF_ADDRESS_LINE1 = node["addressLine1"].InnerText.Trim();
								 PDF_ADDRESS_LINE2 = node["addressLine2"].InnerText.Trim();
			        	 PDF_ADDRESS_TOWNCITY = node["townCity"].InnerText.Trim();
			        	 PDF_ADDRESS_STATE = node["state"].InnerText.Trim();
			        	 PDF_ADDRESS_POSTCODE  = node["postcode"].InnerText.Trim();
			        	 PDF_ADDRESS_COUNTRY = node["country"].InnerText.Trim();
						  	 PDF_LOCAL_FILENAME = node["filename"].InnerText.Trim();
							   // Both flags are later compared with the exact text "True", which
							   // is what bool.ToString writes. Any other spelling counts as false.
							   PDF_TESTING_MODE = node["testingMode"].InnerText.Trim();
						     PDF_FULL_COLOR_PRINT = node["fullColor"].InnerText.Trim();
							  }
							 else if (CAMPAIGN_TYPE.Equals("EMAIL")) 
							  {
								 PDF_EMAIL_ADDRESS = node["email"].InnerText.Trim();
								 campaignSubject = node["subject"].InnerText.Trim();
							  }
							 else if (CAMPAIGN_TYPE.Equals("SMS")) 
							  {
							   PDF_MOBILE_NO = node["mobile"].InnerText.Trim();
							  }

							 //Log Activity
							 if (SbLog.ToString().IndexOf(campaignMailItemId + InfoLoggedText1) == -1)
								 {
								  // The key joins the item id and the message, so a rescan on a
								  // later call does not add the same line twice. The check is a
								  // substring search over all text logged so far.
								  SbLog.Append(campaignMailItemId + InfoLoggedText1);
									// Produces a line like Sending letter to "NAME" [ 2 of 10 ],
									// where the total comes from PDF_ADDRESS_COUNT.
									ListBoxMailItemLog.Items.Add( InfoLoggedText1 + "\" [ " + PDF_MAIL_ITEM_CURRENT_INDEX + " of " + PDF_ADDRESS_COUNT + " ]" );
								 }
								else
								 {
								 	// Undoes the increment above, so rescanning items that are
								 	// already logged does not push the counter past the real
								 	// number of logged items.
								 	PDF_MAIL_ITEM_CURRENT_INDEX--; //Already Recorded
								 }

							 // Leaving the loop here keeps CAMPAIGN_TYPE and the PDF_ fields
							 // holding the ready item's values, not those of a later item.
							 continueSend = true;
							 break;
							}

							 // Reached only for items that are not ready. Any status other than
							 // MAIL_ITEM_SENT is reported as a failure.
							 if (!status.Equals("MAIL_ITEM_SENT")) 
							 	{
							 	 PDF_MAIL_ITEM_CURRENT_INDEX++;

							 	 // Turns the status code into readable text, for example
							 	 // ADDRESS_INVALID becomes "address invalid".
							 	 status = status.Replace("_"," ");
							 	 status = status.ToLower();

							 	 //Log Activity
								 if (SbLog.ToString().IndexOf(campaignMailItemId + InfoLoggedText2 + "\" - \"" + status) == -1)
									 {
									  // The key includes the status, so the same item is logged
									  // again if its failure status changes between calls.
									  SbLog.Append(campaignMailItemId + InfoLoggedText2 + "\" - \"" + status);
									  ListBoxMailItemLog.Items.Add( InfoLoggedText2 + "\" - \"" + status + "\" [ " + PDF_MAIL_ITEM_CURRENT_INDEX + " of " + PDF_ADDRESS_COUNT + " ]"  );
									 }
									else
									 {
									 	PDF_MAIL_ITEM_CURRENT_INDEX--; //Already Recorded
									 }
							 	}
					}

				if (continueSend)
					{
					 // A new client is created and connected for each send, using the sign-in mode
					 // chosen by the key and password handlers below.
					 ObjObvibexMailItem = new ObvibexMailItem();
					 if (SIGN_IN_USING_KEY) {
						  ObjObvibexMailItem.SecureConnect( USER_ID, EMAIL, KEY );
						 }
						else {
						  ObjObvibexMailItem.SecureConnectWithPassword( EMAIL, PASSWORD );
						 }

				   if (CAMPAIGN_TYPE.Equals("LETTER")) 
					  	{

				 			ObjObvibexMailItem.SetName(PDF_ADDRESS_NAME);
							ObjObvibexMailItem.SetAddressLine1(PDF_ADDRESS_LINE1);
							ObjObvibexMailItem.SetAddressLine2(PDF_ADDRESS_LINE2);
							ObjObvibexMailItem.SetTownCity(PDF_ADDRESS_TOWNCITY);
							ObjObvibexMailItem.SetState(PDF_ADDRESS_STATE);
							ObjObvibexMailItem.SetZipPostcode(PDF_ADDRESS_POSTCODE);
							ObjObvibexMailItem.SetCountry(PDF_ADDRESS_COUNTRY);

							// Testing mode is switched on before the PDF and print colour are set
							// and before Send runs.
							if (PDF_TESTING_MODE.Equals("True"))
							 {
							  ObjObvibexMailItem.Testing();
							 }

						  // The whole local PDF is read into memory. It is kept in BINARY_DATA as
						  // well as passed to the client.
						  BINARY_DATA = ObjObvibexMailItem.FileToByteArray(PDF_LOCAL_FILENAME);
						  ObjObvibexMailItem.SetPDFData(BINARY_DATA);

							if (PDF_FULL_COLOR_PRINT.Equals("True"))
							 {
							  ObjObvibexMailItem.SetPrintColor("COLOR");
							 }
							else
							 {
							  ObjObvibexMailItem.SetPrintColor("BW");
							 }
						  // Send comes last, after the address, test mode, PDF data and colour are
						  // all set on the client.
						  ObjObvibexMailItem.Send();
					   }
					 else if (CAMPAIGN_TYPE.Equals("EMAIL")) 
					  	{
					  	 // The subject is prefixed with the sender's address. The body is the
					  	 // campaign text, then three line breaks, then a footer asking replies to
					  	 // go to that address.
					  	 ObjObvibexMailItem.SendEmail(PDF_EMAIL_ADDRESS,"[ From: "+EMAIL+" ] " + campaignSubject,campaignText+System.Environment.NewLine+System.Environment.NewLine+System.Environment.NewLine+"[ Sent via mellaZa.com Campaign Manager - Reply to " +EMAIL+" ]");
						  }
					 else if (CAMPAIGN_TYPE.Equals("SMS")) 
					  	{
						  // SMS text is cut to 160 characters. A 200-character text keeps its
						  // first 160, and with the "SMSAPI" prefix added afterwards the string
						  // sent is 166 characters long. Only the local copy is shortened.
						  if (campaignText.Length > 160)
						  	{
						  	 campaignText = campaignText.Substring(0,160);
						  	}
					  	 ObjObvibexMailItem.SendSms(PDF_MOBILE_NO,"SMSAPI"+campaignText);
						  }

				   //Result
				   XML_RESULT_ERROR = ObjObvibexMailItem.HasError();
				   // The error flag and the XML result are read whatever the type, so callers
				   // check XML_RESULT_ERROR before using XML_RESULT.
				   XML_RESULT = ObjObvibexMailItem.GetXmlResult();
			 }
			 else
			 {
			 // Reached when no item is ready, including when every item is already sent or the
			 // record has no mailItem elements. RequestSuccess ends the request, and no client
			 // result is read.
			 STATUS_WRITE("No mail items were found.","The address details maybe missing for this recipient.");
			 RequestSuccess();
			  }
		}
	  
//*****************************************************************************//

	void WS_GetCredits()
		{
		 // Connects the same way as the mail send, asks for the credit balance, and leaves the
		 // outcome in the same two shared result fields.
		 ObjObvibexFileAPI = new ObvibexFileAPI();
		 if (SIGN_IN_USING_KEY) {
		   ObjObvibexFileAPI.SecureConnect( USER_ID, EMAIL, KEY );
		  }
		 else {
		   ObjObvibexFileAPI.SecureConnectWithPassword( EMAIL, PASSWORD );
		  }
		 ObjObvibexFileAPI.GetCredits();

		 XML_RESULT_ERROR = ObjObvibexFileAPI.HasError();
		 XML_RESULT = ObjObvibexFileAPI.GetXmlResult();
		}
	  
//*****************************************************************************//

	private void Event_FolderCreate(object source, EventArgs e)
		{
		// All folder actions are ignored until a server connection has succeeded.
		if ( (CONNECT_TO_SERVER_OK) ) 
			{
				try 
					{
					FOLDER_NAME = TextBoxFolderName.Text;
					// A name made only of spaces is rejected, but the name passed on in
					// FOLDER_NAME is not trimmed.
					if ( (FOLDER_NAME.Trim().Length > 0) ) 
						{
							DialogResult result = MessageBox.Show( "Are you sure you want to Create Folder: "+FOLDER_NAME+"?", "Create Folder Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							if ( result == DialogResult.Yes ) 
								{
								 STATUS_WRITE("","");
								 // The text box can be cleared safely here, because FOLDER_NAME
								 // already holds the name that the command will use.
								 TextBoxFolderName .Text = "";
								 CURRENT_COMMAND = "FOLDER_CREATE";
								 // CURRENT_COMMAND must be set before this call, because the same
								 // processing routine serves every command.
								 Thread_ProcessCommand();
								}
						}
					else 
						{
						 STATUS_WRITE("","Enter a Folder Name.");
						}
					}
				catch(Exception eX) 
						{
						 STATUS_WRITE("","ERROR: " + eX.Message.ToString());
						}

			}
		}
	  
//*****************************************************************************//

	private void Event_FolderDelete(object source, EventArgs e)
		{
		if ( (CONNECT_TO_SERVER_OK) ) 
			{

			 string testNodePath = "";
			 TreeNode selectedNode = TreeViewFiles .SelectedNode;

					try 
						{
						// Parent is null when a root node is selected, and selectedNode is null
						// when nothing is selected. Either case throws, and the catch below
						// reports it as an invalid folder selection.
						testNodePath = selectedNode.Parent.ToString();
						// TreeNode.ToString includes the node's text, so this checks that the
						// selection sits directly under the node whose text contains
						// TreeViewFilesHeading.
						if ( (testNodePath.IndexOf(TreeViewFilesHeading) > -1) ) 
							{
							 FOLDER_NAME = selectedNode.Text;
							 // The four built-in folders can never be deleted. The comparison is
							 // case-sensitive, so a folder named "Home" is not protected by it.
							 if ( (!(FOLDER_NAME.Equals("home")) && !(FOLDER_NAME.Equals("images")) && !(FOLDER_NAME.Equals("pdfs")) && !(FOLDER_NAME.Equals("sms"))) ) 
								{
								 DialogResult result = MessageBox.Show( "Are you sure you want to Delete Folder: "+FOLDER_NAME+"?", "Delete Folder Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								 if ( result == DialogResult.Yes ) 
										{
										 STATUS_WRITE("","");
										 TextBoxFolderName .Text = "";
										 CURRENT_COMMAND = "FOLDER_DELETE";
										 Thread_ProcessCommand();
										}
								}
							  else 
							  	{
							  	 STATUS_WRITE("","Cannot delete this folder. [ "+FOLDER_NAME+" ]");
							  	}
							 }
						else
						 {
						  STATUS_WRITE("", "Select a folder to delete");
						 }

						}
					catch(Exception eX) 
							{
							 STATUS_WRITE("","ERROR: Invalid Folder Selection [ "+eX.Message.ToString()+" ]");
							}
			}
		}
	  
//*****************************************************************************//

	private void Event_AddressBookShowAdd(object source, EventArgs e)
		{
		// Add mode starts with ADDRESS_BOOK_INDEX empty, while edit mode fills it with the row's
		// Id. The save handler does not change it, so the update command starts with whatever
		// value is left here.
		STATUS_WRITE("","");
		LblStatusLine3.Text ="";
		ADDRESS_BOOK_INDEX = "";
		TxtAddressBookName.Text = "";
		TxtAddressBookAddrLine1.Text = "";
		TxtAddressBookAddrLine2.Text = "";
		TxtAddressBookAddrTownCity.Text = "";
		TxtAddressBookAddrState.Text = "";
		TxtAddressBookAddrPostcode.Text = "";
		TxtAddressBookEmail.Text = "";
		TxtAddressBookMobile.Text = "";
		// Resets the country list to its first entry for a new contact.
		ListBoxAddressCountry.SelectedIndex = 0;
		PanelHVMStep2.Visible = false;
		PanelAddressBookAdd.Visible = true;
		BtnHVMBack.Visible = false;
		BtnHVMNext.Visible = false;
		}
	  
//*****************************************************************************//

	private void Event_AddressBookShowEdit(object source, EventArgs e)
		{
		try 
			{
			STATUS_WRITE("","");
			LblStatusLine3.Text ="";
			// If no row is current, CurrentRow is null and this throws into the catch below. A
			// DBNull cell gives an empty string, and the cell names must match the grid's column
			// names exactly.
			ADDRESS_BOOK_INDEX = DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Id"].Value.ToString();
			TxtAddressBookName.Text = DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Name"].Value.ToString();
			TxtAddressBookAddrLine1.Text = DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Address Line 1"].Value.ToString();
			TxtAddressBookAddrLine2.Text = DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Address Line 2"].Value.ToString();
			TxtAddressBookAddrTownCity.Text = DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Town / City"].Value.ToString();
			TxtAddressBookAddrState.Text = DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["State"].Value.ToString();
			TxtAddressBookAddrPostcode.Text = DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Postcode"].Value.ToString();
			TxtAddressBookEmail.Text = DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Email"].Value.ToString();
			TxtAddressBookMobile.Text = DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Mobile No"].Value.ToString();
			Extras.Countries extra = new Extras.Countries();
		   string[] Countries = extra.GetCountryArray();
		   // Selects the first country whose text starts with the stored value. An empty stored
		   // country matches entry 0, and if nothing matches the previous selection stays.
		   for (int i = 0; i < Countries.Length; i++) 
		    {
			  if (Countries[i].IndexOf(DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Country"].Value.ToString()) == 0)
			   {
				   ListBoxAddressCountry.SelectedIndex = i;
			     break;
				 }
		    } 
			PanelHVMStep2.Visible = false;
			PanelAddressBookAdd.Visible = true;
			BtnHVMBack.Visible = false;
			BtnHVMNext.Visible = false;
			}
		 catch(Exception eX) 
		    {
			   STATUS_WRITE("","ERROR: " + eX.Message.ToString());
			  }

		}
	  
//*****************************************************************************//

	private void Event_DeleteAddressBookEntry(object source, EventArgs e)
		{ 
		try 
			{
			 // The row's name is shown in the prompt. With no current row this throws and the
			 // error goes to the status line.
			 DialogResult result = MessageBox.Show( "Are you sure you want to delete entry: "+DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Name"].Value.ToString()+"?", "Delete Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			 if ( result == DialogResult.Yes ) 
				{
				 // The Id is captured only after the user confirms, just before the delete command
				 // runs.
				 ADDRESS_BOOK_INDEX = DataGridViewAddressBook.Rows[DataGridViewAddressBook.CurrentRow.Index].Cells["Id"].Value.ToString();
				 CURRENT_COMMAND = "ADDRESS_BOOK_DATA_DELETE";
				 Thread_ProcessCommand();
				}
			}
     catch(Exception eX) 
			   {
			    STATUS_WRITE("","ERROR: " + eX.Message.ToString());
			   }
		}
	  
//*****************************************************************************//

	private void Event_AddressBookAddSave(object source, EventArgs e)
		{
		// The checks run in order, and only the first failure is reported.
		if ( (TxtAddressBookName.Text.Trim().Equals("")) ) 
			{
				ADDRESS_BOOK_STATUS_WRITE("Name is a mandatory field.", Color.Red);
			}
		else 
			if ( (TxtAddressBookMobile.Text.Trim().Equals("")) ) 
				{
					ADDRESS_BOOK_STATUS_WRITE("Mobile No is a mandatory field.", Color.Red);
				}
			else 
				if ( (Regex.IsMatch( TxtAddressBookMobile.Text, "[^0-9]" ) )) 
					{ 	
					 ADDRESS_BOOK_STATUS_WRITE("Only numbers are valid for Mobile No.", Color.Red);
					}
				else 
					{
					 string test_email = "";
					 // A blank email is swapped for a fixed placeholder address only so the format
					 // check passes. The email box itself stays empty.
					 if ( (TxtAddressBookEmail.Text.Trim().Equals("")) ) 
							{
							  test_email = "no-email@mellaza.com";
							}
						else 
							{
							  test_email = TxtAddressBookEmail.Text;
							}
							
					 if ( (IsValidEmail(test_email)) ) 
							{
					       STATUS_WRITE("","");
							   CURRENT_COMMAND = "ADDRESS_BOOK_DATA_UPDATE";
							   Thread_ProcessCommand();
							}
						else
							{
							   ADDRESS_BOOK_STATUS_WRITE("Email is in an invalid format.", Color.Red);
							}
					  }

		}
	  
//*****************************************************************************//

	private void Event_AddressBookSelectAll(object source, EventArgs e)
		{
		try 
			{
				// Each row's flag is flipped on its own, not set to one value. Rows True, False,
				// True become False, True, False. A row with no bound item throws and stops the
				// loop, leaving earlier rows already flipped.
				foreach ( DataGridViewRow d in DataGridViewAddressBook.Rows ) 
					{
					 DataRow dr = ((DataRowView)d.DataBoundItem).Row;
					 // The flag is compared as text, so a DBNull value gives an empty string and
					 // is set to true.
					 if ( (dr["Sel"].ToString().Equals("True")) ) 
							{
							 dr["Sel"] = false;
							}
						 else
						  {
						   dr["Sel"] = true;
							}
				  }
			}
     catch(Exception eX) 
			   {
			    STATUS_WRITE("","ERROR: " + eX.Message.ToString());
			   }
		}
	  
//*****************************************************************************//

	private void Event_AddressBookAddCancel(object source, EventArgs e)
		{
		// Leaves the add form and restores the wizard step and its navigation buttons.
		ADDRESS_BOOK_STATUS_CLEAR(); 
		ADDRESS_BOOK_INDEX = "";
		PanelAddressBookAdd.Visible = false;
		PanelHVMStep2.Visible = true;
		BtnHVMBack.Visible = true;
		BtnHVMNext.Visible = true;
		}
	  
//*****************************************************************************//

	private void Refresh_AddressBook_Tree()
		{
		// The second child of the address book node holds the campaign list. It is cleared and
		// rebuilt from the settings document, so it always matches what is stored.
		TreeNodeAddressBook.Nodes[1].Nodes.Clear();
		XmlNodeList nodes = ObjXmlDocSettings.SelectNodes("//mailItem/campaignProfile");
		int i = 0;

		foreach( XmlNode node in nodes )
			{
			// Because the list was cleared first, i is always the position of the node just added,
			// so its icon can be set by index.
			TreeNodeAddressBook.Nodes[1].Nodes.Add(node["name"].InnerText.Trim());
			TreeNodeAddressBook.Nodes[1].Nodes[i].ImageIndex = 4;
			i++;
			}
		TreeNodeAddressBook.Expand();
		TreeNodeAddressBook.Nodes[1].Expand();
		}
	  
//*****************************************************************************//

	void AddressBookCampaign_Delete(string CampaignName)
		{
			// Removes the first profile whose id equals CAMPAIGN_EDIT_GUID and saves at once. If
			// no id matches, nothing is removed and nothing is saved.
			XmlNodeList nodes = ObjXmlDocSettings.SelectNodes("//mailItem/campaignProfile");
			foreach( XmlNode node in nodes )
				{
					if ( (node["id"].InnerText.Trim().Equals(CAMPAIGN_EDIT_GUID)) ) 
						{
						 // The loop stops after the first removal, so the node list is not walked
						 // again once the document has changed.
						 node.ParentNode.RemoveChild(node);
						 ObjXmlDocSettings.Save(SETTINGS_FILENAME);
						 break;
					   }
				}
		}
	  
//*****************************************************************************//

	private void Event_AddressBookCampaignDelete(Object source, EventArgs e)
		{ 
		try 
			{
			  DialogResult result = MessageBox.Show( "Are you sure you want to delete this campaign?", "Delete Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if ( result == DialogResult.Yes ) 
					{
					  // The profile removed is the one CAMPAIGN_EDIT_GUID points to. The tree is
					  // rebuilt after the save, so the deleted campaign disappears from it.
					  AddressBookCampaign_Delete(TxtCampaignName.Text);
					  Refresh_AddressBook_Tree();
					  BtnHVMNext.Enabled = true;
					  BtnHVMBack.Visible = true;
					  BtnHVMNext.Visible = true;
					  PanelCampaignAdd.Visible = false;
					  PanelHVMStep2.Visible = true;
					  ADDRESS_BOOK_STATUS_WRITE("Campaign Deleted.", Color.Green);
					}
			}
     catch(Exception eX) 
			   {
			    STATUS_WRITE("","ERROR: " + eX.Message.ToString());
			   }
		}
	  
//*****************************************************************************//

	private void Event_MailItemSendOk(object source, EventArgs e)
		{
		  // Closes the send log and gives navigation back to the user once sending is
		  // acknowledged.
		  PanelSendMailItemLog.Visible = false;
		  BtnHVMNext.Enabled = true;
		  TreeViewAddress.Enabled = true;
		}
	  
//*****************************************************************************//

	private void Event_AddressBookCampaignAdd(object source, EventArgs e)
		{
		try 
			{
			// Only an empty name gets the default. A name made only of spaces is stored as typed.
			string test_campaign_name = TxtCampaignName.Text;
			if ( (test_campaign_name.Length == 0) ) 
				test_campaign_name = "Campaign_no_name";

			// Both the logo and the attachment paths must pass their checks. Otherwise nothing is
			// saved and this handler changes nothing on screen.
			if ( (Campaign_Validate_Logo(TxtCampaignLogo.Text) && Campaign_Validate_Attachment(TxtCampaignAttachment.Text)) ) 
					{
					  // Edit mode updates the profile matching CAMPAIGN_EDIT_GUID in place. If no
					  // id matches, nothing is saved, but the success message below is still
					  // shown.
					  if ( (CAMPAIGN_EDIT_MODE) ) 
							{
							  //UPDATE
							 XmlNodeList nodes = ObjXmlDocSettings.SelectNodes("//mailItem/campaignProfile");
							 foreach(XmlNode node in nodes) 
									{
									 if ( (node["id"].InnerText.Trim().Equals(CAMPAIGN_EDIT_GUID)) ) 
											{
											 node["type"].InnerText = CmbCampaignType.SelectedItem.ToString();
											 node["name"].InnerText = test_campaign_name;
											 node["logo"].InnerText = TxtCampaignLogo.Text;
											 node["attachment"].InnerText = TxtCampaignAttachment.Text;
											 ((XmlCDataSection)node["coverLetterText"].FirstChild).Value = TxtCampaignCoverLetterText.Text;
									     // Stored as "True" or "False" from bool.ToString.
									     node["fullCollor"].InnerText = CheckBoxCampaignFullColor.Checked.ToString();
                       
											 ObjXmlDocSettings.Save(SETTINGS_FILENAME);
											 break;
											}
									}
							}
					   else
							{
							  //INSERT
						   XmlNode userNode = ObjXmlDocSettings.CreateNode(XmlNodeType.Element, "campaignProfile", null);
							 
							 // A new GUID identifies the profile. Later edits and deletes find it
							 // by comparing this id with CAMPAIGN_EDIT_GUID.
							 XmlNode nodeId = ObjXmlDocSettings.CreateElement("id");
							 nodeId.InnerText = Guid.NewGuid().ToString();

							 XmlNode nodeType = ObjXmlDocSettings.CreateElement("type");
							 nodeType.InnerText = CmbCampaignType.SelectedItem.ToString();

							 XmlNode nodeName = ObjXmlDocSettings.CreateElement("name");
							 nodeName.InnerText = test_campaign_name;

							 XmlNode nodeLogo = ObjXmlDocSettings.CreateElement("logo");
							 nodeLogo.InnerText = TxtCampaignLogo.Text;
							 
							 XmlNode nodeAttachment = ObjXmlDocSettings.CreateElement("attachment");
							 nodeAttachment.InnerText = TxtCampaignAttachment.Text;

							 XmlNode nodeCoverLetterText = ObjXmlDocSettings.CreateElement("coverLetterText");
							 // Wrapping the cover letter in CDATA keeps characters such as < and &
							 // in the text without escaping them.
							 nodeCoverLetterText.AppendChild( ObjXmlDocSettings.CreateCDataSection(TxtCampaignCoverLetterText.Text) );
							 
							 XmlNode nodeCheckBoxCampaignFullColor = ObjXmlDocSettings.CreateElement("fullCollor");
							 nodeCheckBoxCampaignFullColor.InnerText = CheckBoxCampaignFullColor.Checked.ToString();
							 
							 // The children are appended in a fixed order, which gives every new
							 // profile the same layout of id, type, name, logo, attachment, cover
							 // letter and colour.
							 userNode.AppendChild(nodeId);
							 userNode.AppendChild(nodeType);
							 userNode.AppendChild(nodeName);
							 userNode.AppendChild(nodeLogo);
							 userNode.AppendChild(nodeAttachment);
							 userNode.AppendChild(nodeCoverLetterText);
							 userNode.AppendChild(nodeCheckBoxCampaignFullColor);

							 // The profile goes under the first mailItem element. If there is
							 // none, SelectSingleNode returns null and this throws before anything
							 // is saved.
							 ObjXmlDocSettings.SelectSingleNode("//mailItem").AppendChild(userNode);
							 ObjXmlDocSettings.Save(SETTINGS_FILENAME);

							}

					   // The tree is rebuilt after the save, so it shows the added or renamed
					   // campaign.
					   Refresh_AddressBook_Tree();
					   BtnHVMNext.Enabled = true;
					   BtnHVMBack.Visible = true;
					   BtnHVMNext.Visible = true;
					   PanelCampaignAdd.Visible = false;
					   PanelHVMStep2.Visible = true;

					   if ( (CAMPAIGN_EDIT_MODE) ) 
							{
					       ADDRESS_BOOK_STATUS_WRITE("Campaign Saved.", Color.Green);
							}
						else
							{
					       ADDRESS_BOOK_STATUS_WRITE("Campaign Added.", Color.Green);
							}

					   STATUS_WRITE("","");
					}

			}
     catch(Exception eX) 
			   {
			    STATUS_WRITE("","ERROR: " + eX.Message.ToString());
			   }
		}
	  
//*****************************************************************************//

	private void Event_AddressBookCampaignCancel(object source, EventArgs e)
		{
		  // Leaves the campaign form without saving and restores the wizard step.
		  ADDRESS_BOOK_STATUS_CLEAR(); 
		  BtnHVMNext.Enabled = true;
		  BtnHVMBack.Visible = true;
		  BtnHVMNext.Visible = true;
		  PanelCampaignAdd.Visible = false;
		  PanelHVMStep2.Visible = true;
		}
	  
//*****************************************************************************//

	private void Event_CampaignLogoFileClear(object source, EventArgs e)
		{
		  TxtCampaignLogo.Text = "";
		}
	  
//*****************************************************************************//

	private void Event_CampaignAttachmentFileClear(object source, EventArgs e)
		{
		  TxtCampaignAttachment.Text = "";
		}
	  
//*****************************************************************************//

	private void Event_SelectLogoFile(object source, EventArgs e)
		{
		  // The same file dialog serves both the logo and the attachment. Only the chosen path is
		  // stored here, and it is checked when the campaign is saved.
		  if ( (ObjOpenFileDialog.ShowDialog() == DialogResult.OK) ) 
          {
            TxtCampaignLogo.Text = ObjOpenFileDialog.FileName;
          }
		}
	  
//*****************************************************************************//

	private void Event_SelectAttachmentFile(object source, EventArgs e)
		{
		  if ( (ObjOpenFileDialog.ShowDialog() == DialogResult.OK) ) 
          {
            TxtCampaignAttachment.Text = ObjOpenFileDialog.FileName;
          }
		}
	  
//*****************************************************************************//

	private void Event_ExecuteCommand(object source, EventArgs e)
		{
				try 
					{
					// Reruns whatever command was set last. An empty command is reported instead
					// of being run.
					if ( !CURRENT_COMMAND.Equals("") ) 
						{
						 Thread_ProcessCommand();
						}
					  else 
						{
						STATUS_WRITE("","ERROR: No command to execute.");
						}
					}
				catch(Exception eX) 
				   {
				    STATUS_WRITE("","ERROR: " + eX.Message.ToString());
				   }
		}
	  
//*****************************************************************************//

	void EnableControlsAfterConnect()
		{
			// Turns on the data and address book controls once a connection has succeeded, and
			// hides both sign-in mode links.
			BtnGetData.Enabled = true;
			DataGridViewAddressBook.Enabled = true;
			BtnAddressBookAdd.Enabled = true;
			BtnAddressBookEdit.Enabled = true;
			BtnAddressBookDelete.Enabled = true;
			BtnAddressBookSelect.Enabled = true;
			BtnHVMNext.Enabled = true;
			LblLogInWithPwd.Visible = false;
			LblLogInWithKey.Visible = false;
		}
	  
//*****************************************************************************//

	private void Event_AddressBookGetData(object source, EventArgs e)
		{
			CURRENT_COMMAND = "ADDRESS_BOOK_DATA_GET";
			Thread_ProcessCommand();
		}
	  
//*****************************************************************************//

	private void Event_SignInUsingPwd(object source, EventArgs e)
		{
			SignInUsingPwd();
		}
	  
//*****************************************************************************//

	void SignInUsingPwd()
		{
				// Password mode turns off the user id box and shows the link for switching back to
				// key mode. WS_SendMailItem and WS_GetCredits read the flag to choose how to
				// connect.
				SIGN_IN_USING_KEY = false;
				TxtUserId.Enabled = false;

				LblLogInWithKey.Visible = true;
				LblLogInWithPwd.Visible = false;
				LblUserKey.Text = "Password" ;
				TxtUserPassword.Visible = true;

				TxtUserKey.Visible = false;

		}
	  
//*****************************************************************************//

	private void Event_SignInUsingKey(object source, EventArgs e)
		{
				// Key mode needs the user id and the key, so the id box is turned on and the
				// password box is hidden.
				SIGN_IN_USING_KEY = true;
				TxtUserId.Enabled = true;

				LblLogInWithPwd.Visible = true;
				LblLogInWithKey.Visible = false;
				LblUserKey.Text = "Key" ;
				TxtUserKey.Visible = true;

				TxtUserPassword.Visible = false;



		}
	  
//*****************************************************************************//

	void ProcessEventSaveSettings()
		{
		  XmlNode nxml = null;

		  nxml = ObjXmlDocSettings.SelectSingleNode("//settings/logon/email");
		  // Setting FirstChild.Value assumes each logon element already has a text child. An empty
		  // element has no FirstChild and this throws.
		  nxml.FirstChild.Value = TxtUserEmail.Text.ToLower();

			if (SIGN_IN_USING_KEY) 
				{
				  // A user id with any non-digit is replaced with "0" before it is saved and used.
				  if ( (Regex.IsMatch( TxtUserId.Text, "[^0-9]" ) )) 
					  {
						TxtUserId.Text = "0";
					  }
					
			   nxml = ObjXmlDocSettings.SelectSingleNode("//settings/logon/userId");
				 nxml.FirstChild.Value = TxtUserId.Text;
				  
				  // An empty key box leaves the saved key as it was.
				  if ( (TxtUserKey.Text.Length > 0) ) 
				      {
				       nxml = ObjXmlDocSettings.SelectSingleNode("//settings/logon/key");
				       nxml.FirstChild.Value = TxtUserKey.Text;
					  }
				  }
				else 
				  {
			     // Password mode saves a placeholder user id. The password itself is never written
			     // to the settings file here.
			     nxml = ObjXmlDocSettings.SelectSingleNode("//settings/logon/userId");
				   nxml.FirstChild.Value = "user_id_not_required";
				  }

		  ObjXmlDocSettings.Save(SETTINGS_FILENAME);

			
      // The in-memory credentials are set after the save. They take the text boxes' current
      // values, including a user id that was replaced with "0" above.
      USER_ID = TxtUserId.Text; 
			EMAIL = TxtUserEmail.Text.ToLower(); 
			KEY = TxtUserKey.Text; 
			PASSWORD = TxtUserPassword.Text;

			// A bare account name with no "@" gets a fixed domain appended. The settings file
			// keeps the form without the domain, because it was saved before this step.
			if (EMAIL.IndexOf("@") == -1)
				EMAIL = EMAIL + "@mellaza.com";

		  // The button stays disabled while the command runs. CURRENT_COMMAND is not set here, so
		  // the command that runs is whatever it already holds.
		  BtnSaveConnectSettings.Enabled = false;
			Thread_ProcessCommand();
		}
	  
//*****************************************************************************//

	private void Event_SignIn_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Pressing Enter in a sign-in field saves and connects, just like the save button.
			if ( e.KeyChar == (char)Keys.Enter ) 
			  { 
			   ProcessEventSaveSettings();
				}
		}
	  
//*****************************************************************************//

	private void Event_SaveSettings(object source, EventArgs e)
		{
		  ProcessEventSaveSettings();
		}
	  
//*****************************************************************************//

	private void Event_UploadFile(object source, EventArgs e)
		{
				// Clears edit mode, since this is a new upload and not an edit of a file fetched
				// from the server.
				FILE_EDIT_MODE = false;
				bool fileOK = false;
				bool credentialsOK = true;
				bool uploadFolderOK = false;
				
				try 
				  {
				      // SelectedItems[0] throws when no folder is selected. The catch turns that
				      // into a "select folder" message.
				      SELECTED_TREE_NODE = ListBoxFolder.SelectedItems[0].ToString();
				      uploadFolderOK = true;
					}
				catch(Exception eX) 
				   { 
				      uploadFolderOK = false;
				      STATUS_WRITE("", "ERROR: Please select Folder." + eX.Message.ToString()); 
				   }

				MIME_TYPE = LblMimeType.Text;
				try 
				   { 
					   // An empty path makes the FileInfo constructor throw, and a missing file
					   // makes Length throw. Both land in the catch below.
					   System.IO.FileInfo fi = new System.IO.FileInfo(LblUploadFile.Text);
					   FILE_NAME = fi.Name;
					   fileOK = true;
				     // The limit is 1,024,000 bytes: a file of 1,023,999 bytes passes and one of
				     // exactly 1,024,000 is refused.
				     if ( (fi.Length >= 1024000) ) 
				       {
					       fileOK = false; 
						   STATUS_WRITE("", "ERROR: Maximum file size for upload is 1024000 bytes.");
				       }
				   }
				catch(Exception eX) 
				   { 
				   fileOK = false;
				   STATUS_WRITE("", "ERROR: Please select a local file. File Name is invalid." + eX.Message.ToString()); 
				   }

						// The upload goes ahead only when both a folder and a valid local file
						// were found.
						if ( ((fileOK && credentialsOK != false) && uploadFolderOK) ) 
							{
								try 
								  {
									PUBLISH_TO_NAME = TxtAdminPublishTo.Text;
									PUBLISH_TO_DESC = TxtAdminPublishToDesc.Text;
								  }
								catch(Exception eX) 
								   {
									 System.Console.WriteLine(eX.ToString());
								   }

									// The upload button is disabled before either command starts.
									BtnUploadFile.Enabled = false;
									// Both publish fields must be longer than two characters to
									// publish to the website. A name of "ab" sends the file into
									// the folder instead.
									if ( (PUBLISH_TO_NAME.Length > 2 && PUBLISH_TO_DESC.Length > 2) ) 
									  {
									  STATUS_WRITE("File: "+FILE_NAME+" ("+MIME_TYPE+") will be Published to: "+PUBLISH_TO_NAME, "");
										CURRENT_COMMAND = "PUBLISHING_PHOTO_TO_WEBSITE";
										Thread_ProcessCommand();
									  }
									else
									  {
									  STATUS_WRITE("File: "+FILE_NAME+" ("+MIME_TYPE+") will be uploaded into Folder: "+CURRENT_FOLDER, "");
										CURRENT_COMMAND = "UPLOADING_FILE_TO_SERVER";
										Thread_ProcessCommand();
									  }
							}
		}
	  
//*****************************************************************************//

	private void Event_CancelCommand(object source, EventArgs e)
		{
			// Ends the current request and tells the user it was stopped.
			RequestSuccess();
			STATUS_WRITE("", "Request Terminated.");
		}
	  
//*****************************************************************************//

	private void Event_CheckForMoreRecsCommand(object source, EventArgs e)
		{
			// The list window moves forward by 100 at both ends, so a range of 1 to 100 becomes
			// 101 to 200 before the list is fetched again.
			RANGE_START = RANGE_START + 100;
			RANGE_END = RANGE_END + 100;

			CURRENT_COMMAND = "REFRESHING_FILE_LIST";
			Thread_ProcessCommand();
		}
	  
//*****************************************************************************//

	private void Event_EditFile(object source, EventArgs e)
		{
				  try 
					 {
					   // The flag is set before the shared download starts, so the command can
					   // tell an edit from a plain download.
					   FILE_EDIT_MODE = true;
						 GetFileFromServer();
					  }
						   catch(Exception eX) 
						   { 
						   STATUS_WRITE("", "ERROR: " + eX.Message.ToString()); 
						   }
		}
	  
//*****************************************************************************//

	private void Event_DeleteFileOnServer(object source, EventArgs e)
		{
		try {
			DialogResult result;

					// The file name in the prompt comes from the current grid row. If there is no
					// row this throws and the error goes to the status line.
					result = MessageBox.Show( "Are you sure you want to delete File: "+ DataGridFiles.Rows[DataGridFiles.CurrentRow.Index].Cells["File Name"].Value.ToString() + "?", "Delete Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if ( result == DialogResult.Yes ) 
						{
						 BtnDeleteFile.Enabled = false;
						 // The file id is read only after the user confirms, and the delete button
						 // stays disabled while the command runs.
						 FILE_INDEX = DataGridFiles.Rows[DataGridFiles.CurrentRow.Index].Cells["File Id"].Value.ToString();
					   CURRENT_COMMAND = "DELETE_FILE_FROM_SERVER";
					   Thread_ProcessCommand();
						}
					
			   }
     catch(Exception eX) 
			   {
			    STATUS_WRITE("","ERROR: " + eX.Message.ToString());
			   }
		}
	  
//*****************************************************************************//

	private void Event_GetFileFromServer(object source, EventArgs e)
		{
				  try 
					 {
					   // Clears edit mode so the shared download runs as a plain download.
					   FILE_EDIT_MODE = false;
						 GetFileFromServer();
					  }
						   catch(Exception eX) 
						   { 
						   STATUS_WRITE("", "ERROR: " + eX.Message.ToString()); 
						   }
		}
	  
//*****************************************************************************//

	private void GetFileFromServer()
		{
						CURRENT_COMMAND = "DOWNLOADING_FILE_FROM_SERVER";
						// FILE_INDEX and MIME_TYPE come from the current grid row. Both handlers
						// catch the error if no row is selected.
						FILE_INDEX = DataGridFiles.Rows[DataGridFiles.CurrentRow.Index].Cells["File Id"].Value.ToString();
						MIME_TYPE = DataGridFiles.Rows[DataGridFiles.CurrentRow.Index].Cells["Type"].Value.ToString();
						// Convert.ToInt32 throws on a size that is not a number, and both callers
						// catch it.
						int size = Convert.ToInt32(DataGridFiles.Rows[DataGridFiles.CurrentRow.Index].Cells["Size (bytes)"].Value.ToString());
						// The same 1,024,000-byte limit as uploads: a file of exactly 1,024,000
						// bytes is refused.
						if ( (size < 1024000) ) 
						    { 
							  Thread_ProcessCommand();
							} 
						else 
						    { 
							  // The message includes the raw command name, because CURRENT_COMMAND
							  // was already set above.
							  STATUS_WRITE("", "ERROR: Cannot perform " + CURRENT_COMMAND + " on a file greater than 1024000 bytes.");
					        } 
		}

//*****************************************************************************//



}//EOF
