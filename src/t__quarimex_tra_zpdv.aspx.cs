/*
 * Passes the e_cbar and e_cant query values, together with the session's user, module,
 * transaction, type and operation, to a first procedure, then runs four more calls in a fixed
 * order: prepare, read status, validate, read status again. Because status is read last, the saved
 * values reflect the state after validation. K0_Exec writes the three columns of its last row into
 * LX_sta1..LX_sta3, which are then copied to SG_sta1..SG_sta3. SG_segi is set to "N". The page
 * neither redirects nor binds.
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

public partial class t__quarimex_tra_zpdv : System.Web.UI.Page
{
    System.Data.SqlClient.SqlConnection G_ConectaBD = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    private string G_Clave = "'YOUR_KEY'";
    private string G_String;
    private string G_Columnas;
    private string[] G_Col = new string[10];
    private string LX_archi, LX_sql, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope, LX_sta1, LX_sta2, LX_sta3, LX_cbar, LX_cant, LX_camb; 

    protected void Page_Load(object sender, System.EventArgs e)
    {
      LX_nusr =              string.Format("{0}",Session["SG_nusr"]);
      LX_nmod =              string.Format("{0}",Session["SG_nmod"]);
      LX_ntra =              string.Format("{0}",Session["SG_ntra"]);
      LX_ntop =              string.Format("{0}",Session["SG_ntop"]);
      LX_nope =              string.Format("{0}",Session["SG_nope"]);
      LX_archi =             string.Format("{0}",Session["SG_archi"]);

	LX_cbar = Request.QueryString["e_cbar"] ?? "";
    	// A missing or empty query value falls back to a fixed string, so both @cbar and @cant
    	// always receive a value. For example, with no e_cant, "1" is sent.
    	if(LX_cbar.Length.Equals(0)){         LX_cbar="ABCXYZ1234";          } 
	LX_cant = Request.QueryString["e_cant"] ?? "";
    	if(LX_cant.Length.Equals(0)){         LX_cant="1";          } 
//**********
      A0_Exec("quarimex$2013..dt_t$_t$ipdv @nusr,@nmod,@ntra,@ntop,@nope,@cbar,@cant,"+G_Clave, new SqlParameter("@nusr", LX_nusr), new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@ntop", LX_ntop), new SqlParameter("@nope", LX_nope+"|"+LX_archi), new SqlParameter("@cbar", LX_cbar), new SqlParameter("@cant", LX_cant));   
      A0_Exec("quarimex$2013..dt_t$_t$prep @nmod,@ntra,@nope,@nusr,"+G_Clave, new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@nope", LX_nope+"|"+LX_archi), new SqlParameter("@nusr", LX_nusr));   
      // Status read after preparation. The read after validation overwrites these fields.
      K0_Exec("quarimex$2013..dt_t$_t$sta @nmod,@ntra,@nope,"+G_Clave, new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@nope", LX_nope+"|"+LX_archi));

      A0_Exec("quarimex$2013..dt_t$_t$val @nmod,@ntra,@nope,"+G_Clave, new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@nope", LX_nope+"|"+LX_archi));   
      // If this read returns no rows, the fields keep the earlier read's values. If neither read
      // returns rows, they stay null, which formats as "" on pages that read them.
      K0_Exec("quarimex$2013..dt_t$_t$sta @nmod,@ntra,@nope,"+G_Clave, new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@nope", LX_nope+"|"+LX_archi));
      
      Session["SG_sta1"]=LX_sta1;
      Session["SG_sta2"]=LX_sta2;
      Session["SG_sta3"]=LX_sta3;

      // "N" is the same value pages substitute when SG_segi is missing.
      Session["SG_segi"]="N";

}
    //--------------------------administra acciones------------------
    protected void A0_Exec(string instruccionSQL, params SqlParameter[] parametros)
    {
        SqlCommand sqlCommand1 = new SqlCommand(instruccionSQL, G_ConectaBD);
        sqlCommand1.Parameters.AddRange(parametros);
        G_ConectaBD.Open();
        try
        {
            SqlDataReader myReader1 = sqlCommand1.ExecuteReader();
            while (myReader1.Read())
            {
                // Only the first column of the last row is kept.
                G_String = string.Format("{0}", myReader1[0]);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    //----------------------------------------------------------------
    protected void K0_Exec(string instruccionSQL, params SqlParameter[] parametros)
    {
        SqlCommand sqlCommand1 = new SqlCommand(instruccionSQL, G_ConectaBD);
        sqlCommand1.Parameters.AddRange(parametros);
        G_ConectaBD.Open();
        try
        {
            SqlDataReader myReader1 = sqlCommand1.ExecuteReader();
            while (myReader1.Read())
            {
                // Rows must have at least three columns. Each row overwrites all three status
                // fields, so the last row wins.
                G_Columnas = string.Format("{0}ç{1}ç{2}", myReader1[0], myReader1[1], myReader1[2]);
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
//----------------------------------------------------------------
    // Propiedades de la pagina

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    protected new System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
}
