using System;
using System.IO;

namespace Extras
{
    public class MIMEAssistant
    {
        // extension,MIME type ; the first extension of a type is the one FILETypeAssistant gives
        private String[] MimeArr = new String[] {
            "txt,text/plain", "csv,text/csv", "html,text/html", "htm,text/html", "css,text/css", "xml,text/xml", "rtf,text/rtf",
            "js,application/javascript", "xsl,application/xml", "pdf,application/pdf", "zip,application/zip",
            "doc,application/msword", "xls,application/vnd.ms-excel", "ppt,application/vnd.ms-powerpoint",
            "jpg,image/jpeg", "jpeg,image/jpeg", "png,image/png", "gif,image/gif", "bmp,image/bmp", "tif,image/tiff",
            "mp3,audio/mpeg", "wav,audio/wav", "mp4,video/mp4", "avi,video/x-msvideo"
        };
        public MIMEAssistant()
        {
        }
        public String[] GetMIMEArray()
        {
            return MimeArr;
        }
        // the MIME type of a path or of an extension such as ".pdf"
        public String GetMIMEType(String FileName)
        {
            String Extension = Path.GetExtension(FileName).TrimStart('.').ToLower();
            for (int i = 0; i < MimeArr.Length; i++)
            {
                String[] tempStr = MimeArr[i].Split(',');
                if (tempStr[0].Equals(Extension))
                {
                    return tempStr[1];
                }
            }
            return "unknown/unknown";
        }
    }
}
