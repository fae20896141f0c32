/*
 * Reads the session values, fetches a body text for the operation into the public field LX_body,
 * and then asks a second procedure for a status for the user. A status of "9" sets a completion
 * message and redirects to quarimex_tra_xlsfrm.aspx. Any other status, including an empty one,
 * leaves the user on this page and data-binds it. Both database calls go through A0_Exec, which
 * returns its value through G_String.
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

public partial class _quarimex_tra_xlsvali_i : System.Web.UI.Page
{ 
    SqlConnection G_ConectaBD = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    String G_Clave   = "'CLAVE_PLACEHOLDER'";
    String G_String;
    String G_Columnas;
    String[] G_Col   = new String[10];

    public String LX_body = "";
    String LX_sta9 = "";

    string  LX_archi="", LX_sql="";
    string LX_nusr="", LX_nmod="", LX_ntra="", LX_ntop="", LX_nope="";         
    string LX_sta1="", LX_sta2="", LX_sta3="", LX_xreg="", LX_id="";

    protected void Page_Load(object sender, EventArgs e)
    {
        LX_nusr     = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod     = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra     = String.Format("{0}", Session["SG_ntra"]);     
        LX_ntop     = String.Format("{0}", Session["SG_ntop"]);  
        LX_nope     = String.Format("{0}", Session["SG_nope"]);  
        
        LX_archi    = String.Format("{0}", Session["SG_archi"]); 
        LX_xreg     = String.Format("{0}", Session["SG_xreg"]);  
        LX_id       = String.Format("{0}", Session["SG_id"]);         
        // A trailing comma is removed by this pair of steps: "5,6," becomes "5,6", while "5,6"
        // picks up "::" instead.
        LX_xreg=LX_xreg+"::"; LX_xreg=LX_xreg.Replace(",::",""); 
 
        // G_String keeps the last row's first column; it is emptied before the status call, so
        // a status call that returns no rows leaves an empty status.
        A0_Exec("quarimex$2013..dt_t$_t$f$body001 @p0,"+G_Clave, LX_nope);     
        // The body is copied out before G_String is reused by the status call.
        LX_body=G_String;   
        
        G_String = "";
        A0_Exec("quarimex$2013..dt_a$$_$$sss_p @p0,"+G_Clave, LX_nusr);         
        LX_sta9=G_String;        
        
        // The test is an exact, case-sensitive string match, so a status such as "9 " does not
        // redirect.
        if(LX_sta9.Equals("9")){
            Session["SG_mens"] = "Validacion Completada...";    
            Response.Redirect("quarimex_tra_xlsfrm.aspx");
        }
        
        // DataBind is reached only for a status other than "9", because the redirect above ends
        // the response first.
        DataBind();     
    }

    protected void A0_Exec(String instruccionSQL, params Object[] valores)              
    {
        SqlCommand M_leecmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { M_leecmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value); }
        G_ConectaBD.Open();
        try {SqlDataReader sdrdatos = M_leecmd.ExecuteReader();
            while (sdrdatos.Read()) { 
            G_String = String.Format("{0}", sdrdatos[0]); }} 
        finally{ G_ConectaBD.Close(); }
    } 
}
