/*
 * Runs three stored procedures in a fixed order for the session's current transaction and
 * operation, then redirects to the list page without rendering anything. Each call leaves the
 * first column of its last returned row in G_String, which is copied into Session["SG_mens"] after
 * each call. The message left for the next page therefore comes from the last procedure that
 * returned rows, because G_String is never reset between calls. Only the middle call also receives
 * SG_segi, which defaults to "N" when missing.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Net.Mail;
using System.Data.SqlClient;

public partial class t__quarimex_tra_xfliact : System.Web.UI.Page
{
    System.Data.SqlClient.SqlConnection G_ConectaBD = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    private string G_Clave = "'YOUR_KEY'";
    private string G_String;
    private string G_Columnas;
    private string[] G_Col = new string[10];
    private string LX_archi, LX_sql, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope, LX_segi, LX_sta1, LX_sta2, LX_sta3, LX_xreg, LX_id; 

protected void Page_Load(object sender, EventArgs e)
    {
      LX_segi =              string.Format("{0}",Session["SG_segi"]);
      if(LX_segi.Length.Equals(0)){         LX_segi="N";         }
       
      LX_nusr =              string.Format("{0}",Session["SG_nusr"]);
      LX_nmod =              string.Format("{0}",Session["SG_nmod"]);
      LX_ntra =              string.Format("{0}",Session["SG_ntra"]);
      LX_ntop =              string.Format("{0}",Session["SG_ntop"]);
      LX_nope =              string.Format("{0}",Session["SG_nope"]);
      LX_archi =             string.Format("{0}",Session["SG_archi"]);
      LX_xreg = string.Format("{0}",Session["SG_xreg"]);
      LX_id = string.Format("{0}",Session["SG_id"]);
      // Appending "::" and then removing ",::" strips a single trailing comma. "3,5," becomes
      // "3,5", but "3,5" becomes "3,5::", because nothing matches and the "::" stays.
      LX_xreg = LX_xreg+"::";   
       LX_xreg = LX_xreg.Replace(",::","");
        // First of the three calls. Its message is kept only if the later calls return no rows.
        A0_Exec("quarimex$2013..dt_t$_t$lproc_ant @nusr,@nmod,@ntra,@ntop,@nope,"+G_Clave, new SqlParameter("@nusr", LX_nusr), new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@ntop", LX_ntop), new SqlParameter("@nope", LX_nope+"|"+LX_archi));   
      Session["SG_mens"]=G_String;

        // The middle call adds @segi to the same context arguments.
        A0_Exec("quarimex$2013..dt_t$_t$lact @nusr,@nmod,@ntra,@ntop,@nope,@segi,"+G_Clave, new SqlParameter("@nusr", LX_nusr), new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@ntop", LX_ntop), new SqlParameter("@nope", LX_nope+"|"+LX_archi), new SqlParameter("@segi", LX_segi));   
      Session["SG_mens"]=G_String;
        // The last call in the sequence. Its message, when it returns rows, is the one the
        // redirected page sees.
        A0_Exec("quarimex$2013..dt_t$_t$lproc_des @nusr,@nmod,@ntra,@ntop,@nope,"+G_Clave, new SqlParameter("@nusr", LX_nusr), new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@ntop", LX_ntop), new SqlParameter("@nope", LX_nope+"|"+LX_archi));   
      Session["SG_mens"]=G_String;
      
//************************************************     

	Response.Redirect("quarimex_tra_xflifrm.aspx");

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
                // Only the first column of the last row is kept. With no rows, G_String keeps its
                // earlier value.
                G_String = string.Format("{0}", myReader1[0]);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    //--------------------------------------------------------
    protected void A1_Exec2(string instruccionSQL)
    {
        SqlCommand sqlCommand1 = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        try
        {
            SqlDataReader myReader1 = sqlCommand1.ExecuteReader();
            while (myReader1.Read())
            {
                // Each row must have at least three columns. They are split into the three status
                // fields, and the last row wins.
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
