/*
 * Builds a signed-in user's navigation page from database calls: display settings, a header menu,
 * a three-level option menu and body text. Page_PreInit runs the loaders in order; they share one
 * connection, opened and closed around each command, and fields such as G_Col and G_String carry
 * each call's result to the next step. Page_Load applies background settings from ViewState.
 * Clicking an option stores its codes in session and sets LX_frame, and the header menu's exit
 * entry ends the session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

public partial class _quarimex_tra_menu : System.Web.UI.Page
{
    string G_String;
    string G_Renglones;
    string G_Columnas;
    int G_ind;
    int G_ind2;
    int G_ind3;
    string G_Cadena;

    /// <summary>
    /// One connection is shared by every query method, and each opens it and closes it in a
    /// finally, so the calls must run one after another and never nest.
    /// </summary>
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);

    /// <summary>
    /// Appended as a literal trailing argument to several of the command strings below.
    /// </summary>
    string   G_Clave = "'CLAVE_PLACEHOLDER'";
    private DataSet L_dataset = new DataSet();

    string[] G_Ren  = new string[20];
    string[] G_Col  = new string[20];

    /// <summary>
    /// Menu items by level, filled from index 1 by A2_LeeMenu; the sizes allow at most 49
    /// first-level items and 199 second-level and third-level items per request.
    /// </summary>
    MenuItem[] L_menuniv1 = new MenuItem[50];
    MenuItem[] L_menuniv2 = new MenuItem[200];
    MenuItem[] L_menuniv3 = new MenuItem[200];

    string L_nusr = "";
    string L_cusr = "";
    string L_cses = "";

    string L_nmod = "";
    string L_ntra = "";
    string L_nope = "";
    string L_ntop = "";       
    string L_nomt = "";
    string L_nomo = "";

    string[] G_Parte = new string[10];

    string L_javascript = "";

    /// <summary>
    /// These are public strings, set before this.DataBind() calls; LX_frame stays empty unless an
    /// option click sets it.
    /// </summary>
    public string LX_body = "";
    public string LX_frame = "";

    /// <summary>
    /// Runs on every request, postbacks included, so both menus are rebuilt before the click
    /// handlers read SelectedValue. Session values must be read first, because later queries pass
    /// L_nusr.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        A00_VariablesEntrada();
        K0_InicioREC();
        // Loads the user's option rows into the TABMENU table, passing the user number as @p0.
        A1_CreaTablas("TABMENU", "quarimex" + "$2013" + "..dt_a" + "$" + "_z" + "$" + "zzseltree @p0", L_nusr);
        A2_LeeMenu();
        // X0_exec leaves the last returned value in G_String, which becomes LX_body.
        X0_exec("quarimex" + "$2013" + "..dt_a" + "$" + "_a" + "$m" + "$" + "scr001 't" + "$" + "$'," + G_Clave);
        LX_body = G_String;
        this.DataBind();
    }

    protected void A00_VariablesEntrada()
    {
        // Cleared before Y2_DisGraf runs, so any error message it writes stays visible.
        lbltem.Text = "";

        // string.Format turns a missing session entry into an empty string instead of null.
        L_cusr = string.Format("{0}", Session["SG_cusr"]);
        L_nusr = string.Format("{0}", Session["SG_nusr"]);
        L_cses = string.Format("{0}", Session["SG_cses"]);

        // Stores the 18 display settings in ViewState for A1_DisGrafPag.
        Y2_DisGraf("quarimex" + "$2013" + "..dt_a" + "$" + "_z" + "$" + "zzrec_disgraf 't" + "$" + "$'," + G_Clave);
    }

    //------------------------------ Leen selector usuario -----------------------------------

    protected void K0_InicioREC()
    {
        // G_String from this call becomes the root item's caption.
        X0_exec("quarimex" + "$2013"+ "..dt_a" + "$" + "_z" + "$" + "zzsrec_base t" + "$" + "$");
        MenuItem L_MenItem1 = new MenuItem();

        // The root item has an empty value. Its children come from K01_LeeREC, and the "Salida"
        // entry, which men_rec_MenuItemClick recognizes, is added after them.
        L_MenItem1.Text = "&nbsp; &nbsp; " + G_String;
        L_MenItem1.Value = "";
        
        K01_LeeREC(L_MenItem1,"quarimex" + "$2013"+ "..dt_a" + "$" + "_z" + "$" + "zzsrec_no 't" + "$" + "$',@p0", L_nusr);
       
        K0_MenuItem2(L_MenItem1,"&nbsp; &nbsp; Salida","Salida");

        men_rec.Items.Add(L_MenItem1);
   }

   /// <summary>
   /// Adds one child per returned row, with the caption from the second column and the value
   /// "third:fourth". For example, columns 7, Ventas, A, 3 give the caption "Ventas" and the value
   /// "A:3". A SqlException shows a message and keeps the items already added; the connection is
   /// closed either way.
   /// </summary>
   protected void K01_LeeREC(MenuItem e_MenItem1,string instruccionSQL, params object[] e_valores)           // leer tabla
    {
        string L_texreg="";
        SqlCommand dataCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        X9_Parametros(dataCommand, e_valores);
        G_ConectaBD.Open();

        try
        {
            SqlDataReader dataReader = dataCommand.ExecuteReader();
            while (dataReader.Read())
            {
                // Columns are joined on 'ç' and split again, so the indexes hold only while no
                // value contains 'ç'.
                G_Columnas = string.Format("{0}" + "ç" + "{1}" + "ç" + "{2}" + "ç" + "{3}", dataReader[0], dataReader[1], dataReader[2], dataReader[3]);
                G_Col = G_Columnas.Split('ç');
                L_texreg = G_Col[2] + ":" + G_Col[3];
                K0_MenuItem2(e_MenItem1,"&nbsp; &nbsp; " + G_Col[1], L_texreg);
            }
        }
        catch (SqlException)
        {
            lbltem.Text = "Error: en el reconocedor";
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }

    /// <summary>
    /// Appends a new child with the given caption and value; used for both data rows and the fixed
    /// exit entry.
    /// </summary>
    protected void K0_MenuItem2(MenuItem e_MenuItem,string e_nomb,string e_val)
    {
        MenuItem Child_Item = new MenuItem();
        Child_Item.Text = e_nomb;
        Child_Item.Value = e_val;
        e_MenuItem.ChildItems.Add(Child_Item);
    }

    //----------------------------- Leen Menu de Opciones ----------------------

    protected void A1_CreaTablas(string e_nomtab, string instruccionSQL, params object[] e_valores)
    {    
        // Fills L_dataset's table e_nomtab with the command's rows. The adapter leaves a
        // connection it finds open, so it is closed explicitly; the finally closes it if Fill
        // throws, and the exception still propagates.
        SqlCommand dataCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        X9_Parametros(dataCommand, e_valores);
        SqlDataAdapter dataAdapter = new SqlDataAdapter(dataCommand);

        try
        {
            G_ConectaBD.Open();
            dataAdapter.Fill(L_dataset, e_nomtab);
            G_ConectaBD.Close();
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }

    /// <summary>
    /// Builds men_journal0 from TABMENU in row order. Column 1 gives the level, and a level-2 or
    /// level-3 row attaches to the latest item one level up, so each parent row must come before
    /// its children.
    /// </summary>
    protected void A2_LeeMenu()
    {
        string pagina = "";
        // Counters are incremented before use, so slot 0 of each array stays empty.
        G_ind = 0;
        G_ind2 = 0;
        G_ind3 = 0;

        foreach (DataRow L_drow in L_dataset.Tables["TABMENU"].Rows)
        {
            G_Renglones = string.Format("{0}" + "ç" + "{1}" + "ç" + "{2}" + "ç" + "{3}" + "ç" + "{4}" + "ç" + "{5}" + "ç" + "{6}" + "ç" + "{7}" + "ç" + "{8}", L_drow[0], L_drow[1], L_drow[2], L_drow[3], L_drow[4], L_drow[5], L_drow[6], L_drow[7], L_drow[8]);
            G_Ren = G_Renglones.Split('ç');
            
            // Only level-3 items carry all nine columns; the others get fixed fillers whose part 6
            // is "9". For example, the row A,1,Ventas,... gives "A|1|Ventas|X|X|X|9|X|X", which
            // matches no case in men_journal0_MenuItemClick.
            if (G_Ren[1].Equals("3"))
            {
                pagina = G_Ren[0] + "|" + G_Ren[1] + "|" + G_Ren[2] + "|" + G_Ren[3] + "|" + G_Ren[4] + "|" + G_Ren[5] + "|" + G_Ren[6] + "|" + G_Ren[7] + "|" + G_Ren[8];
            }
            else
            {
                pagina = G_Ren[0] + "|" + G_Ren[1] + "|" + G_Ren[2] + "|X|X|X|9|X|X";              
            }

            switch (G_Ren[1])
            {
                case "1":
                    G_ind++;
                    L_menuniv1[G_ind] = new MenuItem("&nbsp; &nbsp; " + G_Ren[2], pagina);
                    men_journal0.Items.Add(L_menuniv1[G_ind]);
                    break;
                case "2":
                    G_ind2++;
                    L_menuniv2[G_ind2] = new MenuItem("&nbsp; &nbsp; " + G_Ren[2], pagina);
                    L_menuniv1[G_ind].ChildItems.Add(L_menuniv2[G_ind2]);
                    break;
                case "3":
                    G_ind3++;
                    L_menuniv3[G_ind3] = new MenuItem("&nbsp; &nbsp; " + G_Ren[2], pagina);
                    L_menuniv2[G_ind2].ChildItems.Add(L_menuniv3[G_ind3]);
                    break;
                // A level other than 1, 2 or 3 adds no item and shows "Error".
                default: lbltem.Text = "Error"; break;
            }
        }
    }

    //------------------------------------ Page Load --------------------------------
    
     protected void Page_Load(object sender, EventArgs e)
     {
         A1_DisGrafPag();
     }

    /// <summary>
    /// Sets the form's background image and color from ViewState values stored by Y2_DisGraf,
    /// skipping either one when it is empty.
    /// </summary>
    protected void A1_DisGrafPag()
    {
        if (string.Format("{0}", this.ViewState["VY_FBAK"]).Length > 0) { this.Page.Form.Style.Add("background-image", string.Format("{0}", this.ViewState["VY_FBAK"]) ); }
        if (string.Format("{0}", this.ViewState["VY_FBGC"]).Length > 0) { this.Page.Form.Style.Add("background-color", string.Format("{0}", this.ViewState["VY_FBGC"]) ); }
    }

    //------------------------------------- Menu Venta -------------------------------
      
    protected void men_journal0_MenuItemClick(object sender, MenuEventArgs e)
    {
        // The value is the '|'-joined string built in A2_LeeMenu. For example,
        // "A|3|Alta|M1|T2|O3|1|x|Nom" splits into nine parts, and part 6, "1", selects case "1".
        G_Cadena = men_journal0.SelectedValue;
        G_Parte = G_Cadena.Split('|');

        // Session values are stored before the page choice, even when part 6 matches no case.
        B1_VariablesEnviar();

        // Part 6 values without a case, such as the "9" filler, leave LX_frame empty.
        switch (G_Parte[6])
        {
            case "0":
                LX_frame = "quarimex_tra_lent_ent.aspx";
                this.DataBind();
                break;

            case "1":        // lee interactivo
                LX_frame = "quarimex_tra_xent_ent.aspx";
                this.DataBind();
                break;

            case "2":        // lee pdv
                LX_frame = "quarimex_tra_xpdv.aspx";
                break;

            case "3":        // lee compras
                LX_frame = "quarimex_tra_xcmp.aspx";
                break;

            case "4":       // lee excel
                LX_frame = "quarimex_tra_xxls_ent.aspx";
                break;

            case "5":        // lee tiendas
                 LX_frame = "quarimex_tra_tlent.aspx";
                break;

            case "6":        // lee masivo
                LX_frame = "quarimex_tra_ilent.aspx";
                break;
        }

        // Rebinds after the switch so that every case's LX_frame reaches the page.
        this.DataBind();
    }

   //------------------------- Salida -----------------------

    protected void men_rec_MenuItemClick(object sender, MenuEventArgs e)
    {

        // Only the fixed exit entry acts here; the other header items do nothing.
        if (men_rec.SelectedValue.Equals("Salida"))             /*     SALIDA    */
        {          
            // L_nusr was read from session in Page_PreInit, so it is still set here before
            // Session.Clear.
            X0_exec("quarimex" + "$2013" + "..dt_a" + "$" + "$_$dses @p0", L_nusr);
            Session.Clear();
            // The redirect ends the response, so nothing after it runs.
            Response.Redirect("../quarimex_k_inisal.aspx");
        }
    }

    //-------------------- Pasa de menu a operacion --------------------

    protected void B1_VariablesEnviar()
    {
        // Copies parts 3, 4, 5, 8 and 2 of the selected value into session; for items below level
        // 3, every one of these except part 2 is "X".
        L_nmod = G_Parte[3];
        L_ntra = G_Parte[4];
        L_nope = G_Parte[5];
        // SG_ntop is always "1" from this menu, and SG_rxp and SG_pag are reset to "10" and "1" on
        // every selection.
        L_ntop = "1";
        L_nomt = G_Parte[8];
        L_nomo = G_Parte[2];

        Session["SG_nmod"] = L_nmod;
        Session["SG_ntra"] = L_ntra;
        Session["SG_nope"] = L_nope;
        Session["SG_ntop"] = L_ntop;
        Session["SG_nomt"] = L_nomt;
        Session["SG_nomo"] = L_nomo;

        Session["SG_rxp"] = "10";
        Session["SG_pag"] = "1";

     }

  //----------------------- Instruccion de SQL ---------------------------------

    protected void X0_exec(string instruccionSQL, params object[] e_valores)           // instruccion
    {
        // Keeps only the first column of the last row in G_String; with no rows, G_String keeps
        // its earlier value. The connection opens before the try and SQL errors are not caught, so
        // they reach the caller.
        SqlCommand dataCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        X9_Parametros(dataCommand, e_valores);
        G_ConectaBD.Open();
        
        try
        {
            SqlDataReader dataReader = dataCommand.ExecuteReader();
            while (dataReader.Read())
            {
                G_Columnas = string.Format("{0}ç", dataReader[0]);
                G_Col = G_Columnas.Split('ç');
                G_String = G_Col[0];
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

    /// <summary>
    /// Reads 18 columns per row with no parameters, and the last row wins, each value going to its
    /// own ViewState key. A SqlException only sets lbltem's text.
    /// </summary>
    protected void Y2_DisGraf(string instruccionSQL)           // leer tabla
    {
        SqlCommand dataCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();

        try
        {
            SqlDataReader dataReader = dataCommand.ExecuteReader();
            while (dataReader.Read())
            {
                G_Columnas = string.Format("{0}ç{1}ç{2}ç{3}ç{4}ç{5}ç{6}ç{7}ç{8}ç{9}ç{10}ç{11}ç{12}ç{13}ç{14}ç{15}ç{16}ç{17}", dataReader[0], dataReader[1], dataReader[2], dataReader[3], dataReader[4], dataReader[5], dataReader[6], dataReader[7], dataReader[8], dataReader[9], dataReader[10], dataReader[11], dataReader[12], dataReader[13], dataReader[14], dataReader[15], dataReader[16], dataReader[17]);
                G_Col = G_Columnas.Split('ç');

                this.ViewState["VY_PREC"] = G_Col[0];
                this.ViewState["VY_SREC"] = G_Col[1];
                this.ViewState["VY_DREC"] = G_Col[2];
                this.ViewState["VY_MBAK"] = G_Col[3];
                this.ViewState["VY_MBGC"] = G_Col[4];
                this.ViewState["VY_MBOX"] = G_Col[5];
                this.ViewState["VY_FBAK"] = G_Col[6];
                this.ViewState["VY_FBGC"] = G_Col[7];
                this.ViewState["VY_ABAK"] = G_Col[8];
                this.ViewState["VY_ABGC"] = G_Col[9];
                this.ViewState["VY_ALET"] = G_Col[10];
                this.ViewState["VY_MHEI"] = G_Col[11];
                this.ViewState["VY_MWID"] = G_Col[12];
                this.ViewState["VY_MEAT"] = G_Col[13];
                this.ViewState["VY_AHEI"] = G_Col[14];
                this.ViewState["VY_AWID"] = G_Col[15];
                this.ViewState["VY_AEAT"] = G_Col[16];
                this.ViewState["VY_AVIS"] = G_Col[17];
                
            }
        }
        catch (SqlException)   { lbltem.Text = "Error: en la lectura"; }
        finally                { G_ConectaBD.Close(); }
    }
}
