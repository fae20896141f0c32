/// <summary>The rules the jobs rest on, where a fault would go unseen.</summary>
public class ReglasTests
{
    [Fact]
    public void Validacion_exige_el_numero_de_campos_y_ninguno_vacio()
    {
        // Rows 1 to 6 hold "a,b,c", "a,b", "a,b,c,d", "a,,c", "a, ,c" and ",b,c", all prepared
        // (P). Operation 103 expects three fields.
        string L_archi = Db.Lote("103", "P", "a,b,c", "a,b", "a,b,c,d", "a,,c", "a, ,c", ",b,c");
        // Row 2 is short by one field. Once it is marked applied (A), validation leaves it alone,
        // and the expected "2|A|" shows that it is not rechecked.
        Db.Filas("UPDATE renglon SET estado = 'A' WHERE archi = $1 AND nren = 2", L_archi);
        Sitio.Operacion("· · · · Archivo de clientes", "quarimex_tra_xflifrm.aspx").Paso("lnkvali", L_archi);
        // Row 3 fails on its count (4 of 3). Row 5 shows that a field of only a space counts as
        // empty. Each diagnosis names the first empty field, by position from 1.
        Assert.Equal(new[] {
            "1|V|", "2|A|", "3|E|tiene 4 campos, se esperan 3", "4|E|el campo 2 esta vacio",
            "5|E|el campo 2 esta vacio", "6|E|el campo 1 esta vacio" },
            Db.Filas("SELECT nren, estado, diag FROM renglon WHERE archi = $1 ORDER BY nren", L_archi));
    }

    [Fact]
    public void Envio_cuenta_aplicados_como_validos_y_no_los_preparados()
    {
        // Both files have row 1 valid. Row 2 is applied in one file and only prepared in the
        // other, so the two runs differ in that row alone.
        string L_mezcla = Db.Lote("105", "V", "T1,A1,1", "T2,A2,2");
        string L_preparado = Db.Lote("105", "V", "T1,A1,1", "T2,A2,2");
        Db.Filas("UPDATE renglon SET estado = 'A' WHERE archi = $1 AND nren = 2", L_mezcla);
        Db.Filas("UPDATE renglon SET estado = 'P' WHERE archi = $1 AND nren = 2", L_preparado);
        Sitio L_s = Sitio.Operacion("· · · · Tiendas", "quarimex_tra_txflifrm.aspx");
        // A file whose rows are valid or applied passes on to the sending page.
        Assert.EndsWith("/quarimex_tra_fflienv_ir.aspx", L_s.Paso("lnkform", L_mezcla).Url.AbsolutePath);
        // The same Sitio keeps its session, so the second file is tried under the operation
        // already chosen.
        L_s.Get("quarimex_tra_txflifrm.aspx").Paso("lnkform", L_preparado);
        // A single prepared row is enough to stop the send with the correction message.
        Assert.Equal("Necesitas Corregir?", L_s.Texto("lblmens").Trim());
    }

    [Fact]
    public void Borrar_formato_con_lote_quita_solo_los_movimientos_que_reporto()
    {
        string L_archi = Db.Lote("103", "V", "E1,a,b", "E2,c,d");
        Sitio L_s = Sitio.Operacion("· · · · Archivo de clientes", "quarimex_tra_xflifrm.aspx").Paso("lnkarep", L_archi);
        // The format just made is expected to be the first entry of lstseg.
        string L_nfor = L_s.Opciones("lstseg")[0];
        // A later record is posted after the format was made.
        Db.Filas("INSERT INTO renglon (nmod, ntra, nope, archi, nren, xreg, estado) VALUES ('1', '10', '103', $1, 3, 'E3,e,f', 'V')", L_archi);
        // Rows 1 and 2 were valid when reported, and row 3 was added later. Posting gives three
        // movements, one per row.
        L_s.Evento("lnkregr").Paso("lnkactu", L_archi);
        Assert.Equal(3, Db.Movimientos(L_archi));

        // Deleting a format alone keeps the movements; with its batch, those of the rows it reported go.
        L_s.Get("Sa_Adoc1_ds_xfliactrep.aspx");
        // This needs a second format listed; with fewer, the index throws. Deleting that format
        // must leave this file's three movements.
        string L_otro = L_s.Opciones("lstseg")[1];
        L_s.Evento("lnkelim", "", ("lstseg", L_otro));
        Assert.Equal("Formatos eliminados: 1", L_s.Texto("lblemp"));
        Assert.Equal(3, Db.Movimientos(L_archi));
        // Deleting the file's own format with its batch removes the two movements of the rows it
        // reported (1 and 2) and keeps row 3's.
        L_s.Get("quarimex_tra_fflienv_ir.aspx").Evento("lnkelim", "", ("lstseg", L_nfor));
        Assert.Equal("Formatos eliminados: 1; movimientos eliminados: 2", L_s.Texto("lblemp"));
        Assert.Equal(new[] { "3" }, Db.Filas("SELECT nren FROM movimiento WHERE archi = $1", L_archi));
        // The rows whose movements went are valid again, and the next posting posts each once.
        Assert.Equal(new[] { "1:V:E1,a,b", "2:V:E2,c,d", "3:A:E3,e,f" }, Db.Renglones(L_archi));
        L_s.Get("quarimex_tra_xflifrm.aspx").Paso("lnkactu", L_archi);
        Assert.Equal(new[] { "1", "2", "3" }, Db.Filas("SELECT nren FROM movimiento WHERE archi = $1 ORDER BY nren", L_archi));
    }

