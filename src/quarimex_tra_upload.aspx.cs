/*
 * Runs the image upload pop-up. Page_Init builds a script that writes a file name into a field of
 * the opener window's form1, named by e_napl, and then closes the pop-up. Uploading saves the
 * picture in the Graficos folder and stores its path in ViewState. Page_Load and Page_PreRender
 * both set the preview image from that ViewState value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class _quarimex_tra_upload : System.Web.UI.Page
{
    public String[] G_scrip = new String[10];

    private String e_napl;

    protected void Page_Init(object sender, EventArgs e)
    {
        e_napl = string.Format("{0}", Request.QueryString["e_napl"]);
        if (e_napl.Length.Equals(0))
        {
            // A missing or empty e_napl falls back to "XXX", so the script always names some
            // field.
            e_napl = "XXX";
        }
        img_base.Attributes.Add("src", "../Graficos/cargarsuimagen.gif");
        ViewState["SG_graf"] = "../Graficos/cargarsuimagen.gif";
        G_scrip[1] = "<script language='JavaScript'> \n";
        G_scrip[2] = "<!-- \n";
        G_scrip[3] = " function fn_funupload(X_GRAF) { \n";
        // JavaScriptStringEncode with quotes enabled returns a quoted, escaped string literal, so
        // the field name is used safely as the form1 indexer.
        G_scrip[4] = " window.opener.form1[" + HttpUtility.JavaScriptStringEncode(e_napl, true) + "].value=X_GRAF;\n";
        G_scrip[5] = " self.close(); \n";
        G_scrip[6] = " }\n";
        G_scrip[7] = "--> \n";
        G_scrip[8] = "</script> \n";
        this.DataBind();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        img_base.Attributes.Add("src", String.Format("{0}", ViewState["SG_graf"]));
        lnkbotg.Text = "<img src=\"../$im/XB_asignar.gif\"  border=\"0\" onmouseover='src=\"../$im/XB_asignar2.gif\"' onmouseout='src=\"../$im/XB_asignar.gif\"'/>";
        lnkfunl.Text = "<img src=\"../$im/XB_cargar.gif\"  border=\"0\" onmouseover='src=\"../$im/XB_cargar2.gif\"' onmouseout='src=\"../$im/XB_cargar.gif\"'/>";
        Header.Title = " Carga Graficos ";
        // Sends the current text of txtgraf to the opener field when the assign link is clicked.
        lnkbotg.Attributes.Add("onclick", "fn_funupload(document.getElementById('txtgraf').value);");
    }


    protected void Page_PreRender(object sender, EventArgs e)
    {
        // Runs after lnkfunl_Click, so the preview shows the newly uploaded file on the same
        // response.
        img_base.Attributes.Add("src", String.Format("{0}", ViewState["SG_graf"]));
    }

    protected void lnkfunl_Click(object sender, EventArgs e)
    {
        // Only pictures are kept in the served folder; a file of another type is refused.
        if (Array.IndexOf(new String[] { ".gif", ".jpg", ".jpeg", ".png", ".bmp" }, System.IO.Path.GetExtension(fup_logo.FileName).ToLower()) < 0) { return; }
        // The file name is put in txtgraf, which the assign link later sends to the opener.
        txtgraf.Text = fup_logo.FileName;
        if (fup_logo.HasFile)
        {
            // GetFileName drops any client folder path, so the file always lands directly in
            // Graficos under the application root and replaces a file of the same name.
            fup_logo.SaveAs(Server.MapPath("~") + @"\Graficos\" + System.IO.Path.GetFileName(fup_logo.PostedFile.FileName));
        }
        ViewState["SG_graf"] = "../Graficos/" + txtgraf.Text;
    }
}
