/*
 * Runs three stored procedures in a fixed order for the session's user, module, transaction, type
 * and operation: lproc_ant, then lact with the extra LX_segi value, then lproc_des. Afterwards it
 * redirects to the list page. Each call overwrites Session["SG_mens"] with G_String, so the final
 * stored message is the last value any of the three returned.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

public partial class t__quarimex_tra_xact : System.Web.UI.Page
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
    private string LX_segi;
    private string LX_sta1;
    private string LX_sta2;
    private string LX_sta3;
    private string LX_xreg;
    private string LX_id;

    protected void Page_Load(object sender, EventArgs e)
    {
        // An empty or missing session value defaults to "N". It is passed to the update step as a
        // parameter, as every value is.
        LX_segi = string.Format("{0}", Session["SG_segi"]); if (LX_segi.Length.Equals(0)) { LX_segi = "N"; }
        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope = string.Format("{0}", Session["SG_nope"]);
        LX_archi = string.Format("{0}", Session["SG_archi"]);
        LX_xreg = string.Format("{0}", Session["SG_xreg"]);
        LX_id = string.Format("{0}", Session["SG_id"]);

        // Appending "::" and then removing ",::" drops one trailing comma, for example "1,2," →
        // "1,2". Without a trailing comma, "1,2" ends up as "1,2::".
        LX_xreg = LX_xreg + "::";
        LX_xreg = LX_xreg.Replace(",::", "");

        // If any call throws, the later ones and the redirect are skipped.
        A0_Exec("quarimex$2013..dt_t$_t$lproc_ant @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi); Session["SG_mens"] = G_String;
        A0_Exec("quarimex$2013..dt_t$_t$lact @p0,@p1,@p2,@p3,@p4,@p5," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, LX_segi); Session["SG_mens"] = G_String;
        A0_Exec("quarimex$2013..dt_t$_t$lproc_des @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi); Session["SG_mens"] = G_String;
        Response.Redirect("quarimex_tra_xlisfrm.aspx");
    }
    /// <summary>
    /// Stores the first column of the last row read. With no rows, G_String keeps the value from
    /// the previous call in the same request.
    /// </summary>
    protected void A0_Exec(string instruccionSQL, params String[] valores)
    {   ////Para actualizar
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
    /// <summary>
    /// Runs the SQL text without parameters and keeps the first three columns of the last row in
    /// LX_sta1 to LX_sta3.
    /// </summary>
    protected void A1_Exec2(string instruccionSQL)
    {
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        try
        {
            SqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                G_Columnas = string.Format("{0}ç{1}ç{2}", reader[0], reader[1], reader[2]);
                G_Col = G_Columnas.Split('ç');
                LX_sta1 = G_Col[0];
                LX_sta2 = G_Col[1];
                LX_sta3 = G_Col[2];
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
}
