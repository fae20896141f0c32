/*
 * Shows the report formats available for an operation and lets the user open or delete one. On
 * first load it prepares and validates the operation, reading a three-part status through K0_Exec
 * after each step. Only when the second and third parts match does it build the format list, run
 * the lproc_ant/lact/lproc_des sequence and show the final reply; otherwise it sends the user back
 * to the form page with a message. The body text is fetched once and carried in ViewState across
 * postbacks. Every query shares G_ConectaBD and the G_String/G_Col fields, each helper opening and
 * closing the connection around its own reader.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
public class quarimex_tra_xlsfenv : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]); String G_Clave = "<clave>";
    public String[] G_script = new String[10]; DataSet L_dataset = new DataSet(); DataSet W_dataset = new DataSet(); String[] G_Ren = new String[10]; String[] G_Col = new String[20]; String G_err = ""; 
    protected Image Image2;
    protected TableCell C_ba1_1;
    protected TableRow R_a1_1;
    protected Table tab_a1;
    protected LinkButton lnkmenu;
    protected TableCell C_a2_1;
    protected LinkButton lnkregr;
    protected TableCell c_a2_3;
    protected LinkButton lnkacce;
    protected TableCell C_a2_11;
    protected LinkButton lnkelim;
    protected TableCell C_a2_12;
    protected TableRow R_a2_1;
    protected Table tab_a2;
    protected Label lbltran;
    protected TableCell C_b3_1;
    protected Label lbloper;
    protected TableCell C_b3_2;
    protected TableRow R_b3_1;
    protected Table tab_b3;
    protected Label lblemp;
    protected TableCell TableCell2;
    protected TableCell TableCell3;
    protected TableCell TableCell4;
    protected TableCell TableCell5;
    protected TableRow TableRow2;
    protected Table T_A;
    protected TableCell TableCell1;
    protected TableRow TableRow1;
    protected ListBox lstseg;
    protected TableCell TableCell7;
    protected TableRow TableRow3;
    protected Table Table2;
    protected Label Label1;
    protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        LX_segi = string.Format("{0}", Session["SG_segi"]);
        // A missing SG_segi becomes "" through string.Format and is then sent to lact as "N".
        if (LX_segi.Length.Equals(0)) { LX_segi = "N"; }

        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope = string.Format("{0}", Session["SG_nope"]);
        LX_archi = string.Format("{0}", Session["SG_archi"]);
        // These session values are only the fallback: K0_Exec overwrites LX_sta1 to LX_sta3
        // whenever the sta procedure returns a row.
        LX_sta1 = string.Format("{0}", Session["SG_sta1"]);
        LX_sta2 = string.Format("{0}", Session["SG_sta2"]);
        LX_sta3 = string.Format("{0}", Session["SG_sta3"]);

        // The link buttons render as images that swap their source on mouse over; the text is set
        // on every request, including postbacks.
        lnkmenu.Text = "<img src=\"../$di/$def/$bot/Boton-Menu.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Menu-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Menu.png\"'/>";
        lnkregr.Text = "<img src=\"../$di/$def/$bot/Boton-Atras.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Atras-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Atras.png\"'/>";
        lnkacce.Text = "<img src=\"../$im/XC_accesar.gif\"  border=\"0\" onmouseover='src=\"../$im/XC_accesar3.gif\"' onmouseout='src=\"../$im/XC_accesar.gif\"'/>";
        lnkelim.Text = "<img src=\"../$di/$def/$bot/Boton-Eliminar.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Eliminar-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Eliminar.png\"'/>";

        lbltran.Text = "Transaccion: " + string.Format("{0}", Session["SG_nomt"]);
        lbloper.Text = "(Operacion: " + string.Format("{0}", Session["SG_nomo"]) + ")";
        // The four-dot run must be replaced before pairs are removed, or the pair removal would
        // consume it: "1 · · · · A" becomes "1 .- A".
        lbloper.Text = lbloper.Text.Replace("· · · ·", ".-");
        lbloper.Text = lbloper.Text.Replace("· ·", "");
        LX_nomt = "Transaccion"; LX_nomo = "operacion"; LX_archi = string.Format("{0}", Session["SG_archi"]);

        // Page_Load runs before click handlers, so on postback the LX_ fields are already
        // refreshed from session when lnkelim_Click uses them.
        if (!IsPostBack)
        {
            // Each step is followed by a status read, so the comparison below sees the status left
            // after validation, not after preparation.
            A0_Exec("quarimex$2013..dt_t$_t$prep @p0,@p1,@p2,@p3,@p4", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, LX_nusr, G_Clave);
            K0_Exec("quarimex$2013..dt_t$_t$sta @p0,@p1,@p2,@p3", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, G_Clave);
            A0_Exec("quarimex$2013..dt_t$_t$val @p0,@p1,@p2,@p3", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, G_Clave);
            K0_Exec("quarimex$2013..dt_t$_t$sta @p0,@p1,@p2,@p3", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, G_Clave);
            // Equals is safe here because string.Format never yields null; if sta returned no
            // rows, the session values decide the branch.
            if (LX_sta2.Equals(LX_sta3))
            {
                // The reply from lactrep is not shown directly: the later calls overwrite G_String
                // when they return rows, and lblemp ends with the last non-empty reply.
                W3_SQLString("quarimex$2013..dt_t$_t$lactrep @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave);
                X0_Formatos("quarimex$2013..dt_t$_t$lrepctl @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave);
                A0_Exec("quarimex$2013..dt_t$_t$lproc_ant @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave); lblemp.Text = G_String;
                A0_Exec("quarimex$2013..dt_t$_t$lact @p0,@p1,@p2,@p3,@p4,@p5,@p6", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, LX_segi, G_Clave); lblemp.Text = G_String;
                A0_Exec("quarimex$2013..dt_t$_t$lproc_des @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave); lblemp.Text = G_String;
            }
            else { Session["SG_mens"] = "Necesitas Corregir ,Revisa el Diagnostico?"; Response.Redirect("quarimex_tra_xlsfrm.aspx"); }
            // Stored in ViewState so postbacks rebuild LX_body without another query;
            // Response.Redirect in the else branch ends the response before this line.
            W3_SQLString("quarimex$2013..dt_t$_t$f$body001 @p0,@p1", LX_nope, G_Clave); this.ViewState["SG_tbody"] = G_String; LX_body = G_String;
        }
        else { LX_body = string.Format("{0}", this.ViewState["SG_tbody"]); }
        // Runs on both first load and postback, after LX_body is set from the query or from
        // ViewState.
        this.DataBind();
    }
    protected void W3_SQLString(String instruccionSQL, params String[] valores)
    {
        SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD); X9_Parametros(myCommand, valores);
        G_ConectaBD.Open();
        // Only the first column is read, and of it only the text before the first "ç"; with
        // several rows the last row wins. An error becomes the text, so the label shows it.
        try { SqlDataReader myDataReader = myCommand.ExecuteReader(); while (myDataReader.Read()) { G_Columnas = string.Format("{0}ç", myDataReader[0]); G_Col = G_Columnas.Split('ç'); G_String = G_Col[0]; } }
        catch (SqlException e) { G_err = string.Format("{0}", e); G_String = e.Message; }
        finally { G_ConectaBD.Close(); }
    }
    protected void ddlcons_SelectedIndexChanged(object sender, EventArgs e) { }
    protected void lnkmenu_Click(object sender, EventArgs e) { Response.Redirect("quarimex_tra_k_reg.htm"); }
    protected void lnkregr_Click(object sender, EventArgs e) { Response.Redirect("quarimex_tra_xlsfrm.aspx"); }
    protected void lnkacce_Click(object sender, EventArgs e)
    {
        // An empty SelectedValue means no format is selected; the alert is registered and the
        // handler returns without opening anything.
        if (lstseg.SelectedValue.Length.Equals(0)) { String script = "alert('Necesitas Seleccionar algun Formato?');"; Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", script, true); return; }
        // Closes any report window this page opened earlier, then opens the report page with the
        // selected format value in t_nfor.
        String script2 = "if(window.repwindow) repwindow.close(); repwindow = window.open('quarimex_tra_rep.aspx?t_nfor=" + lstseg.SelectedValue + "','','');";
        Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", script2, true);
    }
    protected void lnkelim_Click(object sender, EventArgs e)
    {
        if (lstseg.SelectedValue.Length.Equals(0)) { String script = "alert('Necesitas Seleccionar algun Formato?');"; Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", script, true); return; }
        // The selected format goes in @p5 and G_Clave moves to @p6; the reply, or a SQL error
        // message caught by W3_SQLString, is shown in lblemp.
        W3_SQLString("quarimex$2013..dt_t$_t$lelirep @p0,@p1,@p2,@p3,@p4,@p5,@p6", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, lstseg.SelectedValue, G_Clave); lblemp.Text = G_String;
        // The list is reloaded so it reflects the deletion; otherwise its postback state would
        // still show the removed item.
        X0_Formatos("quarimex$2013..dt_t$_t$lrepctl @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave);
    }
    protected void lstseg_SelectedIndexChanged(object sender, EventArgs e) { }
    /// <summary>
    /// Fills lstseg from scratch, one item per row. The value is the first column and the text
    /// joins four columns, so a row F1, X, 2, A shows as "F1 · X · 2 · · A". The procedure must
    /// return at least four columns, or the reader indexer throws.
    /// </summary>
    protected void X0_Formatos(String instruccionSQL, params String[] valores)
    {
        lstseg.Items.Clear(); SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD); X9_Parametros(myCommand, valores); G_ConectaBD.Open();
        try { SqlDataReader myDataReader = myCommand.ExecuteReader(); while (myDataReader.Read()) { ListItem Lsts = new ListItem(); G_Columnas = string.Format("{0}ç{1}ç{2}ç{3}", myDataReader[0], myDataReader[1], myDataReader[2], myDataReader[3]); G_Col = G_Columnas.Split('ç'); Lsts.Value = G_Col[0]; Lsts.Text = G_Col[0] + " · " + G_Col[1] + " · " + G_Col[2] + " · · " + G_Col[3]; lstseg.Items.Add(Lsts); } }
        finally { G_ConectaBD.Close(); }
    }
    /// <summary>
    /// Leaves the first column of the last row in G_String, and leaves it unchanged when no row
    /// comes back; unlike W3_SQLString it lets SQL errors propagate after closing the connection.
    /// </summary>
    protected void A0_Exec(String instruccionSQL, params String[] valores) { SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD); X9_Parametros(myCommand, valores); G_ConectaBD.Open(); try { SqlDataReader myDataReader = myCommand.ExecuteReader(); while (myDataReader.Read()) { G_String = string.Format("{0}", myDataReader[0]); } } finally { G_ConectaBD.Close(); } }
    /// <summary>
    /// Reads three columns per row into LX_sta1 to LX_sta3; the last row wins.
    /// </summary>
    protected void K0_Exec(String instruccionSQL, params String[] valores)
    {
        SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD); X9_Parametros(myCommand, valores); G_ConectaBD.Open();
        try { SqlDataReader myDataReader = myCommand.ExecuteReader(); while (myDataReader.Read()) { G_Columnas = string.Format("{0}ç{1}ç{2}", myDataReader[0], myDataReader[1], myDataReader[2]); G_Col = G_Columnas.Split('ç'); LX_sta1 = G_Col[0]; LX_sta2 = G_Col[1]; LX_sta3 = G_Col[2]; } }
        finally { G_ConectaBD.Close(); }
    }
    protected void X9_Parametros(SqlCommand myCommand, String[] valores) { for (Int32 i = 0; i < valores.Length; i++) { myCommand.Parameters.AddWithValue("@p" + i, valores[i] ?? ""); } }
    public String LX_body = "";
    FontSize F_FontSize = new FontSize();
    BorderStyle F_BorderStyle = new BorderStyle();
    string LX_registro = ""; String LX_vecbot = "";
    String G_Renglones, G_Columnas, G_String;
    String LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope, LX_archi, LX_sta1, LX_sta2, LX_sta3, LX_nomt, LX_nomo, L_codigo;
    Decimal LX_pag, LX_rxp, LX_nren;
    String LX_segi;
}
