/*
 * Writes the report for the format number given in the query string. It runs the dt_t$_t$informe
 * procedure and puts the second column of each returned row into the phofor placeholder as literal
 * text, in row order.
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

public partial class _quarimex_tra_rep_ir : System.Web.UI.Page
{

    private SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);

    private String G_String;
    private String G_Columnas;
    private String LX_archi;
    private String LX_sql;

    private String LX_nusr;
    private String LX_nmod;
    private String LX_ntra;
    private String LX_ntop;
    private String LX_nope;

    private String LX_nfor;
    private String G_err;

    private String G_Clave = "'CLAVE_PLACEHOLDER'";

    private String[] G_Col = new string[10];

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or empty t_nfor falls back to "N" before the procedure is called.
        LX_nfor = string.Format("{0}", Request.QueryString["t_nfor"]);
        if (LX_nfor.Length.Equals(0))
        {
            LX_nfor = "N";
        }

        LX_nusr = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra = String.Format("{0}", Session["SG_ntra"]);
        LX_ntop = String.Format("{0}", Session["SG_ntop"]);
        LX_nope = String.Format("{0}", Session["SG_nope"]);

        LX_archi = String.Format("{0}", Session["SG_archi"]);

        // Single quotes are doubled before the value is placed inside a quoted SQL literal; for
        // example O'Neil is sent as 'O''Neil'.
        A0_Exec("quarimex$2013..dt_t$_t$informe '" + LX_nfor.Replace("'", "''") + "'");
    }

    /// <summary>
    /// Adds the line unchanged as a Literal, so any markup in it is rendered as HTML; lines appear
    /// in the order this method is called.
    /// </summary>
    protected void X1_EscHtml(string Linea)
    {
        Literal myLiteral = new Literal();
        myLiteral.Text = Linea;
        phofor.Controls.Add(myLiteral);
    }

     protected void A0_Exec(string instruccionSQL)
    {
        SqlCommand SQL_comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();

        try
        {
            SqlDataReader SQLEjecutaQ = SQL_comando.ExecuteReader();
            while (SQLEjecutaQ.Read())
            {
                // The row's first column is dropped; only the second column (G_Col[1]) is written,
                // followed by a newline.
                G_Columnas = String.Format("{0}ç{1}", SQLEjecutaQ[0],SQLEjecutaQ[1]);
                G_Col = G_Columnas.Split('ç');
                G_String = G_Col[1];
                X1_EscHtml(G_String + " \n");
            }
        }
        catch (SqlException ex)
        {
            G_err = String.Format("{0}", ex);
            // The report says it stopped, so a partial report is not taken for a whole one.
            X1_EscHtml(HttpUtility.HtmlEncode(ex.Message));
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
}
