/*
 * Runs a single preparation procedure with the session's module, transaction, operation and file,
 * and user, then redirects to the spreadsheet form page. Unlike the calls on the other pages, the
 * user goes last here, as @p3. A0_Exec gets its result the same way the other pages do, by keeping
 * the first column of the last row read.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

public partial class t__quarimex_tra_xlsprep : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    private string G_String;
    private string G_Columnas;
    private string[] G_Col = new string[10];
    private string G_Clave = "'YOUR_PROCEDURE_KEY'";
    private string LX_archi;
    private string LX_sql;
    private string LX_nusr;
    private string LX_nmod;
    private string LX_ntra;
    private string LX_ntop;
    private string LX_nope;
    private string LX_sta1;
    private string LX_sta2;
    private string LX_sta3;
    private string LX_xreg;
    private string LX_id;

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

        // Removes one trailing comma: "5,6," becomes "5,6". A value without a trailing comma keeps
        // "::" at its end.
        LX_xreg = LX_xreg + "::";
        LX_xreg = LX_xreg.Replace(",::", "");

        // The operation and file name travel as one parameter joined by "|". The procedure's last
        // returned value is stored as the message for the next page.
        A0_Exec("quarimex$2013..dt_t$_t$prep @p0,@p1,@p2,@p3," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, LX_nusr); Session["SG_mens"] = G_String;
        Response.Redirect("quarimex_tra_xlsfrm.aspx");
    }
    /// <summary>
    /// With no rows, G_String stays null, so the session message becomes null. SQL errors propagate
    /// after the connection closes, and the redirect is then skipped.
    /// </summary>
    protected void A0_Exec(string instruccionSQL, params String[] valores)
    {
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { cmd.Parameters.AddWithValue("@p" + i, valores[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                G_String = string.Format("{0}", reader[0]);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
}
