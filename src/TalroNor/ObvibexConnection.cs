using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Web;


namespace TalroNor
{
    public class ObvibexConnection
    {
        protected bool Connected = false;

        protected String HttpURL = "http://www.mailservice.example/API";
        protected String HttpsURL = "https://secure.mailservice.example/API";

        protected bool CONNECT_USING_KEY = true;

        protected String USER_ID = "";
        protected String EMAIL = "";
        protected String KEY = "";
        protected String PASSWORD = "";

        protected String XmlResult = "unknown";
        protected String ConnectErrMsg = "";
        protected bool ErrorOccurred = false;

        protected XmlDocument ObjXmlDoc = new XmlDocument();
        protected XmlNodeList NodeList = null;
        protected String ErrorStr = "";

        protected WebPostRequest PostForm = null;

        //CONTRUCTORS
        public ObvibexConnection()
        {

        }
        //FUNCTIONS
        public void Connect(String UserId, String Email, String Key)
        {
            try
            {
                CONNECT_USING_KEY = true;

                USER_ID = UserId;
                EMAIL = Email;
                KEY = Key;

                if (!Connected)
                {
                    //connect here
                    PostForm = new WebPostRequest(HttpURL);
                    Connected = true;
                }
            }
            catch (Exception ex)
            {
                ConnectErrMsg = ex.Message.ToString();
            }
        }
        public void ConnectWithPassword(String Email, String Password)
        {
            try
            {
                CONNECT_USING_KEY = false;

                EMAIL = Email;
                PASSWORD = Password;

                if (!Connected)
                {
                    //connect here
                    PostForm = new WebPostRequest(HttpURL);
                    Connected = true;
                }
            }
            catch (Exception ex)
            {
                ConnectErrMsg = ex.Message.ToString();
            }
        }
        public void SecureConnect(String UserId, String Email, String Key)
        {



            try
            {
                CONNECT_USING_KEY = true;

                USER_ID = UserId;
                EMAIL = Email;
                KEY = Key;

                if (!Connected)
                {
                    //connect here
                    PostForm = new WebPostRequest(HttpsURL);
                    Connected = true;
                }
            }
            catch (Exception ex)
            {
                ConnectErrMsg = ex.Message.ToString();
            }
        }
        public void SecureConnectWithPassword(String Email, String Password)
        {



            try
            {
                CONNECT_USING_KEY = false;

                EMAIL = Email;
                PASSWORD = Password;

                if (!Connected)
                {
                    //connect here
                    PostForm = new WebPostRequest(HttpsURL);
                    Connected = true;
                }
            }
            catch (Exception ex)
            {
                ConnectErrMsg = ex.Message.ToString();
            }
        }

        public bool HasError()
        {
            return ErrorOccurred;
        }

        public String GetError()
        {
            try
            {
                ObjXmlDoc.Load(new StringReader(XmlResult));
                NodeList = ObjXmlDoc.SelectNodes("//info/error"); //XPath

                foreach (XmlNode ItemNode in NodeList)
                {
                    ErrorStr += ItemNode.InnerText;
                }
            }
            catch (Exception e)
            {
                return "INTERNAL ERROR: " + e.Message.ToString();
            }
            return ErrorStr;
        }

        public String GetXmlResult()
        {
            return XmlResult;
        }

        public String WebExecuteCall()
        {
            String testStr = PostForm.GetResponse();

            if (testStr.Equals("ERROR")) testStr = "<document><info><error>Could not connect to server. Try again.</error></info></document>";

            ObjXmlDoc.Load(new StringReader(testStr));
            NodeList = ObjXmlDoc.SelectNodes("//info/error"); //XPath

            foreach (XmlNode ItemNode in NodeList)
            {
                ErrorOccurred = true;
            }
            return testStr;
        }

        public byte[] FileToByteArray(string _FileName)
        {
            byte[] _Buffer= null;

	        try
	        {
		        // Open file for reading
                System.IO.FileStream _FileStream = new System.IO.FileStream(_FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        		
		        // attach filestream to binary reader
                System.IO.BinaryReader _BinaryReader = new System.IO.BinaryReader(_FileStream);
        		
		        // get total byte length of the file
                long _TotalBytes = new System.IO.FileInfo(_FileName).Length;

		        // read entire file into buffer
		        _Buffer = _BinaryReader.ReadBytes((Int32) _TotalBytes);

		        // close file reader
		        _FileStream.Close();
		        _FileStream.Dispose();
		        _BinaryReader.Close();
	        }
	        catch (Exception _Exception)
	        {
		        // Error
		        System.Console.WriteLine("Exception caught in process: {0}", _Exception.ToString());
	        }

	        // return file buffer
	        return _Buffer;
        }
    }
}
