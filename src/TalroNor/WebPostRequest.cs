using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;


namespace TalroNor
{
    public class WebPostRequest
    {
        private String Url = "";
        private StringBuilder PostData = new StringBuilder();

        //CONTRUCTORS
        public WebPostRequest(String InUrl)
        {
            // OBVIBEX_API_URL points the program at another service, such as the replacement in stubs/
            Url = Environment.GetEnvironmentVariable("OBVIBEX_API_URL");
            // An empty variable counts as unset, so InUrl is used both when the variable is
            // missing and when it is set to "".
            if (String.IsNullOrEmpty(Url)) Url = InUrl;
        }
        //FUNCTIONS
        public void Add(String Name, String Value)
        {
            // Only pairs after the first get a separator, so the body never starts with "&".
            if (PostData.Length > 0) PostData.Append("&");
            // Each name and value is encoded on its own, so an "&" or "=" inside one cannot split
            // or add a field.
            PostData.Append(HttpUtility.UrlEncode(Name) + "=" + HttpUtility.UrlEncode(Value));
        }

        public String GetResponse()
        {
            try
            {
                byte[] Data = Encoding.UTF8.GetBytes(PostData.ToString());
                WebRequest Request = WebRequest.Create(Url);
                Request.Method = "POST";
                Request.ContentType = "application/x-www-form-urlencoded";
                // This is the UTF-8 byte count, not the string length, so it stays right for
                // non-ASCII values.
                Request.ContentLength = Data.Length;
                using (Stream RequestStream = Request.GetRequestStream())
                {
                    RequestStream.Write(Data, 0, Data.Length);
                }
                using (WebResponse Response = Request.GetResponse())
                using (StreamReader Reader = new StreamReader(Response.GetResponseStream(), Encoding.UTF8))
                {
                    return Reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
                // Any failure, including a non-success HTTP status, comes back as the text "ERROR"
                // instead of an exception. Callers must check for it.
                return "ERROR";
            }
        }
    }
}
