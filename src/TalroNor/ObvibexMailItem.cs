using System;


namespace TalroNor
{
    public class ObvibexMailItem : ObvibexConnection
    {
        private String Recip_Name = null;
        private String Recip_AddressLine1 = null;
        private String Recip_AddressLine2 = null;
        private String Recip_TownCity = null;
        private String Recip_State = null;
        private String Recip_ZipPostcode = null;
        private String Recip_Country = null;
        private String WorkMode = "Production";
        private String PrintColor = "BW";
        private String Base64_PDF_Data = "";

        public ObvibexMailItem()
        {

        }

        public void SetName(String InName){ Recip_Name = InName; }
        public void SetAddressLine1(String InAddressLine1) { Recip_AddressLine1 = InAddressLine1; }
        public void SetAddressLine2(String InAddressLine2) { Recip_AddressLine2 = InAddressLine2; }
        public void SetTownCity(String InTownCity) { Recip_TownCity = InTownCity; }
        public void SetState(String InState) { Recip_State = InState; }
        public void SetZipPostcode(String InZipPostcode) { Recip_ZipPostcode = InZipPostcode; }
        public void SetCountry(String InCountry) { Recip_Country = InCountry; }
        public void Testing() { WorkMode = "Development"; }
        public void Production() { WorkMode = "Production"; }
        public void SetPrintColor(String InPrintColor) { PrintColor = InPrintColor; }
        
        public void SetPDFData(byte[] PdfData)
        {
            Base64_PDF_Data = Convert.ToBase64String(PdfData);
        }

        //Send send email
        public void SendEmail(String ToEmail, String EmailSubject, String EmailMessage)
        {
            try
            {
                //execute code here
                if (Connected)
                {
                    //Here is where we define the parameters for the sent post data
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
                    PostForm.Add("function", "send_email");
                    PostForm.Add("folder", "home");

                    //stuff for this function
                    PostForm.Add("ToEmail", ToEmail);
                    PostForm.Add("EmailSubject", EmailSubject);
                    PostForm.Add("EmailMessage", EmailMessage);
               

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

        //Send sms
        public void SendSms(String ToPhone, String SmsMessage)
        {
            try
            {
                //execute code here
                if (Connected)
                {
                    //Here is where we define the parameters for the sent post data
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
                    PostForm.Add("function", "send_sms");
                    PostForm.Add("folder", "home");

                    //stuff for this function
                    PostForm.Add("sms_no", ToPhone);
                    PostForm.Add("sms_msg", SmsMessage);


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
        //Send Method
        public void Send()
        {
            try
            {
                //execute code here
                if (Connected)
                {
                    //Here is where we define the parameters for the sent post data
                    //Here we must determine how we are going to connect : user_id & key or email & password.
                    if(CONNECT_USING_KEY)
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
                    PostForm.Add("function", "send_letter");
                    PostForm.Add("folder", "pdfs");
                    
                    //stuff for this function
                    PostForm.Add("Name", Recip_Name);
                    PostForm.Add("AddressLine1", Recip_AddressLine1);
                    PostForm.Add("AddressLine2", Recip_AddressLine2);
                    PostForm.Add("TownCity", Recip_TownCity);
                    PostForm.Add("State", Recip_State);
                    PostForm.Add("ZipPostcode", Recip_ZipPostcode);
                    PostForm.Add("Country", Recip_Country);
                    PostForm.Add("WorkMode", WorkMode);
                    PostForm.Add("base64Data", Base64_PDF_Data);
                    PostForm.Add("PrintColor", PrintColor);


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
