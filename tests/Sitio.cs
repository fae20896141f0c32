/*
 * Drives the site over HTTP and reads PostgreSQL directly for the tests. Sitio keeps one
 * HttpClient with a cookie jar, so the ASP.NET session and its SG_ values last across calls. It
 * also holds the last response's HTML and URL, which Post, Evento, Paso and the readers parse with
 * regular expressions. Each navigating call returns the same Sitio, so steps chain: Entra signs
 * in, and Operacion clicks a menu entry and opens a form. Db writes test files under random names
 * and returns rows as "|"-joined strings. The assembly attribute runs the tests one at a time.
 */
global using Xunit;
using System.Net;
using System.Text.RegularExpressions;
using Npgsql;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A browser over HTTP: keeps cookies, follows redirects and posts the page's form back.</summary>
public class Sitio
{
    /// <summary>
    /// QUARIMEX_URL overrides the local default address.
    /// </summary>
    public static readonly Uri Base = new Uri(Environment.GetEnvironmentVariable("QUARIMEX_URL") ?? "http://127.0.0.1:8080/");
    /// <summary>
    /// The handler follows redirects, and its cookies carry the session from page to page.
    /// </summary>
    readonly HttpClient G_http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
    public string Html = "";
    public string Tipo = "";
    /// <summary>
    /// Url becomes each response's final address. Relative paths in Get and in the form action
    /// resolve against it.
    /// </summary>
    public Uri Url = Base;

    public Sitio Get(string e_url) { return Envia(new HttpRequestMessage(HttpMethod.Get, new Uri(Url, e_url))); }

    /// <summary>Posts the form as a browser would: its hidden and text fields, then the given ones.</summary>
    public Sitio Post(params (string, string)[] e_campos)
    {
        Dictionary<string, string> L_campos = new Dictionary<string, string>();
        // Only hidden, text and password inputs are scraped, with double-quoted attributes. Lists
        // and other controls must be passed in e_campos, as the tests do for lstseg.
        foreach (Match L_m in Regex.Matches(Html, "<input([^>]*)>"))
        {
            string L_tipo = Atributo(L_m.Value, "type");
            if (L_tipo == "hidden" || L_tipo == "text" || L_tipo == "password") { L_campos[Atributo(L_m.Value, "name")] = Atributo(L_m.Value, "value"); }
        }
        // Given fields replace scraped ones of the same name.
        foreach ((string L_n, string L_v) in e_campos) { L_campos[L_n] = L_v; }
        HttpContent L_cont = new FormUrlEncodedContent(L_campos);
        if (Html.Contains("multipart/form-data"))
        {
            MultipartFormDataContent L_multi = new MultipartFormDataContent();
            foreach (var L_c in L_campos)
            {
                // fup_logo is sent as a fixed three-byte file whose file name is the field's
                // value.
                if (L_c.Key == "fup_logo") { L_multi.Add(new ByteArrayContent(new byte[] { 71, 73, 70 }), "fup_logo", L_c.Value); }
                else { L_multi.Add(new StringContent(L_c.Value), L_c.Key); }
            }
            L_cont = L_multi;
        }
        // The form's action is HTML-decoded because the markup writes & as &amp;.
        string L_accion = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
        return Envia(new HttpRequestMessage(HttpMethod.Post, new Uri(Url, L_accion)) { Content = L_cont });
    }

    /// <summary>A LinkButton, a Menu item or an AutoPostBack list: __EVENTTARGET and __EVENTARGUMENT.</summary>
    public Sitio Evento(string e_control, string e_arg = "", params (string, string)[] e_campos)
    {
        // The event target and argument go last, so they override any fields of the same name.
        return Post(e_campos.Concat(new[] { ("__EVENTTARGET", e_control), ("__EVENTARGUMENT", e_arg) }).ToArray());
    }

    /// <summary>Clicks the menu item showing that text.</summary>
    public Sitio Menu(string e_menu, string e_texto)
    {
        // This matches the postback link whose text follows the menu's two-&nbsp; indent. The
        // capture is the item's path, such as "1_0".
        Match L_m = Regex.Match(Html, "__doPostBack\\(&#39;" + e_menu + "&#39;,&#39;([^&]*)&#39;\\)\">&nbsp; &nbsp; " + Regex.Escape(e_texto) + "<");
        Assert.True(L_m.Success, "no menu item " + e_texto);
        return Evento(e_menu, L_m.Groups[1].Value);
    }

    public string Texto(string e_id)
    {
        // Gives an empty string when no span has that id. The lazy match stops at the first
        // closing span.
        return WebUtility.HtmlDecode(Regex.Match(Html, "<span id=\"" + e_id + "\">(.*?)</span>", RegexOptions.Singleline).Groups[1].Value);
    }

    public string Valor(string e_id)
    {
        return Atributo(Regex.Match(Html, "<input[^>]*id=\"" + e_id + "\"[^>]*>").Value, "value");
    }

    public List<string> Opciones(string e_id)
    {
        string L_lista = Regex.Match(Html, "<select[^>]*id=\"" + e_id + "\".*?</select>", RegexOptions.Singleline).Value;
        // Returns the options' values, not their shown text.
        return Regex.Matches(L_lista, "<option[^>]*value=\"([^\"]*)\"").Select(L_m => L_m.Groups[1].Value).ToList();
    }

