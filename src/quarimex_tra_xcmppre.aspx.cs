/*
 * Copies the session values into fields and runs the same stored procedure twice through A0_Exec,
 * first for the SG_nope1 and SG_archi1 pair and then for the SG_nope2 and SG_archi2 pair. After
 * each call, what A0_Exec left in G_String is stored as the session message SG_mens. The page does
 * not redirect, and nothing from the calls is shown on it.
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

public partial class _quarimex_tra_xcmppre : System.Web.UI.Page    
{
    SqlConnection G_ConectaBD = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    String G_Clave   = "'CLAVE_PLACEHOLDER'";
    String G_String;
    String G_Columnas;
    String[] G_Col   = new String[10];
    
    string  LX_archi1="", LX_archi2="", LX_sql="";
    string LX_nusr="", LX_nmod="", LX_ntra="", LX_ntop="", LX_nope1="", LX_nope2="";         
    string LX_sta1="", LX_sta2="", LX_sta3="", LX_xreg="", LX_id="";

    protected void Page_Load(object sender, EventArgs e)
    {
        LX_nusr     = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod     = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra     = String.Format("{0}", Session["SG_ntra"]);     
        LX_ntop     = String.Format("{0}", Session["SG_ntop"]);  
        LX_nope1    = String.Format("{0}", Session["SG_nope1"]);  
        LX_nope2    = String.Format("{0}", Session["SG_nope2"]);  
        
        LX_archi1   = String.Format("{0}", Session["SG_archi1"]); 
        LX_archi2   = String.Format("{0}", Session["SG_archi2"]); 
        LX_id       = String.Format("{0}", Session["SG_id"]);
        
        // The third argument joins the operation and the file with a bar, so operation "4" and
        // file "a.xls" are sent as "4|a.xls".
        A0_Exec("quarimex$2013..dt_t$_t$prep @p0,@p1,@p2,@p3,"+G_Clave, LX_nmod, LX_ntra, LX_nope1+"|"+LX_archi1, LX_nusr);     
        Session["SG_mens"]=G_String;
        
        // G_String is not cleared between the two calls, so if this second call returns no rows,
        // SG_mens keeps the first call's result.
        A0_Exec("quarimex$2013..dt_t$_t$prep @p0,@p1,@p2,@p3,"+G_Clave, LX_nmod, LX_ntra, LX_nope2+"|"+LX_archi2, LX_nusr);     
        Session["SG_mens"]=G_String;         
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
