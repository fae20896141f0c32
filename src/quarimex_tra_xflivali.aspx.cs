/*
 * Reads the session values and runs one stored procedure through A0_Exec, with the module, the
 * transaction, and the operation and file joined by a bar. It stores the procedure's last returned
 * value as the session message SG_mens and then sends the browser to quarimex_tra_xflifrm.aspx.
 * A1_Exec2 is a three-column reader that fills LX_sta1 to LX_sta3, and Page_Load does not call it.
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


public partial class _quarimex_tra_xflivali : System.Web.UI.Page
{    
    SqlConnection G_ConectaBD = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);     
    String G_Clave   = "'CLAVE_PLACEHOLDER'";     
    String G_String;
    String G_Columnas;
    String[] G_Col   = new String[10];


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
        // Appending "::" and then removing ",::" drops one trailing comma: "1,2," becomes "1,2",
        // but "1,2" becomes "1,2::".
        LX_xreg=LX_xreg+"::"; LX_xreg=LX_xreg.Replace(",::","");
        
             
        // An operation "3" with the file "b.txt" is sent as the single parameter "3|b.txt".
        A0_Exec("quarimex$2013..dt_t$_t$val @p0,@p1,@p2,"+G_Clave, LX_nmod, LX_ntra, LX_nope+"|"+LX_archi);     
        Session[ "SG_mens"] = G_String;      
        // Redirect with one argument ends the response, so no later page stage runs after the
        // message is set.
        Response.Redirect("quarimex_tra_xflifrm.aspx");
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

    /// <summary>
    /// Formats the first three columns of each row into one string joined by 'ç' and splits it back
    /// into LX_sta1, LX_sta2 and LX_sta3, so the last row read wins. The connection is closed in
    /// the finally block even when reading throws.
    /// </summary>
    protected void A1_Exec2(String instruccionSQL, params Object[] valores)                     
    {
        SqlCommand M_leecmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { M_leecmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value); }
        G_ConectaBD.Open();
        try {SqlDataReader sdrdatos = M_leecmd.ExecuteReader();
            while (sdrdatos.Read()) { 

            G_Columnas=String.Format("{0}ç{1}ç{2}",sdrdatos[0],sdrdatos[1],sdrdatos[2]);
            G_Col = G_Columnas.Split('ç');
            LX_sta1=G_Col[0];   LX_sta2=G_Col[1];   LX_sta3=G_Col[2];                                
        }} 
        finally{ G_ConectaBD.Close(); }
    }  
}