    [Fact]
    public void Reenvio_de_un_archivo_publica_solo_su_registro_nuevo()
    {
        // Two prepared records go out with the first send (lnkfenv).
        string L_archi = Db.Lote("101", "P", "N1,a,1", "N2,b,2");
        Sitio L_s = Sitio.Operacion("· · · · Excel de ventas", "quarimex_tra_xlsfrm.aspx").Paso("lnkfenv", L_archi);
        // An empty txtid makes lnkmodi save N3 as a new record. That leaves exactly one prepared
        // record, as the next assertion's count of 1 shows.
        L_s.Get("quarimex_tra_xlsfrm.aspx").Paso("lnkmodi", L_archi, ("txtid", ""), ("txtxreg", "N3,c,3"));
        Assert.Equal("Registro guardado. Preparados 1 registros de " + L_archi, L_s.Texto("lblmens"));
        // Resending posts only record 3, so each of 1, 2 and 3 has one movement.
        L_s.Paso("lnkfenv", L_archi);
        Assert.Equal(new[] { "1", "2", "3" }, Db.Filas("SELECT nren FROM movimiento WHERE archi = $1 ORDER BY nren", L_archi));
    }

    [Fact]
    public void Catalogo_filtra_por_contexto_y_atributo_y_cuenta_paginas()
    {
        // The later relative Get of "w_rem.aspx" resolves against this page's URL, so it stays
        // under src/.
        Sitio L_s = new Sitio().Get("src/w_rem.aspx?e_ncat=1&e_xcont=solido");
        Assert.Equal(new[] { "7", "8", "9", "10", "11", "12" }, L_s.Opciones("liscata"));
        Assert.Equal("Pagina 1 de 1", L_s.Texto("lbltem"));

        L_s.Get("w_rem.aspx?e_ncat=1&e_xcont=plano&e_xnam=color&e_xval=azul");
        Assert.Equal(new[] { "2", "5" }, L_s.Opciones("liscata"));

        // At 5 items per page, the test expects 12 items in category 1. That makes ceil(12/5) = 3
        // pages, and the imbfondo button leads to page 3, which holds items 11 and 12. An image
        // button posts its click point as .x and .y.
        L_s.Get("w_rem.aspx?e_ncat=1").Post(("txtrxp", "5"), ("imbfondo.x", "1"), ("imbfondo.y", "1"));
        Assert.Equal("Pagina 3 de 3", L_s.Texto("lbltem"));
        Assert.Equal(new[] { "11", "12" }, L_s.Opciones("liscata"));
    }

    [Fact]
    public void Menu_cuelga_cada_renglon_del_ultimo_de_su_nivel_superior()
    {
        // A random user name keeps this menu apart from other runs' rows.
        string L_usr = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Db.Filas("INSERT INTO usuario (nusr, clave, cusr) VALUES ($1, encode(sha256(convert_to('x', 'UTF8')), 'hex'), 'U9')", L_usr);
        // Inserted out of order: the tree follows orden.
        string[] L_filas = { "4|1|Segundo", "1|1|Primero", "3|3|Hoja uno", "2|2|Rama uno", "6|3|Hoja dos", "5|2|Rama dos" };
        foreach (string L_f in L_filas)
        {
            string[] L_c = L_f.Split('|');
            // $2 fills both orden (as int) and clave.
            Db.Filas("INSERT INTO menu (nusr, orden, clave, nivel, nombre, nmod, ntra, nope, tipo, nomt) VALUES ($1, $2::int, $2, $3, $4, '1', '10', '101', '4', 'T')", L_usr, L_c[0], L_c[1], L_c[2]);
        }
        string L_html = Sitio.Entra(L_usr, "x").Html;
        // Whitespace is collapsed so the assertions do not depend on the markup's indentation.
        string L_arbol = System.Text.RegularExpressions.Regex.Replace(L_html.Substring(L_html.IndexOf("<div id=\"men_journal0\">")), "\\s+", " ");
        // The tree follows orden, not insert order. Rama uno (orden 2, level 2) hangs under
        // Primero, the last level-1 row before it, and Hoja uno under Rama uno. That gives the
        // postback paths 0_0 and 0_0_0.
        Assert.Contains("Primero</a><ul class=\"level2\"> <li><a class=\"popout level2\" href=\"javascript:__doPostBack(&#39;men_journal0&#39;,&#39;0_0&#39;)\">&nbsp; &nbsp; Rama uno</a><ul class=\"level3\"> <li><a class=\"level3\" href=\"javascript:__doPostBack(&#39;men_journal0&#39;,&#39;0_0_0&#39;)\">&nbsp; &nbsp; Hoja uno</a>", L_arbol);
        // Segundo is the second top item (index 1), so Rama dos is 1_0 and Hoja dos 1_0_0.
        Assert.Contains("&#39;1_0_0&#39;)\">&nbsp; &nbsp; Hoja dos</a>", L_arbol);
        Assert.Contains("&#39;1_0&#39;)\">&nbsp; &nbsp; Rama dos</a>", L_arbol);
    }
}
