using System;

namespace Extras
{
    // The program's own art is missing: the logo is a blank 220 x 60 PNG placeholder.
    public class ApplicationImages
    {
        public ApplicationImages()
        {
        }
        // base64 PNG shown on the Connect tab when the settings name no logo
        public String GetDefaultAppLogo()
        {
            return "iVBORw0KGgoAAAANSUhEUgAAANwAAAA8CAYAAAANHtQDAAAAkklEQVR42u3TMQ0AAAzDsPIn3bLYHhtCpKTAmUgAhgPDAYYDwwGGA8OB4QDDgeEAw4HhwHCA4cBwgOHAcIDhwHBgOMBwYDjAcGA4MBxgODAcYDgwHGA4MBwYDjAcGA4wHBgODAcYDgwHGA4MBxgODAeGAwwHhgMMB4YDwwGGA8MBhgPDgeEAw4HhAMOB4QDDwZcBsat9xIViiTAAAAAASUVORK5CYII=";
        }
    }
}
