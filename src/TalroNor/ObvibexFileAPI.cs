using System;
using System.IO;
using System.Xml;


namespace TalroNor
{
    public class ObvibexFileAPI : ObvibexConnection
    {
        private int RangeStart = 0;
        private int RangeEnd = 100;
        private String OverwriteIndex = "";
        private String CopyToId = "";
        private String FileName = "";

        public ObvibexFileAPI()
        {

        }

        public void SetRange(int InStart, int InEnd) { RangeStart = InStart; RangeEnd = InEnd; }
        public void SetOverwriteIndex(String InIndex) { OverwriteIndex = InIndex; }
        public void SetCopyToId(String InId) { CopyToId = InId; }
        public String GetFileName() { return FileName; }

        public void GetFileList(String Folder)
        {
            Execute("get_file_list", "folder", Folder, "range_start", RangeStart.ToString(), "range_end", RangeEnd.ToString());
        }

        public byte[] GetFile(String FileIndex)
        {
            Execute("get_file", "file_id", FileIndex);
            if (ErrorOccurred) return null;
            try
            {
                ObjXmlDoc.Load(new StringReader(XmlResult));
                FileName = ObjXmlDoc.SelectSingleNode("//file/name").InnerText;
                return Convert.FromBase64String(ObjXmlDoc.SelectSingleNode("//file/data").InnerText);
            }
            catch (Exception ex)
            {
                ErrorOccurred = true;
                XmlResult = "<document><info><error>" + ex.Message.ToString() + "</error></info></document>";
                return null;
            }
        }

        public void UploadFile(String Folder, String Name, String MimeType, byte[] Data)
        {
            Execute("upload_file", "folder", Folder, "file_name", Name, "mime_type", MimeType, "base64Data", Convert.ToBase64String(Data),
                "overwrite_id", OverwriteIndex, "copy_to_id", CopyToId);
        }

        public void PublishPhoto(String Folder, String Name, String MimeType, byte[] Data, String PublishTo, String Description)
        {
            Execute("publish_photo", "folder", Folder, "file_name", Name, "mime_type", MimeType, "base64Data", Convert.ToBase64String(Data),
                "overwrite_id", OverwriteIndex, "publish_to", PublishTo, "description", Description);
        }

        public void DeleteFile(String FileIndex) { Execute("delete_file", "file_id", FileIndex); }
        public void FolderCreate(String Name) { Execute("folder_create", "folder_name", Name); }
        public void FolderDelete(String Name) { Execute("folder_delete", "folder_name", Name); }
        public void GetCredits() { Execute("get_credits"); }
        public void AddressBookDelete(String Index) { Execute("address_book_delete", "id", Index); }

        public void AddressBookGetData()
        {
            Execute("address_book_get", "range_start", RangeStart.ToString(), "range_end", RangeEnd.ToString());
        }

        public void AddressBookAdd(String Index, String Name, String AddressLine1, String AddressLine2, String TownCity, String State,
            String Postcode, String Country, String Email, String MobileNo)
        {
            Execute("address_book_add", "id", Index, "name", Name, "addressLine1", AddressLine1, "addressLine2", AddressLine2, "townCity", TownCity,
                "state", State, "postcode", Postcode, "country", Country, "contact_email", Email, "mobileNo", MobileNo);
        }

        // Posts the credentials, the function and its fields (name, value, name, value ...) as ObvibexMailItem.Send does
        private void Execute(String Function, params String[] Fields)
        {
            try
            {
                //execute code here
                if (Connected)
                {
                    //Here we must determine how we are going to connect : user_id & key or email & password.
                    if (CONNECT_USING_KEY)
                    {
                        PostForm.Add("user_id", USER_ID);
                        PostForm.Add("email", EMAIL);
                        PostForm.Add("key", KEY);
                    }
                    else
                    {
                        PostForm.Add("user_id", "no_id");
                        PostForm.Add("email", EMAIL);
                        PostForm.Add("UserPassword", PASSWORD);
                    }
                    PostForm.Add("function", Function);

                    //stuff for this function
                    for (int i = 0; i < Fields.Length; i += 2)
                    {
                        PostForm.Add(Fields[i], Fields[i + 1]);
                    }

                    // Execute the function that connects with the service
                    XmlResult = WebExecuteCall();
                }
                else
                {
                    ErrorOccurred = true;
                    XmlResult = "<document><info><error>You have not yet connected. Please use the Connect() or SecureConnect() Method.</error></info></document>";
                }
            }
            catch (Exception ex)
            {
                ErrorOccurred = true;
                XmlResult = "<document><info><error>" + ConnectErrMsg + ex.Message.ToString() + "</error></info></document>";
            }
        }
    }
}
