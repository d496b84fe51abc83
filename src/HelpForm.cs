using System;
using System.Drawing;
using System.Windows.Forms;

public class HelpForm
{
  TextBox TxtHelp;
  Form form;
  Button BtnOk;

  public HelpForm() 
    {
    }

public void Show(String MemoryStatus)
    {
    form = new Form();
    form.ClientSize = new System.Drawing.Size(500, 400);
    form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    form.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    form.Text = "Help";
    form.MaximizeBox = false;

    TxtHelp = new System.Windows.Forms.TextBox();
    TxtHelp.Size = new System.Drawing.Size(480, 340);
    TxtHelp.Location = new System.Drawing.Point(10, 10);
    TxtHelp.Font = new System.Drawing.Font("Arial", 9.0f);
    TxtHelp.Multiline = true;
    TxtHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
    TxtHelp.ReadOnly = true;
    TxtHelp.Text = String.Join(Environment.NewLine, new String[] {
        "Registering and Signing In",
        "Register an account with the mail service. On the Connect tab enter your Email (a name without \"@\" gets \"@mellaza.com\") and Password, then click on Connect or press Enter. With a User Id and Key in CampaignFileManager.dat, \"Sign In using Key\" signs in with them instead.",
        "",
        "Credit",
        "Letters and SMS are paid from the credit in your account. Double-click on \"Credits\" in the Campaigns tab to see it. To add credit, sign in to your account on the mail service's website and buy credit there.",
        "",
        "Cover Letter Fields",
        "<CUSTOMER_NAME> is replaced by the recipient's name.",
        "<CURRENT_DATE> is replaced by today's date.",
        "<INSERT_START>IMAGE,x,y,path;TEXT,font,size,x,y,width,height,text<INSERT_END> at the end of the text places images and text on the letter, objects separated by \";\".",
        "",
        "Memory Usage: " + MemoryStatus });
    form.Controls.Add(TxtHelp);

    BtnOk = new System.Windows.Forms.Button();
    BtnOk.Size = new System.Drawing.Size(100, 25);
    BtnOk.Location = new System.Drawing.Point(390, 360);
    BtnOk.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Bold);
    BtnOk.ForeColor = System.Drawing.Color.Black;
    BtnOk.Click += new System.EventHandler(this.Event_Ok);
    BtnOk.Text = "Ok";
    form.Controls.Add(BtnOk);

    form.ShowDialog();
    TxtHelp.Font.Dispose();
    BtnOk.Font.Dispose();
    form.Dispose();
    }

private void Event_Ok(Object source, System.EventArgs e)
    {
    form.Close();
    }

}
