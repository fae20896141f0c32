/*
 * Sets up an operation's toolbar page. Each link gets image HTML with hover swapping, and labels
 * show the transaction and operation names from session. The prepare, validate and update links
 * redirect to their pages, four links are hidden on every load, and several handlers only write
 * their own name into lblemp.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

public partial class _quarimex_tra_xlisenc : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Adds a client-side onclick that runs fn_agregar in the browser.
        lnkagre.Attributes.Add("OnClick", "fn_agregar()");

        // The link text is raw HTML: an image whose src switches to the "-over" file on mouse over
        // and back on mouse out.
        lnkmenu.Text = "<img src=\"../" +  "$di/$def/$bot/Boton-Menu.png\""                  + "  border=\"0\" onmouseover='src=\"../" +  "$di/$def/$bot/Boton-Menu-over.png\"'"      + " onmouseout='src=\"../" + "$di/$def/$bot/Boton-Menu.png\"'/>";
        lnkcanc.Text = "<img src=\"../" +  "$di/$def/$bot/Boton-Cancelar.png\""              + "  border=\"0\" onmouseover='src=\"../" +  "$di/$def/$bot/Boton-Cancelar-over.png\"'"  + " onmouseout='src=\"../" + "$di/$def/$bot/Boton-Cancelar.png\"'/>";
        lnksegu.Text = "<img src=\"../" +  "$di/$def/$bot/Boton-Seguimiento.png\""            + "  border=\"0\" onmouseover='src=\"../" +  "$di/$def/$bot/Boton-Recuperar-over.png\"'" + " onmouseout='src=\"../" + "$di/$def/$bot/Boton-Seguimiento.png\"'/>";
        lnkcamb.Text = "<img src=\"../" +  "$di/$def/$bot/Boton-Cambiar.png\""               + "  border=\"0\" onmouseover='src=\"../" +  "$di/$def/$bot/Boton-Cambiar-over.png\"'"   + " onmouseout='src=\"../" + "$di/$def/$bot/Boton-Cambiar.png\"'/>";
        lnkrecu.Text = "<img src=\"../" +  "$di/$def/$bot/Boton-Recuperar.png\""             + "  border=\"0\" onmouseover='src=\"../" +  "$di/$def/$bot/Boton-Recuperar-over.png\"'" + " onmouseout='src=\"../" + "$di/$def/$bot/Boton-Recuperar.png\"'/>";
        lnkagre.Text = "<img src=\"../" +  "$di/$def/$bot/Boton-Agregar.png\""               + "  border=\"0\" onmouseover='src=\"../" +  "$di/$def/$bot/Boton-Agregar-over.png\"'"   + " onmouseout='src=\"../" + "$di/$def/$bot/Boton-Agregar.png\"'/>";
        lnkprep.Text = "<img src=\"../" +  "$di/$def/$bot/Boton-Preparar.png\""              + "  border=\"0\" onmouseover='src=\"../" +  "$di/$def/$bot/Boton-Preparar-over.png\"'"  + " onmouseout='src=\"../" + "$di/$def/$bot/Boton-Preparar.png\"'/>";
        lnkvali.Text = "<img src=\"../" +  "$di/$def/$bot/Boton-Validar.png\""               + "  border=\"0\" onmouseover='src=\"../" +  "$di/$def/$bot/Boton-Validar-over.png\"'"   + " onmouseout='src=\"../" + "$di/$def/$bot/Boton-Validar.png\"'/>";
        lnkactu.Text = "<img src=\"../" + "$di/$def/$bot/Boton-Actualizar.png\""             + "  border=\"0\" onmouseover='src=\"../" +  "$di/$def/$bot/Boton-Actualizar-over.png\"'" + " onmouseout='src=\"../" + "$di/$def/$bot/Boton-Actualizar.png\"'/>";
        // Reset on every load, postbacks included, from the SG_nomt and SG_nomo session values.
        lbltran.Text = "Transaccion: " +  string.Format("{0}", Session["SG_nomt"]);
        lbloper.Text = "(Operacion: "  +  string.Format("{0}", Session["SG_nomo"]) + ")";
        // Order matters here: the four-dot run becomes ".-" first, and then the remaining pairs
        // are removed. For example, "(Operacion: · · · ·Alta)" becomes "(Operacion: .-Alta)";
        // removing pairs first would erase the four-dot run.
        lbloper.Text = lbloper.Text.Replace("· · · ·",".-");
        lbloper.Text = lbloper.Text.Replace("· ·","");

        // Controls with Visible set to false are not rendered, so these links' click handlers
        // below can't be reached from this page.
        lnkcanc.Visible = false;
        lnksegu.Visible = false;
        lnkrecu.Visible = false; 
        lnkcamb.Visible = false;
    }

    protected void ddlcons_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Writes the handler's name into lblemp, as the cancel, follow-up, change and recover
        // handlers also do.
        lblemp.Text = "ddlcons_SelectedIndexChanged";
    }

    protected void lnkagre_Click(object sender, EventArgs e)
    {

    }

    protected void lnkprep_Click(object sender, EventArgs e)
    {
        // Prepare, validate and update each move to their own page through Redirect.
        Response.Redirect("quarimex_tra_xlsfprep.aspx");
    }

    protected void lnkvali_Click(object sender, EventArgs e)
    {
        Response.Redirect("quarimex_tra_xvali.aspx");
    }

    protected void lnkactu_Click(object sender, EventArgs e)
    {
        Response.Redirect("quarimex_tra_xact.aspx");
    }

    protected void lnkmenu_Click(object sender, EventArgs e)
    {
        // This text is never displayed, because the redirect ends the response before the page
        // renders.
        lblemp.Text = "lnkmenu_Click";
        Response.Redirect("quarimex_tra_k_reg.htm");
    }

    protected void lnkcanc_Click(object sender, EventArgs e)
    {
        lblemp.Text = "lnkcanc_Click";
    }

    protected void lnksegu_Click(object sender, EventArgs e)
    {
        lblemp.Text = "lnksegu_Click";
    }

    protected void lnkcamb_Click(object sender, EventArgs e)
    {
        lblemp.Text = "lnkcamb_Click";
    }

    protected void lnkrecu_Click(object sender, EventArgs e)
    {
        lblemp.Text = "lnkrecu_Click";
    }
}
