/*
 * Drives the web application end to end, with one xUnit test for each job. Each test signs in or
 * opens a page through a Sitio session, clicks menu entries and link buttons, and checks the
 * returned HTML, the final URL and rows read with SQL. A Sitio instance carries its session from
 * one click to the next, so the order of steps inside a test matters. Guid-based names keep
 * uploads and tickets apart between runs. try/finally blocks restore the user's progreso value and
 * delete uploaded files, and Raiz locates the site root for checks on disk.
 */
using System.Text.RegularExpressions;

/// <summary>One test a job, driven over HTTP as a user would, checking the page and the rows.</summary>
public class TrabajosTests
{
    [Fact]
    public void Entrada_abre_el_menu_y_rechaza_una_clave_mala()
    {
        // Counting demo's sesion rows before signing in lets the next check demand exactly one new
        // row, whatever earlier tests left behind.
        int L_antes = int.Parse(Db.Uno("SELECT count(*) FROM sesion WHERE nusr = 'demo'"));
        Sitio L_s = Sitio.Entra();
        // Entra with no arguments must land on the transaction menu; any other path means the
        // default sign-in did not succeed.
        Assert.EndsWith("/src/quarimex_tra_menu.aspx", L_s.Url.AbsolutePath);
        Assert.Equal(L_antes + 1, int.Parse(Db.Uno("SELECT count(*) FROM sesion WHERE nusr = 'demo'")));

        // A wrong password for the same user must not reach the menu: the site stays on the start
        // page and shows the reason in lblmens.
        Sitio L_mal = Sitio.Entra("demo", "otra");
        Assert.EndsWith("/quarimex_k_inisal.aspx", L_mal.Url.AbsolutePath);
        Assert.Equal("Usuario o clave incorrectos", L_mal.Texto("lblmens"));
    }

    [Fact]
    public void Menu_muestra_el_arbol_y_abre_la_entrada_de_cada_tipo()
    {
        Sitio L_s = Sitio.Entra();
        // The content type is compared as a whole string, so a different charset spelling fails
        // this test.
        Assert.Equal("text/html; charset=utf-8", L_s.Tipo);
        Assert.Contains("Quarimex transacciones: elija una operacion del menu.", L_s.Html);
        Assert.Contains("id=\"form1\" style=\"background-color:#EEF2F7;\"", L_s.Html);
        Assert.Contains("&nbsp; &nbsp; Usuario</a>", L_s.Html);
        Assert.Contains("&nbsp; &nbsp; Perfil</a>", L_s.Html);

        var L_tipos = new[] {
            ("Archivo de clientes", "quarimex_tra_lent_ent.aspx", "quarimex_tra_xflifrm.aspx"),
            ("Lista de precios", "quarimex_tra_xent_ent.aspx", "quarimex_tra_xlisfrm.aspx"),
            ("Punto de venta", "quarimex_tra_xpdv.aspx", "quarimex_tra_xpdv.aspx"),
            ("Compras", "quarimex_tra_xcmp.aspx", "quarimex_tra_xcmp.aspx"),
            ("Excel de ventas", "quarimex_tra_xxls_ent.aspx", "quarimex_tra_xlsfrm.aspx"),
            ("Tiendas", "quarimex_tra_tlent.aspx", "quarimex_tra_txflifrm.aspx"),
            ("Carga masiva", "quarimex_tra_ilent.aspx", "quarimex_tra_xflifrm.aspx") };
        foreach ((string L_nombre, string L_entrada, string L_form) in L_tipos)
        {
            // Each type is opened from a freshly loaded menu page, and the item text includes the
            // dotted prefix the tree shows before each name, so labels must match exactly.
            L_s.Get("quarimex_tra_menu.aspx").Menu("men_journal0", "· · · · " + L_nombre);
            // The menu answer points at the entry page through src, and requesting that entry page
            // must end on the form. For Punto de venta and Compras the entry page is the form
            // itself.
            Assert.Contains("src='" + L_entrada + "'", L_s.Html);
            Assert.EndsWith("/src/" + L_form, L_s.Get(L_entrada).Url.AbsolutePath);
        }
        // The last click left the operation in the session.
        L_s.Get("quarimex_tra_xlisenc.aspx");
        // Carga masiva is last in L_tipos, so the header shows it; reordering the array changes
        // the expected label.
        Assert.Equal("(Operacion: .- Carga masiva)", L_s.Texto("lbloper"));
        Assert.Equal("Transaccion: Captura", L_s.Texto("lbltran"));
    }

