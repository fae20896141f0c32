/*
 * Runs a fixed three-step sequence of stored procedures for the user, module, transaction and
 * operation held in session, keeps the reply as the session message and sends the browser back to
 * the form page. Page_Load reads every value from session, then calls A0_Exec three times in order
 * (lproc_ant, lact, lproc_des). A0_Exec and Page_Load share G_String and the single connection
 * G_ConectaBD between calls.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
public class quarimex_tra_xlsact : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]); String G_Clave = "<clave>";
    String[] G_Col = new String[10]; 
    protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        LX_segi = string.Format("{0}", Session["SG_segi"]);
        // string.Format turns a missing session entry into an empty string, so an absent SG_segi
        // is sent to lact as "N".
        if (LX_segi.Length.Equals(0)) { LX_segi = "N"; }

        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope = string.Format("{0}", Session["SG_nope"]);
        LX_archi = string.Format("{0}", Session["SG_archi"]);
        LX_xreg = string.Format("{0}", Session["SG_xreg"]);
        LX_id = string.Format("{0}", Session["SG_id"]);
        LX_xreg = LX_xreg + "::"; LX_xreg = LX_xreg.Replace(",::", "");

        // The fourth argument joins operation and file with "|", so "12" and "a.xlsx" give
        // "12|a.xlsx". SG_mens ends with the last non-empty reply: if lproc_des returns no rows,
        // G_String still holds the text from lact.
        A0_Exec("quarimex$2013..dt_t$_t$lproc_ant @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave); Session["SG_mens"] = G_String;
        A0_Exec("quarimex$2013..dt_t$_t$lact @p0,@p1,@p2,@p3,@p4,@p5,@p6", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, LX_segi, G_Clave); Session["SG_mens"] = G_String;
        A0_Exec("quarimex$2013..dt_t$_t$lproc_des @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave); Session["SG_mens"] = G_String;
        Response.Redirect("quarimex_tra_xlsfrm.aspx");
    }
    protected void A0_Exec(String instruccionSQL, params String[] valores) { SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD); X9_Parametros(myCommand, valores); G_ConectaBD.Open(); try { SqlDataReader myDataReader = myCommand.ExecuteReader(); while (myDataReader.Read()) { G_String = string.Format("{0}", myDataReader[0]); } } finally { G_ConectaBD.Close(); } }
    protected void X9_Parametros(SqlCommand myCommand, String[] valores) { for (Int32 i = 0; i < valores.Length; i++) { myCommand.Parameters.AddWithValue("@p" + i, valores[i] ?? ""); } }
String G_String, G_Columnas, LX_archi, LX_sql, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope, LX_sta1, LX_sta2, LX_sta3, LX_xreg, LX_id, LX_segi;
}
