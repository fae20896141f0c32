/*
 * Lists the report formats stored for the current session's user, module, transaction, type and
 * operation, and lets the user open one in a pop-up report window or delete it. On the first
 * request X0_Formatos fills lstseg and W3_SQLString fetches the page body, which is kept in
 * ViewState. Postbacks restore the body from ViewState instead of querying again. Both query
 * methods share one connection and pass their values as @p0, @p1 and onward, in argument order.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class t__quarimex_tra_fflienv_ir : System.Web.UI.Page
{
    /// <summary>
    /// One connection per page instance, shared by both query methods. Each method opens it before
    /// reading and closes it in finally, so the calls must run one after another, never nested.
    /// </summary>
    SqlConnection G_ConectaBD = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    private string G_Clave = "'YOUR_PROCEDURE_KEY'";
    public string[] G_script = new string[10];
    private DataSet L_dataset = new DataSet();
    private DataSet W_dataset = new DataSet();
    private string[] G_Ren = new string[10];
    private string[] G_Col = new string[20];
    private string G_err = "";
    private string G_Renglones;
    private string G_Columnas;
    private string G_String;
    private string LX_nusr;
    private string LX_nmod;
    private string LX_ntra;
    private string LX_ntop;
    private string LX_nope;
    private string LX_archi;
    private string LX_sta1;
    private string LX_sta2;
    private string LX_sta3;
    public string LX_body = "";
    private string LX_nomt;
    private string LX_nomo;
    private string L_codigo;
    private decimal LX_pag;
    private decimal LX_rxp;
    private decimal LX_nren;
    private FontSize F_FontSize = new FontSize();
    private BorderStyle F_BorderStyle = new BorderStyle();
    private string LX_registro = "";
    private string LX_vecbot = "";
    private string LX_segi;

    protected void Page_Load(object sender, EventArgs e)
    {
        A1_Principio();
    }
    protected void A1_Principio()
    {
        // string.Format with "{0}" turns a missing session entry into "", so an absent or empty
        // value becomes "N".
        LX_segi = string.Format("{0}", Session["SG_segi"]); if (LX_segi.Length.Equals(0)) { LX_segi = "N"; }
        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope = string.Format("{0}", Session["SG_nope"]);
        LX_archi = string.Format("{0}", Session["SG_archi"]);
        LX_sta1 = string.Format("{0}", Session["SG_sta1"]);
        LX_sta2 = string.Format("{0}", Session["SG_sta2"]);
        LX_sta3 = string.Format("{0}", Session["SG_sta3"]);
        // The link images are set on every request, postbacks included, as raw img markup whose
        // mouse events swap to the "-over" picture.
        lnkmenu.Text = "<img src=\"../$di/$def/$bot/Boton-Menu.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Menu-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Menu.png\"'/>";
        lnkregr.Text = "<img src=\"../$di/$def/$bot/Boton-Atras.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Atras-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Atras.png\"'/>";
        lnkacce.Text = "<img src=\"../$im/XC_accesar.gif\"  border=\"0\" onmouseover='src=\"../$im/XC_accesar3.gif\"' onmouseout='src=\"../$im/XC_accesar.gif\"'/>";
        lnkelim.Text = "<img src=\"../$di/$def/$bot/Boton-Eliminar.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Eliminar-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Eliminar.png\"'/>";
        lbltran.Text = "Transaccion: " + string.Format("{0}", Session["SG_nomt"]);
        lbloper.Text = "(Operacion: " + string.Format("{0}", Session["SG_nomo"]) + ")";
        // The order matters: each four-dot run first becomes ".-", then any leftover "· ·" pair is
        // dropped. For example "(Operacion: A · · · · B)" becomes "(Operacion: A .- B)". Done the
        // other way round, the pair removal would break up the four-dot run before it could be
        // replaced.
        lbloper.Text = lbloper.Text.Replace("· · · ·", ".-");
        lbloper.Text = lbloper.Text.Replace("· ·", "");
        LX_nomt = "Transaccion";
        LX_nomo = "operacion";
        LX_archi = string.Format("{0}", Session["SG_archi"]);
        if (!IsPostBack)
        {
            // The fifth value joins operation and file name with "|", so the procedure receives
            // exactly @p0 to @p4.
            X0_Formatos("quarimex$2013..dt_t$_t$lrepctl @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            lblemp.Text = "";
            W3_SQLString("quarimex$2013..dt_t$_t$f$body001 @p0," + G_Clave, LX_nope);
            // The body is kept in ViewState so later postbacks can restore it without calling the
            // procedure again.
            ViewState["SG_tbody"] = G_String; LX_body = G_String;
        }
        else
        {
            LX_body = string.Format("{0}", ViewState["SG_tbody"]);
        }
        // Runs on every request, after LX_body has been set from either source.
        DataBind();
    }
    /// <summary>
    /// Returns the first column through G_String. Appending "ç" before splitting makes G_Col[0]
    /// equal the full value unless the value itself contains "ç". A SqlException is captured as
    /// text in G_err, and its message becomes G_String, so the label shows it.
    /// </summary>
    protected void W3_SQLString(string instruccionSQL, params String[] valores)
    {   ////Query de 1 columna del 1 registro que encuentre
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        // Parameter names come from array positions, so the order of valores must match the @p
        // placeholders in instruccionSQL.
        for (Int32 i = 0; i < valores.Length; i++) { cmd.Parameters.AddWithValue("@p" + i, valores[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader reader = cmd.ExecuteReader();
            // With several rows the last one wins. With no rows G_String keeps its earlier value,
            // which is null on a fresh request.
            while (reader.Read())
            {
                G_Columnas = string.Format("{0}ç", reader[0]);
                G_Col = G_Columnas.Split('ç');
                G_String = G_Col[0];
            }
        }
        catch (SqlException exce_sql)
        {
            // Only SqlException is caught. Any other exception propagates after finally closes the
            // connection.
            G_err = string.Format("{0}", exce_sql);
            G_String = exce_sql.Message;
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
        Response.Redirect("quarimex_tra_xflifrm.aspx");
    }
    protected void lnkacce_Click(object sender, EventArgs e)
    {
        // When nothing is selected, SelectedValue is "", so the user gets an alert and nothing
        // runs.
        if (lstseg.SelectedValue.Length.Equals(0))
        {
            string myScript = "alert('Necesitas Seleccionar algun Formato?');";
            Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", myScript, true);
            return;
        }
        // Closes any pop-up still held in repwindow, then opens the report page with the selected
        // format's value as t_nfor.
        string pagina = "if(window.repwindow) repwindow.close(); repwindow = window.open('" + "quarimex_tra_rep_ir.aspx?t_nfor=" + lstseg.SelectedValue + "','','scrollbars=yes');";
        Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", pagina, true);
    }
    protected void lnkelim_Click(object sender, EventArgs e)
    {
        if (lstseg.SelectedValue.Length.Equals(0))
        {
            string myScript = "alert('Necesitas Seleccionar algun Formato?');";
            Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", myScript, true);
            return;
        }
        // Sends the same five values used to build the list, plus the selected format as @p5. The
        // procedure's first returned value is shown in lblemp.
        W3_SQLString("quarimex$2013..dt_t$_t$lelirep_bat @p0,@p1,@p2,@p3,@p4,@p5," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, lstseg.SelectedValue);
        lblemp.Text = G_String;
        // Reloads the list so it reflects the deletion.
        X0_Formatos("quarimex$2013..dt_t$_t$lrepctl @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);

    }
    protected void lstseg_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
    protected void X0_Formatos(string instruccionSQL, params String[] valores)
    {   ////Query de columnas de cada registro que encuentre
        // The list is cleared before the query runs. If the query throws, the list stays empty,
        // because no catch is present.
        lstseg.Items.Clear();
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { cmd.Parameters.AddWithValue("@p" + i, valores[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                ListItem item = new ListItem();
                // Each row must have at least four columns. Column 0 becomes the item value, and
                // the text joins all four. For example the row (12, A, B, C) gives value "12" and
                // text "12 · A · B · · C". A "ç" inside any column would shift this split.
                G_Columnas = string.Format("{0}ç{1}ç{2}ç{3}", reader[0], reader[1], reader[2], reader[3]);
                G_Col = G_Columnas.Split('ç');
                item.Value = G_Col[0];
                item.Text = G_Col[0] + " · " + G_Col[1] + " · " + G_Col[2] + " · · " + G_Col[3];
                lstseg.Items.Add(item);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
}
