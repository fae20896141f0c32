/*
 * On every request, loads the operation's body text into LX_body and then asks a status procedure
 * for the current user's state. When that status is exactly "9", the page stores a completion
 * message in the session and redirects to the list page. Otherwise it binds, so the body appears
 * in the markup and the page is shown again.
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

public partial class t__quarimex_tra_xins_i: System.Web.UI.Page
{
    System.Data.SqlClient.SqlConnection G_ConectaBD = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    private string G_String;
    private string G_Clave = "'YOUR_KEY'";
    private string G_Columnas;
    private string[] G_Col = new string[10];
    private string LX_archi, LX_sql, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope, LX_sta1, LX_sta2, LX_sta3, LX_xreg, LX_id; 
    public string LX_body = "";
    private string LX_sta9 = "";

    protected void Page_Load(object sender, EventArgs e)
    {
      LX_nusr = string.Format("{0}",Session["SG_nusr"]);
      LX_nmod = string.Format("{0}",Session["SG_nmod"]);
      LX_ntra = string.Format("{0}",Session["SG_ntra"]);
      LX_ntop = string.Format("{0}",Session["SG_ntop"]);
      LX_nope = string.Format("{0}",Session["SG_nope"]);
      LX_archi = string.Format("{0}",Session["SG_archi"]);
      LX_xreg = string.Format("{0}",Session["SG_xreg"]);
      LX_id = string.Format("{0}",Session["SG_id"]);
      // Strips one trailing comma. "4,8," becomes "4,8", while "4,8" becomes "4,8::".
      LX_xreg = LX_xreg+"::";   
      LX_xreg = LX_xreg.Replace(",::","");
      // Only the operation is passed, with no '|' file suffix.
      A0_Exec("quarimex$2013..dt_t$_t$f$body001 @nope,"+G_Clave, new SqlParameter("@nope", LX_nope));   
      LX_body = G_String;
      
	// Emptied first: if the procedure returns no rows, the status is empty and the page waits.
	G_String = "";
	A0_Exec("quarimex$2013..dt_a$$_$$sss_p @nusr,"+G_Clave, new SqlParameter("@nusr", LX_nusr));   
	LX_sta9 = G_String;
      
	// The redirect comes before DataBind, so a completed run never renders this page.
	if(LX_sta9.Equals("9")){
		Session["SG_mens"]="Agregacion Completada...";
      		Response.Redirect("quarimex_tra_xlisfrm.aspx");
      	}
      this.DataBind();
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
                // The first column of the last row wins. With no rows, G_String keeps its previous
                // value.
                G_String = string.Format("{0}", myReader1[0]);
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
