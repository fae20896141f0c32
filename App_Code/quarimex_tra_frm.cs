using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// The operations' forms (quarimex_tra_xlsfrm, xlisfrm, xflifrm, txflifrm) and the point-of-sale and
/// purchases entries (quarimex_tra_xpdv, xcmp); each form's markup chooses its fields and links. A
/// Label or TextBox named lblX or txtX shows the session value SG_X (lblmens the step's message); a
/// GridView shows the records of the session's file.
/// </summary>
public class quarimex_tra_frm : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]); String G_Clave = "<clave>";

    protected void Page_Load(object sender, EventArgs e)
    {
        foreach (Control L_ctl in Form.Controls)
        {
            if (L_ctl is Label || (L_ctl is TextBox && !IsPostBack))
            {
                string L_valor = string.Format("{0}", Session["SG_" + L_ctl.ID.Substring(3)]);
                // SG_xreg holds the record with one comma added; the field shows it as typed.
                if (L_ctl.ID.Equals("txtxreg") && L_valor.EndsWith(",")) { L_valor = L_valor.Substring(0, L_valor.Length - 1); }
                ((ITextControl)L_ctl).Text = L_valor;
            }
            GridView L_grd = L_ctl as GridView;
            if (L_grd != null && !IsPostBack) { L_grd.DataSource = A0_Exec("quarimex$2013..dt_t$_t$ren @p0,@p1,@p2,@p3"); L_grd.DataBind(); }
        }
    }

    /// <summary>
    /// Every link takes what the user typed into the session, then opens its page (CommandArgument);
    /// the point of sale hands its bar code and quantity on in the address; "vali" validates the file first.
    /// </summary>
    protected void lnk_Command(object sender, CommandEventArgs e)
    {
        foreach (Control L_ctl in Form.Controls)
        {
            TextBox L_txt = L_ctl as TextBox;
            if (L_txt != null) { Session["SG_" + L_txt.ID.Substring(3)] = L_txt.ID.Equals("txtxreg") ? L_txt.Text + "," : L_txt.Text; }
        }
        string L_pagina = string.Format("{0}", e.CommandArgument);
        if (e.CommandName.Equals("vali")) { Session["SG_mens"] = A0_Exec("quarimex$2013..dt_t$_t$val @p0,@p1,@p2,@p3").Rows[0][0]; }
        if (e.CommandName.Equals("pdv"))
        {
            L_pagina += "?e_cbar=" + Server.UrlEncode(string.Format("{0}", Session["SG_cbar"])) + "&e_cant=" + Server.UrlEncode(string.Format("{0}", Session["SG_cant"]));
        }
        Response.Redirect(L_pagina);
    }

    /// <summary>
    /// Runs a procedure on the session's file: @p0 nmod, @p1 ntra, @p2 "nope|archi", @p3 the key; its rows.
    /// </summary>
    protected DataTable A0_Exec(String instruccionSQL)
    {
        SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        String[] valores = { string.Format("{0}", Session["SG_nmod"]), string.Format("{0}", Session["SG_ntra"]), Session["SG_nope"] + "|" + Session["SG_archi"], G_Clave };
        for (Int32 i = 0; i < valores.Length; i++) { myCommand.Parameters.AddWithValue("@p" + i, valores[i]); }
        DataTable L_tabla = new DataTable();
        G_ConectaBD.Open();
        try { L_tabla.Load(myCommand.ExecuteReader()); }
        finally { G_ConectaBD.Close(); }
        return L_tabla;
    }
}
