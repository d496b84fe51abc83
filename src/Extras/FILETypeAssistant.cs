using System;

namespace Extras
{
    public class FILETypeAssistant
    {
        public FILETypeAssistant()
        {
        }
        // the file extension of a MIME type, from the table of MIMEAssistant
        public String GetFileType(String MimeType)
        {
            String[] MimeArr = new MIMEAssistant().GetMIMEArray();
            for (int i = 0; i < MimeArr.Length; i++)
            {
                String[] tempStr = MimeArr[i].Split(',');
                if (tempStr[1].Equals(MimeType.ToLower()))
                {
                    return tempStr[0];
                }
            }
            return "unknown";
        }
    }
}
