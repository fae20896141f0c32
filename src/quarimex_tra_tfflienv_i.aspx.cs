/*
 * Runs the intermediate step before the send page. It loads the page body for the operation, then
 * asks dt_a$$_$$sss_p for the user's status. When the status is "9", it reads three status values
 * and redirects either to the send page or back to the form with a correction message; any other
 * status renders this page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class _quarimex_tra_tfflienv_i : System.Web.UI.Page
{

    private SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);

    private String G_String;
    private String G_Columnas;
    private String LX_archi;
    private String LX_sql;

    private String LX_nusr;
    private String LX_nmod;
    private String LX_ntra;
    private String LX_ntop;
    private String LX_nope;

    private String LX_sta1;
    private String LX_sta2;
    private String LX_sta3;


    private String G_Clave = "'CLAVE_PLACEHOLDER'";

    private String[] G_Col = new String[10];

    private String LX_xreg;

    public string LX_body = "";
    private string LX_sta9 = "";
    private string LX_id;

    protected void Page_Load(object sender, EventArgs e)
    {
        LX_nusr = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra = String.Format("{0}", Session["SG_ntra"]);
        LX_ntop = String.Format("{0}", Session["SG_ntop"]);
        LX_nope = String.Format("{0}", Session["SG_nope"]);

        LX_archi = String.Format("{0}", Session["SG_archi"]);
        LX_xreg = String.Format("{0}", Session["SG_xreg"]);
        LX_id = String.Format("{0}", Session["SG_id"]);

        // Removes one trailing comma from the record list; for example "a,b," becomes "a,b". A
        // list without a trailing comma keeps the added "::".
        LX_xreg = LX_xreg + "::";
        LX_xreg = LX_xreg.Replace(",::", "");

        A0_Exec("quarimex$2013..dt_t$_t$f$body001 @p0," + G_Clave, LX_nope);
        LX_body = G_String;
        // Cleared so that, if the status query returns no row, LX_sta9 ends up empty instead of
        // holding the body text.
        G_String = "";
        A0_Exec("quarimex$2013..dt_a$$_$$sss_p @p0," + G_Clave, LX_nusr);
        LX_sta9 = G_String;
        if (LX_sta9.Equals("9"))
        {
            // K0_Exec sets LX_sta1 to LX_sta3; only the second and third values are compared.
            K0_Exec("quarimex$2013..dt_t$_t$sta @p0,@p1,@p2," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi);
            if (LX_sta2.Equals(LX_sta3))
            {
                // Response.Redirect ends the response, so DataBind below is not reached on either
                // redirect.
                Response.Redirect("quarimex_tra_fflienv_ir.aspx");
            }
            else
            {
                Session["SG_mens"] = "Necesitas Corregir? ";
                Response.Redirect("quarimex_tra_txflifrm.aspx");
            }
        }
        this.DataBind();
    }

    /// <summary>
    /// Keeps the first column of the last row in G_String; with no rows, G_String is left as it
    /// was.
    /// </summary>
    protected void A0_Exec(string instruccionSQL, params String[] valores)
    {
        SqlCommand SQL_comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { SQL_comando.Parameters.AddWithValue("@p" + i, valores[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader SQLEjecutaQ = SQL_comando.ExecuteReader();
            while (SQLEjecutaQ.Read())
            {
                G_String = String.Format("{0}", SQLEjecutaQ[0]);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }


    /// <summary>
    /// Splits the first three columns of the last returned row into LX_sta1, LX_sta2 and LX_sta3.
    /// </summary>
    protected void K0_Exec(string instruccionSQL, params String[] valores)
    {
        SqlCommand SQL_comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { SQL_comando.Parameters.AddWithValue("@p" + i, valores[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader SQLEjecutaQ = SQL_comando.ExecuteReader();
            while (SQLEjecutaQ.Read())
            {
                G_Columnas = String.Format("{0}ç{1}ç{2}", SQLEjecutaQ[0], SQLEjecutaQ[1], SQLEjecutaQ[2]);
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
