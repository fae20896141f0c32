/*
 * On the first request only, runs one stored procedure call and keeps the first 'ç'-separated
 * piece of the first column of its last row in LX_body, which DataBind then exposes to the page
 * markup. On a postback the query is skipped, so LX_body stays at its initial empty value.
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

public partial class t__quarimex_tra_acer: System.Web.UI.Page
{
    System.Data.SqlClient.SqlConnection G_ConectaBD = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    /// <summary>
    /// The value already carries its own single quotes because it is concatenated straight into the
    /// command text as the procedure's final argument.
    /// </summary>
    private string G_Clave = "'YOUR_KEY'";
    private string G_Columnas;
    private string[] G_Col = new string[10]; 
    public string LX_body="";
    protected Label lblsistem;
    protected void Page_Load(object sender, EventArgs e){
    if (!IsPostBack)        {
	// DataBind runs after K0_body so that binding expressions see the loaded LX_body.
	K0_body("quarimex$2013..dt_a$_a$f$scr002 't$$',"+G_Clave);
        this.DataBind();
        }
    }
    
    //------------------------Generales-------------------------------------------
    protected void imbinicio_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect("quarimex_tra_inifrm.aspx");
    }
    //--------------------------administra acciones------------------
    protected void K0_body(string instruccionSQL)
    {
        SqlCommand sqlCommand1 = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        try
        {
            SqlDataReader myReader1 = sqlCommand1.ExecuteReader();
	    try{	
            // Each row overwrites LX_body, so only the last row's value survives. If there are no
            // rows, LX_body keeps "".
            while (myReader1.Read())
            {
                G_Columnas = string.Format("{0}", myReader1[0]);
                // Split always returns at least one element, so G_Col[0] exists even when the
                // column has no 'ç'. A null or DBNull column formats as "".
                G_Col = G_Columnas.Split('ç');
                LX_body = G_Col[0];
            }
	    } catch (SqlException) {
		// Only a SqlException raised while reading is caught here. The finally block still closes
		// the connection.
		lblsistem.Text="Error: en la lectura"; }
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
