/*
 * Runs the prep procedure for the module, transaction and operation-with-file held in session,
 * stores its reply as the session message and redirects to the list form page. Session values are
 * read with string.Format, so missing entries become empty strings rather than null. A0_Exec
 * leaves the first column of the last returned row in G_String.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
public class quarimex_tra_xprep : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]); String G_Clave = "<clave>";
    String[] G_Col = new String[10]; 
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

        // The argument order here differs from the lact-style calls: module, transaction,
        // operation|file, then user, with G_Clave always last.
        A0_Exec("quarimex$2013..dt_t$_t$prep @p0,@p1,@p2,@p3,@p4", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, LX_nusr, G_Clave);
        // When no rows are returned, G_String is still null and the session message is set to
        // null.
        Session["SG_mens"] = G_String;
        Response.Redirect("quarimex_tra_xlisfrm.aspx");
    }
    protected void A0_Exec(String instruccionSQL, params String[] valores) { SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD); X9_Parametros(myCommand, valores); G_ConectaBD.Open(); try { SqlDataReader myDataReader = myCommand.ExecuteReader(); while (myDataReader.Read()) { G_String = string.Format("{0}", myDataReader[0]); } } finally { G_ConectaBD.Close(); } }
    /// <summary>
    /// Runs the given text as is, with no parameters, and splits the first three columns of each
    /// row into LX_sta1 to LX_sta3. The last row wins, and a result with fewer than three columns
    /// makes the reader throw.
    /// </summary>
    protected void A1_Exec2(String instruccionSQL)
    {
        SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD); G_ConectaBD.Open();
        try { SqlDataReader myDataReader = myCommand.ExecuteReader(); while (myDataReader.Read()) { G_Columnas = string.Format("{0}ç{1}ç{2}", myDataReader[0], myDataReader[1], myDataReader[2]); G_Col = G_Columnas.Split('ç'); LX_sta1 = G_Col[0]; LX_sta2 = G_Col[1]; LX_sta3 = G_Col[2]; } }
        finally { G_ConectaBD.Close(); }
    }
    protected void X9_Parametros(SqlCommand myCommand, String[] valores) { for (Int32 i = 0; i < valores.Length; i++) { myCommand.Parameters.AddWithValue("@p" + i, valores[i] ?? ""); } }
    String G_String, G_Columnas, LX_archi, LX_sql, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope, LX_sta1, LX_sta2, LX_sta3, LX_xreg, LX_id;
}
