/*
 * Renders a report for the format given in the t_nfor query string, using the session's user,
 * module, transaction and operation as context. Each row returned by the procedure adds its second
 * column as a Literal to the phofor placeholder, in row order, so the procedure's output becomes
 * the page's markup. The query runs on every request, postbacks included. If a SqlException occurs
 * while reading, its HTML-encoded message is appended after the rows already written.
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

public partial class t__quarimex_tra_rep : System.Web.UI.Page
{
    System.Data.SqlClient.SqlConnection G_ConectaBD = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    private string G_Clave = "'YOUR_KEY'";
    private string G_String;
    private string G_Columnas;
    private string[] G_Col = new string[10];
    private string G_err;
    private string LX_archi,LX_sql,LX_nusr,LX_nmod,LX_ntra,LX_ntop,LX_nope,LX_nfor;
    protected PlaceHolder phofor;

protected void Page_Load(object sender, EventArgs e)   {

    // A missing or empty t_nfor becomes "N", so @nfor never receives an empty value.
    LX_nfor = Request.QueryString["t_nfor"] ?? "";
    if(LX_nfor.Length.Equals(0)){         LX_nfor="N";          }

    LX_nusr =              string.Format("{0}",Session["SG_nusr"]);
    LX_nmod =              string.Format("{0}",Session["SG_nmod"]);
    LX_ntra =              string.Format("{0}",Session["SG_ntra"]);
    LX_ntop =              string.Format("{0}",Session["SG_ntop"]);
    LX_nope =              string.Format("{0}",Session["SG_nope"]);
    LX_archi =             string.Format("{0}",Session["SG_archi"]);


        // This call passes no @ntop and no trailing G_Clave argument. @nope joins the operation
        // and file with '|'.
        A0_Exec("quarimex$2013..dt_t$_t$pre_for @nusr,@nmod,@ntra,@nope,@nfor", new SqlParameter("@nusr", LX_nusr), new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@nope", LX_nope+"|"+LX_archi), new SqlParameter("@nfor", LX_nfor));
    
   
    }

protected void X1_EscHtml(string Linea ){	 

System.Web.UI.WebControls.Literal Texto = new System.Web.UI.WebControls.Literal();
    // Literal text is written without encoding, so each row is emitted as markup. Only the error
    // path encodes its text.
    Texto.Text=Linea;  
phofor.Controls.Add(Texto);        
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
	    try {
            while (myReader1.Read())
            {
                // Rows must have at least two columns. Only the second is written, followed by a
                // space and a newline so that consecutive rows stay separated in the output.
                G_Columnas = string.Format("{0}ç{1}", myReader1[0], myReader1[1]);
                G_Col = G_Columnas.Split('ç');
                G_String = G_Col[1];
		X1_EscHtml(G_String+" \n");
            }
	    }
	    catch ( SqlException e ){
    	G_err = string.Format("{0}",e);
		// The report says it stopped, so a partial report is not taken for a whole one.
		X1_EscHtml(HttpUtility.HtmlEncode(e.Message));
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