    [Fact]
    public void Salida_cierra_la_sesion_y_vuelve_al_inicio()
    {
        // Salida sits under men_rec, not under men_journal0 where the job types are.
        Sitio L_s = Sitio.Entra().Menu("men_rec", "Salida");
        Assert.EndsWith("/quarimex_k_inisal.aspx", L_s.Url.AbsolutePath);
        // The query counts every open demo row, so it passes only if none is left without fin,
        // including rows from earlier sign-ins.
        Assert.Equal("0", Db.Uno("SELECT count(*) FROM sesion WHERE nusr = 'demo' AND fin IS NULL"));
        // The session is cleared: the menu has no user.
        Assert.DoesNotContain("Perfil", L_s.Get("src/quarimex_tra_menu.aspx").Html);
    }

    [Fact]
    public void Catalogo_pagina_busca_y_muestra_la_figura()
    {
        // Opened without signing in. e_ncat picks the catalog, and e_napl names the opener field
        // that a chosen value is written to, as the script check shows.
        Sitio L_s = new Sitio().Get("src/w_rem.aspx?e_ncat=1&e_napl=txtfig");
        Assert.Matches("<title>\\s*Catalogo .- Figuras geometricas\\s*</title>", L_s.Html);
        Assert.Contains("window.opener.form1[\"txtfig\"].value=e_val;", L_s.Html);
        // Keys 1 to 10 fill page 1, and page 2 holds 11 and 12, so 12 entries at 10 per page give
        // 2 pages.
        Assert.Equal(Enumerable.Range(1, 10).Select(L_i => L_i.ToString()), L_s.Opciones("liscata"));
        Assert.Equal("Pagina 1 de 2", L_s.Texto("lbltem"));

        // Image buttons post as name.x and name.y. imbadel moves one page forward, so from page 1
        // it shows 11 and 12.
        L_s.Post(("imbadel.x", "1"), ("imbadel.y", "1"));
        Assert.Equal(new[] { "11", "12" }, L_s.Opciones("liscata"));
        // A second forward click on the last page stays on page 2 instead of passing the end.
        L_s.Post(("imbadel.x", "1"), ("imbadel.y", "1"));
        Assert.Equal("Pagina 2 de 2", L_s.Texto("lbltem"));
        // imbatra steps back, imbfondo jumps to the last page and imbtope jumps to the first,
        // checked by the label or the first key.
        L_s.Post(("imbatra.x", "1"), ("imbatra.y", "1"));
        Assert.Equal("Pagina 1 de 2", L_s.Texto("lbltem"));
        L_s.Post(("imbfondo.x", "1"), ("imbfondo.y", "1"));
        Assert.Equal(new[] { "11", "12" }, L_s.Opciones("liscata"));
        L_s.Post(("imbtope.x", "1"), ("imbtope.y", "1"));
        Assert.Equal("1", L_s.Opciones("liscata")[0]);

        // The search narrows the list to keys 1, 2 and 7, which fit on one page, so the pager
        // reads 1 of 1.
        L_s.Post(("txtbusc", "CU"), ("imgbusc.x", "1"), ("imgbusc.y", "1"));
        Assert.Equal(new[] { "1", "2", "7" }, L_s.Opciones("liscata"));
        Assert.Equal("Pagina 1 de 1", L_s.Texto("lbltem"));

        // Choosing key 7 posts the list change. Both the title and the picture path come from that
        // key, under the folder for catalog 1.
        L_s.Evento("liscata", "", ("liscata", "7"));
        Assert.Equal("Clave : 7", L_s.Texto("lbltit"));
        Assert.Contains("src=\"../$gf/1/fig_7.gif\"", L_s.Html);
        // The first three bytes must be the GIF signature, which shows the path serves an image
        // rather than an error page.
        Assert.Equal("GIF", new Sitio().Get("$gf/1/fig_7.gif").Html.Substring(0, 3));

        // A search that finds nothing leaves the list empty on one page.
        L_s.Post(("txtbusc", "zz"), ("imgbusc.x", "1"), ("imgbusc.y", "1"));
        Assert.Empty(L_s.Opciones("liscata"));
        Assert.Equal("Pagina 1 de 1", L_s.Texto("lbltem"));
    }

