using System;

namespace Common
{
    // The printed letter's own art is missing: both logos are the same blank PNG placeholder.
    public class CommonPrintImages
    {
        private const String PLACEHOLDER_LOGO = "iVBORw0KGgoAAAANSUhEUgAAAHgAAAAoCAYAAAA16j4lAAAAVElEQVR42u3RAQ0AAAzCMPybBh1/OglrqtfFAsACLMACLMACLMCABViABViABViAAQuwAAuwAAuwAAswYAEWYAEWYAEWYMACLMACLMACLMCABVg3G3cKuVdpIss2AAAAAElFTkSuQmCC";

        public CommonPrintImages()
        {
        }
        // base64 logos that CreatePDF draws on a letter without a logo of its own
        public String GetDefaultPrintLogoBW()
        {
            return PLACEHOLDER_LOGO;
        }
        public String GetDefaultPrintLogoColor()
        {
            return PLACEHOLDER_LOGO;
        }
    }
}
