/*
 * Shows the format entries stored for the session's user, module, transaction and operation in the
 * lstseg list box, and shows an operation body through LX_body. The selected format can be opened
 * in a popup report window or deleted. The SG_* session keys supply the context each procedure
 * receives. For the list and delete calls, @nope joins the operation and the file as "nope|archi".
 * The first request fills the list and the body and caches the body in ViewState. A postback
 * restores the body from ViewState instead of querying again. After a delete, the procedure's
 * returned text goes to lblemp and the list is reloaded.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Net.Mail;
using System.Data.SqlClient;

public partial class t__quarimex_tra_fenv_ir : System.Web.UI.Page
{
    System.Data.SqlClient.SqlConnection G_ConectaBD = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    private string G_Clave = "'YOUR_KEY'";
    public string[] G_script= new string[10];
    private DataSet L_dataset = new DataSet();
    private DataSet W_dataset = new DataSet();
    private string G_Renglones;
    private string[] G_Ren = new string[10];
    private string G_Columnas;
    private string[] G_Col = new string[20];
    /// <summary>
    /// Shared result slot. W3_SQLString writes the last row's first column here, or an error
    /// message. Callers reset it to "" first, so an empty result set leaves it empty instead of
    /// stale.
    /// </summary>
    private string G_String;
    private string G_err="";
    public string LX_body = "";
    private string LX_nusr,LX_nmod,LX_ntra,LX_ntop,LX_nope,LX_archi;
    private string LX_sta1,LX_sta2,LX_sta3,LX_nomt,LX_nomo;

      private string L_codigo;
      private decimal  LX_pag, LX_rxp, LX_nren;
      FontSize F_FontSize= new FontSize();
      BorderStyle F_BorderStyle= new BorderStyle();
      private string LX_registro="";
      private string LX_vecbot="";

      private string LX_segi; 
      protected LinkButton lnkmenu;
      protected LinkButton lnkregr;
      protected LinkButton lnkacce;
      protected LinkButton lnkelim;
      protected Label lbltran;
      protected Label lbloper;
      protected Label lblemp;
      protected ListBox lstseg;

protected void Page_Load(object sender, EventArgs e)
    {
    A1_Principio();
    }
    protected void A1_Principio()
      {
      LX_segi =              string.Format("{0}",Session["SG_segi"]);
      // A missing session value formats as "", which is then replaced by "N".
      if(LX_segi.Length.Equals(0)){         LX_segi="N";         }
       
      LX_nusr =              string.Format("{0}",Session["SG_nusr"]);
      LX_nmod =              string.Format("{0}",Session["SG_nmod"]);
      LX_ntra =              string.Format("{0}",Session["SG_ntra"]);
      LX_ntop =              string.Format("{0}",Session["SG_ntop"]);
      LX_nope =              string.Format("{0}",Session["SG_nope"]);
      LX_archi =             string.Format("{0}",Session["SG_archi"]);

      LX_sta1 =              string.Format("{0}",Session["SG_sta1"]);
      LX_sta2 =              string.Format("{0}",Session["SG_sta2"]);
      LX_sta3 =              string.Format("{0}",Session["SG_sta3"]);

      // The captions are raw HTML image tags that swap images on hover. They are reassigned on
      // every request, postbacks included.
      lnkmenu.Text = "<img src=\"../$di/$def/$bot/Boton-Menu.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Menu-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Menu.png\"'/>";
      lnkregr.Text = "<img src=\"../$di/$def/$bot/Boton-Atras.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Atras-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Atras.png\"'/>";
      lnkacce.Text = "<img src=\"../$im/XC_accesar.gif\"  border=\"0\" onmouseover='src=\"../$im/XC_accesar3.gif\"' onmouseout='src=\"../$im/XC_accesar.gif\"'/>";
      lnkelim.Text = "<img src=\"../$di/$def/$bot/Boton-Eliminar.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Eliminar-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Eliminar.png\"'/>";

      lbltran.Text = "Transaccion: "+string.Format("{0}", Session["SG_nomt"]);
      lbloper.Text = "(Operacion: "+string.Format("{0}", Session["SG_nomo"])+")";     
      // The order matters. The four-dot run is turned into ".-" before two-dot runs are removed.
      // For example, "A · · · · B" becomes "A .- B". If the shorter replacement ran first, it
      // would consume the four-dot run in two pieces and leave only spaces.
      lbloper.Text = lbloper.Text.Replace("· · · ·", ".-");
      lbloper.Text = lbloper.Text.Replace("· ·", "");
    
      LX_nomt = "Transaccion";
      LX_nomo = "operacion";

      LX_archi =             string.Format("{0}",Session["SG_archi"]);

      if(!IsPostBack)
        {
        //**********************************************
        G_String="";
        // Fills lstseg. The @nope value carries the operation and file joined by '|'.
        X0_Formatos("quarimex$2013..dt_t$_t$lrepctl @nusr,@nmod,@ntra,@ntop,@nope,"+G_Clave, new SqlParameter("@nusr", LX_nusr), new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@ntop", LX_ntop), new SqlParameter("@nope", LX_nope+"|"+LX_archi));
	lblemp.Text="";

  
    
        // *** visualiza archivo
        W3_SQLString("quarimex$2013..dt_t$_t$f$body001 @nope,"+G_Clave, new SqlParameter("@nope", LX_nope));
        // The body is cached because postbacks skip the query. The else branch reads it back so
        // the page keeps showing the same body.
        this.ViewState["SG_tbody"]=G_String;
        LX_body=G_String;
        }
      else
        { LX_body=string.Format("{0}", this.ViewState["SG_tbody"]);}

      // Binding runs on every request so that LX_body reaches the markup after either branch.
      this.DataBind();
}
    //--------------------------administra acciones------------------
    protected void W3_SQLString(string instruccionSQL, params SqlParameter[] parametros) { 
        SqlCommand sqlCommand1 = new SqlCommand(instruccionSQL, G_ConectaBD);
        sqlCommand1.Parameters.AddRange(parametros);
        G_ConectaBD.Open();
        try
        {
            SqlDataReader myReader1 = sqlCommand1.ExecuteReader();
	    try {
            while (myReader1.Read())
            {
                // The trailing 'ç' makes the split yield at least two pieces, and G_Col[0] is the
                // first column up to any 'ç' it contains. With several rows, only the last is
                // kept. With none, G_String keeps whatever the caller set.
                G_Columnas = string.Format("{0}ç", myReader1[0]);
                G_Col = G_Columnas.Split('ç');
                G_String = G_Col[0];
            }
	    }
	    catch ( SqlException e ){
   	        // G_err keeps the full exception text. Only the message is placed in G_String.
   	        G_err = string.Format("{0}",e);
   	        // The error becomes the text, so the label shows it.
   	        G_String = e.Message;
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    protected void ddlcons_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
    protected void lnkmenu_Click(object sender, EventArgs e)
    {
        Response.Redirect("quarimex_tra_k_reg.htm");
    }
    protected void lnkregr_Click(object sender, EventArgs e)
    {
        Response.Redirect("quarimex_tra_xlisfrm.aspx");
    }
    protected void lnkacce_Click(object sender, EventArgs e)
    {      
      string scriptblock="";

      // SelectedValue is "" when nothing is selected, so the check returns before any popup or
      // procedure call.
      if(lstseg.SelectedValue.Length.Equals(0))
         {
         scriptblock="alert('Necesitas Seleccionar algun Formato?');";
         // Both branches use the same script key "MiScript", and only one of them runs per click.
         this.Page.ClientScript.RegisterStartupScript(this.GetType(),"MiScript", scriptblock, true);        
         return;
         }
    
        // Before opening the report page with the selected value as t_nfor, any popup still held
        // in the client-side repwindow variable is closed, so repeated clicks reuse a single
        // window.
        scriptblock="if(window.repwindow) repwindow.close(); repwindow = window.open('quarimex_tra_rep_ir.aspx?t_nfor="+lstseg.SelectedValue+"','','scrollbars=yes');";
        this.Page.ClientScript.RegisterStartupScript(this.GetType(),"MiScript", scriptblock, true);
    }
    protected void lnkelim_Click(object sender, EventArgs e)
    {      
      string scriptblock="";

      if(lstseg.SelectedValue.Length.Equals(0))
         {
         scriptblock="alert('Necesitas Seleccionar algun Formato?');";
         this.Page.ClientScript.RegisterStartupScript(this.GetType(),"MiScript", scriptblock, true);        
         return;
         }
        // * invocar la eliminacion de registros, pero OJO! hay que estar seguro del borrado
      G_String="";
      W3_SQLString("quarimex$2013..dt_t$_t$lelirep_bat @nusr,@nmod,@ntra,@ntop,@nope,@nfor,"+G_Clave, new SqlParameter("@nusr", LX_nusr), new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@ntop", LX_ntop), new SqlParameter("@nope", LX_nope+"|"+LX_archi), new SqlParameter("@nfor", lstseg.SelectedValue));
      lblemp.Text=G_String;


      
      // The list is reloaded so the removed entry disappears. X0_Formatos clears the items first,
      // so the selection is lost.
      X0_Formatos("quarimex$2013..dt_t$_t$lrepctl @nusr,@nmod,@ntra,@ntop,@nope,"+G_Clave, new SqlParameter("@nusr", LX_nusr), new SqlParameter("@nmod", LX_nmod), new SqlParameter("@ntra", LX_ntra), new SqlParameter("@ntop", LX_ntop), new SqlParameter("@nope", LX_nope+"|"+LX_archi));
    
    }
    protected void lstseg_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    //----------------------------------------------------------------
    protected void X0_Formatos(string instruccionSQL, params SqlParameter[] parametros)
    {
        // Clearing first keeps repeated calls, on first load and after a delete, from duplicating
        // entries.
        lstseg.Items.Clear();
	
	    
        System.Data.SqlClient.SqlCommand cmdFormatos = new System.Data.SqlClient.SqlCommand(instruccionSQL,G_ConectaBD);
        cmdFormatos.Parameters.AddRange(parametros);
           G_ConectaBD.Open();
        try 
        { 
            System.Data.SqlClient.SqlDataReader SQLReader = cmdFormatos.ExecuteReader();
            while (SQLReader.Read()) 
            { 
                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(); 
                // Each row must supply at least four columns. For example, the row (7, A1, Alta,
                // X) gives value "7" and text "7 · A1 · Alta · · X". The value is what later goes
                // out as t_nfor and @nfor.
                G_Columnas = string.Format("{0}ç{1}ç{2}ç{3}", SQLReader[0], SQLReader[1], SQLReader[2], SQLReader[3]);
                G_Col=G_Columnas.Split('ç');
                item.Value = G_Col[0];
                item.Text = G_Col[0]+" · "+G_Col[1]+" · "+G_Col[2]+" · · "+G_Col[3]; 
                lstseg.Items.Add(item); 
            } 
        } 
        finally 
        {
            G_ConectaBD.Close();
        }

       
    }
    //----------------------------------------------------------------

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