    [Fact]
    public void Carga_de_grafico_guarda_el_archivo_en_Graficos()
    {
        // A Guid fragment makes the name unique per run, so it cannot clash with pictures already
        // in Graficos, and finally deletes only this file.
        string L_nombre = "t" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".gif";
        Sitio L_s = new Sitio().Get("src/quarimex_tra_upload.aspx?e_napl=txtlogo");
        Assert.Contains("src=\"../Graficos/cargarsuimagen.gif\"", L_s.Html);
        try
        {
            // lnkfunl posts the file under fup_logo. The page then puts the stored name in
            // txtgraf, shows the picture and writes X_GRAF back to the opener's txtlogo.
            L_s.Evento("lnkfunl", "", ("fup_logo", L_nombre));
            Assert.Equal(L_nombre, L_s.Valor("txtgraf"));
            Assert.Contains("src=\"../Graficos/" + L_nombre + "\"", L_s.Html);
            Assert.Contains("window.opener.form1[\"txtlogo\"].value=X_GRAF;", L_s.Html);
            // The picture is fetched through the site rather than from disk, so the stored name
            // must also work as a URL.
            Assert.Equal("GIF", new Sitio().Get("Graficos/" + L_nombre).Html);

            // A file that is not a picture is not kept, and the picture chosen before stays.
            L_s.Evento("lnkfunl", "", ("fup_logo", "notas.txt"));
            // This check goes to disk through Raiz, because the rejected name would never be shown
            // on the page.
            Assert.False(File.Exists(Path.Combine(Raiz(), "Graficos", "notas.txt")));
            Assert.Equal(L_nombre, L_s.Valor("txtgraf"));
        }
        finally { File.Delete(Path.Combine(Raiz(), "Graficos", L_nombre)); File.Delete(Path.Combine(Raiz(), "Graficos", "notas.txt")); }
    }

    [Fact]
    public void Excel_prepara_rechaza_guarda_el_registro_envia_y_actualiza()
    {
        // Three rows: spaces around the fields must be removed by preparing, and the third row's
        // empty second field produces the error further down.
        string L_archi = Db.Lote("101", "P", " A1 , Uno ,3", "A2,Dos,2", "A3,,5");
        Sitio L_s = Sitio.Operacion("· · · · Excel de ventas", "quarimex_tra_xlsfrm.aspx");

        L_s.Paso("lnkprep", L_archi);
        Assert.Equal("Preparados 3 registros de " + L_archi, L_s.Texto("lblmens"));
        // The expected '1:P:A1,Uno,3' shows that row 1 stays in state P and that ' A1 , Uno ,3'
        // loses its padding.
        Assert.Equal("1:P:A1,Uno,3", Db.Renglones(L_archi)[0]);

        L_s.Paso("lnkvali", L_archi);
        // Each grid row is number|text|state|reason. Row 3 gets E because its second field is
        // empty.
        Assert.Equal(new[] { "1|A1,Uno,3|V|", "2|A2,Dos,2|V|", "3|A3,,5|E|el campo 2 esta vacio" }, L_s.Tabla("grdren"));
        // Sending while an E row remains keeps the user on the form with the correction message,
        // and no movements are written.
        L_s.Paso("lnkfenv", L_archi);
        Assert.EndsWith("/quarimex_tra_xlsfrm.aspx", L_s.Url.AbsolutePath);
        Assert.Equal("Necesitas Corregir ,Revisa el Diagnostico?", L_s.Texto("lblmens"));
        Assert.Equal(0, Db.Movimientos(L_archi));

        // The failing row's number is read from the grid rather than fixed, then the row is
        // rewritten with its second field filled.
        string L_malo = L_s.Tabla("grdren").Single(L_r => L_r.Contains("|E|")).Split('|')[0];
        L_s.Paso("lnkmodi", L_archi, ("txtid", L_malo), ("txtxreg", "A3,Tres,5"));
        // Saving a row prepares the file again, so the message joins both parts and the edited row
        // returns to state P.
        Assert.Equal("Registro guardado. Preparados 3 registros de " + L_archi, L_s.Texto("lblmens"));
        Assert.Equal("3:P:A3,Tres,5", Db.Renglones(L_archi)[2]);

        // With no E rows left, sending moves to xlsfenv, applies all three rows and puts every row
        // in state A.
        L_s.Paso("lnkfenv", L_archi);
        Assert.EndsWith("/quarimex_tra_xlsfenv.aspx", L_s.Url.AbsolutePath);
        Assert.Contains("<p>Excel de ventas: clave, descripcion, cantidad.</p>", L_s.Html);
        Assert.Equal("Actualizacion terminada: 3 aplicados de 3", L_s.Texto("lblemp"));
        Assert.All(Db.Renglones(L_archi), L_r => Assert.Contains(":A:", L_r));
        Assert.Equal(3, Db.Movimientos(L_archi));
        // Exactly one format is listed after the send, and its number is reused for the access and
        // delete steps.
        string L_nfor = Assert.Single(L_s.Opciones("lstseg"));

        // lnkacce without a selection must raise the alert instead of opening the report.
        L_s.Evento("lnkacce");
        Assert.Contains("alert('Necesitas Seleccionar algun Formato?');", L_s.Html);
        L_s.Evento("lnkacce", "", ("lstseg", L_nfor));
        Assert.Contains("window.open('quarimex_tra_rep.aspx?t_nfor=" + L_nfor + "'", L_s.Html);
        L_s.Evento("lnkelim", "", ("lstseg", L_nfor));
        Assert.Equal("Formatos eliminados: 1", L_s.Texto("lblemp"));
        Assert.Empty(L_s.Opciones("lstseg"));

        // This batch starts in state V. The test goes back to the form with lnkregr and calls
        // lnkactu directly, with no prepare or validate, and both rows are applied.
        string L_valido = Db.Lote("101", "V", "B1,x,1", "B2,y,2");
        L_s.Evento("lnkregr").Paso("lnkactu", L_valido);
        Assert.Equal("Actualizacion terminada: 2 aplicados de 2", L_s.Texto("lblmens"));
        Assert.Equal(2, Db.Movimientos(L_valido));
    }

