/*
 * Signs a user in: the typed name and password go to a stored procedure, and A0_Exec copies each
 * returned row's first two columns into the fields L_cusr and L_cses. btnentra_Click reads L_cses
 * after that call. An empty L_cses keeps the user on the page with the message; otherwise the name
 * and both codes go into the session, and the menu opens. Each request gets a new page object, so
 * both fields start empty every time.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;

/// <summary>
/// The start: signs the user in and opens the menu with SG_nusr, SG_cusr and SG_cses set.
/// </summary>
public partial class _quarimex_k_inisal : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string L_cusr = "";
    string L_cses = "";

    protected void btnentra_Click(object sender, EventArgs e)
    {
        // No row back means the user or the password does not match.
        A0_Exec("quarimex$2013..dt_a$$_$ises @p0,@p1", txtusr.Text, txtpwd.Text);
        if (L_cses.Length.Equals(0))
        {
            lblmens.Text = "Usuario o clave incorrectos";
            return;
        }
        Session["SG_nusr"] = txtusr.Text;
        Session["SG_cusr"] = L_cusr;
        Session["SG_cses"] = L_cses;
        Response.Redirect("src/quarimex_tra_menu.aspx");
    }

    protected void A0_Exec(string instruccionSQL, params object[] e_valores)
    {
        SqlCommand dataCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int L_i = 0; L_i < e_valores.Length; L_i++)
        {
            // Each value is sent as its string form, so a null argument becomes an empty string
            // rather than a database NULL.
            dataCommand.Parameters.AddWithValue("@p" + L_i, string.Format("{0}", e_valores[L_i]));
        }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader dataReader = dataCommand.ExecuteReader();
            // If the procedure returns several rows, the last one's codes are kept.
            while (dataReader.Read())
            {
                L_cusr = string.Format("{0}", dataReader[0]);
                L_cses = string.Format("{0}", dataReader[1]);
            }
        }
        finally { G_ConectaBD.Close(); }
    }
}
