/*
 * Runs the list-of-formats step for the current session. Session values identify the user, module,
 * transaction and operation, and every procedure call receives them. On first load it runs several
 * stored procedures in a fixed order and fills the format list through X0_Formatos. It keeps the
 * page body text in ViewState so postbacks can reuse it. The buttons check that a format is
 * selected, then open it in a report window or delete it and reload the list. W3_SQLString and
 * X0_Formatos share one connection and leave their results in the G_String and G_Col fields.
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
using System.Data.SqlClient;

public partial class _quarimex_tra_xfliactrep : System.Web.UI.Page
{
    /// <summary>
    /// One connection per page instance, shared by both query helpers; each helper opens it and
    /// closes it in its own finally block.
    /// </summary>
    private SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);

    private decimal LX_pag;
    private decimal LX_rxp;
    private decimal LX_nren;

    /// <summary>
    /// Appended as the last argument to every procedure call text on this page.
    /// </summary>
    private String G_Clave = "'CLAVE_PLACEHOLDER'";

    private String G_Renglones;

    private String G_Columnas;

    public String[] G_script = new String[10];

    private DataSet L_dataset = new DataSet();
    private DataSet W_dataset = new DataSet();

    String[] G_Ren = new string[10];
    String[] G_Col = new string[20];

    private String G_String;
    private String G_err = "";

    private String LX_nusr;
    private String LX_nmod;
    private String LX_ntra;
    private String LX_ntop;
    private String LX_nope;
    private String LX_archi;

    private String LX_sta1;
    private String LX_sta2;
    private String LX_sta3;
    private string LX_nomt;
    private string LX_nomo;
    public string LX_body = "";
    private String L_codigo;

    private FontSize F_FontSize = new FontSize();
    private BorderStyle F_BorderStyle = new BorderStyle();

    private String LX_registro = "";
    private String LX_vecbot = "";

    private String LX_segi;
    

    protected void Page_Load(object sender, EventArgs e)
    {
        A1_Principio();
    }

    protected void A1_Principio()
    {
        // String.Format turns a missing session value into an empty string, so the length test
        // below catches both missing and empty values.
        LX_segi = String.Format("{0}", Session["SG_segi"]);
        if (LX_segi.Length.Equals(0))
        {
            // Passed to dt_t$_t$lact as @p5, so that procedure always receives a value.
            LX_segi = "N";
        }
        LX_nusr = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra = String.Format("{0}", Session["SG_ntra"]);
        LX_ntop = String.Format("{0}", Session["SG_ntop"]);
        LX_nope = String.Format("{0}", Session["SG_nope"]);
        LX_archi = String.Format("{0}", Session["SG_archi"]);
        LX_sta1 = String.Format("{0}", Session["SG_sta1"]);
        LX_sta2 = String.Format("{0}", Session["SG_sta2"]);
        LX_sta3 = String.Format("{0}", Session["SG_sta3"]);

        lnkmenu.Text = "<img src=\"../$di/$def/$bot/Boton-Menu.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Menu-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Menu.png\"'/>";
        lnkregr.Text = "<img src=\"../$di/$def/$bot/Boton-Atras.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Atras-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Atras.png\"'/>";
        lnkacce.Text = "<img src=\"../$im/XC_accesar.gif\"  border=\"0\" onmouseover='src=\"../$im/XC_accesar3.gif\"' onmouseout='src=\"../$im/XC_accesar.gif\"'/>";
        lnkelim.Text = "<img src=\"../$di/$def/$bot/Boton-Eliminar.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Eliminar-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Eliminar.png\"'/>";

        // These replacements affect only the displayed operation label; SG_nomo itself is left
        // unchanged.
        lbltran.Text = "Transaccion: " + String.Format("{0}", Session["SG_nomt"]);
        lbloper.Text = "(Operacion: " + String.Format("{0}", Session["SG_nomo"]) + ")";
        lbloper.Text = lbloper.Text.Replace("· · · ·", ".-");
        lbloper.Text = lbloper.Text.Replace("· ·", "");
        LX_nomt = "Transaccion"; LX_nomo = "operacion";
        LX_archi = String.Format("{0}", Session["SG_archi"]);
        // The procedures run only on the first request; postbacks skip them and keep the list
        // items through view state.
        if (!IsPostBack)
        {
            // The operation number and the file name are sent together as one parameter, joined by
            // a pipe; for example "7" and "a.xls" become "7|a.xls".
            W3_SQLString("quarimex$2013..dt_t$_t$lproc_ant @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            // Each W3_SQLString call overwrites G_String, so the message is saved right after the
            // call whose text it should hold.
            Session["SG_mens"] = G_String;
            W3_SQLString("quarimex$2013..dt_t$_t$lactrep @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            // Runs between the dt_t$_t$lactrep and dt_t$_t$lact calls and fills lstseg from
            // dt_t$_t$lrepctl.
            X0_Formatos("quarimex$2013..dt_t$_t$lrepctl @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            W3_SQLString("quarimex$2013..dt_t$_t$lact @p0,@p1,@p2,@p3,@p4,@p5," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, LX_segi);
            Session["SG_mens"] = G_String;

            W3_SQLString("quarimex$2013..dt_t$_t$lproc_des @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            Session["SG_mens"] = G_String;
            lblemp.Text = "";

            W3_SQLString("quarimex$2013..dt_t$_t$f$body001 @p0," + G_Clave, LX_nope);
            // Saved in ViewState so the else branch can restore LX_body on postbacks without
            // running the query again.
            ViewState["SG_tbody"] = G_String;
            LX_body = G_String;
        }
        else
        {
            LX_body = String.Format("{0}", ViewState["SG_tbody"]);
        }
        // Evaluates the page's data-binding expressions; LX_body is public, so the markup can bind
        // to it.
        this.DataBind();
    }

    protected void W3_SQLString(string instruccionSQL, params String[] valores)
    {

        SqlCommand SQL_comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { SQL_comando.Parameters.AddWithValue("@p" + i, valores[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader SQLEjecutaQ = SQL_comando.ExecuteReader();
            while (SQLEjecutaQ.Read())
            {
                // Adding the separator and splitting again gives the column value in G_Col[0]; for
                // example "OK" becomes "OKç" and then ["OK", ""]. A value that already contains
                // 'ç' is cut at that character.
                G_Columnas = String.Format("{0}ç", SQLEjecutaQ[0]);
                G_Col = G_Columnas.Split('ç');
                G_String = G_Col[0];
            }
        }
        catch (SqlException ex)
        {
            // The full exception text goes to G_err. Only SqlException is caught here; the
            // connection is closed in either case.
            G_err = String.Format("{0}", ex);
            // The error becomes the text, so the message or label shows it.
            G_String = ex.Message;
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

    /// <summary>
    /// Needs a selected format; without one, a browser alert is registered and nothing else
    /// happens.
    /// </summary>
    protected void lnkacce_Click(object sender, EventArgs e)
    {
        String MiScript;
        if (lstseg.SelectedValue.Length.Equals(0))
        {
            MiScript = "alert('Necesitas Seleccionar algun Formato?');";
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", MiScript, true);
            return;
        }
        // Closes any report window this script opened earlier, then opens the report page with the
        // selected format in t_nfor, which that page reads.
        String MiScript1 = "if(window.repwindow) repwindow.close(); repwindow = window.open('quarimex_tra_rep.aspx?t_nfor=" + lstseg.SelectedValue + "','','scrollbars=yes');";
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", MiScript1, true);
    }

    protected void lnkelim_Click(object sender, EventArgs e)
    {
        string MiScript;
        if (lstseg.SelectedValue.Length.Equals(0))
        {
            MiScript = "alert('Necesitas Seleccionar algun Formato?');";
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", MiScript, true);
            return;
        }
        // The selected format value is sent as @p5. The procedure's reply is shown in lblemp, and
        // the list is reloaded afterward so that it reflects the deletion.
        W3_SQLString("quarimex$2013..dt_t$_t$lelirep @p0,@p1,@p2,@p3,@p4,@p5," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, lstseg.SelectedValue);
        lblemp.Text = G_String;
        X0_Formatos("quarimex$2013..dt_t$_t$lrepctl @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
    }

    protected void lstseg_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Clears lstseg and adds one item per returned row, using the row's first four columns. The
    /// item value is the first column. The text joins the columns with dots; for example
    /// "12","A","B","C" gives "12 · A · B · · C". This method has no catch, so a database error
    /// leaves the list empty and propagates once the connection has been closed.
    /// </summary>
    protected void X0_Formatos(string instruccionSQL, params String[] valores)
    {
        lstseg.Items.Clear();

        SqlCommand SQL_comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { SQL_comando.Parameters.AddWithValue("@p" + i, valores[i]); }
        G_ConectaBD.Open();
        
        try
        {
            SqlDataReader SQLEjecutaQ = SQL_comando.ExecuteReader();
            while (SQLEjecutaQ.Read())
            {
                ListItem LST_a = new ListItem();
                G_Columnas = String.Format("{0}ç{1}ç{2}ç{3}", SQLEjecutaQ[0], SQLEjecutaQ[1], SQLEjecutaQ[2], SQLEjecutaQ[3]);
                G_Col = G_Columnas.Split('ç');
                LST_a.Value = G_Col[0];
                LST_a.Text = G_Col[0] + " · " + G_Col[1] + " · " + G_Col[2] + " · · " + G_Col[3];
                lstseg.Items.Add(LST_a);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }

}