    [Fact]
    public void Paginas_de_espera_esperan_al_usuario_y_vuelven_al_formulario()
    {
        Sitio L_s = Sitio.Operacion("· · · · Excel de ventas", "quarimex_tra_xlsfrm.aspx");
        // ventas.xls is a fixed name here. Validate and add are only checked for their completion
        // messages.
        L_s.Paso("lnkvali", "ventas.xls");
        Assert.Equal("Validacion Completada...", L_s.Texto("lblmens"));
        L_s.Paso("lnkagre", "ventas.xls");
        Assert.Equal("Agregacion Completada...", L_s.Texto("lblmens"));
        try
        {
            // While progreso is '1', every listed page must stay put and carry a refresh tag.
            // finally restores '9' even when an assertion fails, so later tests as demo are not
            // left waiting.
            Db.Filas("UPDATE usuario SET progreso = '1' WHERE nusr = 'demo'");
            foreach (string L_pag in new[] { "quarimex_tra_xlsvali_i.aspx", "quarimex_tra_xxlsins_i.aspx", "t__quarimex_tra_xins_i.aspx",
                                             "quarimex_tra_tfflienv_i.aspx", "quarimex_tra_xlsfact_i.aspx" })
            {
                L_s.Get(L_pag);
                Assert.EndsWith("/" + L_pag, L_s.Url.AbsolutePath);
                Assert.Contains("<p>Excel de ventas: clave, descripcion, cantidad.</p>", L_s.Html);
                Assert.Contains("http-equiv=\"refresh\"", L_s.Html);
            }
        }
        finally { Db.Filas("UPDATE usuario SET progreso = '9' WHERE nusr = 'demo'"); }
        // With progreso back at '9', these two waiting pages redirect to different forms, so each
        // target is checked on its own.
        Assert.EndsWith("/quarimex_tra_xlisfrm.aspx", L_s.Get("t__quarimex_tra_xins_i.aspx").Url.AbsolutePath);
        Assert.EndsWith("/quarimex_tra_txflifrm.aspx", L_s.Get("quarimex_tra_xlsfact_i.aspx").Url.AbsolutePath);
    }

