/*
 * Loads a body text for the current operation, then checks a per-user status and sends the user to
 * another form page when that status is "9"; otherwise it binds the page. Both lookups go through
 * A0_Exec, which leaves the first column of the last returned row in the shared G_String.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
public class quarimex_tra_txfliact_i : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]); String G_Clave = "<clave>";
    String[] G_Col = new String[10];
    protected Image img_loading;
    protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
{
        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope = string.Format("{0}", Session["SG_nope"]);
        LX_archi = string.Format("{0}", Session["SG_archi"]);
        LX_xreg = string.Format("{0}", Session["SG_xreg"]);
        LX_id = string.Format("{0}", Session["SG_id"]);
        LX_xreg = LX_xreg + "::"; LX_xreg = LX_xreg.Replace(",::", "");

        A0_Exec("quarimex$2013..dt_t$_t$f$body001 @p0,@p1", LX_nope, G_Clave); LX_body = G_String;
        // G_String is cleared first so that, if the status procedure returns no rows, the body
        // text is not mistaken for the status. Response.Redirect ends the response, so DataBind is
        // skipped when it redirects.
        G_String = ""; A0_Exec("quarimex$2013..dt_a$$_$$sss_p @p0,@p1", LX_nusr, G_Clave); LX_sta9 = G_String; if (LX_sta9.Equals("9")) { Response.Redirect("quarimex_tra_txflifrm.aspx"); }
        this.DataBind();
}
/// <summary>
/// Opens the connection for each call and closes it in finally, so a failing query still releases
/// it before the exception propagates.
/// </summary>
protected void A0_Exec(String instruccionSQL, params String[] valores) { SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD); X9_Parametros(myCommand, valores); G_ConectaBD.Open(); try { SqlDataReader myDataReader = myCommand.ExecuteReader(); while (myDataReader.Read()) { G_String = string.Format("{0}", myDataReader[0]); } } finally { G_ConectaBD.Close(); } }
protected void X9_Parametros(SqlCommand myCommand, String[] valores) { for (Int32 i = 0; i < valores.Length; i++) { myCommand.Parameters.AddWithValue("@p" + i, valores[i] ?? ""); } }
public String LX_body = ""; String G_String, G_Columnas, LX_archi, LX_sql, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope, LX_sta1, LX_sta2, LX_sta3, LX_xreg, LX_id, LX_sta9 = "";
}