    public static Sitio Entra(string e_usr = "demo", string e_clave = "demo2013")
    {
        // Posting btnentra's name makes the server raise its click.
        return new Sitio().Get("quarimex_k_inisal.aspx").Post(("txtusr", e_usr), ("txtpwd", e_clave), ("btnentra", "Entrar"));
    }

    /// <summary>Signed in, with the operation of that menu entry chosen, on its form; the form's link
    /// takes the file typed in it.</summary>
    public static Sitio Operacion(string e_menu, string e_form)
    {
        return Entra().Menu("men_journal0", e_menu).Get(e_form);
    }

    /// <summary>The data rows of a table, their cells joined by "|".</summary>
    public List<string> Tabla(string e_id)
    {
        string L_tabla = Regex.Match(Html, "<table[^>]*id=\"" + e_id + "\".*?</table>", RegexOptions.Singleline).Value;
        // Rows with no td cells, such as a header of th cells, are dropped by the Where.
        return Regex.Matches(L_tabla, "<tr>(.*?)</tr>", RegexOptions.Singleline)
            .Select(L_m => Regex.Matches(L_m.Groups[1].Value, "<td>(.*?)</td>").Select(L_c => WebUtility.HtmlDecode(L_c.Groups[1].Value).Trim()))
            .Where(L_c => L_c.Any()).Select(L_c => string.Join("|", L_c)).ToList();
    }

    public Sitio Paso(string e_link, string e_archi, params (string, string)[] e_campos)
    {
        // txtarchi is appended after the given fields, so e_archi always wins.
        return Evento(e_link, "", e_campos.Append(("txtarchi", e_archi)).ToArray());
    }

    Sitio Envia(HttpRequestMessage e_pet)
    {
        // Redirects are already followed here, so Html is the final page.
        HttpResponseMessage L_resp = G_http.Send(e_pet);
        Html = L_resp.Content.ReadAsStringAsync().Result;
        Tipo = string.Format("{0}", L_resp.Content.Headers.ContentType);
        Url = L_resp.RequestMessage.RequestUri;
        // The check runs after Html and Url are stored. A failure then reports the URL, the status
        // and the ASP.NET exception text.
        Assert.True(L_resp.IsSuccessStatusCode, Url + ": " + (int)L_resp.StatusCode + " " + Regex.Match(Html, "exceptionMessage\">([^<]*)").Groups[1].Value);
        return this;
    }

    static string Atributo(string e_tag, string e_nombre)
    {
        // The leading whitespace keeps "name" from matching inside another attribute's name. A
        // missing attribute gives an empty string.
        return WebUtility.HtmlDecode(Regex.Match(e_tag, "\\s" + e_nombre + "=\"([^\"]*)\"").Groups[1].Value);
    }
}

/// <summary>The rows in PostgreSQL, and batches made for one test.</summary>
public static class Db
{
    /// <summary>
    /// The search path lets the tests name tables without the schema.
    /// </summary>
    const string G_con = "Host=127.0.0.1;Database=quarimex;Username=quarimex;Password=quarimex;Search Path=quarimex$2013";

    public static List<string> Filas(string e_sql, params object[] e_args)
    {
        using NpgsqlConnection L_con = new NpgsqlConnection(G_con);
        L_con.Open();
        using NpgsqlCommand L_cmd = new NpgsqlCommand(e_sql, L_con);
        // Arguments bind positionally as $1, $2 and so on, in the order given.
        foreach (object L_a in e_args) { L_cmd.Parameters.Add(new NpgsqlParameter { Value = L_a }); }
        using NpgsqlDataReader L_r = L_cmd.ExecuteReader();
        List<string> L_filas = new List<string>();
        // Cells are joined by "|", and a NULL shows as an empty string.
        while (L_r.Read()) { L_filas.Add(string.Join("|", Enumerable.Range(0, L_r.FieldCount).Select(L_i => L_r[L_i].ToString()))); }
        return L_filas;
    }

    /// <summary>
    /// Gives null when the query returns no row.
    /// </summary>
    public static string Uno(string e_sql, params object[] e_args) { return Filas(e_sql, e_args).FirstOrDefault(); }

    /// <summary>A new file of operation nope (module 1, transaction 10) with these records, in state estado.</summary>
    public static string Lote(string e_nope, string e_estado, params string[] e_regs)
    {
        // A new name per file keeps each test's rows apart, for example "t" plus ten hex digits
        // plus ".txt".
        string L_archi = "t" + Guid.NewGuid().ToString("N").Substring(0, 10) + ".txt";
        for (int L_i = 0; L_i < e_regs.Length; L_i++)
        {
            // nren counts from 1 in the order the records are given.
            Filas("INSERT INTO renglon (nmod, ntra, nope, archi, nren, xreg, estado) VALUES ('1', '10', $1, $2, $3, $4, $5)", e_nope, L_archi, L_i + 1, e_regs[L_i], e_estado);
        }
        return L_archi;
    }

    /// <summary>The file's rows as "nren:state:values".</summary>
    public static List<string> Renglones(string e_archi)
    {
        return Filas("SELECT nren || ':' || estado || ':' || xreg FROM renglon WHERE archi = $1 ORDER BY nren", e_archi);
    }

    public static int Movimientos(string e_archi) { return int.Parse(Uno("SELECT count(*) FROM movimiento WHERE archi = $1", e_archi)); }
}