    [Fact]
    public void Lista_barra_prepara_valida_actualiza_y_borra_formato_con_movimientos()
    {
        // P3 has one field where two are expected, so it fails validation below; ' 10 ' is trimmed
        // to 10 when prepared.
        string L_archi = Db.Lote("102", "P", "P1, 10 ", "P2,20", "P3");
        Sitio L_s = Sitio.Operacion("· · · · Lista de precios", "quarimex_tra_xlisfrm.aspx");

        // lnkbarr loads the file into the list bar. It must hide lnkcanc and wire the add button
        // to the waiting page, and later clicks act on that file without naming it.
        L_s.Paso("lnkbarr", L_archi);
        Assert.Equal("(Operacion: .- Lista de precios)", L_s.Texto("lbloper"));
        Assert.DoesNotContain("lnkcanc", L_s.Html);
        Assert.Contains("function fn_agregar() { window.open('t__quarimex_tra_xins_i.aspx'", L_s.Html);
        L_s.Evento("lnkprep");
        Assert.Equal("Preparados 3 registros de " + L_archi, L_s.Texto("lblmens"));
        Assert.Equal("1:P:P1,10", Db.Renglones(L_archi)[0]);

        // Each action is preceded by a fresh lnkbarr for the same file.
        L_s.Paso("lnkbarr", L_archi).Evento("lnkvali");
        Assert.Equal("2 validos de 3; renglon 3: tiene 1 campos, se esperan 2", L_s.Texto("lblmens"));
        L_s.Paso("lnkbarr", L_archi).Evento("lnkactu");
        // Only the 2 valid rows of 3 are applied, and only they count as movements.
        Assert.Equal("Actualizacion terminada: 2 aplicados de 3", L_s.Texto("lblmens"));
        Assert.Equal(2, Db.Movimientos(L_archi));

        // A report format of this file, then the list form's formats page.
        Assert.EndsWith("/Sa_Adoc1_ds_xfliactrep.aspx", L_s.Get("quarimex_tra_xlisfrm.aspx").Paso("lnkarep", L_archi).Url.AbsolutePath);
        // lnkform opens the formats page for the file, which lists the single format lnkarep has
        // just made.
        L_s.Get("quarimex_tra_xlisfrm.aspx").Paso("lnkform", L_archi);
        string L_nfor = Assert.Single(L_s.Opciones("lstseg"));
        L_s.Evento("lnkacce", "", ("lstseg", L_nfor));
        Assert.Contains("window.open('quarimex_tra_rep_ir.aspx?t_nfor=" + L_nfor + "'", L_s.Html);
        L_s.Evento("lnkelim");
        Assert.Contains("alert('Necesitas Seleccionar algun Formato?');", L_s.Html);
        // Deleting a format here also removes the file's 2 movements, which brings the count back
        // to zero.
        L_s.Evento("lnkelim", "", ("lstseg", L_nfor));
        Assert.Equal("Formatos eliminados: 1; movimientos eliminados: 2", L_s.Texto("lblemp"));
        Assert.Equal(0, Db.Movimientos(L_archi));
    }

    [Fact]
    public void Archivo_valida_actualiza_con_y_sin_reporte_y_borra_formato()
    {
        // C2 has two fields where three are expected, which makes it the invalid row.
        string L_archi = Db.Lote("103", "P", "C1,Ana,Puebla", "C2,Luis", "C3,Eva,Merida");
        Sitio L_s = Sitio.Operacion("· · · · Archivo de clientes", "quarimex_tra_xflifrm.aspx");
        L_s.Paso("lnkvali", L_archi);
        Assert.Equal("2 validos de 3; renglon 2: tiene 2 campos, se esperan 3", L_s.Texto("lblmens"));
        L_s.Paso("lnkactu", L_archi);
        Assert.Equal("Actualizacion terminada: 2 aplicados de 3", L_s.Texto("lblmens"));
        Assert.Equal(2, Db.Movimientos(L_archi));

        string L_valido = Db.Lote("103", "V", "D1,a,b", "D2,c,d");
        // For a file that is already valid, lnkarep applies the rows and builds a report format in
        // one step.
        L_s.Paso("lnkarep", L_valido);
        Assert.EndsWith("/Sa_Adoc1_ds_xfliactrep.aspx", L_s.Url.AbsolutePath);
        Assert.Equal(2, Db.Movimientos(L_valido));
        string L_nfor = Assert.Single(L_s.Opciones("lstseg"));
        // The format's lines are numbered 0, 1 and 2.
        Assert.Equal(new[] { "0", "1", "2" }, Db.Filas("SELECT nlin FROM formato_lin WHERE nfor = $1::int ORDER BY nlin", L_nfor));

        // Back on the form, lnkform for the same file reaches fflienv_ir and lists the same format
        // number.
        L_s.Evento("lnkregr").Paso("lnkform", L_valido);
        Assert.EndsWith("/quarimex_tra_fflienv_ir.aspx", L_s.Url.AbsolutePath);
        Assert.Equal(L_nfor, Assert.Single(L_s.Opciones("lstseg")));
        L_s.Evento("lnkacce", "", ("lstseg", L_nfor));
        Assert.Contains("window.open('quarimex_tra_rep_ir.aspx?t_nfor=" + L_nfor + "'", L_s.Html);
        L_s.Evento("lnkelim", "", ("lstseg", L_nfor));
        Assert.Equal("Formatos eliminados: 1; movimientos eliminados: 2", L_s.Texto("lblemp"));
    }

