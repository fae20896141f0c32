/*
 * Runs one processing pass for the session's current operation and file, then redirects. The order
 * is prepare, read status, validate and read status again. The three processing commands run only
 * when the second and third values of that last status read match, and each one's result goes into
 * SG_mens. A0_Exec and K0_Exec share one connection and leave their results in fields that
 * Page_Load reads.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;

public partial class _quarimex_tra_txflienv : System.Web.UI.Page
{
    string G_String;
    string G_Columnas;

    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string   G_Clave = "'CLAVE_PLACEHOLDER'";

   string[] G_Col = new string[10];

   string LX_archi;
   string LX_sql;
   string LX_nusr;
   string LX_nmod;
   string LX_ntra;
   string LX_ntop;
   string LX_nope;
   string LX_segi;

   string LX_sta1;
   string LX_sta2;
   string LX_sta3;

   string LX_xreg;
   string LX_id;

    protected void Page_Load(object sender, EventArgs e)
    {
        LX_segi = string.Format("{0}", Session["SG_segi"]);
        // A missing or empty SG_segi becomes "N"; it is passed to the lact command as @p5.
        if (LX_segi.Length == 0) { LX_segi = "N"; }

        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope = string.Format("{0}", Session["SG_nope"]);

        LX_archi = string.Format("{0}", Session["SG_archi"]);

        LX_xreg = string.Format("{0}", Session["SG_xreg"]);
        LX_id = string.Format("{0}", Session["SG_id"]);

        // Drops a trailing comma: "a,b," becomes "a,b,::" and then "a,b". Without a trailing comma
        // the "::" stays, so "a,b" becomes "a,b::".
        LX_xreg = LX_xreg + "::";
        LX_xreg = LX_xreg.Replace(",::",""); 

  //----------------------------------------------------------------------------------------

        A0_Exec("quarimex" + "$2013" + "..dt_t" + "$" + "_t" + "$prep @p0,@p1,@p2,@p3," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, LX_nusr);

        K0_Exec("quarimex" + "$2013" + "..dt_t" + "$" + "_t" + "$sta @p0,@p1,@p2," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi);

        A0_Exec("quarimex" + "$2013" + "..dt_t" + "$" + "_t" + "$val @p0,@p1,@p2," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi);

        K0_Exec("quarimex" + "$2013" + "..dt_t" + "$" + "_t" + "$sta @p0,@p1,@p2," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi);

        // Compares the status read after validation; the second status command must return a row,
        // because only K0_Exec sets these fields.
        if (LX_sta2.Equals(LX_sta3))
        {
            A0_Exec("quarimex" + "$2013" + "..dt_t" + "$" + "_t" + "$lproc_ant @p0,@p1,@p2,@p3,@p4," +  G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            // Each step overwrites SG_mens, so the last step's message is the one kept.
            Session["SG_mens"] = G_String;
            A0_Exec("quarimex" + "$2013" + "..dt_t" + "$" + "_t" + "$lact @p0,@p1,@p2,@p3,@p4,@p5,"     +  G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, LX_segi);
            Session["SG_mens"] = G_String;
            A0_Exec("quarimex" + "$2013" + "..dt_t" + "$" + "_t" + "$lproc_des @p0,@p1,@p2,@p3,@p4," +  G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            Session["SG_mens"] = G_String;
        }
        else { Session["SG_mens"] = "Necesitas Corregir? "; }

        // Reached in both branches, but an exception from any command stops the method before it.
        Response.Redirect("quarimex_tra_txflifrm.aspx");
    }


     /// <summary>
     /// Keeps the first column of the last row in G_String; with no rows the previous value stays,
     /// so SG_mens may repeat an earlier message.
     /// </summary>
     protected void A0_Exec(string instruccionSQL, params object[] e_valores)           // instruccion
     {
         SqlCommand dataCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
         X9_Parametros(dataCommand, e_valores);
         G_ConectaBD.Open();

         try
         {
             SqlDataReader dataReader = dataCommand.ExecuteReader();
             while (dataReader.Read())
             {
                 G_String = string.Format("{0}", dataReader[0]);
             }
         }
         finally { G_ConectaBD.Close(); }
     }

     //--------- Display estatus

     protected void K0_Exec(string instruccionSQL, params object[] e_valores)           // instruccion
     {
         // Keeps the three columns of the last row; they pass through a 'ç'-joined string and are
         // split again, so a value containing 'ç' shifts them.
         SqlCommand dataCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
         X9_Parametros(dataCommand, e_valores);
         G_ConectaBD.Open();

         try
         {
             SqlDataReader dataReader = dataCommand.ExecuteReader();
             while (dataReader.Read())
             {
                 G_Columnas = string.Format("{0}ç{1}ç{2}", dataReader[0], dataReader[1], dataReader[2]);
                 G_Col = G_Columnas.Split('ç');
                 LX_sta1 = G_Col[0];
                 LX_sta2 = G_Col[1];
                 LX_sta3 = G_Col[2];
             }
         }
         finally { G_ConectaBD.Close(); }
     }

     protected void X9_Parametros(SqlCommand e_comando, object[] e_valores)
     {
         if (e_valores == null) { return; }
         for (int L_i = 0; L_i < e_valores.Length; L_i++)
         {
             e_comando.Parameters.AddWithValue("@p" + L_i, string.Format("{0}", e_valores[L_i]));
         }
     }
}
