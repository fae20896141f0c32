/*
 * Shows one catalogue, chosen by the e_ncat query value, as a paged list box, with the catalogue's
 * name in the window title and a picture for the selected entry. The current page number lives in
 * ViewState under SV_npag, and the page count is read into X_maxp. Each paging button sets the
 * page, reloads the list with X0_LisCata, refreshes the count with X0_CataMax, and then rewrites
 * the "Pagina N de M" label. A double-click on an entry calls the generated fn_cata script, which
 * writes the entry's value into the opener window's form field named by e_napl and closes this
 * window.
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

public partial class _quarimex_tra_grf : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);     
    String G_Clave = "'CLAVE_PLACEHOLDER'";      
    String G_nombre = "";     
    String[] G_Col = new String[10]; 
    /// <summary>
    /// X_maxp holds the page count as text, as read by X0_CataMax, and X_npag is a scratch copy of
    /// the page number.
    /// </summary>
    String X_npag = "", X_maxp = "", L_ncat = "";

    /// <summary>
    /// Slots 1 to 8 receive the lines of the fn_cata script block on every load.
    /// </summary>
    public String[] G_scrip = new String[10];    
    String G_fig = "";
    String L_xcont="", L_xnam="", L_xval="";

    String G_Columnas;
    Int32 N_npag;
    String e_napl;

    protected void Page_Load(object sender, EventArgs e)
    {         
        // Double-clicking an entry passes the list's current value to fn_cata in the browser.
        liscata.Attributes.Add("ondblclick","fn_cata(document.getElementById('liscata').value);");
        
        // String.Format turns a missing query value into "", so the defaults below apply: "X" for
        // e_napl and "0" for the other values.
        e_napl = String.Format("{0}", Request.QueryString["e_napl"]);
        if (e_napl.Length.Equals(0)){e_napl="X";}  

        L_ncat  = String.Format("{0}", Request.QueryString["e_ncat"]);        
        if (L_ncat.Length.Equals(0)){L_ncat="0";} 

        L_xcont = String.Format("{0}", Request.QueryString["e_xcont"]);
        if (L_xcont.Length.Equals(0)){L_xcont="0";}
        
        L_xnam = String.Format("{0}", Request.QueryString["e_xnam"]);
        if (L_xnam.Length.Equals(0)){L_xnam="0";}

        L_xval = String.Format("{0}", Request.QueryString["e_xval"]);
        if (L_xval.Length.Equals(0)){L_xval="0";}
       
        // Runs on every request, postbacks included, so the title is rebuilt each time. If the
        // query returns no rows, the name stays "".
        X1_Nombre("quarimex$2013..dt_e$$_$cat_sel_cat @p0,"+G_Clave, L_ncat);
        
        Header.Title = "Catalogo .- "+G_nombre;

        G_scrip[1] = "<script language='JavaScript'> \n";
        G_scrip[2] = "<!-- \n";
        G_scrip[3] = "function fn_cata(e_val) { \n";
        // JavaScriptStringEncode with true adds the quotes, so e_napl "txtcve" yields
        // form1["txtcve"], and any quote inside the value is escaped.
        G_scrip[4] = " window.opener.form1["+HttpUtility.JavaScriptStringEncode(e_napl, true)+"].value=e_val;\n";
        G_scrip[5] = " self.close(); \n";
        G_scrip[6] = " }\n";
        G_scrip[7] = "--> \n";
        G_scrip[8] = "</script> \n";  
         
        // DataBind runs before the first-load branch on every request, after the title and the
        // script text are set.
        DataBind();
        
        if(!IsPostBack) // Pagina por primera vez
        {
            imgcat.ImageUrl = "../$gf/img_bas.gif";
            lbltit.Text     = "Nombre de Figura...";

            // The first load starts on page 1. The list and the count are then read with the
            // current search box and txtrxp values.
            ViewState["SV_npag"]=1;

            X0_LisCata("quarimex$2013..dt_e$$_$cat_grf @p0,@p1,@p2,@p3,@p4,@p5,@p6,"+G_Clave, L_ncat, txtbusc.Text, ViewState["SV_npag"], txtrxp.Text, L_xcont, L_xnam, L_xval);            
            X0_CataMax("quarimex$2013..dt_e$$_$cat_sel_max @p0,@p1,@p2,@p3,@p4,@p5,"+G_Clave, L_ncat, txtbusc.Text, txtrxp.Text, L_xcont, L_xnam, L_xval);
            lbltem.Text = "Pagina "+ViewState["SV_npag"]+" de "+X_maxp;            
        }
    }

    /// <summary>
    /// A new search resets to page 1, so the result never opens on a page beyond the new count.
    /// </summary>
    protected void imgbusc_Click(object sender, ImageClickEventArgs e)
    {
        ViewState["SV_npag"]=1;

        X0_LisCata("quarimex$2013..dt_e$$_$cat_grf @p0,@p1,@p2,@p3,@p4,@p5,@p6,"+G_Clave, L_ncat, txtbusc.Text, ViewState["SV_npag"], txtrxp.Text, L_xcont, L_xnam, L_xval);      
        X0_CataMax("quarimex$2013..dt_e$$_$cat_sel_max @p0,@p1,@p2,@p3,@p4,@p5,"+G_Clave, L_ncat, txtbusc.Text, txtrxp.Text, L_xcont, L_xnam, L_xval);
        lbltem.Text = "Pagina "+ViewState["SV_npag"]+" de "+X_maxp;
    }

    protected void imbtope_Click(object sender, ImageClickEventArgs e)
    {
        ViewState["SV_npag"]=1;
       
        X0_LisCata("quarimex$2013..dt_e$$_$cat_grf @p0,@p1,@p2,@p3,@p4,@p5,@p6,"+G_Clave, L_ncat, txtbusc.Text, ViewState["SV_npag"], txtrxp.Text, L_xcont, L_xnam, L_xval);      
        X0_CataMax("quarimex$2013..dt_e$$_$cat_sel_max @p0,@p1,@p2,@p3,@p4,@p5,"+G_Clave, L_ncat, txtbusc.Text, txtrxp.Text, L_xcont, L_xnam, L_xval);
        lbltem.Text = "Pagina "+ViewState["SV_npag"]+" de "+X_maxp;
    }

    protected void imbatra_Click(object sender, ImageClickEventArgs e)
    {
        // Going back from page 1 gives 0, which is held at 1, while page 3 becomes 2. Reading
        // through String.Format copes with SV_npag stored either as a number or as the text that
        // imbfondo_Click stores.
        X_npag = String.Format("{0}", ViewState["SV_npag"]); N_npag = Convert.ToInt32(X_npag) - 1;
        
        if(N_npag<1){ViewState["SV_npag"]=1;}
        else{ ViewState["SV_npag"] = Convert.ToInt32(X_npag) - 1;}
        
        X0_LisCata("quarimex$2013..dt_e$$_$cat_grf @p0,@p1,@p2,@p3,@p4,@p5,@p6,"+G_Clave, L_ncat, txtbusc.Text, ViewState["SV_npag"], txtrxp.Text, L_xcont, L_xnam, L_xval);                
        X0_CataMax("quarimex$2013..dt_e$$_$cat_sel_max @p0,@p1,@p2,@p3,@p4,@p5,"+G_Clave, L_ncat, txtbusc.Text, txtrxp.Text, L_xcont, L_xnam, L_xval);
        lbltem.Text = "Pagina "+ViewState["SV_npag"]+" de "+X_maxp;
    }

    protected void imbadel_Click(object sender, ImageClickEventArgs e)
    {  
        // The page is incremented before the count is known, so it is clamped against a fresh
        // count below.
        X_npag = String.Format("{0}", ViewState["SV_npag"]); ViewState["SV_npag"] = Convert.ToInt32(X_npag) + 1;

        // The count is read before the list so that the clamp below uses the current value.
        X0_CataMax("quarimex$2013..dt_e$$_$cat_sel_max @p0,@p1,@p2,@p3,@p4,@p5,"+G_Clave, L_ncat, txtbusc.Text, txtrxp.Text, L_xcont, L_xnam, L_xval);            
      
        // At page 5 of 5, the increment gives 6, which is set back to 5, so the last page is
        // reloaded.
        X_npag = String.Format("{0}", ViewState["SV_npag"]); if(Convert.ToInt32(X_npag)>Convert.ToInt32(X_maxp)){ViewState["SV_npag"]=X_maxp;}
       
        X0_LisCata("quarimex$2013..dt_e$$_$cat_grf @p0,@p1,@p2,@p3,@p4,@p5,@p6,"+G_Clave, L_ncat, txtbusc.Text, ViewState["SV_npag"], txtrxp.Text, L_xcont, L_xnam, L_xval);                
        lbltem.Text = "Pagina "+ViewState["SV_npag"]+" de "+X_maxp;
    }

    protected void imbfondo_Click(object sender, ImageClickEventArgs e)
    {
        X0_CataMax("quarimex$2013..dt_e$$_$cat_sel_max @p0,@p1,@p2,@p3,@p4,@p5,"+G_Clave, L_ncat, txtbusc.Text, txtrxp.Text, L_xcont, L_xnam, L_xval);
       
        // The last page is the count itself, stored as text, so the list query gets that page
        // number.
        ViewState["SV_npag"] = X_maxp;
       
        X0_LisCata("quarimex$2013..dt_e$$_$cat_grf @p0,@p1,@p2,@p3,@p4,@p5,@p6,"+G_Clave, L_ncat, txtbusc.Text, ViewState["SV_npag"], txtrxp.Text, L_xcont, L_xnam, L_xval);                
        lbltem.Text = "Pagina "+ViewState["SV_npag"]+" de "+X_maxp;
    }

    protected void X0_LisCata(String instruccionSQL, params Object[] valores)
    { 
        // Clearing first makes each call replace the list contents instead of adding to them.
        liscata.Items.Clear(); 
        SqlCommand M_leecmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { M_leecmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value); }
        // Open sits before the try, so a failure to connect is not turned into the title message
        // below.
        G_ConectaBD.Open();

        try   { SqlDataReader sdrdatos = M_leecmd.ExecuteReader(); 
        while (sdrdatos.Read()) { ListItem item = new ListItem();                                   

            // Joining the value and the text with 'ç' and splitting again gives G_Col[0] as the
            // item value and G_Col[1] as the shown text.
            G_Columnas=String.Format("{0}ç{1}",sdrdatos[0],sdrdatos[1]); 
            G_Col = G_Columnas.Split('ç');
            item.Value = G_Col[0];
            item.Text  = G_Col[1]; 
            liscata.Items.Add(item);
        } }
        // The error goes to the title, which the paging handlers do not overwrite.
        catch (SqlException )
        { lbltit.Text = "Error: en el reconocedor"; } 
        finally { G_ConectaBD.Close(); } 
    }

    /// <summary>
    /// Keeps the last row's first column as the page count, X_maxp. With no rows, X_maxp keeps its
    /// earlier value; on an error it is one page, and the title shows the error.
    /// </summary>
    protected void X0_CataMax(String instruccionSQL, params Object[] valores)
    {  
        SqlCommand M_leecmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { M_leecmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value); }
        G_ConectaBD.Open(); 

        try   { SqlDataReader sdrdatos = M_leecmd.ExecuteReader(); 
        while (sdrdatos.Read())   {           
            
            // The trailing 'ç' makes the split give the whole value as G_Col[0]: "4" becomes "4ç",
            // which splits to "4" and "".
            G_Columnas=String.Format("{0}ç",sdrdatos[0]);                                   
            G_Col = G_Columnas.Split('ç');
            X_maxp=G_Col[0];      
        } }                   
        catch (SqlException)
        { lbltit.Text = "Error: en la lectura"; X_maxp = "1"; } 
        finally { G_ConectaBD.Close();                  } 
    }

    /// <summary>
    /// Keeps the first column of the last row read in G_nombre, for the window title. The error
    /// text goes to the page label, which the first load and each paging handler overwrite
    /// afterward, but a selection change does not.
    /// </summary>
    protected void X1_Nombre(String instruccionSQL, params Object[] valores)
    {         
        SqlCommand M_leecmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (Int32 i = 0; i < valores.Length; i++) { M_leecmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value); }
        G_ConectaBD.Open();

        try   { SqlDataReader sdrdatos = M_leecmd.ExecuteReader(); 
        while (sdrdatos.Read()) {  
        
            G_Columnas=String.Format("{0}ç",sdrdatos[0]);
            G_Col = G_Columnas.Split('ç');
            G_nombre=G_Col[0];  
        } }
        catch (SqlException)
        { lbltem.Text = "Error: en la lectura";         } 
        finally { G_ConectaBD.Close();                  } 
    }


    protected void liscata_SelectedIndexChanged(object sender, EventArgs e)
    {
        // ListControl.Text returns the selected value, so the title shows the key of the chosen
        // entry.
        lbltit.Text=       "Clave : "+liscata.Text;
        
        // The picture path combines the catalogue and the key: catalogue "12" with key "A7" gives
        // "../$gf/12/fig_A7.gif".
        G_fig = "../$gf/" + L_ncat + "/fig_" + liscata.SelectedValue + ".gif";         
        imgcat.ImageUrl=G_fig;
    }

}