    [Fact]
    public void Tiendas_envia_solo_un_archivo_valido()
    {
        // Both files have two rows; in the bad one, the second field of T1 is empty.
        string L_bueno = Db.Lote("105", "P", "T1,A1,4", "T2,A2,1");
        string L_malo = Db.Lote("105", "P", "T1,,4", "T2,A2,1");
        Sitio L_s = Sitio.Operacion("· · · · Tiendas", "quarimex_tra_txflifrm.aspx");

        // lnkenvi applies a clean file in one click, with no separate validate step.
        L_s.Paso("lnkenvi", L_bueno);
        Assert.Equal("Actualizacion terminada: 2 aplicados de 2", L_s.Texto("lblmens"));
        Assert.Equal(2, Db.Movimientos(L_bueno));
        L_s.Paso("lnkenvi", L_malo);
        Assert.Equal("Necesitas Corregir?", L_s.Texto("lblmens").Trim());
        Assert.Equal(0, Db.Movimientos(L_malo));

        // lnkform reaches the formats page only for the valid file. For the bad file it stays on
        // the form with the correction message, and lnkespe does the same.
        Assert.EndsWith("/quarimex_tra_fflienv_ir.aspx", L_s.Paso("lnkform", L_bueno).Url.AbsolutePath);
        L_s.Get("quarimex_tra_txflifrm.aspx").Paso("lnkform", L_malo);
        Assert.EndsWith("/quarimex_tra_txflifrm.aspx", L_s.Url.AbsolutePath);
        Assert.Equal("Necesitas Corregir?", L_s.Texto("lblmens").Trim());
        Assert.EndsWith("/quarimex_tra_txflifrm.aspx", L_s.Paso("lnkespe", L_malo).Url.AbsolutePath);

        // A file name with an apostrophe is a value like any other.
        Db.Filas("UPDATE renglon SET archi = $1 || archi WHERE archi = $2", "d'", L_bueno);
        // The renamed file must still reach the formats page; if the apostrophe broke the lookup,
        // the page would stay on the form.
        Assert.EndsWith("/quarimex_tra_fflienv_ir.aspx", L_s.Paso("lnkform", "d'" + L_bueno).Url.AbsolutePath);
    }

    [Fact]
    public void Punto_de_venta_agrega_el_renglon_y_deja_el_estado()
    {
        // A Guid-based ticket keeps rows from earlier runs out of the single expected row.
        string L_ticket = "tk" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Sitio L_s = Sitio.Operacion("· · · · Punto de venta", "quarimex_tra_xpdv.aspx");
        // One click adds the row already in state V and shows the zpdv page, which refreshes back
        // to xpdv.
        L_s.Evento("lnkagre", "", ("txtarchi", L_ticket), ("txtcbar", "7501"), ("txtcant", "3"));
        Assert.EndsWith("/t__quarimex_tra_zpdv.aspx", L_s.Url.AbsolutePath);
        Assert.Contains("url=quarimex_tra_xpdv.aspx", L_s.Html);
        Assert.Equal(new[] { "1:V:7501,3" }, Db.Renglones(L_ticket));

        L_s.Get("quarimex_tra_xpdv.aspx");
        // The three status labels are joined with spaces; after the add they read Validado, 1 and
        // 1, and the ticket stays in txtarchi.
        Assert.Equal("Validado 1 1", L_s.Texto("lblsta1") + " " + L_s.Texto("lblsta2") + " " + L_s.Texto("lblsta3"));
        Assert.Equal(L_ticket, L_s.Valor("txtarchi"));
    }

