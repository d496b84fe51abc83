using System;
using System.Windows.Forms;
using PdfSharp.Fonts;
using PdfSharp.Snippets.Font;

static class Program
{
    [STAThread]
    static void Main()
    {
        // PDFsharp finds no fonts by itself outside Windows
        GlobalFontSettings.FontResolver = new FailsafeFontResolver();
        Application.Run(new CampaignFileManager());
    }
}