    [Fact]
    public void Compras_prepara_los_dos_archivos()
    {
        string L_pedido = Db.Lote("108", "E", " PR1 ,A1,10");
        string L_recepcion = Db.Lote("109", "E", "PR1,A1, 8 ");
        Sitio L_s = Sitio.Operacion("· · · · Compras", "quarimex_tra_xcmp.aspx");
        // Each txtnope is paired with its txtarchi, and one lnkprep prepares both files to state P
        // with their padding removed.
        L_s.Evento("lnkprep", "", ("txtnope1", "108"), ("txtarchi1", L_pedido), ("txtnope2", "109"), ("txtarchi2", L_recepcion));
        Assert.Contains("url=quarimex_tra_xcmp.aspx", L_s.Html);
        Assert.Equal(new[] { "1:P:PR1,A1,10" }, Db.Renglones(L_pedido));
        Assert.Equal(new[] { "1:P:PR1,A1,8" }, Db.Renglones(L_recepcion));
        // The message names the second file, so after returning, the page reports the last file
        // prepared.
        Assert.Equal("Preparados 1 registros de " + L_recepcion, L_s.Get("quarimex_tra_xcmp.aspx").Texto("lblmens"));
    }

    [Fact]
    public void Reportes_muestran_las_lineas_del_formato()
    {
        // The <b> field checks escaping: the report must show &lt;b&gt; rather than markup.
        string L_archi = Db.Lote("103", "V", "R1,<b>,x");
        Sitio L_s = Sitio.Operacion("· · · · Archivo de clientes", "quarimex_tra_xflifrm.aspx").Paso("lnkarep", L_archi);
        string L_nfor = L_s.Opciones("lstseg")[0];
        // A heading with the file name and row count, then one div per row as number · text ·
        // state, each followed by a space and a newline.
        string L_lineas = "<h3>Reporte " + L_archi + " (1 renglones)</h3> \n<div>1 · R1,&lt;b&gt;,x · V</div> \n";
        Assert.Contains(L_lineas, L_s.Get("quarimex_tra_rep.aspx?t_nfor=" + L_nfor).Html);
        // The _ir report opens with a new Sitio and no sign-in, and shows the same lines.
        Assert.Contains(L_lineas, new Sitio().Get("src/quarimex_tra_rep_ir.aspx?t_nfor=" + L_nfor).Html);
        // pre_for keeps to the session's file; informe does not.
        L_s.Get("quarimex_tra_xflifrm.aspx").Paso("lnkvali", "clientes.txt");
        Assert.DoesNotContain("<h3>", L_s.Get("quarimex_tra_rep.aspx?t_nfor=" + L_nfor).Html);
    }

    [Fact]
    public void Bienvenida_muestra_el_cuerpo_y_su_boton_vuelve_al_menu()
    {
        Sitio L_s = Sitio.Entra().Get("t__quarimex_tra_acer.aspx");
        Assert.Contains("<p>Bienvenido. Pulse el boton para comenzar.</p>", L_s.Html);
        // imbinicio leads to a static page whose script sends the top window to the menu.
        L_s.Post(("imbinicio.x", "1"), ("imbinicio.y", "1"));
        Assert.EndsWith("/quarimex_tra_k_reg.htm", L_s.Url.AbsolutePath);
        Assert.Contains("top.location.href = \"quarimex_tra_menu.aspx\"", L_s.Html);
    }

    /// <summary>
    /// Walks up from the test binaries folder until one holds web.config and returns it as the site
    /// root. If no folder has it, GetDirectoryName reaches null at the root and Path.Combine
    /// throws.
    /// </summary>
    public static string Raiz()
    {
        string L_dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(L_dir, "web.config"))) { L_dir = Path.GetDirectoryName(L_dir); }
        return L_dir;
    }
}
